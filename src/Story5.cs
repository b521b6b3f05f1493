/*
 * Drives a three-step story sequence; StoryScript.NextDialog calls CreateDialog with 1, 2 and 3 in
 * turn. Each step poses the shared character and slides it and the text bubble in with DOTween,
 * then sets the bubble's rich text. Steps 2 and 3 mirror the bubble relative to its current
 * facing. Step 3 records the story as watched and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class Story5 : StoryScript
{
	public GameObject storyPetGO; //duckling 
	public override void CreateDialog(int number)
	{
		//cache components
		RectTransform characterRT = character1Script.gameObject.GetComponent<RectTransform>();
		RectTransform TextBubbleRT = TextBubble.gameObject.GetComponent<RectTransform>();
		RectTransform dialogTextRT = TextBubble.transform.GetChild (0).gameObject.GetComponent<RectTransform>();
		TextMeshProUGUI dialogText = TextBubble.transform.GetChild (0).gameObject.GetComponent<TextMeshProUGUI>();

		//We switch the storie animations and dialog
		switch (number) {
		case 1:
			storyPetGO.SetActive (false);
			character1Script.gameObject.SetActive(true);
			character1Script.setPlayerOutfit (3);

			characterRT.rotation = Quaternion.Euler (0f, -1f, 0f) ;
			characterRT.anchoredPosition = new Vector3 (8f, -18f, -19f);
			// From() makes the tween run from y -400 to the y just set (-18), so the character
			// rises into place over 0.4 s with an OutBack overshoot.
			characterRT.DOAnchorPosY (-400f, .4f,false).From ().SetEase (Ease.OutBack);
			character1Script.anim.SetTrigger ("storylookup");

			// The bubble likewise drops from y 900 to its current anchored y, starting 0.2 s after
			// the character, and Restart replays it from the beginning.
			TextBubbleRT.DOAnchorPosY (900, .4f,false).SetDelay (.2f).From ().SetEase (Ease.OutBack).Restart();
			dialogText.text = "<size=+5><color=#5C8CB0FF>ARGH!</color></size>\nTHE CLOUD IS MOVING OVER A\n<size=+5><color=#5C8CB0FF>VULCANO!</color></size> ";
			break;
		case 2:
			character1Script.gameObject.SetActive(true);
			character1Script.setPlayerOutfit (2);

			characterRT.rotation = Quaternion.Euler (0f, 20.74f , 0f) ;
			characterRT.anchoredPosition = new Vector3 (80f, -18f, -19f);
			characterRT.DOAnchorPosY (-400f, .4f,false).From().SetEase(Ease.OutBack);
			character1Script.anim.SetTrigger ("storylookup");

			// Negating x mirrors the bubble toward the character, which now stands at x 80. The
			// text child is negated too, so the two flips cancel and the text is not mirrored.
			// Because the sign is toggled rather than set, steps 2 and 3 together return the
			// bubble to its step 1 facing.
			TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
			dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);

			TextBubbleRT.DOAnchorPosY (900, .4f,false).SetDelay (.2f).From().SetEase(Ease.OutBack).Restart();
			dialogText.text = "AND EVEN MORE DUCKIES ARE <size=+5><color=#5C8CB0FF>FALLLING DOWN!</color></size>";
			break;
		case 3:
			character1Script.gameObject.SetActive(true);
			character1Script.setPlayerOutfit (4);
            
            characterRT.rotation = Quaternion.Euler (0f, -29 , 0f) ;
            characterRT.anchoredPosition = new Vector3 (8f, -18f, -19f);
            characterRT.DOAnchorPosY (-400f, .4f,false).From().SetEase(Ease.OutBack);
            character1Script.anim.SetTrigger ("storyrun");
            
			TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
			dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);
            
            TextBubbleRT.DOAnchorPosY(900, .4f, false).SetDelay(.2f).From().SetEase(Ease.OutBack).Restart();
            dialogText.text = "IT'S GETTING <size=+5>HOT</size> HERE! LET'S <size=+5><color=#5C8CB0FF>RESCUE</color></size> THEM.";
			// Index 4 is the flag StoryRootScript checks when highestUnlocked is 41. It is set
			// when the last dialog is built, before Set_storiesWatched and Save run.
			GameDataScript.levelsdata.storiesWatched[4] = true;
		    GameDataScript.levelsdata.Set_storiesWatched ();
		    GameDataEditor.GDEDataManager.Save ();
		    break;
		default:
			break;
		}
   	}
}
