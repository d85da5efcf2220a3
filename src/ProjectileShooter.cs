/*
 * Fires projectiles on a fixed timer: after shootInterval, and then every shootInterval, it plays
 * a sound, spawns a projectile two direction-lengths ahead, passes it the direction, and puts up
 * smoke that lasts two seconds.
 */
using UnityEngine;

public class ProjectileShooter : MonoBehaviour
{
	[SerializeField]
	private GameObject projectilePrefab;
	[SerializeField]
	private GameObject smokePrefab;
	[SerializeField]
	private float shootInterval = 2f;
	[SerializeField]
	private Vector3 shootDirection;

	void Start()
	{
		// The method is found by the string name, which must match ShootProjectile.
		InvokeRepeating("ShootProjectile", shootInterval, shootInterval);
	}

	void ShootProjectile()
	{
		AudioSystem.Instance.Play(AudioSystem.Instance.trigger);

		GameObject newProjectileObj = Instantiate(projectilePrefab,
			transform.position + shootDirection * 2,
			transform.rotation);
		Projectile projectile = newProjectileObj.GetComponent<Projectile>();
		projectile.SetDirection(shootDirection);

		GameObject smoke = Instantiate(smokePrefab,
										transform.position + shootDirection,
										Quaternion.LookRotation(Vector3.up));
		Destroy(smoke, 2.0f);
	}
}
