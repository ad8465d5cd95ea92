/*
 * Stretches this object's GUITexture over the full screen size at Awake.
 */
using UnityEngine;

public class Fader : MonoBehaviour {

	void Awake () {
		guiTexture.pixelInset = new Rect (0f, 0f, Screen.width, Screen.height);
	}
}
