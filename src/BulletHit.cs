/*
 * Destroys its own game object half a second after it starts, so each spawned instance removes
 * itself.
 */
using UnityEngine;

public class BulletHit : MonoBehaviour {

	private void Start () {
		Destroy(this.gameObject, 0.5f);
	}
}
