/*
 * Pause menu. Opening it stops time and mutes both volume groups, keeping the previous volumes.
 * Resuming, quitting to _main or restarting through _shop restores those volumes and the time
 * scale from the saved nSpeedNum setting.
 */
using UnityEngine;

public class OptionManager : MonoBehaviour {

	public tk2dUIItem btn_Quit;
	public tk2dUIItem btn_ReGame;
	public tk2dUIItem btn_UnPause;
	
	float musicVolume;
	float effectVolume;
	
	void OnEnable()
	{
		Time.timeScale = 0;
		btn_Quit.OnClick += OnMain;
		btn_ReGame.OnClick += OnRegame;
		btn_UnPause.OnClick += OnUnPause;
		
		musicVolume = VolumeManager.volume_MUSIC;
		// Saved before muting because SetVolume overwrites VolumeManager's stored values, and
		// every exit path writes these back.
		effectVolume = VolumeManager.volume_SOUND;
		VolumeManager.SetVolume(0, SOUNDTYPE.MUSIC);
		VolumeManager.SetVolume(0, SOUNDTYPE.SOUND);
	}
	
	void OnDisable()
	{
		// Maps speed setting 1, 2 and 4 to scale 1, 1.3 and 1.6; any other saved value leaves time
		// stopped at 0.
		switch(PlayerPrefs.GetInt("nSpeedNum", 1))
		{
		case 1:
			Time.timeScale = 1;
			break;
		case 2:
			Time.timeScale = 1.3f;
			break;
		case 4:
			Time.timeScale = 1.6f;
			break;
		}
		btn_Quit.OnClick -= OnMain;
		btn_ReGame.OnClick -= OnRegame;
		btn_UnPause.OnClick -= OnUnPause;
	}
	
	void OnMain()
	{
		// Time.timeScale carries over into the next scene, so it is restored before loading.
		switch(PlayerPrefs.GetInt("nSpeedNum", 1))
		{
		case 1:
			Time.timeScale = 1;
			break;
		case 2:
			Time.timeScale = 1.3f;
			break;
		case 4:
			Time.timeScale = 1.6f;
			break;
		}
		GameDataManager.inst.pf_Loading.SetActive(true);
		VolumeManager.SetVolume(musicVolume, SOUNDTYPE.MUSIC);
		VolumeManager.SetVolume(effectVolume, SOUNDTYPE.SOUND);
		StageBGMManager.inst.OffBGM(null);
		Application.LoadLevel("_main");
	}
	
	void OnRegame()
	{
		switch(PlayerPrefs.GetInt("nSpeedNum", 1))
		{
		case 1:
			Time.timeScale = 1;
			break;
		case 2:
			Time.timeScale = 1.3f;
			break;
		case 4:
			Time.timeScale = 1.6f;
			break;
		}
		GameDataManager.inst.pf_Loading.SetActive(true);
		VolumeManager.SetVolume(musicVolume, SOUNDTYPE.MUSIC);
		VolumeManager.SetVolume(effectVolume, SOUNDTYPE.SOUND);
		StageBGMManager.inst.OffBGM(null);
		Application.LoadLevel("_shop");
	}
	
	void OnUnPause()
	{
		VolumeManager.SetVolume(musicVolume, SOUNDTYPE.MUSIC);
		VolumeManager.SetVolume(effectVolume, SOUNDTYPE.SOUND);
		// Disabling the object runs OnDisable, which restores the time scale and unhooks the
		// buttons.
		gameObject.SetActive(false);
	}
}
