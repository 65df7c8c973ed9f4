/*
 * Each frame sets the material's _TintColor alpha to a, and sets r, g or b only when that field is
 * -0.99 or above; lower values keep the current channel. While x is positive, each frame counts it
 * down by one and shakes the main camera.
 */
using UnityEngine;

public class EffectA : MonoBehaviour {
    public float x = 0;
    public float a = 0;

    public float r = -1;
    public float g = -1;
    public float b = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        Color p = gameObject.GetComponent<Renderer>().material.GetColor("_TintColor");

        gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(r < -0.99f ? p.r : r, g <-0.99f ? p.g : g, b < -0.99f? p.b :b, a));
        if (x > 0)
        {
            x = x - 1;
            Camera.main.GetComponent<CameraShake>().shakeCamera();
        }
    }

}
