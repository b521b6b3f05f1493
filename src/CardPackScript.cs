/*
 * Lets UI events on a card pack reveal a card through the linked lottery screen and hide the pack
 * object.
 */
using GameDataEditor;
using UnityEngine;

public class CardPackScript : MonoBehaviour
{

    public LotteryUiScript lotteryScript;

    void Start()
    {
    }

    void Update()
    {
    }

    public void RevealCard()
    {
        lotteryScript.ShowCard();
    }

    public void HidePack()
    {
        this.gameObject.SetActive(false);
    }
}
