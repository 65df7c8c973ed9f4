/*
 * Every frame, writes inspector values into this renderer's material. Alpha a goes into
 * _TintColor, keeping its RGB, and when enabled, scale and offset go to _MainTex and _DetailTex.
 */
using UnityEngine;

public class TintColor : MonoBehaviour {
	
	public float a;
	
	public bool texEnable;
	public Vector2 size=new Vector2(1,1);
	public Vector2 offset=new Vector2(0,0);
	
	public bool texEnable1;
	public Vector2 size1=new Vector2(1,1);
	public Vector2 offset1=new Vector2(0,0);
	
	public bool tinyEnable=true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (tinyEnable)
		{
			// Renderer.material gives this renderer its own material instance, so other objects
			// sharing the material are not changed.
			Color color = GetComponent<Renderer>().material.GetColor("_TintColor");
			Color tinted=new Color(color.r,color.g,color.b,a);
			GetComponent<Renderer>().material.SetColor("_TintColor",tinted);
		}
		if(texEnable)
		{
			GetComponent<Renderer>().material.SetTextureScale("_MainTex",size);
			GetComponent<Renderer>().material.SetTextureOffset("_MainTex",offset);
		}
		if(texEnable1)
		{
			GetComponent<Renderer>().material.SetTextureScale("_DetailTex",size1);
			GetComponent<Renderer>().material.SetTextureOffset("_DetailTex",offset1);
		}
			
	}
}
