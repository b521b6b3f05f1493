/*
 * Runs a five-step dialogue scene: each CreateDialog call takes a step number, brings in the pet
 * or the character with a pose, tweens the speech bubble into view and sets its rich text.
 * Mirroring the bubble negates its x scale, which toggles whatever orientation the last step left,
 * so steps must run in order from 1. Step 5 marks the story watched in the saved level data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;
using TMPro;
using DG.Tweening.Plugins.Options;
public class Story2 : StoryScript
{
    public GameObject storyPetGO;

    /// <summary>
    /// Component lookups run on every call; a number outside 1 to 5 falls to the default case and
    /// changes nothing else.
    /// </summary>
    public override void CreateDialog(int number)
    {
        RectTransform charRect = character1Script.gameObject.GetComponent<RectTransform>();
        RectTransform textBubbleRect = TextBubble.gameObject.GetComponent<RectTransform>();
        // Child 0 of the bubble must hold both a RectTransform and the TextMeshProUGUI; without
        // the text component dialogText is null and the text assignment throws.
        RectTransform textRect = TextBubble.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
        TextMeshProUGUI dialogText = TextBubble.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
        switch (number)
        {
            case 1:
                charRect.gameObject.SetActive(false);
                // The skin ID is written while the pet is inactive and before it is enabled again;
                // no save call runs until step 5.
                storyPetGO.SetActive(false);
                GameDataScript.levelsdata.petSkinID = 3;
                storyPetGO.SetActive(true);
                // From() moves the pet from world Y 80 to its current Y in 0.4 s.
                storyPetGO.transform.DOMoveY(80f, 0.4f).SetEase(Ease.OutBack).From().Restart();
                // The text child is negated too, so its net scale stays positive and the words
                // read normally. Starting at x = 1, steps 1 to 4 leave the bubble at -1, 1, -1, 1,
                // and step 5 keeps 1.
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                // The 0.2 s delay lets the speaker start its entrance before the bubble drops from
                // anchored Y 900 to its current Y.
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "<size=+5><color=#5C8CB0FF>WOOF!</color></size>";
                break;
            case 2:
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(2);
                charRect.rotation = Quaternion.Euler(0, -16, 0);
                // Resetting the position gives the From tween a fixed end point: the character
                // rises from anchored Y -400 to -18, overshooting a little with OutBack.
                charRect.anchoredPosition = new Vector3(8, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack);
                character1Script.anim.SetTrigger("idle");
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "<size=+5><color=#5C8CB0FF>LILLY!</color></size>\nARE YOU HERE TO HELP?";
                break;
            case 3:
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                dialogText.text = "<size=+5><color=#5C8CB0FF>WOOF! WOOF!</color></size>";
                break;
            case 4:
                character1Script.setPlayerOutfit(3);
                charRect.rotation = Quaternion.Euler(16.3f, -41.5f, 0);
                charRect.anchoredPosition = new Vector3(8, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack).Restart();
                character1Script.anim.SetTrigger("storypickup");
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                textBubbleRect.localScale = new Vector3(textBubbleRect.localScale.x * -1, textBubbleRect.localScale.y, textBubbleRect.localScale.z);
                textRect.localScale = new Vector3(textRect.localScale.x * -1, textRect.localScale.y, textRect.localScale.z);
                dialogText.text = "<size=+5>GREAT!</size>\n<size=+5><color=#5C8CB0FF>FEED</color></size> LILLY AND SHE WILL COLLECT <size=+5>SNOW</size> AND <size=+5>COINS</size>";
                break;
            case 5:
                charRect.gameObject.SetActive(true);
                character1Script.setPlayerOutfit(2);
                charRect.rotation = Quaternion.Euler(0, -10, 0);
                charRect.anchoredPosition = new Vector3(8, -18, -19);
                charRect.DOAnchorPosY(-400, 0.4f).From().SetEase(Ease.OutBack).Restart();
                character1Script.anim.SetTrigger("storypoint");
                textBubbleRect.DOAnchorPosY(900, 0.4f).From().SetDelay(0.2f).SetEase(Ease.OutBack).Restart();
                dialogText.text = "...OR <size=+5>BOUNCE</size> DUCKIES UP";
                // The flag at index 1 is set in place before Set_storiesWatched and Save run, so
                // the save follows the change.
                GameDataScript.levelsdata.storiesWatched[1] = true;
                GameDataScript.levelsdata.Set_storiesWatched();
                GameDataEditor.GDEDataManager.Save();
                break;
            default:
                break;
        }
    }
}
