using UnityEngine;

public class Billboard : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Copies the player's rotation instead of aiming at the player's position, so sprites stay
		// parallel to the view.
		if(Camera.main != null && Player.playerTransform != null){
			transform.LookAt(transform.position + Player.playerTransform.rotation * Vector3.forward, Player.playerTransform.rotation * Vector3.up);
		}
	}
}
