/*
 * Drives the shop's bottom bar. The start button shows the loading overlay and loads the game
 * scene additively, then starts the game and destroys shopObject. The ad button shows a rewarded
 * video and, when it completes, pays a stage-based amount from nMovieReward.
 */
using UnityEngine;
using System.Collections;

public class BottomUIManager : MonoBehaviour {
    public tk2dUIItem btn_Start, btn_AdMovie;

    public GameObject shopObject;

    AsyncOperation async;
    public SysFontText AdMovieRewardText;
    /// <summary>
    /// Rewards rise by 25 per entry up to index 11 (325), then by 100 from index 12 (425) to the
    /// last entry, 4125.
    /// </summary>
    private int[] nMovieReward = new int[50] { 50,75,100,125,150,175,200,225,250,275,
                                               300,325,425,525,625,725,825,925,1025,1125,
                                               1225,1325,1425,1525,1625,1725,1825,1925,2025,2125,
                                               2225,2325,2425,2525,2625,2725,2825,2925,3025,3125,
                                               3225,3325,3425,3525,3625,3725,3825,3925,4025,4125};

    void OnEnable() {
        btn_Start.OnClick += GoStart;
        btn_AdMovie.OnClick += GoMovie;

        // The shown reward is the one paid: index stage, the last entry at stage 50.
        AdMovieRewardText.Text = nMovieReward[Mathf.Min(int.Parse(MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption()), 49)].ToString();
    }

    void OnDisable() {
        btn_Start.OnClick -= GoStart;
        btn_AdMovie.OnClick -= GoMovie;
    }

    void GoMovie() {
        ADUtils.UnityAdsManager.ShowAd(OnMovieFinished);
	}

    void OnMovieFinished(bool isTrue) {
        // Nothing is paid unless the ad callback reports true.
        if(isTrue) {
            if(MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption() != "50") {
                // The paid reward uses index stage, e.g. stage 3 pays 125.
                MoneyData.SetValue(nMovieReward[int.Parse(MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption())].ToString());
            }
            else {
                MoneyData.SetValue(nMovieReward[49].ToString());
            }
        }
    }

    void GoStart() {
        // The active overlay also acts as a guard, so a second tap during loading starts no second
        // load.
        if(MonoSingleton<GameDataManager>.inst.pf_Loading.activeSelf)
            return;
        MonoSingleton<GameDataManager>.inst.pf_Loading.SetActive(true);
        StartCoroutine("LoadingScene");
    }
    IEnumerator Free() {
        Application.LoadLevelAdditive("_game");
        while(SceneLoadManager.inst == null) {
            yield return null;
        }
        SceneLoadManager.inst.gameStart();
        Destroy(shopObject);
    }
    /// <summary>
    /// Starts the asynchronous load and hands completion to WaitScene, which polls isDone before
    /// calling gameStart; shopObject is destroyed only after that call.
    /// </summary>
    IEnumerator LoadingScene() {
        async = Application.LoadLevelAdditiveAsync("_game");
        StartCoroutine("WaitScene");
        yield return async;
    }   
    IEnumerator WaitScene() {
        while(!async.isDone) {
            yield return null;
        }

        SceneLoadManager.inst.gameStart();
        Destroy(shopObject);
    }
}
