/*
 * Main menu controller that wires every menu button, slides the play and option buttons in, and
 * swaps the main and option panels by tweening them 41 units apart. Play goes straight to the game
 * while the stage is "0" and to the shop scene otherwise. The game path loads additively behind
 * the loading overlay and destroys mainObject once gameStart has run. A shared effect AudioSource
 * plays click sounds and follows the sound volume setting.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour {
    public GameObject go_Main, go_Option;
    public tk2dUIItem btn_Play, btn_Option, btn_Intro, btn_Credit, btn_ResetGame, btn_Ranking, btn_Back, btn_Community;
    public GameObject go_Credit;
	public GameObject go_Rank;
    public tk2dUIItem btn_CreditBack;
    public GameObject mainObject;

    public GameObject ResetPopup;

    AsyncOperation async;

    private AudioSource source_Effect;
    public AudioClip[] clip_Effect;

    void OnEnable() {
        btn_Play.OnClick += GoGame;
        btn_Option.OnClick += GoOption;
        btn_Intro.OnClick += GoIntro;
        btn_Credit.OnClick += GoCredit;
        btn_ResetGame.OnClick += GoReset;
        btn_Back.OnClick += GoMain;
        btn_Community.OnClick += GoCommunity;
        btn_CreditBack.OnClick += CreditEnd;
        btn_Ranking.OnClick += GoRanking; 

        // When the opening scene finishes, IntroEnd restarts the music that GoIntro faded out.
        OpenningManager.onComplete += IntroEnd;

        VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);
    }

    void OnDisable() {
        btn_Play.OnClick -= GoGame;
        btn_Option.OnClick -= GoOption;
        btn_Intro.OnClick -= GoIntro;
        btn_Credit.OnClick -= GoCredit;
        btn_ResetGame.OnClick -= GoReset;
        btn_Back.OnClick -= GoMain;
        btn_Community.OnClick -= GoCommunity;
        btn_CreditBack.OnClick -= CreditEnd;
        btn_Ranking.OnClick -= GoRanking; 

        OpenningManager.onComplete -= IntroEnd;

        VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);
    }

    /// <summary>
    /// Awake runs before the first OnEnable, so the effect source already exists when it is
    /// registered with VolumeManager.
    /// </summary>
    void Awake() {
        if(source_Effect == null)
            source_Effect = gameObject.AddComponent<AudioSource>();
    }

    void Start() {
        // Parks the option panel 41 units lower; GoOption later raises it to y 0 while pushing the
        // main panel up to 41.
        go_Option.transform.position = go_Option.transform.position + Vector3.down * 41;
    }

    public void MenuMove() {
        // Both buttons tween to local y 5 and -12; MenuFastMove uses the same targets at three
        // times the speed for return visits.
        iTween.MoveTo(btn_Play.gameObject, iTween.Hash("y", 5, "speed", 20, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
        iTween.MoveTo(btn_Option.gameObject, iTween.Hash("y", -12, "speed", 20, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
    }
    public void MenuFastMove() {
        iTween.MoveTo(btn_Play.gameObject, iTween.Hash("y", 5, "speed", 60, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
        iTween.MoveTo(btn_Option.gameObject, iTween.Hash("y", -12, "speed", 60, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
    }

    void GoGame() {
        // The collider is switched off so repeated taps cannot queue more sound callbacks or scene
        // loads.
        btn_Play.GetComponent<Collider>().enabled = false;
        StartCoroutine(SoundPlayManager.playClip(source_Effect, clip_Effect[Random.Range(0, clip_Effect.Length)], delegate {
            // The choice between game and shop runs in the clip's completion callback, after the
            // click sound.
            if(MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption() == "0") 
                GoStart();
            else 
                Application.LoadLevel("_shop");
        }));
    }

    void GoOption() {
        SoundPlayManager.playClip(source_Effect, clip_Effect[Random.Range(0, clip_Effect.Length)]);
        // Stopping both tweens first keeps a quick back-and-forth from leaving two tweens on one
        // panel.
        iTween.Stop(go_Main);
        iTween.Stop(go_Option);
        iTween.MoveTo(go_Main, iTween.Hash("y", 41, "speed", 20, "easeType", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(go_Option, iTween.Hash("y", 0, "speed", 20, "easeType", iTween.EaseType.easeOutQuad));
    }

    void GoMain() {
        SoundPlayManager.playClip(source_Effect, clip_Effect[Random.Range(0, clip_Effect.Length)]);
        iTween.Stop(go_Main);
        iTween.Stop(go_Option);
        iTween.MoveTo(go_Main, iTween.Hash("y", 0, "speed", 20, "easeType", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(go_Option, iTween.Hash("y", -41, "speed", 20, "easeType", iTween.EaseType.easeOutQuad));
    }
    void GoIntro() {
        /*
        info : Main에서 실행하면 BGM이 업데이트 되지 않아 문제가 생김
        해결 : 매니저에 있는 BGM을 종료되도록
        */
        if(BgmManager.inst != null)
            BgmManager.inst.OffBGM(false);
        Application.LoadLevelAdditive("_openning");
    }
    void IntroEnd() {
        BgmManager.inst.OnBGM();
    }
    void GoCredit() {
        go_Credit.SetActive(true);
    }
	void GoRanking() {
        go_Rank.SetActive(true);
    }
    void GoReset() {
        ResetPopup.SetActive(true);
    }
    void GoCommunity() {
        Application.OpenURL("http://www.game-community.example");
    }
    void CreditEnd() {
        go_Credit.SetActive(false);
    }
    void GoStart() {
        GameDataManager.inst.pf_Loading.SetActive(true);
        StartCoroutine("LoadingScene");
    }
    IEnumerator Free() {
        // Synchronous variant that waits frame by frame until SceneLoadManager.inst exists before
        // starting the game.
        Application.LoadLevelAdditive("_game");
        while(SceneLoadManager.inst == null) {
            yield return null;
        }
        SceneLoadManager.inst.gameStart();
        Destroy(mainObject);
    }
    IEnumerator LoadingScene() {
        // LoadingScene starts the load and WaitScene polls isDone; gameStart runs before
        // mainObject is destroyed.
        async = Application.LoadLevelAdditiveAsync("_game");
        StartCoroutine("WaitScene");
        yield return async;
    }   
    IEnumerator WaitScene() {
        while(!async.isDone) {
            yield return null;
        }

        async.allowSceneActivation = true;

        SceneLoadManager.inst.gameStart();
        Destroy(mainObject);
    }
}
