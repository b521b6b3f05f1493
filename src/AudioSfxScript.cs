using UnityEngine;
using GameDataEditor;

/// <summary>
/// Plays the menu and level music and the card sounds. The saved music and sound settings are
/// applied at start; the options panel mutes and unmutes through the methods below.
/// </summary>
public class AudioSfxScript : MonoBehaviour {

	public AudioSource menuMusic;
	public AudioSource level1Music;
	public AudioSource sfxSource;

	public AudioClip cardUnlockClip;
	public AudioClip cardUnlockCommonClip;
	public AudioClip cardUnlockRareClip;

	void Start ()
	{
		// GameDataScript sits on the same first object, so its Awake has made gameData by now.
		if(GameDataScript.gameData != null)
		{
			SetMusicMuted(!GameDataScript.gameData.musicOn);
			SetSfxMuted(!GameDataScript.gameData.sfxOn);
		}
	}

	// Starting music that already plays would restart it, so only a stopped source is started.
	public void playMenuMusic()
	{
		if(!menuMusic.isPlaying)
			menuMusic.Play();
	}

	public void stopMenuMusic()
	{
		menuMusic.Stop();
	}

	public void playLevel1Music()
	{
		if(!level1Music.isPlaying)
			level1Music.Play();
	}

	public void stopLevel1Music()
	{
		level1Music.Stop();
	}

	public void playCardUnlock()
	{
		PlaySfx(cardUnlockClip);
	}

	public void playCardUnlockCommon()
	{
		PlaySfx(cardUnlockCommonClip);
	}

	public void playCardUnlockRare()
	{
		PlaySfx(cardUnlockRareClip);
	}

	// The options panel stores the flag in gameData first; saving here keeps it after a restart.
	public void muteMusic()
	{
		SetMusicMuted(true);
		GDEDataManager.Save();
	}

	public void unMuteMusic()
	{
		SetMusicMuted(false);
		GDEDataManager.Save();
	}

	public void muteSfx()
	{
		SetSfxMuted(true);
		GDEDataManager.Save();
	}

	public void unMuteSfx()
	{
		SetSfxMuted(false);
		GDEDataManager.Save();
	}

	void SetMusicMuted(bool muted)
	{
		menuMusic.mute = muted;
		level1Music.mute = muted;
	}

	void SetSfxMuted(bool muted)
	{
		sfxSource.mute = muted;
	}

	void PlaySfx(AudioClip clip)
	{
		if(clip != null)
			sfxSource.PlayOneShot(clip);
	}
}
