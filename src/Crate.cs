/*
 * A breakable crate that listens to the player's damage event and loses health only when it is the
 * target. When its health reaches zero, it spawns its contents and debris, plays an explosion and
 * destroys itself.
 */
using UnityEngine;

public class Crate : MonoBehaviour {

	[SerializeField] private int health = 60;
	[SerializeField] private GameObject contentsPrefab;
	[SerializeField] private GameObject debrisPrefab;
	[SerializeField] private GameObject[] smoke;
	[SerializeField] private GameObject minePrefab;
	[SerializeField] private GameObject healthPrefab;
	[SerializeField] private ParticleSystem smokePrefab;

	void Start(){
		// Subscribing in Start and unsubscribing in OnDestroy stops the static event from calling
		// a destroyed crate.
		Player.onPlayerDamagedEnemy += OnPlayerDamagedEnemy;
	}

	void OnDestroy(){
		Player.onPlayerDamagedEnemy -= OnPlayerDamagedEnemy;
	}

	public void OnPlayerDamagedEnemy(GameObject go, int amount){
		// The event goes to every subscriber, so each crate checks that it was the one hit.
		if(go == this.gameObject){
			health -= amount;
			smokePrefab.Play();
			// With the default 60 health and hits of 25, health goes 35, then 10, then -15, so the
			// crate breaks on the third hit.
			if(health <= 0){
				if(contentsPrefab != null){
					// Contents spawn only if they match the health or mine prefab. Health appears
					// 0.8 above and is rotated -90 on X, while a mine sits 0.8 below.
					if(contentsPrefab == healthPrefab){
						Instantiate(contentsPrefab, transform.localPosition + new Vector3(0, 0.8f, 0), Quaternion.Euler(-90, 0, 0));
					}
					if(contentsPrefab == minePrefab){
						Instantiate(contentsPrefab, transform.localPosition + new Vector3(0, -0.8f, 0), Quaternion.identity);
					}
				}
				AudioSystem.Instance.Play(AudioSystem.Instance.explosion);
				Instantiate(debrisPrefab, transform.position, transform.rotation);
				Destroy(this.gameObject);
			}else{
				AudioSystem.Instance.Play(AudioSystem.Instance.trigger);
			}
		}
	}
}
