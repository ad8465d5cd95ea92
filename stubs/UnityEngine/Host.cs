// Stands in for the Unity engine: what holds values or prints only. Gizmos print what they draw,
// in world coordinates through Gizmos.matrix, with the colour; Debug prints to standard output.
using System;

namespace UnityEngine {
	public static class Gizmos {
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawWireSphere (Vector3 center, float radius) =>
			Draw(FormattableString.Invariant($"DrawWireSphere at {matrix.MultiplyPoint(center)}, radius {radius}"));

		public static void DrawLine (Vector3 from, Vector3 to) =>
			Draw(FormattableString.Invariant($"DrawLine from {matrix.MultiplyPoint(from)} to {matrix.MultiplyPoint(to)}"));

		public static void DrawFrustum (Vector3 center, float fov, float maxRange, float minRange, float aspect) {
			Vector3 apex = matrix.MultiplyPoint(center);
			Vector3 facing = matrix.MultiplyPoint(center + Vector3.forward) - apex;
			Draw(FormattableString.Invariant($"DrawFrustum at {apex} facing {facing}, fov {fov}, range {minRange} to {maxRange}, aspect {aspect}"));
		}

		static void Draw (string what) => Console.WriteLine("Gizmos." + what + " in " + color);
	}

	public class Projector : Behaviour {
		public Material material;
		public float fieldOfView = 60f;
		public int ignoreLayers;
	}

	public class Material {
		public Color color = Color.white;

		public Material () {}

		/// <summary>A copy of the source.</summary>
		public Material (Material source) { color = source.color; }
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public static class Screen {
		public static int width;
		public static int height;
		public static bool showCursor = true;
	}

	/// <summary>Set by the host.</summary>
	public static class Input {
		public static bool anyKey;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine(message);
		public static void LogWarning (object message) => Console.WriteLine("Warning: " + message);
	}
}
