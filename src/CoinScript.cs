using UnityEngine;

/// <summary>
/// A coin dropped by a hit duck. It falls; the player or the pet picks it up on contact. On the
/// floor it stops and stays a few seconds.
/// </summary>
public class CoinScript : MonoBehaviour {

	public delegate void collectCoin();
	public static event collectCoin onCollectCoin;

	public float floorLifetime = 4f;
	bool collected;

	public void OnTriggerEnter2D (Collider2D collision)
	{
		Touch(collision.gameObject);
	}

	public void OnCollisionEnter2D (Collision2D collision)
	{
		Touch(collision.gameObject);
	}

	void Touch (GameObject other)
	{
		if (collected)
			return;
		if (other.tag == "Player" || other.tag == "Pet")
		{
			// collected once, even when the player and the pet touch it in the same frame
			collected = true;
			if (onCollectCoin != null)
				onCollectCoin();
			Destroy(gameObject);
		}
		else if (other.tag == "Floor")
		{
			Rigidbody2D body = GetComponent<Rigidbody2D>();
			if (body != null)
			{
				body.velocity = new Vector2(0, 0);
				body.gravityScale = 0;
			}
			Destroy(gameObject, floorLifetime);
		}
	}
}
