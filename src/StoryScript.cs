using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// Base class for a story scene. Subclasses lay out each numbered dialog in CreateDialog.
/// </summary>
public class StoryScript : MonoBehaviour 
{
	protected int currentDialog;     
	public int amountDialogs; //number of dialogs the story has
	public int storyID;      //unique ID
	public GameObject MapPlayer; //player on the map
	public PlayerStoryScript character1Script; //the animated character script on the dialog
	public GameObject TextBubble; //gameobject of the dialog textbubble


	private void OnEnable()
	{
		// Resetting here makes every activation replay from dialog 1.
		currentDialog = 0;
		MapPlayer.SetActive (false); //hide maplayer sprite
		// If amountDialogs is 0, this call exits the story at once.
		NextDialog ();
	}

	private void OnDisable()
	{
		MapPlayer.SetActive (true); //show maplayer sprite again
	}

	public void NextDialog()
	{
		// currentDialog runs from 1 to amountDialogs. The call after the last dialog closes the
		// story.
		if (currentDialog < amountDialogs) { //if dialog number is reached we exit the story
			currentDialog++;
			CreateDialog (currentDialog);
		} else {
			ExitStory(); //exit story after last dialog
		}
	}

	void Start () 
	{

	}

	void Update () 
	{
	
	}

	public virtual void CreateDialog(int number){}

	public virtual void ExitStory(){
		// Deactivating fires OnDisable, which brings the map player back.
		this.gameObject.SetActive (false);
	}
}
