using UnityEngine;
using TMPro;

/// <summary>
/// A falling duck. A snowball hit bounces it up and scores (2 near the middle, 1 at the edge), may
/// drop a coin and shows a floating score; the pet's catch and a fart cloud bounce it up too; the
/// side borders send it back, the top border down; the floor ends the round.
/// </summary>
public class DuckScript : MonoBehaviour {

	public delegate void duckHit(int hitzone);
	public static event duckHit onDuckHit;

	public delegate void hitFloor();
	public static event hitFloor onHitFloor;

	public bool applyInitForce = true;
	public float bounceSpeed = 9f;
	public float sideKick = 3f;      // sideways speed per unit the hit is off the middle
	public float maxFallSpeed = 4f;
	public float centerZone = 0.35f; // a hit closer than this to the middle is zone 2
	public float coinChance = 0.3f;
	public float borderReach = 1.5f; // its radius plus half a side border's width
	public GameObject coinPrefab;
	public GameObject scoreTextPrefab;

	protected Rigidbody2D body;
	protected bool done;             // on the floor
	float sideBorderX;               // the side border it touched last

	void Awake ()
	{
		body = GetComponent<Rigidbody2D>();
	}

	void Start () {
		if (applyInitForce)
			body.velocity = new Vector2(Random.Range(-2f, 2f), bounceSpeed * 0.5f);
	}

	protected virtual void Update () {
		// ducks glide: the fall speed is capped
		if (body.velocity.y < -maxFallSpeed)
			body.velocity = new Vector2(body.velocity.x, -maxFallSpeed);
		// a hit while it still touches a side border must not carry it through that border
		if (sideBorderX != 0 && body.velocity.x * sideBorderX > 0 && Mathf.Abs(sideBorderX - transform.position.x) < borderReach)
			body.velocity = new Vector2(-body.velocity.x, body.velocity.y);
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
			Border(other.transform.position);
			break;
		case "Floor":
			done = true;
			body.velocity = new Vector2(0, 0);
			body.gravityScale = 0;
			RaiseFloor();
			break;
		}
	}

	void Hit (GameObject ball)
	{
		float dx = transform.position.x - ball.transform.position.x;
		int hitzone = Mathf.Abs(dx) < centerZone ? 2 : 1;
		Destroy(ball);
		body.velocity = new Vector2(dx * sideKick, bounceSpeed);
		RaiseHit(hitzone);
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

	protected virtual void RaiseHit (int hitzone)
	{
		if (onDuckHit != null)
			onDuckHit(hitzone);
	}

	protected virtual void RaiseFloor ()
	{
		if (onHitFloor != null)
			onHitFloor();
	}

	protected virtual void Border (Vector3 border)
	{
		// borders sit on the axes: the side ones at +-x, the top one at +y
		Vector2 v = body.velocity;
		if (Mathf.Abs(border.x) > Mathf.Abs(border.y))
		{
			sideBorderX = border.x;
			v.x = border.x > 0 ? -Mathf.Abs(v.x) : Mathf.Abs(v.x);
		}
		else
			v.y = -Mathf.Abs(v.y);
		body.velocity = v;
	}
}
