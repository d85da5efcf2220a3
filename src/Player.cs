/*
 * Runs the first-person player: a hitscan shot on left click, damage from enemy bullets, mines and
 * enemy events, healing from first-aid pickups, and moving on to the next level at an exit. Health
 * changes go through TakeDamage or the first-aid branch, and both raise the static onHealthChanged
 * event with the old and new values. Start records the weapon rest position that the kickback
 * needs, publishes the player transform, and subscribes to static events, which OnDestroy removes
 * again.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;

public class Player : MonoBehaviour
{
	[SerializeField]
	private Transform muzzle;
	[SerializeField]
	private Transform weapon;
	[SerializeField]
	private Transform viewCamera;
	[SerializeField]
	private GameObject[] muzzleFlashes;
	[SerializeField]
	private GameObject[] bulletHoles;
	[SerializeField]
	private GameObject wallPiecesPrefab;

	[SerializeField]
	private int health = 100;
	[SerializeField]
	private int mineDamage = 75;
	[SerializeField]
	private int enemyBulletDamage = 20;
	private int bulletHoleCounter = 0;

	/// <summary>
	/// Health from 1 to 24 plays heartbeats. For example, 40 minus 20 gives 20, which plays
	/// heartbeats, and 20 minus 20 gives 0, which is death.
	/// </summary>
	public static readonly int lowHealth = 25;

	private bool debugGodMode = false;

	/// <summary>
	/// Set in Start so other scripts can reach the player through a static field.
	/// </summary>
	public static Transform playerTransform;

	public delegate void OnHealthChanged(int oldhealth, int newHealth);
	public static OnHealthChanged onHealthChanged;

	public delegate void OnMuzzleFlashCompletedFunc();

	public delegate void OnPlayerDamagedEnemy(GameObject enemy, int amount);
	public static OnPlayerDamagedEnemy onPlayerDamagedEnemy;

	/// <summary>
	/// Needs at least three flashes. Frames 0, 1 and 2 are each shown for 0.05 seconds, then frame
	/// 2 fades its alpha by 0.1 per frame over about ten frames before it is hidden.
	/// </summary>
	public static IEnumerator AnimateMuzzleFlash(GameObject[] muzzleFlashes, OnMuzzleFlashCompletedFunc completionFunc = null)
	{
		muzzleFlashes[0].SetActive(true);
		muzzleFlashes[0].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
		yield return new WaitForSeconds(0.05f);
		muzzleFlashes[0].SetActive(false);
		muzzleFlashes[1].SetActive(true);
		muzzleFlashes[1].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
		yield return new WaitForSeconds(0.05f);
		muzzleFlashes[0].SetActive(false);
		muzzleFlashes[1].SetActive(false);
		muzzleFlashes[2].SetActive(true);
		muzzleFlashes[2].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));

		yield return new WaitForSeconds(0.05f);

		float opacity = 1.0f;
		Renderer renderer = muzzleFlashes[2].GetComponent<Renderer>();
		while (opacity > 0.001)
		{
			opacity -= 0.1f;
			renderer.material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, opacity));
			yield return null;
		}
		muzzleFlashes[2].SetActive(false);

		// Optional. Update starts this without a callback.
		if (completionFunc != null)
		{
			completionFunc();
		}
	}

	void Start()
	{
		playerTransform = transform;
		weaponRestPosition = weapon.localPosition;
		// These are static events. OnDestroy unsubscribes so they keep no reference to a destroyed
		// player.
		GameMenu.onGameMenuVisibilityChanged += OnGameMenuVisibilityChanged;
		EnemyBot.onEnemyDamagedPlayer += OnEnemyDamagedPlayer;
	}
	//on player destroyed
	void OnDestroy()
	{
		GameMenu.onGameMenuVisibilityChanged -= OnGameMenuVisibilityChanged;
		EnemyBot.onEnemyDamagedPlayer -= OnEnemyDamagedPlayer;
	}

	void TakeDamage(int amount)
	{
		// Captured before the god-mode check, so the event always reports the value before the
		// damage.
		int oldHealth = health;

		if (debugGodMode)
			return;

		health -= amount;

		if (onHealthChanged != null)
		{
			onHealthChanged(oldHealth, health);
		}

		//Game over or still heartbeats
		if (0 < health && health < lowHealth)
		{
			AudioSystem.Instance.Play(AudioSystem.Instance.heartbeats);
		}
		else if (health <= 0)
		{
			AudioSystem.Instance.Stop();
			AudioSystem.Instance.Play(AudioSystem.Instance.playerDeath);
			// Freezing time ends the game. Update still runs and waits for Space to reload the
			// level.
			Time.timeScale = 0;
		}
		else
		{
			AudioSystem.Instance.Play(AudioSystem.Instance.playerPain);
		}
	}
	private void OnGameMenuVisibilityChanged(bool becameVisible)
	{
		// Stops mouse look and movement while the menu is open.
		GetComponent<FirstPersonController>().enabled = ! becameVisible;
	}
	private void OnEnemyDamagedPlayer(int amount)
	{
		TakeDamage(amount);
	}


	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Exit"))
		{
			AudioSystem.Instance.Play(AudioSystem.Instance.levelComplete);

			// Saves the highest level index reached, so it never goes down.
			int maxCompletedLevel = PlayerPrefs.GetInt(Menu.levelSaveKey, 0);
			if (Application.loadedLevel > maxCompletedLevel)
			{
				PlayerPrefs.SetInt(Menu.levelSaveKey, Application.loadedLevel);
			}

			// Wraps to level 0 after the last level. For example, with levelCount 3 and
			// loadedLevel 2, the test 3 > 3 fails.
			if (Application.levelCount > Application.loadedLevel + 1)
			{
				Application.LoadLevel(Application.loadedLevel + 1);
			}
			else
			{
				Application.LoadLevel(0);
			}
			// An exit skips every damage and pickup check.
			return;
		}

		if (collider.gameObject.name == "EnemyBullet")
		{
			TakeDamage(enemyBulletDamage);
		}
		else if (collider.CompareTag("Mine"))
		{
			TakeDamage(mineDamage);
			// Disables only the collider, so the mine cannot hit twice but its object stays in the
			// scene.
			collider.gameObject.GetComponent<Collider>().enabled = false;
		}
		else if (collider.CompareTag("FirstAid"))
		{
			// At full health the pickup is left in place for later.
			if (health < 100)
			{
				int oldHealth = health;

				// The heal is capped at 100. For example, 90 gives 100, not 115.
				health = Mathf.Min(100, health + 25);

				AudioSystem.Instance.Play(AudioSystem.Instance.playerHeal);

				if (onHealthChanged != null)
				{
					onHealthChanged(oldHealth, health);
				}

				Destroy(collider.gameObject);
			}
		}
	}
	
	private float lastShootTime;

	void Update()
	{
		if (GameMenu.Instance.IsVisible())
		{
			return;
		}

		if (health > 0)
		{
			// A click fires only if more than 0.5 seconds have passed since the last shot.
			if (Input.GetMouseButtonDown(0) && (Time.time - lastShootTime > 0.5))
			{
				// Each axis gets up to ±0.1 added to the unit forward vector. This spread affects
				// only where wall decals land.
				Vector3 randomInaccuracy = new Vector3(Random.Range(-0.1f,0.1f), Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f));

				Ray ray = new Ray(viewCamera.position, viewCamera.forward);
				Ray rayWithInaccuracy = new Ray(viewCamera.position, viewCamera.forward + randomInaccuracy);

				RaycastHit hit;



				// Enemy hits use the exact ray. The inaccurate ray is cast only when that ray
				// misses or hits something other than an enemy.
				if (Physics.Raycast(ray, out hit, 100f) && hit.collider.CompareTag("Enemy"))
				{
					if (onPlayerDamagedEnemy != null)
					{
						onPlayerDamagedEnemy(hit.collider.gameObject, 20);
					}
				}
				else if (Physics.Raycast(rayWithInaccuracy, out hit, 100f) && hit.collider.CompareTag("Untagged"))
				{
					// Don't draw bullet holes on wall edges.
					Vector3 min = hit.collider.bounds.min;
					Vector3 max = hit.collider.bounds.max;

					float xMinDist = Mathf.Abs(hit.point.x - min.x);
					float xMaxDist = Mathf.Abs(max.x - hit.point.x);
					float zMinDist = Mathf.Abs(hit.point.z - min.z);
					float zMaxDist = Mathf.Abs(max.z - hit.point.z);

					bool insideWall = false;
					// On faces pointing toward +z, points within 0.2 of the collider's x bounds
					// count as an edge. For example, hit.x 4.9 with max.x 5 gives 0.1, so no hole
					// is drawn.
					if (hit.normal.z > 0.001f)
					{
						if (xMinDist < 0.2f || xMaxDist < 0.2f)
						{
							insideWall = true;
						}
					}
					// On faces pointing toward −x, the same test uses the z bounds.
					if (hit.normal.x < -0.99f)
					{
						if (zMinDist < 0.2f || zMaxDist < 0.2f)
						{
							insideWall = true;
						}
					}

					if (!insideWall)
					{
						bulletHoles[bulletHoleCounter].transform.position = hit.point;
						// Makes the decal face into the surface along the reversed normal.
						bulletHoles[bulletHoleCounter].transform.LookAt(hit.point - hit.normal * 10.0f);
						bulletHoleCounter = (bulletHoleCounter + 1) % bulletHoles.Length;

						// Wall pieces.
						Instantiate(wallPiecesPrefab, hit.point, Quaternion.identity);
					}
				}

				AudioSystem.Instance.Play(AudioSystem.Instance.gunShot);

				lastShootTime = Time.time;

				StartCoroutine(AnimateMuzzleFlash(muzzleFlashes));

				StartCoroutine(AnimateWeaponKickback());

				// Shifts the player itself 0.15 along its up axis on each shot.
				transform.localPosition += transform.up * 0.15f;
			}
		}
		else
		{
			if (Input.GetKeyUp(KeyCode.Space))
			{
				// Level reload.
				Time.timeScale = 1;
				// Time.timeScale is global and is not reset by loading a level, so it is restored
				// first.
				Application.LoadLevel(Application.loadedLevel);
			}
		}

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			GameMenu.Instance.Show();
		}
	}

	private Vector3 weaponRestPosition;

	private IEnumerator AnimateWeaponKickback()
	{
		// Moves back 0.01 per frame until 0.1 from the rest position, then forward again, ending snapped
		// to the exact rest position kept at Start, which a kickback begun during another can't displace.
		while (Mathf.Abs(weapon.localPosition.z - weaponRestPosition.z) < 0.1f)
		{
			weapon.localPosition =
				new Vector3(
				  weapon.localPosition.x,
				  weapon.localPosition.y,
				  weapon.localPosition.z - 0.01f);
			yield return null;
		}

		while (weapon.localPosition.z < weaponRestPosition.z)
		{
			weapon.localPosition =
				new Vector3(
				  weapon.localPosition.x,
				  weapon.localPosition.y,
				  weapon.localPosition.z + 0.01f);
			yield return null;
		}
		weapon.localPosition = new Vector3(weapon.localPosition.x, weapon.localPosition.y, weaponRestPosition.z);
	}
}
