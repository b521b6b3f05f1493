using UnityEngine;

/// <summary>
/// This component does nothing yet. Both callbacks are empty.
/// </summary>
public class TutorialBubbleScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
