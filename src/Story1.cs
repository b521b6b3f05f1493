/*
 * Plays one of three steps of a story dialog. Each step puts the story character in an outfit,
 * places and rotates it, tweens it and the text bubble in, fires an animator trigger and sets the
 * bubble text. Steps 2 and 3 mirror the bubble, and only step 3 records the story as watched and
 * saves.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class Story1 : StoryScript {

	public override void CreateDialog (int number) {
		
		RectTransform character1RT = character1Script.gameObject.GetComponent<RectTransform>();
		RectTransform textBubbleRT = TextBubble.gameObject.GetComponent<RectTransform>();
		// The bubble's first child holds the text; its transform is flipped together with the
		// bubble in steps 2 and 3.
		RectTransform textRT = TextBubble.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
		TextMeshProUGUI textMP = TextBubble.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();

		// Each call is one dialog step; numbers other than 1 to 3 change nothing.
		switch (number) {
			case 1:
				// Change Outfit
				character1Script.setPlayerOutfit(3);
				character1RT.rotation = Quaternion.Euler(0f, 0.0f, 0f);
				character1RT.anchoredPosition = new Vector3(8f, -18.0f, -19.0f);
				// Character
				character1RT.DOAnchorPosY(-400f,0.4f).From().SetEase(Ease.OutBack);
				character1Script.anim.SetTrigger("storylookup");
				// TextBubble
				textBubbleRT.DOAnchorPosY(900f,0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).Restart();
				// TextBubble text
				textMP.text = "OMG!!\n <size=+5><color=#5C8CB0FF>SQUID!!!</color></size> DUCKIES ARE FALLING FROM\n<size=+5><color=#5C8CB0FF>THE SKY!</color></size>";
				
			break;

			case 2:
				// Change Outfit
				character1Script.setPlayerOutfit(2);
				character1RT.rotation = Quaternion.Euler(13.6f, 0.0f, 0f);
				character1RT.anchoredPosition = new Vector3(80f, -18.0f, -19.0f);
				// Tween Story
				character1RT.DOAnchorPosY(-400f,0.4f).From().SetEase(Ease.OutBack).Restart();
				character1Script.anim.SetTrigger("storypickup");
				// TextBuble
				textBubbleRT.DOAnchorPosY(900f,0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).Restart();

				//switch x scale (-1) = face mirrored
				// TextBubble
				textBubbleRT.localScale = new Vector3(textBubbleRT.localScale.x*(-1), textBubbleRT.localScale.y, textBubbleRT.localScale.z);
				// TextBubble text
				textRT.localScale = new Vector3(textRT.localScale.x*(-1), textRT.localScale.y, textRT.localScale.z);
				// The two x-scale negations above mirror the bubble to the other side, and
				// flipping its text child too keeps the text readable. Because they negate rather
				// than set the scale, each call to step 2 or 3 swaps the side again.
				textMP.text = "QUICK! GRAB SOME SNOW AND\n<size=+5><color=#5C8CB0FF>KEEP THEM UP!</color></size>";
				
			break;

			case 3:
				// Change Outfit
				character1Script.setPlayerOutfit(3);
				character1RT.rotation = Quaternion.Euler(0f, -17.64f, 0f);
				character1RT.anchoredPosition = new Vector3(8f, -18.0f, -19.0f);
				// Tween Story
				character1RT.DOAnchorPosY(-400f,0.4f).From().SetEase(Ease.OutBack).Restart();
				character1Script.anim.SetTrigger("storyhappy");
				// TextBuble
				textBubbleRT.DOAnchorPosY(900f,0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).Restart();

				//switch x scale (-1) = face mirrored
				// TextBubble
				textBubbleRT.localScale = new Vector3(textBubbleRT.localScale.x*(-1), textBubbleRT.localScale.y, textBubbleRT.localScale.z);
				// TextBubble text
				textRT.localScale = new Vector3(textRT.localScale.x*(-1), textRT.localScale.y, textRT.localScale.z);
				textMP.text = "<color=#5C8CB0FF><size=+5>OH YEAH!</size></color>\nLET US SAFE THE\n<size=+5><color=#5C8CB0FF>DUCKIES!</color></size>";
				// Index 0 is this story. Leaving after step 1 or 2 never sets it.
				GameDataScript.levelsdata.storiesWatched[0] = true;
				GameDataScript.levelsdata.Set_storiesWatched();
				GameDataEditor.GDEDataManager.Save();
			break;

			default:   
			break;
		}
	}
}
