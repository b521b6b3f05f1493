/*
 * Plays a six-step dialog sequence with only the shared character, which alternates between
 * anchored x 8 and x 80 and changes outfit, rotation and animation trigger at each step. Every
 * step slides the character up from y -400 and drops the bubble from y 900 using DOTween From
 * tweens, then sets the bubble's rich text. Steps 2 to 6 each toggle the bubble's mirroring. The
 * final step marks the story watched and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class Story7 : StoryScript
{
	/// <summary>
	/// Called by StoryScript.NextDialog with numbers from 1 up to amountDialogs. Any number without
	/// a case, including 0 or values above 6, reaches default and changes nothing.
	/// </summary>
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
			character1Script.gameObject.SetActive(true);
			character1Script.setPlayerOutfit (2);
			
			characterRT.rotation = Quaternion.Euler (0f, -1f, 0f) ;
			characterRT.anchoredPosition = new Vector3 (8f, -18f, -19f);
			characterRT.DOAnchorPosY (-400f, .4f,false).From().SetEase(Ease.OutBack);
			// Step 1 leaves the bubble's scale untouched, so the first dialog uses whatever facing
			// the bubble already has.
			character1Script.anim.SetTrigger ("storyhappy");
			
			// The bubble tween waits 0.2 s so it lands after the character has started rising.
			TextBubbleRT.DOAnchorPosY (900, .4f,false).SetDelay (.2f).From().SetEase(Ease.OutBack).Restart();
			dialogText.text = "<size=+5><color=#5C8CB0FF>YES!</color></size>\nIT STOPPED RAINING DUCKS";
			break;
		case 2:
			character1Script.gameObject.SetActive(true);
			character1Script.setPlayerOutfit (3);

			characterRT.rotation = Quaternion.Euler (0f, 20.74f , 0f) ;
			characterRT.anchoredPosition = new Vector3 (80f, -18f, -19f);
			characterRT.DOAnchorPosY (-400f, .4f,false).From().SetEase(Ease.OutBack);
			character1Script.anim.SetTrigger ("storyhappy");
			
			// The bubble mirrors to follow the character to x 80. The text child is negated as
			// well, so the two flips cancel and the text stays readable.
			TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
			dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);
			
			TextBubbleRT.DOAnchorPosY (900, .4f,false).SetDelay (.2f).From().SetEase(Ease.OutBack).Restart();
			dialogText.text = "<size=+5><color=#5C8CB0FF>WILLOW</color></size> GOT RALPH OFF THAT <size=+5>CLOUD</size>";
			break;
		case 3:
			character1Script.gameObject.SetActive(true);
			character1Script.setPlayerOutfit (4);
			
			characterRT.rotation = Quaternion.Euler (0f, -14f, 0f) ;
			characterRT.anchoredPosition = new Vector3 (8f, -18f, -19f);
			characterRT.DOAnchorPosY (-400f, .4f,false).From().SetEase(Ease.OutBack);
			character1Script.anim.SetTrigger ("storysad");
			
			// Each later step toggles again instead of setting a fixed sign, so the facing at step
			// n depends on every step before it. Steps 2 to 6 make five toggles, an odd count, so
			// the bubble ends mirrored relative to its facing before step 2.
			TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
			dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);
			
			TextBubbleRT.DOAnchorPosY (900, .4f,false).SetDelay (.2f).From().SetEase(Ease.OutBack).Restart();
			dialogText.text = "<size=+5><color=#5C8CB0FF>RALPH</color></size> WHAT WHERE YOU THINKING?";
			break;
		case 4:
			character1Script.gameObject.SetActive(true);
			character1Script.setPlayerOutfit (6);
			
			characterRT.rotation = Quaternion.Euler (0f, 20.74f , 0f) ;
			characterRT.anchoredPosition = new Vector3 (80f, -18f, -19f);
			characterRT.DOAnchorPosY (-400f, .4f,false).From().SetEase(Ease.OutBack);
			character1Script.anim.SetTrigger ("idle");
			
			TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
			dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);
			
			TextBubbleRT.DOAnchorPosY (900, .4f,false).SetDelay (.2f).From().SetEase(Ease.OutBack).Restart();
			dialogText.text = "I WANTED TO TEACH THEM TO <size=+5><color=#5C8CB0FF>FLY.</color></size>";
			break;
		case 5:
			character1Script.gameObject.SetActive(true);
			character1Script.setPlayerOutfit (3);
			
			characterRT.rotation = Quaternion.Euler (0f, -35f, 0f) ;
			characterRT.anchoredPosition = new Vector3 (8f, -18f, -19f);
			characterRT.DOAnchorPosY (-400f, .4f,false).From().SetEase(Ease.OutBack);
			character1Script.anim.SetTrigger ("idle");

			TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
			dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);
			
			TextBubbleRT.DOAnchorPosY (900, .4f,false).SetDelay (.2f).From().SetEase(Ease.OutBack).Restart();
			// The line break followed by a space puts the larger coloured word on its own line.
			dialogText.text = "HOW\n <size=+5><color=#5C8CB0FF>CUTE :)</color></size>";
			break;
		case 6:
			character1Script.gameObject.SetActive(true);
			character1Script.setPlayerOutfit (2);
			
			characterRT.rotation = Quaternion.Euler (0f, 30f , 0f) ;
			characterRT.anchoredPosition = new Vector3 (80f, -18f, -19f);
			characterRT.DOAnchorPosY (-400f, .4f,false).From().SetEase(Ease.OutBack);
			character1Script.anim.SetTrigger ("storylookup");
			
			TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
			dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);
			
			TextBubbleRT.DOAnchorPosY (900, .4f,false).SetDelay (.2f).From().SetEase(Ease.OutBack).Restart();
			dialogText.text = "<size=+5><color=#5C8CB0FF>LOL</color></size>";
			// Index 6 is the flag StoryRootScript checks separately, only when highestUnlocked is
			// 60 and lvl[59] is completed. Setting it here, at the last step, keeps that check
			// from starting the story again.
			GameDataScript.levelsdata.storiesWatched[6] = true;
			GameDataScript.levelsdata.Set_storiesWatched ();
			GameDataEditor.GDEDataManager.Save ();
			break;
		default:
			break;
		}
   	}
}
