/*
 * Each frame shows the saved life count and, while below the maximum, the countdown from
 * HeartManagerScript.newLifeIn as minutes:seconds; otherwise it writes "FULL".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class HeartTimerScript : MonoBehaviour
{

    // Start is called before the first frame update
    [SerializeField] private TextMeshProUGUI heartsAmountText;
    [SerializeField] private TextMeshProUGUI heartsCountdownText;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        heartsAmountText.text = GameDataScript.gameData.lifesLeft.ToString();

        if (GameDataScript.gameData.lifesLeft != HeartManagerScript.MAX_LIFES)
        {
            heartsCountdownText.gameObject.SetActive(true);
            // The pattern pads both fields to two digits, so 905 seconds (15 minutes 5 seconds)
            // prints as 15:05.
            heartsCountdownText.text = string.Format("{00:00}:{01:00}", HeartManagerScript.newLifeIn.Minutes, HeartManagerScript.newLifeIn.Seconds);
        }
        else
        {
            heartsCountdownText.text = "FULL"; 
        }
        
    }
}
