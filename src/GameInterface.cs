/*
 * Drives the start of a stage. Awake stops the menu music and prepares a sound source, and Start
 * launches the player and enemy preloading coroutines. Whichever coroutine finishes second reaches
 * Complete with both flags set, which shows the UI and runs GameStart. GameStart moves gameState
 * from loading to game. It then either opens the tutorial for stage "0", or frees the tutorial and
 * starts the point timer and enemy respawns.
 */
using UnityEngine;
using System.Collections;

public class GameInterface : MonoSingleton<GameInterface>
{
	public EnemyRespawner managerEnemyRespawner;
	public PlayerRespawner managerPlayerRespawner;
	public Player managerPlayer;
	
	public BackgroundManager managerBack;
	public GameObject managerUI;
	public GameObject go_RevivePop;
	
	public TutorialManager managerTuto;
	public PointTimer managerPoint;
	
	public GAMESTATE gameState;
	public float startingPoint;
	
	public AudioClip[] clip_Start;
		
	public bool isPossibleFranken = true;
	public bool isPossibleHealer = true;
	
	public BackGate gate_Back;
	
	private AudioSource source_Effect;
	public Camera mainCam;
	
	private bool isEnemyLoad = false;
	private bool isPlayerLoad = false;
	
	void Awake ()
	{
		if(BgmManager.inst != null)
			BgmManager.inst.OffBGM(true);
		
		Shader.WarmupAllShaders();
		
		// The source is created here because OnEnable, which runs after Awake, registers it with
		// VolumeManager.
		if(source_Effect == null)
		{
			source_Effect = gameObject.AddComponent<AudioSource>();	
		}
		source_Effect.playOnAwake = false;
		
		// World x of the screen's bottom-left corner, that is, the left edge of the camera view.
		startingPoint = mainCam.ScreenToWorldPoint(Vector3.zero).x;
		
		gameState = GAMESTATE.loading;
	}
	
	void OnEnable()
	{
		VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);
		
		if(GameDataManager.inst.Fps.moveSpeed != 1)
		{
			// Any moveSpeed other than 1 caps the frame rate at 30; OnDisable sets it back to 60.
			Application.targetFrameRate = 30;	
		}
		
		GameDataManager.inst.clearPrize = "0".Encryption();
		
		if(int.Parse(GameDataManager.inst.GetCurrentStage().Descryption()) >= 49)
			managerBack.LastChange();
	}
	
	// Use this for initialization
	void Start () 
	{
		gate_Back.SetEndPosition();
		StartCoroutine( managerPlayerRespawner.PreLoading(() => { isPlayerLoad = true; this.Complete(); }) );
		StartCoroutine( managerEnemyRespawner.PreLoading(() => { isEnemyLoad = true; this.Complete(); }) );
	}
	
	void OnDisable()
	{
		VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);
		Application.targetFrameRate = 60;
	}
	
	void Complete()
	{
		// Both preload callbacks call this, and only the second one finds both flags true, so the
		// game starts once.
		if(isEnemyLoad && isPlayerLoad)
		{
			StartCoroutine("GameStart");
			managerUI.SetActive(true);
		}
	}
	
	IEnumerator GameStart()
	{
		yield return new WaitForSeconds(1.0f);
		
		if(GameDataManager.inst.pf_Loading.activeSelf)
		{
			LoadingManager.inst.LoadingOff();
		}
		
		StageBGMManager.inst.OnBGM();
		
		source_Effect.playClip(clip_Start[Random.Range(0,clip_Start.Length)]);
		
		gameState = GAMESTATE.game;
		if(GameDataManager.inst.GetCurrentStage().Descryption() == "0")
		{
			managerTuto.OnTutorial();
		}
		else
		{
			Destroy(managerTuto.gameObject);
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			managerPoint.enabled = true;
			managerEnemyRespawner.StartRespawn();
		}
		
		// The stage value plus one is at least 3 from stage 2 on; from then an interstitial is
		// shown unless the PackagePopup preference is nonzero.
		if(int.Parse(GameDataManager.inst.GetCurrentStage().Descryption()) + 1 >= 3)
		{
			if(PlayerPrefs.GetInt("PackagePopup",0) == 0)
			{				
				AdmobManager.inst.AdmobInterstitial();
			}
		}
	}
}
