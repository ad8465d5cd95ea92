/*
 * Checks two start-up components: the fader sizes its overlay to the screen when activated, and
 * the demo gives control to the player after its timer runs out or when a key is pressed.
 */
using UnityEngine;
using Xunit;

public class IntroTests : SceneTest {
	[Fact]
	public void FaderStretchesItsOverlayToTheScreenAtAwake () {
		Screen.width = 800;
		Screen.height = 600;
		var go = Inactive("fader", Vector3.zero);
		go.AddComponent<GUITexture>();
		go.AddComponent<Fader>();
		go.SetActive(true);
		Assert.Equal(new Rect(0f, 0f, 800f, 600f), go.GetComponent<GUITexture>().pixelInset);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DemoHandsOverToThePlayerOnItsTimerOrAKey (bool key) {
		Screen.showCursor = true;
		var player = Inactive("player", Vector3.zero);
		var demo = Inactive("demo", Vector3.zero);
		var flyover = new GameObject("flyover camera");
		flyover.transform.parent = demo.transform;
		demo.AddComponent<Demo>().player = player;
		demo.GetComponent<Demo>().timer = 1f;
		demo.SetActive(true);

		// With a one-second timer, 0.6 s is too early, so the player must still be inactive.
		Engine.Step(0.6f);
		Assert.False(player.activeSelf);
		Input.anyKey = key;
		// At 1.2 s only a pressed key has activated the player; without one, the hand-over has
		// come by 1.8 s.
		Engine.Step(0.6f);
		Assert.Equal(key, player.activeSelf);
		Engine.Step(0.6f);
		Assert.True(player.activeSelf);
		Assert.False(flyover.activeSelf);
		Assert.False(Screen.showCursor);
	}
}
