/*
 * Runs the options panel. Music and sound each have an on and an off button, and only the one
 * matching the saved setting is shown. Presses update the saved flag and the audio script. The
 * restore button is shown or hidden by platform, and the overlay can be opened and closed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class OptionsUiScript : MonoBehaviour
{
	public GameObject MusicOnBtnGo;
	public GameObject MusicOffBtnGo;
	
	public GameObject SoundOnBtnGo;
	public GameObject SoundOffBtnGo;
	
	public GameObject RestoreBtnGo;
	
	public AudioSfxScript audioScript;
	
	public GameObject Overlay;
	
	public void OnEnable()
	{

		// gameData can be null on the first enable, and Start sets the buttons in that case.
		if(GameDataScript.gameData != null)
		{
			SetAudioButtons();
		}
	}
	
	void Start ()
	{
		// The restore button is shown on every platform except Android.
		if(Application.platform == RuntimePlatform.Android)
		{
			RestoreBtnGo.SetActive(false);
		}
		else
		{
			RestoreBtnGo.SetActive(true);
		}

		SetAudioButtons();
	}
	
	void Update ()
	{
		
	}
	
	private void SetAudioButtons()
	{
	
		// The visible button is the action to take: with music on, the off button shows.
		if(GameDataScript.gameData.musicOn)
		{
			MusicOnBtnGo.SetActive ( false );
			MusicOffBtnGo.SetActive ( true );		
		}
		else
		{
			MusicOnBtnGo.SetActive ( true );
			MusicOffBtnGo.SetActive ( false );	
		}
		
		if(GameDataScript.gameData.sfxOn)
		{
			SoundOnBtnGo.SetActive ( false );
			SoundOffBtnGo.SetActive ( true );
		}
		else
		{
			SoundOnBtnGo.SetActive ( true );
			SoundOffBtnGo.SetActive ( false );
		}
	}	
	
	
	public void MusicOffPressed()
	{
		// Each press updates the saved flag, applies it to the audio, then redraws the buttons.
		GameDataScript.gameData.musicOn = false;
		audioScript.muteMusic();
		SetAudioButtons();
	}
	
	public void MusicOnPressed()
	{
		GameDataScript.gameData.musicOn = true;
		audioScript.unMuteMusic();
		SetAudioButtons();
	}
	
	public void SoundOffPressed()
	{
		GameDataScript.gameData.sfxOn = false;
		audioScript.muteSfx();
		SetAudioButtons();
	}
	
	public void SoundOnPressed()
	{
		GameDataScript.gameData.sfxOn = true;
		audioScript.unMuteSfx();
		SetAudioButtons();
	}
	
	
	public void RestorePurchasesPressed ()
	{
	}
	
	
	public void CloseOverlay ()
	{
		Overlay.SetActive( false );
	}
	
	public void OpenOverlay ()
	{
		Overlay.SetActive( true );
	}

}
