using UnityEngine;

/// <summary>
/// The character screen's clothing tabs. Child 0 of each tab is its "new" marker, which
/// MenuUiScript lights when an item of that kind is new.
/// </summary>
public class CharacterUiScript : MonoBehaviour {

	public GameObject hatsButton;
	public GameObject headsButton;
	public GameObject bodiesButton;
	public GameObject trousersButton;
}
