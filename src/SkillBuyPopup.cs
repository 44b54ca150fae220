/*
 * Confirm popup for a skill upgrade. OnPopup shows it with a price and stores the completion
 * callback; OnBuy either charges that price and runs the callback, or opens the coin purchase
 * flow.
 */
using UnityEngine;

public class SkillBuyPopup : MonoBehaviour {
    public tk2dUIItem btn_Buy;
    public tk2dUIItem btn_Back;
    public tk2dTextMesh txt_Price;
    public GameObject go_Pop;

    private System.Action onAction;

    private AudioSource soruce_Effect;
    public AudioClip clip_Upgrade;

    void OnEnable() {
        // 효과용 컴포넌트 사운드 매니저에 등록
        if(soruce_Effect == null)
            soruce_Effect = gameObject.AddComponent<AudioSource>();
        VolumeManager.AddVolumeController(soruce_Effect, SOUNDTYPE.SOUND);
        soruce_Effect.playOnAwake = false;

        btn_Buy.OnClick += OnBuy;
        btn_Back.OnClick += OnBack;
    }

    void OnDisable() {
        btn_Buy.OnClick -= OnBuy;
        btn_Back.OnClick -= OnBack;
        VolumeManager.RemoveVolumeController(soruce_Effect, SOUNDTYPE.SOUND);
    }

    void OnBuy() {
        // Money and price are both parsed from text; e.g. money 500 and price 300 runs the
        // callback and passes "-300" to SetValue.
        if(int.Parse(MoneyData.GetValue()) >= int.Parse(txt_Price.text)) {
            if(onAction != null) onAction();
            SoundPlayManager.playClip(soruce_Effect, clip_Upgrade);
            MoneyData.SetValue((int.Parse(txt_Price.text) * -1).ToString());
        }
        else {
            MonoSingleton<TopUIManager>.inst.BuyCoin();
        }
        // Clearing the callback on both branches means it runs at most once; OnBack leaves it in
        // place for the next OnPopup to overwrite.
        onAction = null;
        go_Pop.SetActive(false);
    }

    void OnBack() {
        go_Pop.SetActive(false);
    }

    public void OnPopup(SkillDataArr nextData, System.Action onComplete) {
        go_Pop.SetActive(true);
        onAction = onComplete;
        txt_Price.SetText(nextData.price.Descryption());
    }
}
