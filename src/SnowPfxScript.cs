/*
 * Once seen by a camera, destroys this effect 0.1 s before its particle duration ends.
 */
using UnityEngine;

public class SnowPfxScript : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	public void OnBecameVisible(){
		Destroy(gameObject, gameObject.GetComponent<ParticleSystem>().duration - 0.1f);
	}
}
