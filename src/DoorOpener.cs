/*
 * A trigger that, when the player enters it, plays the button sound and removes both the linked
 * door and itself, so it fires only once.
 */
using UnityEngine;

public class DoorOpener : MonoBehaviour {

	[SerializeField] private GameObject door;

	private void OnTriggerEnter(Collider collider){
		if(collider.CompareTag ("Player")){
			AudioSystem.Instance.Play(AudioSystem.Instance.button);
			Destroy(door);
			Destroy(this.gameObject);
		}
	}
}
