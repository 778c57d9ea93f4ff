/*
 * Picks a font and character size so a text keeps a target size on screen, and reruns every frame
 * because Update calls Start. It measures the world width of one screen pixel, then doubles the
 * size and moves to the next font while the ratio stays at or below 0.5. In the Editor it steps
 * back by up to two fonts.
 */
using UnityEngine;

public class FontChooser : BaseClass {
	public float targetSize;
	public Font[] fonts;
	public static Camera cam;
	public static Transform camTrans;
	public bool move;

	void Start () {
		if( cam == null ){
			cam = Camera.main;
		}
		if( camTrans == null ){
			camTrans = cam.transform;
		}
		float base_v = camTrans.InverseTransformPoint( cam.ScreenToWorldPoint( new Vector2( Screen.width / 2f + 1, Screen.height / 2f + 1 ) ) ).x;
		float size_v = targetSize / 256 * 10;
		int i = 0;
		// Example: targetSize 32 and base_v 1 give v 0.125; with four fonts the size doubles three
		// times, ending at index 3 with size 1.25 × 8 = 10.
		float v = Mathf.Round(targetSize / base_v / 256 * 100)/100;
		while( v <= 0.5f ){
			size_v *= 2;
			v *= 2;
			i++;
			if( i == fonts.Length - 1 ){
				break;
			}
		}
		if(Application.isEditor){
			if( i > 0 ){
				i--;
				size_v /= 2;
			}
			if( i > 0 ){
				i--;
				size_v /= 2;
			}
		}
		txt.font = fonts[i];
		txt.characterSize = size_v;
		rc.material = txt.font.material;
		if(move){
			// Shifts the text by half a pixel once; clearing move stops later Update calls from
			// repeating the shift.
			tc.localPosition += new Vector3(base_v/2,-base_v/2);
			move = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Start ();
	}
}
