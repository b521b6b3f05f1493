using UnityEngine;

public class AmmoCrateScript : MonoBehaviour
{
    public delegate void collectAmmo();
    public static event collectAmmo onCollectAmmo;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Either the player or the pet can pick it up. It adds 20 ammo with no cap here, then the
        // crate destroys itself.
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Pet")
        {
            GameplayMasterScript.Ammo += 20;
            GameplayMasterScript.TutorialAmmo++;
            GameplayMasterScript.AmmoCrateAcitve = false;
            if (onCollectAmmo != null)
                onCollectAmmo();

            Destroy(gameObject);

        }
    }
}
