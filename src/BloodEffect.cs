/*
 * Shows a tinted sprite whose alpha follows a damage percent and fades it out, or on a zero
 * percent switches to a lose screen. OnEffect is the entry point: a nonzero percent sets the alpha
 * and restarts the Disappear fade, while zero plays a random clip from clip_BGM, silences the
 * stage BGM and runs FailWave to show go_Lose with the clear prize. The two lose-screen buttons
 * are hooked up in OnEnable and released in OnDisable, and each loads a scene behind the loading
 * prefab.
 */
using UnityEngine;
using System.Collections;

public class BloodEffect : MonoBehaviour {
	public tk2dSprite sprite;
	public GameObject go_Lose;
	
	public tk2dTextMesh txt_Point;
	public tk2dTextMesh txt_Score;
	
	public tk2dUIItem btn_Regame;
	public tk2dUIItem btn_Quit;

	public IDMaker go_IDMAKER;

	AudioSource source_BGM;
	public AudioClip[] clip_BGM;
	/// <summary>
	/// color starts as opaque white, so OnEffect only has to change its alpha.
	/// </summary>
	void Awake()
	{
		color = Color.white;
	}

	void OnEnable()
	{	
		// The AudioSource is added once and reused. It is registered with VolumeManager on every
		// enable and unregistered on every disable, so the two calls stay paired.
		if(source_BGM == null)
			source_BGM = gameObject.AddComponent<AudioSource>();
		
		
		source_BGM.playOnAwake = false;
		VolumeManager.AddVolumeController(source_BGM, SOUNDTYPE.SOUND);
		
		// Subscribing here and unsubscribing in OnDisable keeps a toggled object from stacking
		// duplicate handlers on the buttons.
		btn_Quit.OnClick += OnMain;
		btn_Regame.OnClick += OnRegame;
	}
	void OnDisable()
	{
		VolumeManager.RemoveVolumeController(source_BGM, SOUNDTYPE.SOUND);
		btn_Quit.OnClick -= OnMain;
		btn_Regame.OnClick -= OnRegame;
	}
	void OnMain()
	{
		MonoSingleton<GameDataManager>.inst.pf_Loading.SetActive(true);
		MonoSingleton<StageBGMManager>.inst.OffBGM(null);
		Application.LoadLevel("_main");
	}
	void OnRegame()
	{
		MonoSingleton<GameDataManager>.inst.pf_Loading.SetActive(true);
		MonoSingleton<StageBGMManager>.inst.OffBGM(null);
		Application.LoadLevel("_shop");
	}
	
	/// <summary>
	/// A nonzero percent inverts into alpha, so 0.3 gives 0.7 and 1 gives 0. Zero percent is the
	/// lose case.
	/// </summary>
	public void OnEffect(float percent)
	{
		if(percent!=0)
		{
			fTarget = 1-1*percent;
			color.a = fTarget;
			sprite.color = color;
			
			// Stopping by name first makes the fade restart from the new alpha, instead of two
			// fades running against each other.
			StopCoroutine("Disappear");
			StartCoroutine("Disappear");
		}
		else
		{
			// Once the lose screen is up, further zero calls do nothing, so the music is not
			// restarted.
			if(go_Lose.activeSelf)return;
			
			StartCoroutine(
						 SoundPlayManager.fadeIn(source_BGM,
						 			  clip_BGM[Random.Range(0,clip_BGM.Length)],
						 			  2f,
						 			  null,
						 			  1f
					 			  		)
						 );
			MonoSingleton<StageBGMManager>.inst.OffBGM(null);
			StopCoroutine("Disappear");
			// After Disappear is stopped, the sprite is reset to opaque so it stays visible behind
			// the lose screen.
			sprite.color = Color.white;
			StartCoroutine(FailWave());
		}
	}
	float fTarget;
	Color color;
	/// <summary>
	/// The timer advances at half speed, so the lerp from color to clear reaches t = 1 after two
	/// seconds. The object is then deactivated, which also runs OnDisable.
	/// </summary>
	IEnumerator Disappear()
	{
		float timer = 0;
		while(sprite.color.a>0)
		{
			yield return null;
			timer+=Time.deltaTime*0.5f;
			sprite.color = Color.Lerp(color,Color.clear,timer);
		}
		gameObject.SetActive(false);
	}
	
	IEnumerator FailWave()
	{		
		go_Lose.SetActive(true);
				
		btn_Regame.gameObject.SetActive(false);
		btn_Quit.gameObject.SetActive(false);
		
		// The prize string goes through Descryption and int.Parse, so a non-integer value throws.
		// The same value is shown and stored through MoneyData.
		txt_Point.SetText(int.Parse(MonoSingleton<GameDataManager>.inst.clearPrize.Descryption()).ToString());
		MoneyData.SetValue(int.Parse(MonoSingleton<GameDataManager>.inst.clearPrize.Descryption()).ToString());
		txt_Score.SetText(string.Empty);
		
		btn_Regame.gameObject.SetActive(true);
		btn_Quit.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(0.1f);
		
	}
}
