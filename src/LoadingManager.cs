/*
 * Runs the loading screen between stages. On enable it reads and decrypts the current stage, fills
 * in the stage text and clear markers, and turns off tk2d UI input. LoadingOff frees memory, turns
 * input back on and hides the screen.
 */
using UnityEngine;

public class LoadingManager : MonoSingleton<LoadingManager> {

    public tk2dSpriteAnimator anim;
    public GameObject[] go_Clear;
    public tk2dTextMesh txt_Stage;
    public tk2dTextMesh txt_StageBack;

    public GameObject go_Current;
    public GameObject go_WaveText;

    void OnEnable()
    {
        anim.Play();


        // The loading object survives scene loads, so it stays on screen while the next scene
        // loads.
        DontDestroyOnLoad(gameObject);       

        string text = MonoSingleton<GameDataManager>.inst.GetCurrentStage();

        // The stage is stored zero-based: stage 3 shows "4", turns on go_Clear[0] to go_Clear[2]
        // and moves go_Current onto go_Clear[3].
        int iStage = int.Parse(text.Descryption());

        if (iStage != 50)
        {
            go_WaveText.SetActive(true);

            txt_Stage.SetText((iStage + 1).ToString());
            txt_StageBack.SetText(txt_Stage.text);

            // Every marker is turned off first, so markers left on from an earlier load don't
            // carry over.
            for (int i = 0; i < go_Clear.Length; i++)
            {
                go_Clear[i].SetActive(false);            

                if (i < iStage)
                {
                    go_Clear[i].SetActive(true);
                }
                else if(i == iStage)
                {
                    go_Current.transform.position = go_Clear[i].transform.position;
                }
            }
        }
        else
        {
            go_WaveText.SetActive(false);

            txt_Stage.SetText("Endless");
            txt_StageBack.SetText(txt_Stage.text);
            // Stage 50 is endless mode: there is no next stage to point at, so the last marker is
            // turned on and the current-stage pointer is hidden.
            go_Clear[49].SetActive(true);

            go_Current.SetActive(false);
        }

        // UI input stays off until LoadingOff runs, so touches during loading are ignored.
        tk2dUIManager.Instance.enabled = false;
    }

    public void LoadingOff()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        tk2dUIManager.Instance.enabled = true;
        gameObject.SetActive(false);
    }
}
