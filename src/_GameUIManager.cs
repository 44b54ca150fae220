/*
 * In-game HUD buttons. Pause opens go_Pause, and the speed button cycles the saved nSpeedNum
 * setting and the time scale; a sprite named speed_ plus the setting shows the current speed.
 */
using UnityEngine;

public class _GameUIManager : MonoBehaviour {
	
	public tk2dUIItem btn_Pause;
	public GameObject go_Pause;
	
	public tk2dUIItem btn_Speed;
	public tk2dSprite text_Speed;
	int nSpeedNum = 1;
	
	void OnEnable ()
	{
		btn_Pause.OnClick += onPopup;
		btn_Speed.OnClick += SpeedChange;
		
		// Applies the saved speed on enable: settings 1, 2 and 4 give scale 1, 1.3 and 1.6.
		nSpeedNum = PlayerPrefs.GetInt("nSpeedNum", 1);
		switch(nSpeedNum)
		{
			case 1:
				Time.timeScale = 1.0f;
				break;
			case 2:
				Time.timeScale = 1.3f;
				break;
			case 4:
				Time.timeScale = 1.6f;
				break;
		}
		
		text_Speed.spriteId = text_Speed.GetSpriteIdByName("speed_" + nSpeedNum);
	}
	
	void OnDisable ()
	{
		btn_Pause.OnClick -= onPopup;
		btn_Speed.OnClick -= SpeedChange;
		// Resets to normal speed so the faster scale does not outlast the HUD.
		Time.timeScale = 1.0f;
	}
	
	void onPopup()
	{
		// The popup opens only while the stage is in the game state and the loading overlay is
		// hidden.
		if(GameDataManager.inst.pf_Loading.activeSelf || GameInterface.inst.gameState != GAMESTATE.game)
			return;
		go_Pause.SetActive(true);
	}
	
	void SpeedChange()
	{
		nSpeedNum = PlayerPrefs.GetInt("nSpeedNum", 1);
		// Cycles 1 to 2 to 4 and back to 1; an unlisted saved value leaves both the scale and the
		// setting unchanged.
		switch(nSpeedNum)
		{
			case 1:
				Time.timeScale = 1.3f;
				nSpeedNum = 2;
				PlayerPrefs.SetInt("nSpeedNum", nSpeedNum);
				break;
			case 2:
				Time.timeScale = 1.6f;
				nSpeedNum = 4;
				PlayerPrefs.SetInt("nSpeedNum", nSpeedNum);
				break;
			case 4:
				Time.timeScale = 1.0f;
				nSpeedNum = 1;
				PlayerPrefs.SetInt("nSpeedNum", nSpeedNum);
				break;
		}
		PlayerPrefs.Save();
		text_Speed.spriteId = text_Speed.GetSpriteIdByName("speed_" + nSpeedNum);
	}
	
	void OnApplicationPause(bool isPause)
	{
		if(GameDataManager.inst.pf_Loading.activeSelf || GameInterface.inst.gameState != GAMESTATE.game)
			return;
		
		// Sending the app to the background opens the pause menu, which stops time.
		if(isPause)
		{
			go_Pause.SetActive(true);
		}
	}
}
