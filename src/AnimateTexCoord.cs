/*
 * Scrolls this object's main texture and normal map sideways together over time. Both offsets stay
 * equal, so the surface detail stays aligned with the colour.
 */
using UnityEngine;

public class AnimateTexCoord : MonoBehaviour {
	
	private MeshRenderer meshRenderer;
	float x = 0.0f;
	float y = 0.0f;
	
	void Start(){
		meshRenderer = GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		x += Time.deltaTime * 0.2f;
		meshRenderer.material.SetTextureOffset("_MainTex", new Vector2(x, y));
		meshRenderer.material.SetTextureOffset("_BumpMap", new Vector2(x, y));
	}
}
