/*
 * Plays a five-step story sequence with the shared character and a pet object. Each CreateDialog
 * step poses and slides in the character, slides in the text bubble and sets its rich text. Steps
 * 2 to 5 each toggle the bubble's mirroring, so its facing builds on the step before. Step 4 swaps
 * the character for storyPetGO after setting the pet skin. Step 5 marks the story watched and
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class Story6 : StoryScript
{
    public GameObject storyPetGO;
    public override void CreateDialog(int number)
    {
        //cache components
        RectTransform characterRT = character1Script.gameObject.GetComponent<RectTransform>();
        RectTransform TextBubbleRT = TextBubble.gameObject.GetComponent<RectTransform>();
        RectTransform dialogTextRT = TextBubble.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
        TextMeshProUGUI dialogText = TextBubble.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();

        //We switch the storie animations and dialog
        switch (number)
        {
            case 1:
                // Hidden at step 1, so within this sequence the pet only appears from step 4
                // onward.
                storyPetGO.SetActive(false);
                character1Script.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(2);

                characterRT.rotation = Quaternion.Euler(0f, 9.4f, 0f);
                characterRT.anchoredPosition = new Vector3(8f, -18f, -19f);
                characterRT.DOAnchorPosY(-400f, .4f, false).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storylookup");

                TextBubbleRT.DOAnchorPosY(900, .4f, false).SetDelay(.2f).From().SetEase(Ease.OutBack).Restart();
                dialogText.text = "<size=+5>ASHDUBH</size> ISN'T THIS YOUR MONKEY <size=+5><color=#5C8CB0FF>RALPH</color></size> IN THE <size=+5>CLOUD</size>";
                break;
            case 2:
                character1Script.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(4);

                characterRT.rotation = Quaternion.Euler(0f, 20.74f, 0f);
                characterRT.anchoredPosition = new Vector3(80f, -18f, -19f);
                characterRT.DOAnchorPosY(-400f, .4f, false).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storyrun");

                // Steps 2 to 5 make four toggles, an even number, so the bubble and text end
                // facing as they did at step 1. The text child is flipped with its parent so the
                // two negations cancel and the text is not mirrored.
                TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
                dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);

                TextBubbleRT.DOAnchorPosY(900, .4f, false).SetDelay(.2f).From().SetEase(Ease.OutBack).Restart();
                dialogText.text = "RAAAAAAAAAALPH <size=+5><color=#5C8CB0FF>STOP!</color></size>";
                break;
            case 3:
                character1Script.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(3);

                characterRT.rotation = Quaternion.Euler(0f, 3.15f, 0f);
                characterRT.anchoredPosition = new Vector3(8f, -18f, -19f);
                characterRT.DOAnchorPosY(-400f, .4f, false).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storylookup");

                TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
                dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);

                TextBubbleRT.DOAnchorPosY(900, .4f, false).SetDelay(.2f).From().SetEase(Ease.OutBack).Restart();
                dialogText.text = "<size=+5>RALPH!!</size>";
                break;
            case 4:
                // The character is hidden for this step so that only the pet is shown, and
                // petSkinID is set to 6 before the pet object is enabled.
                character1Script.gameObject.SetActive(false);
                GameDataScript.levelsdata.petSkinID = 6;
                storyPetGO.SetActive(true);

                // DOMoveY works in world space: From() starts the pet at world y 8 and brings it
                // to the position it already has, over 0.4 s with OutBack.
                storyPetGO.transform.DOMoveY(8f, .4f, false).SetEase(Ease.OutBack).From().Restart();

                TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
                dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);

                TextBubbleRT.DOAnchorPosY(900, .4f, false).SetDelay(.2f).From().SetEase(Ease.OutBack).Restart();
                dialogText.text = "MEOW";
                break;
            case 5:
                character1Script.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(2);

                characterRT.rotation = Quaternion.Euler(0f, -42f, 0f);
                characterRT.anchoredPosition = new Vector3(8f, -18f, -19f);
                characterRT.DOAnchorPosY(-400f, .4f, false).From().SetEase(Ease.OutBack).Restart();
                // Two triggers are set in the same call, storypickup and then storyhappy; which
                // one plays depends on the Animator's transitions.
                character1Script.anim.SetTrigger("storypickup");

                TextBubbleRT.localScale = new Vector3(TextBubbleRT.localScale.x * -1, TextBubbleRT.localScale.y, TextBubbleRT.localScale.z);
                character1Script.anim.SetTrigger("storyhappy");
                dialogTextRT.localScale = new Vector3(dialogTextRT.localScale.x * -1, dialogTextRT.localScale.y, dialogTextRT.localScale.z);

                TextBubbleRT.DOAnchorPosY(900, .4f, false).SetDelay(.2f).From().SetEase(Ease.OutBack).Restart();
                dialogText.text = "<size=+5><color=#5C8CB0FF>WILLOW!</color></size> HELP US TO GET RALPH DOWN!";
                // Index 5 is the flag StoryRootScript checks for highestUnlocked 51. Once it is
                // set, enabling that root no longer starts this story.
                GameDataScript.levelsdata.storiesWatched[5] = true;
                GameDataScript.levelsdata.Set_storiesWatched();
                GameDataEditor.GDEDataManager.Save();
                break;
            default:
                break;
        }
    }
}
