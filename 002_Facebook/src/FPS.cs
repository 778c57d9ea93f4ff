/*
 * Displays the frame rate of the last frame, prefixed with a minus below 55 and a plus otherwise.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
	const string plus = "+";
	const string min = "-";
	public TextMesh text;
	void Update() {
		float fps = 1 / Time.deltaTime;
		text.text = ( fps < 55 ? min : plus) + fps.ToString("#,##0.0");
	}
}
