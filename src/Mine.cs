/*
 * A mine armed by the player entering its trigger. It turns red, waits explodeInSeconds, shows its
 * explosion, and destroys itself after the flash animation finishes.
 */
using UnityEngine;

public class Mine : MonoBehaviour {

	[SerializeField] private float explodeInSeconds;
	[SerializeField] private GameObject explosion;
	[SerializeField] private GameObject[] muzzleFlashes;

	/// <summary>
	/// -1 means untriggered. After exploding it is set to 0, which fails both the Update check and
	/// the trigger check, so neither can run again.
	/// </summary>
	private float triggerTime = -1f;

	private void Update () {
		if(triggerTime > 0f && Time.time - triggerTime > explodeInSeconds){
			AudioSystem.Instance.Play(AudioSystem.Instance.explosion);
			triggerTime = 0f;
			explosion.SetActive(true);
		
			// Leave enough time for explosion to finish animating...
			StartCoroutine(Player.AnimateMuzzleFlash(muzzleFlashes, DestroyMine));
		}
	}
	
	private void OnTriggerEnter(Collider collider){
		if(triggerTime < 0f && collider.CompareTag ("Player")){
			triggerTime = Time.time;
			GetComponent<MeshRenderer>().material.color = Color.red;
			
			AudioSystem.Instance.Play(AudioSystem.Instance.trigger);
		}
	}
	
	void DestroyMine(){
		Destroy(this.gameObject);
	}
}
