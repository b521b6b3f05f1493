/*
 * Plays a six-step dialogue: steps 1 to 5 switch the character between outfits and poses, and step
 * 6 hides it and shows a pet with skin ID 8 before marking the story watched and saving. Every
 * step looks up the bubble and its text child first, then applies one pose, tweens and text.
 * Because steps 2 to 6 each toggle the bubble's mirroring, running them out of order or twice
 * shows the bubble on the other side.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;
using TMPro;
using DG.Tweening.Plugins.Options;
public class Story4 : StoryScript
{
    public GameObject storyPetGO;
    /// <summary>
    /// Numbers outside 1 to 6 fall to the default case, so only the component lookups run.
    /// </summary>
    public override void CreateDialog(int number)
    {
        RectTransform charRect = character1Script.gameObject.GetComponent<RectTransform>();
        RectTransform textBubbleRect = TextBubble.gameObject.GetComponent<RectTransform>();
        // The text element is taken from the bubble's first child; a different hierarchy gives a
        // null component and a failure at the text assignment.
        RectTransform textRect = TextBubble.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
        TextMeshProUGUI dialogText = TextBubble.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
        switch (number)
        {
            case 1:
                // The pet stays hidden through the character's lines until step 6 enables it.
                storyPetGO.SetActive(false);
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(4);
                charRect.rotation = Quaternion.Euler(0, -1, 0);
                charRect.anchoredPosition = new Vector3(8, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storytalking");
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "<size=+5><color=#5C8CB0FF>HEY GUYS!</color></size>\nNICE TO SEE YOU!";
                break;
            case 2:
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(2);
                charRect.rotation = Quaternion.Euler(0, 20.74f, 0);
                // Steps 2 and 4 place the character at anchored X 80 and steps 1, 3 and 5 at X 8,
                // so it shifts sideways each step as it rises from Y -400 to -18.
                charRect.anchoredPosition = new Vector3(80, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storyhappy");
                // From x = 1, the bubble is at 1 after step 1 and -1, 1, -1, 1, -1 after steps 2
                // to 6, so the scene ends with the bubble mirrored; the text child flips alongside
                // so the words are never drawn backwards.
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "<size=+5><color=#5C8CB0FF>HEY ASHDUBH!</color></size>";
                break;
            case 3:
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(3);
                charRect.rotation = Quaternion.Euler(0, -14, 0);
                charRect.anchoredPosition = new Vector3(8, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("idle");
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "WHAT ARE YOU DOING HERE?";
                break;
            case 4:
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(4);
                charRect.rotation = Quaternion.Euler(0, 20.74f, 0);
                charRect.anchoredPosition = new Vector3(80, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storysad");
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                // The size tags enlarge the marked words relative to the base font size.
                dialogText.text = "<size=+5><color=#5C8CB0FF>RALPH</color></size> MY MONKEY <size=+5>ESCAPED</size> AND I AM LOOKING FOR HIM!";
                break;
            case 5:
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(2);
                charRect.rotation = Quaternion.Euler(0, -35, 0);
                charRect.anchoredPosition = new Vector3(8, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storyhappy");
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "YOU BETTER <size=+5>HELP</size> US SAFE ALL THOSE <size=+5><color=#5C8CB0FF>DUCKIES!</color></size>";
                break;
            case 6:
                // The character is hidden so only the pet is on screen for the last line.
                charRect.gameObject.SetActive(false);
                // The skin ID is set in the shared level data just before the pet is enabled, and
                // the Save below runs later in this same step.
                GameDataScript.levelsdata.petSkinID = 8;
                storyPetGO.SetActive(true);
                // The pet rises from world Y 8 to its current Y.
                storyPetGO.transform.DOMoveY(8f, 0.4f).SetEase(Ease.OutBack).From().Restart();
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "...";
                // Index 3 marks this story; the change reaches Set_storiesWatched and then Save,
                // in that order, on the final step only.
                GameDataScript.levelsdata.storiesWatched[3] = true;
                GameDataScript.levelsdata.Set_storiesWatched();
                GameDataEditor.GDEDataManager.Save();
                break;
            default:
                break;
        }
    }
}
