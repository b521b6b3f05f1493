using UnityEngine;

/// <summary>
/// The thrower on the crate line. A swipe moves it one lane, a tap throws a snowball upward for 1
/// ammo.
/// </summary>
public class Player : MonoBehaviour {

	// Lane 1..4 (1-based, as GameplayMasterScript.SpawnCrate compares it with its 1..3 pick).
	public int tilePosition = 2;
	public bool canShoot = true;
	public float[] laneX = { -3.46f, -1.23f, 1.23f, 3.46f };
	public float moveSpeed = 25f;
	public GameObject snowballPrefab;
	public float throwSpeed = 15f;
	public float throwHeight = 1f;

	void OnEnable ()
	{
		swipeDetection.onSwipeLeft += MoveLeft;
		swipeDetection.onSwipeRight += MoveRight;
		swipeDetection.onNoSwipe += Throw;
		// the lane nearest to where the player stands
		int nearest = 0;
		for (int i = 1; i < laneX.Length; i++)
		{
			if (Mathf.Abs(laneX[i] - transform.position.x) < Mathf.Abs(laneX[nearest] - transform.position.x))
				nearest = i;
		}
		tilePosition = nearest + 1;
	}

	void OnDisable ()
	{
		swipeDetection.onSwipeLeft -= MoveLeft;
		swipeDetection.onSwipeRight -= MoveRight;
		swipeDetection.onNoSwipe -= Throw;
	}

	void Update () {
		// run toward the lane's x
		Vector3 pos = transform.position;
		pos.x = Mathf.MoveTowards(pos.x, laneX[tilePosition - 1], moveSpeed * Time.deltaTime);
		transform.position = pos;
	}

	void MoveLeft ()
	{
		// no moves while time stands still (pause, tutorial hold)
		if (Time.timeScale > 0)
			tilePosition = Mathf.Clamp(tilePosition - 1, 1, laneX.Length);
	}

	void MoveRight ()
	{
		if (Time.timeScale > 0)
			tilePosition = Mathf.Clamp(tilePosition + 1, 1, laneX.Length);
	}

	void Throw ()
	{
		if (!GameDataScript.GameplayActive || !canShoot || GameplayMasterScript.Ammo <= 0)
			return;
		GameplayMasterScript.Ammo -= 1;
		GameObject ball = Instantiate(snowballPrefab, transform.position + new Vector3(0, throwHeight, 0), Quaternion.identity);
		Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
		if (body != null)
			body.velocity = new Vector2(0, throwSpeed);
	}
}
