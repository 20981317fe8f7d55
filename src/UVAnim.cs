/*
 * Scrolls a renderer's main texture by adding UVSpeed to its offset every frame, starting from the
 * material's current offset.
 */
using UnityEngine;

public class UVAnim : MonoBehaviour {

	public Vector2 UVSpeed;

	// Private vars
	private Vector2 uvNow = Vector2.zero;
	private Renderer thisRenderer;

	// ---------------------------------------------------------------	
	void Start () {
		thisRenderer = this.gameObject.GetComponent<Renderer>();
		if(thisRenderer)
		{
			uvNow = thisRenderer.material.mainTextureOffset;
		}
	}		

	// ---------------------------------------------------------------	
	void Update () {
		if(thisRenderer)
		{
			// Speed is applied per frame, not per second, so scroll rate follows frame rate; the
			// offset keeps growing without wrapping.
			uvNow += UVSpeed;
			thisRenderer.material.mainTextureOffset = uvNow;
		}
	}
}
