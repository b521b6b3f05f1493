using UnityEngine;
using TMPro;

/// <summary>
/// The duck of fly levels. Like DuckScript, with its own events, but the top border does not hold
/// it: a duck bounced above flyOffY has flown off (only a hit, a catch or a fart carries it up).
/// </summary>
public class DuckScriptFreeMode : MonoBehaviour {

	public delegate void duckHit(int hitzone);
	public static event duckHit onDuckHit;

	public delegate void hitFloor();
	public static event hitFloor onHitFloor;

	public delegate void duckFlyOff();
	public static event duckFlyOff onDuckFlyOff;

	public bool applyInitForce = true;
	public float bounceSpeed = 11f;
	public float sideKick = 3f;
	public float maxFallSpeed = 4f;
	public float centerZone = 0.35f;
	public float coinChance = 0.3f;
	public float flyOffY = 10f;      // just above the top of the screen
	public float borderReach = 1.5f; // its radius plus half a side border's width
	public GameObject coinPrefab;
	public GameObject scoreTextPrefab;

	Rigidbody2D body;
	bool done;
	float sideBorderX;               // the side border it touched last

	void Awake ()
	{
		body = GetComponent<Rigidbody2D>();
	}

	void Start () {
		if (applyInitForce)
			body.velocity = new Vector2(Random.Range(-2f, 2f), bounceSpeed * 0.5f);
	}

	void Update () {
		if (done)
			return;
		if (body.velocity.y < -maxFallSpeed)
			body.velocity = new Vector2(body.velocity.x, -maxFallSpeed);
		// a hit while it still touches a side border must not carry it through that border
		if (sideBorderX != 0 && body.velocity.x * sideBorderX > 0 && Mathf.Abs(sideBorderX - transform.position.x) < borderReach)
			body.velocity = new Vector2(-body.velocity.x, body.velocity.y);
		if (transform.position.y > flyOffY)
		{
			done = true;
			if (onDuckFlyOff != null)
				onDuckFlyOff();
			Destroy(gameObject);
		}
	}

	public void OnCollisionEnter2D (Collision2D collision)
	{
		Touch(collision.gameObject);
	}

	public void OnTriggerEnter2D (Collider2D collision)
	{
		Touch(collision.gameObject);
	}

	void Touch (GameObject other)
	{
		if (done)
			return;
		switch (other.tag)
		{
		case "Snowball":
			Hit(other);
			break;
		case "Pet":
			PetScript pet = other.GetComponent<PetScript>();
			if (pet != null && pet.behavior == PetScript.PetBehaviors.Catch)
				body.velocity = new Vector2(body.velocity.x, bounceSpeed);
			break;
		case "Fart":
			body.velocity = new Vector2(body.velocity.x, bounceSpeed);
			break;
		case "BorderCollision":
			// side borders only; the top one lets it fly off
			Vector3 border = other.transform.position;
			if (Mathf.Abs(border.x) > Mathf.Abs(border.y))
			{
				sideBorderX = border.x;
				body.velocity = new Vector2(border.x > 0 ? -Mathf.Abs(body.velocity.x) : Mathf.Abs(body.velocity.x), body.velocity.y);
			}
			break;
		case "Floor":
			done = true;
			body.velocity = new Vector2(0, 0);
			body.gravityScale = 0;
			if (onHitFloor != null)
				onHitFloor();
			break;
		}
	}

	void Hit (GameObject ball)
	{
		float dx = transform.position.x - ball.transform.position.x;
		int hitzone = Mathf.Abs(dx) < centerZone ? 2 : 1;
		Destroy(ball);
		body.velocity = new Vector2(dx * sideKick, bounceSpeed);
		if (onDuckHit != null)
			onDuckHit(hitzone);
		if (coinPrefab != null && Random.Range(0f, 1f) < coinChance)
			Instantiate(coinPrefab, transform.position, Quaternion.identity);
		if (scoreTextPrefab != null)
		{
			GameObject text = Instantiate(scoreTextPrefab, transform.position, Quaternion.identity);
			TextMeshPro label = text.GetComponentInChildren<TextMeshPro>();
			if (label != null)
				label.text = "+" + hitzone;
		}
	}
}
