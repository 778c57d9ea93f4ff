using UnityEngine;

public class CameraRumble : BaseClass {
    public static CameraRumble instance;

    public float intensity;

	// Use this for initialization
    void Awake() {
        instance = this;
    }


	// Update is called once per frame
	void Update () {
        var val = Random.insideUnitSphere * intensity;
        val.z = 0;

        tc.localPosition = val;
        intensity = Mathf.Lerp(intensity, 0, Time.deltaTime * 5);
	}
}
