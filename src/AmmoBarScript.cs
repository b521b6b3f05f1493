using UnityEngine;

public class AmmoBarScript : MonoBehaviour
{
    public float maxHeight = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Height is proportional to Ammo / MaxAmmo. With maxHeight 1, MaxAmmo 100 and Ammo 40 it
        // is 0.4.
        float heightNeeded = maxHeight / GameplayMasterScript.MaxAmmo * GameplayMasterScript.Ammo;

        transform.localScale = new Vector3(transform.localScale.x, heightNeeded, transform.localScale.z);
    }
}
