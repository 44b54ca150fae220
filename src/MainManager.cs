/*
 * Main menu entry that hides a leftover loading overlay. If isFirstLoad is already set, it snaps
 * the background and title to their final colours and moves the menu quickly. Otherwise it sets
 * the flag and plays the intro fades, which end by moving the menu.
 */
using UnityEngine;
using System.Collections;

public class MainManager : MonoBehaviour {
    public tk2dSprite sprBack;
    public tk2dSprite sprTitle;
    public MenuController menuController;
    public GameObject go_Bonus;

    void OnEnable() {
        if(GameDataManager.inst.pf_Loading.activeSelf)
            LoadingManager.inst.LoadingOff();

        if(GameDataManager.inst.isFirstLoad) {
            sprBack.color = Color.white;
            sprTitle.color = Color.clear;
            menuController.MenuFastMove();
        }
        else {
            GameDataManager.inst.isFirstLoad = true;
            StartCoroutine("Intro");
            StartCoroutine("TitleOn");
        }
    }

    IEnumerator Intro() {
        BgmManager.inst.OnBGM();
        float timer = 0;
        while(timer < 1) {
            yield return null;
            // At half speed this fade takes about two seconds.
            timer += Time.deltaTime * 0.5f;
            sprBack.color = Color.Lerp(Color.clear, Color.white, timer);
        }
        sprBack.color = Color.white;
    }
    IEnumerator TitleOn() {
        yield return new WaitForSeconds(0.5f);
        float timer = 0;
        while(timer < 1) {
            yield return null;
            timer += Time.deltaTime * 0.5f;
            sprTitle.color = Color.Lerp(Color.clear, Color.white, timer);
        }
        sprTitle.color = Color.white;
        yield return new WaitForSeconds(1.5f);
        timer = 0;
        while(timer < 1) {
            yield return null;
            // The title fades out at 1.5x, in about 0.67 seconds, so the menu moves roughly 5.2
            // seconds after TitleOn starts (0.5 + 2 + 1.5 + 0.67 + 0.5).
            timer += Time.deltaTime * 1.5f;
            sprTitle.color = Color.Lerp(Color.white, Color.clear, timer);
        }
        sprTitle.color = Color.clear;

        yield return new WaitForSeconds(0.5f);
        menuController.MenuMove();
    }
}
