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
        int lifesLeftTemp = GameDataScript.gameData.lifesLeft;
        heartsAmountText.text = lifesLeftTemp.ToString();

        if (GameDataScript.gameData.lifesLeft != 5)
        {
            heartsCountdownText.gameObject.SetActive(true);
            string countdowntext = string.Format("{00:00}:{01:00}", HeartManagerScript.newLifeIn.Minutes, HeartManagerScript.newLifeIn.Seconds);
            heartsCountdownText.text = countdowntext;
        }
        else
        {
            heartsCountdownText.text = "FULL"; 
        }
        
    }
}
