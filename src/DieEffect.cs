/*
 * Waits one second, then fades every child mesh from opaque to transparent over one more second,
 * and then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class DieEffect : MonoBehaviour {

	private void Start () {
		StartCoroutine(FadeBlocks());
	}

	IEnumerator FadeBlocks(){
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
		
		yield return new WaitForSeconds(1);
		float startTime = Time.time;
		while(Time.time - startTime < 1f){
			for(int i=0; i<renderers.Length; i++){
				// Alpha falls linearly, so 0.25 seconds into the fade gives 0.75.
				renderers[i].material.color = new Color(1f, 1f, 1f, 1f - (Time.time - startTime));
			}
			yield return null;
		}
		
		Destroy(this.gameObject);
	}
}
