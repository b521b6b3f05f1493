using UnityEngine;

/// <summary>
/// The duck of fly levels: a DuckScript with its own events (GameplayMasterScript subscribes both
/// classes, so shared events would score twice), which the top border does not hold: a duck bounced
/// above flyOffY has flown off (only a hit, a catch or a fart carries it up) and falls again from
/// where fly ducks spawn, so that the round goes on until a duck lands.
/// </summary>
public class DuckScriptFreeMode : DuckScript {

	public static new event duckHit onDuckHit;
	public static new event hitFloor onHitFloor;

	public delegate void duckFlyOff();
	public static event duckFlyOff onDuckFlyOff;

	public float flyOffY = 10f;      // just above the top of the screen
	public float respawnY = 7f;      // where GameplayMasterScript spawns fly ducks

	protected override void Update () {
		if (done)
			return;
		base.Update();
		if (transform.position.y > flyOffY)
		{
			if (onDuckFlyOff != null)
				onDuckFlyOff();
			transform.position = new Vector3(0, respawnY, 0);
			body.velocity = new Vector2(0, 0);
		}
	}

	protected override void RaiseHit (int hitzone)
	{
		if (onDuckHit != null)
			onDuckHit(hitzone);
	}

	protected override void RaiseFloor ()
	{
		if (onHitFloor != null)
			onHitFloor();
	}

	// side borders only; the top one lets it fly off
	protected override void Border (Vector3 border)
	{
		if (Mathf.Abs(border.x) > Mathf.Abs(border.y))
			base.Border(border);
	}
}
