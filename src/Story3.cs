/*
 * Drives a five-step dialogue in which the character alone speaks for steps 1 to 3, a pet with
 * skin ID 2 appears in step 4, and step 5 marks this story watched and saves. Each step reuses the
 * bubble and text looked up at the top of CreateDialog and tweens them in; bubble mirroring
 * depends on the steps before it, so calls must come in order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;
using TMPro;
using DG.Tweening.Plugins.Options;
public class Story3 : StoryScript
{
    public GameObject storyPetGO;
    /// <summary>
    /// Any number other than 1 to 5 only performs the lookups and leaves the scene untouched.
    /// </summary>
    public override void CreateDialog(int number)
    {
        RectTransform charRect = character1Script.gameObject.GetComponent<RectTransform>();
        RectTransform textBubbleRect = TextBubble.gameObject.GetComponent<RectTransform>();
        RectTransform textRect = TextBubble.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
        TextMeshProUGUI dialogText = TextBubble.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
        switch (number)
        {
            case 1:
                // Hiding the pet here keeps it off screen until step 4 enables it.
                storyPetGO.SetActive(false);
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(2);
                charRect.rotation = Quaternion.Euler(0, 9.4f, 0);
                charRect.anchoredPosition = new Vector3(8, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storylookup");
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "THE DUCKS ARE FALLING FROM A <size=+5><color=#5C8CB0FF>CLOUD!</color></size>";
                break;
            case 2:
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(3);
                charRect.rotation = Quaternion.Euler(0, 20.74f, 0);
                // X is 80 here rather than 8, so the character sits further right while still
                // rising from anchored Y -400 to -18.
                charRect.anchoredPosition = new Vector3(80, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storyrun");
                // Step 1 leaves the bubble scale alone; from x = 1, steps 1 to 5 leave it at 1,
                // -1, 1, -1, 1, each flip undoing the one before.
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "IT'S MOVING FAST! WE NEED TO <size=+5><color=#5C8CB0FF>CHASE IT.</color></size>";
                break;
            case 3:
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(2);
                charRect.rotation = Quaternion.Euler(0, -35, 0);
                charRect.anchoredPosition = new Vector3(8, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("storyrun");
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "<size=+5>YES!</size> RIGHT INTO THE <size=+5><color=#5C8CB0FF>SNOWY MOUNTAINS.</color></size>";
                break;
            case 4:
                // The character is not touched in this step, so it stays on screen beside the pet
                // with the outfit and position from step 3.
                GameDataScript.levelsdata.petSkinID = 2;
                storyPetGO.SetActive(true);
                // The pet comes in from world Y 8 to its current height.
                storyPetGO.transform.DOMoveY(8f, 0.4f).SetEase(Ease.OutBack).From().Restart();
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "OINK OINK";
                break;
            case 5:
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                // Step 5 keeps the position from step 3 and only turns the character and changes
                // its animation.
                charRect.rotation = Quaternion.Euler(0, -8, 0);
                character1Script.anim.SetTrigger("storyhappy");
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "MR. PORKINSON!!";
                // Index 2 of storiesWatched belongs to this story; the flag is passed to
                // Set_storiesWatched before the data manager saves.
                GameDataScript.levelsdata.storiesWatched[2] = true;
                GameDataScript.levelsdata.Set_storiesWatched();
                GameDataEditor.GDEDataManager.Save();
                break;
            default:
                break;
        }
    }
}
