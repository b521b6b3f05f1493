/*
 * Removes the snowball when it hits an object tagged BorderCollision and spawns a snow effect
 * where it was.
 */
using UnityEngine;

public class SnowballScript : MonoBehaviour {

    public GameObject snowPfxPrefab;

	void Start () {
		
	}
	
	void Update () {
		
	}
        public void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.tag == "BorderCollision")
            {
            	Instantiate(snowPfxPrefab, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
}
