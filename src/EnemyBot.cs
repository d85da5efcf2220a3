/*
 * An enemy that patrols a looped list of waypoints and fires at the player every two to three
 * seconds when its muzzle ray reaches the player. The player's damage is not applied here but
 * broadcast through the static onEnemyDamagedPlayer event. Damage to the bot arrives through
 * Player.onPlayerDamagedEnemy and is filtered to this object. Changes to the player's health turn
 * the bot's Update on or off.
 */
using UnityEngine;
using System.Collections;

public class EnemyBot : MonoBehaviour {

	public delegate void OnEnemyDamagedPlayer(int amount);

	[SerializeField] private GameObject dieEffectPrefab;
	[SerializeField] private Transform muzzle;
	[SerializeField] private Transform[] waypoints;
	[SerializeField] private int health = 100;
	[SerializeField] private float speed = 0.1f;
	[SerializeField] private GameObject muzzleFlash;
	[SerializeField] private GameObject[] smoke;

	private float lastShootTime;
	private GameObject player;
	private int nextWaypoint;

	public static OnEnemyDamagedPlayer onEnemyDamagedPlayer;
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find("PlayerPrefab");
		if(player == null){
			Debug.Log("Enemy could not find PlayerPrefab on init!");
		}
		Player.onHealthChanged += OnPlayerHealthChanged;
		Player.onPlayerDamagedEnemy += OnPlayerDamagedEnemy;
	}

	private void OnDestroy () {
		Player.onHealthChanged -= OnPlayerHealthChanged;
		Player.onPlayerDamagedEnemy -= OnPlayerDamagedEnemy;
	}

	public void TakeDamage(int amount){
		health -= amount;
		StartCoroutine(Player.AnimateMuzzleFlash(smoke, null));
		if(health <= 0){
			AudioSystem.Instance.Play(AudioSystem.Instance.explosion);
			Instantiate(dieEffectPrefab, transform.position, transform.rotation);
			// Unsubscribes at once so a dying bot ignores further health changes. OnDestroy
			// unsubscribes both handlers again later.
			Player.onHealthChanged -= OnPlayerHealthChanged;
			StopAllCoroutines();
			Destroy(this.gameObject);
		}else{
			AudioSystem.Instance.Play(AudioSystem.Instance.botTakesDamage);
		}
	}

	// Update is called once per frame
	void Update () {
		Move();
		// The threshold is drawn anew each frame, so the gap between shots varies. lastShootTime
		// starts at 0, so the first shot can come two to three seconds after startup.
		if(Time.time - lastShootTime > Random.Range(2f, 3f)){
			// player is in LOS?
			RaycastHit info;
			// Only the first collider within 100 units counts, so anything standing between the
			// bot and the player blocks the shot.
			if(Physics.Raycast(new Ray(muzzle.position, (player.transform.position - muzzle.position).normalized), out info, 100f)){
				if(info.collider.CompareTag ("Player")){
					// Aims one unit above the player with a small sideways offset. Integer
					// Random.Range excludes its upper bound, so the x and z offsets are only -1 or
					// 0.
					muzzle.LookAt(player.transform.position + new Vector3(Random.Range(-1,1), 1f, Random.Range(-1,1)));

					AudioSystem.Instance.Play(AudioSystem.Instance.shoot);
					lastShootTime = Time.time;
					
					muzzleFlash.SetActive(true);
					StartCoroutine(DisableMuzzle(0.5f));
					
					if(onEnemyDamagedPlayer != null){
						// Damage is an integer from 12 to 21, because the upper bound is
						// exclusive.
						onEnemyDamagedPlayer(Random.Range(12,22));
					}
				}
			}
		}
	}
	
	IEnumerator DisableMuzzle(float seconds){
		yield return new WaitForSeconds(seconds);
		muzzleFlash.SetActive(false);
	}
	
	void Move(){
		if(waypoints.Length == 0){
			return;
		}

		transform.LookAt(waypoints[nextWaypoint].position);
		// Movement is not scaled by deltaTime, so speed is measured in units per frame.
		transform.localPosition += transform.forward * speed;
		
		if(Vector3.Distance(transform.position, waypoints[nextWaypoint].position) < 0.1f){
			// Advances to the next waypoint once within 0.1 units and wraps around: with three
			// waypoints, the order is 0, 1, 2, 0.
			nextWaypoint = (nextWaypoint + 1) % waypoints.Length;
		}
	}
	
	void OnPlayerDamagedEnemy(GameObject enemy, int amount){
		if(enemy == this.gameObject){
			TakeDamage(amount);
		}
	}

	void OnPlayerHealthChanged (int oldHealth, int newHealth) {
		// Disabling the component stops Update, so the bot neither moves nor shoots while the
		// player's health is zero or less. It resumes if that health rises above zero.
		enabled = (newHealth > 0);
	}
}
