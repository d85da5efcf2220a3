/*
 * Moves a spawned projectile along a set direction every frame and removes it after three seconds
 * or on its first trigger contact with anything not tagged Respawn. On that contact, a raycast
 * along the same direction places wall debris where it lands.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	[SerializeField]
	private GameObject wallPiecesPrefab;
	private Vector3 direction;

	public void SetDirection(Vector3 dir)
	{
		direction = dir;
		if (direction.z > 0.99f || direction.z < -0.99f)
		{
			transform.localRotation = Quaternion.Euler(90, 0, 0);
		}
		else
		{
			// For example, direction (1,0,0) gives Euler(90,90,0), and (0,1,0) gives no rotation.
			transform.localRotation = Quaternion.Euler(direction.x * 90, direction.x * 90, 0);
		}
	}

	private void Start()
	{
		Destroy(gameObject, 3.0f);
	}

	void OnTriggerEnter(Collider collider)
	{
		if (!collider.gameObject.CompareTag("Respawn"))
		{
			RaycastHit hit;
			if (Physics.Raycast(new Ray(transform.position, direction), out hit, 100f) &&
				!hit.collider.CompareTag("Respawn"))
			{
				Instantiate(wallPiecesPrefab, hit.point, Quaternion.identity);
			}

			Destroy(gameObject);
		}
	}

	void Update()
	{
		// The speed is 6 units per second times the length of direction, which is not normalized
		// here.
		transform.localPosition += direction * 6 * Time.deltaTime;
	}
}
