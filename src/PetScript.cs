using UnityEngine;
using GameDataEditor;

/// <summary>
/// The pet: shows its skin (menu, round, stories) and, in a round, runs along the crate line doing
/// the ability the AbilityScripts switch on. The duck and the pickups react to its touch.
/// </summary>
public class PetScript : MonoBehaviour {

	public enum PetBehaviors { None, Catch, Collect, Fart, Shoot }
	public PetBehaviors behavior = PetBehaviors.None;

	public delegate void petSkinUpdated();
	public static event petSkinUpdated onPetSkinUpdated;

	public float runSpeed = 8f;
	public float minX = -4.5f;
	public float maxX = 4.5f;
	public float followOffset = -1.2f; // beside the player when idle
	public GameObject snowballPrefab;
	public float throwSpeed = 15f;
	public float shootInterval = 0.5f;
	public GameObject fartPrefab;
	public float fartInterval = 2f;
	public float fartRiseSpeed = 5f;
	public float fartLifetime = 1.8f;

	GDEPetData _petData;
	float actTimer;

	// Made on first use, so a pet whose object is still inactive can be read by the menu scripts.
	public GDEPetData petData
	{
		get
		{
			if (_petData == null)
				_petData = new GDEPetData(GDEItemKeys.Pet_Pet);
			return _petData;
		}
	}

	void OnEnable ()
	{
		// fresh from the saved values, which another pet object may have changed
		_petData = new GDEPetData(GDEItemKeys.Pet_Pet);
		behavior = PetBehaviors.None;
		if (GameDataScript.gameMode == "story")
			ShowSkin(GameDataScript.levelsdata.petSkinID);
		else
			ShowSkin(petData.petSkin);
	}

	void Start () {
		// after this frame's Starts: lets the pet screen learn the current (valid) skin
		if (GameDataScript.gameMode != "story")
			Invoke("SetPetSkin", 0f);
	}

	public void SetBehavior (PetBehaviors newBehavior)
	{
		behavior = newBehavior;
		actTimer = 0;
	}

	public void SetPetSkin ()
	{
		ShowSkin(petData.petSkin);
		if (onPetSkinUpdated != null)
			onPetSkinUpdated();
	}

	// The pet screen's arrows, over all skins; AbilityUiScript shows the buy button on a locked one.
	public void NextSkin ()
	{
		StepSkin(1);
	}

	public void PreviousSkin ()
	{
		StepSkin(-1);
	}

	void StepSkin (int step)
	{
		int count = petData.unlockedSkins.Count;
		petData.petSkin = (petData.petSkin + step + count) % count;
		SetPetSkin();
	}

	void ShowSkin (int skin)
	{
		SpriteRenderer sprite = GetComponentInChildren<SpriteRenderer>();
		if (sprite != null)
			sprite.sprite = Resources.Load<Sprite>("Textures/Previews/Animal_" + (skin + 1));
	}

	void Update () {
		if (GameDataScript.gameState != GameDataScript.GameState.game || !GameDataScript.GameplayActive)
			return;
		GameObject target = null;
		switch (behavior)
		{
		case PetBehaviors.None:
			target = GameObject.FindGameObjectWithTag("Player");
			break;
		case PetBehaviors.Collect:
			target = Nearest("Coin", Nearest("Ammo", null));
			break;
		default: // Catch, Fart, Shoot: under the lowest duck
			foreach (GameObject duck in GameObject.FindGameObjectsWithTag("Duck"))
			{
				if (target == null || duck.transform.position.y < target.transform.position.y)
					target = duck;
			}
			break;
		}
		if (target == null)
			return;
		float targetX = target.transform.position.x + (behavior == PetBehaviors.None ? followOffset : 0);
		RunTo(Mathf.Clamp(targetX, minX, maxX));

		actTimer -= Time.deltaTime;
		if (actTimer > 0)
			return;
		if (behavior == PetBehaviors.Fart)
		{
			actTimer = fartInterval;
			Launch(fartPrefab, fartRiseSpeed, fartLifetime);
		}
		else if (behavior == PetBehaviors.Shoot && Mathf.Abs(targetX - transform.position.x) < 0.5f)
		{
			actTimer = shootInterval;
			Launch(snowballPrefab, throwSpeed, 0);
		}
	}

	void RunTo (float x)
	{
		Vector3 pos = transform.position;
		pos.x = Mathf.MoveTowards(pos.x, x, runSpeed * Time.deltaTime);
		transform.position = pos;
	}

	// the nearest (along x) object with that tag, or best when it is nearer
	GameObject Nearest (string tag, GameObject best)
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
		{
			if (best == null || Mathf.Abs(go.transform.position.x - transform.position.x) < Mathf.Abs(best.transform.position.x - transform.position.x))
				best = go;
		}
		return best;
	}

	// a snowball (no ammo spent) or a fart cloud, sent upward from above the pet
	void Launch (GameObject prefab, float speed, float lifetime)
	{
		GameObject thing = Instantiate(prefab, transform.position + new Vector3(0, 1f, 0), Quaternion.identity);
		Rigidbody2D body = thing.GetComponent<Rigidbody2D>();
		if (body != null)
			body.velocity = new Vector2(0, speed);
		if (lifetime > 0)
			Destroy(thing, lifetime);
	}
}
