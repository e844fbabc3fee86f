/*
 * Scrolls the main texture offset of every material on this renderer by speedx and speedz per
 * second.
 */
using UnityEngine;

public class UVAni : MonoBehaviour 
{

	private float offsetx = 0;
	private float offsetz = 0;
	public  float speedx  = 2f;
	public  float speedz  = 2f;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		offsetx += (Time.deltaTime) * speedx;
		offsetz += (Time.deltaTime) * speedz;
		Vector2 offset = new Vector2(offsetx, offsetz);
		// Every material gets the same offset, so they all scroll together.
		foreach (Material mat in gameObject.renderer.materials)
		{
			mat.mainTextureOffset = offset;
		}
	}
}
