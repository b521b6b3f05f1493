using UnityEngine;

public class SweetsScript : MonoBehaviour { //sweets (soon to be coins) collected by the duckys

    public GameObject StarPfxPrefab;

    //create event to listen to from outside the script
    public delegate void duckCollectSweet();
    /// <summary>
    /// The event is static, so one subscription hears every sweet in the scene.
    /// </summary>
    public static event duckCollectSweet onDuckCollectSweet;
  

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}


    public void OnTriggerEnter2D (Collider2D collision) { 

        if(collision.gameObject.tag == "Duck"){

            // The star effect is spawned only when someone is listening.
            if (onDuckCollectSweet != null)
            {
                onDuckCollectSweet();
                Instantiate(StarPfxPrefab, transform.position, Quaternion.identity);
            }
            // The sweet is destroyed on any duck contact, whether or not the event has listeners.
            Destroy(this.gameObject);
        }
    }
}
