/*
 * Shows a player upgrade offer that compares the current and next level, attack, shot and HP, and
 * charges the next level's price. A caller opens it with OnPopup and passes both data sets and a
 * callback. The Upgrade button checks coins against the price label. If there are enough, it runs
 * the callback, plays a sound and passes the negated price to MoneyData; if not, it opens the coin
 * shop through TopUIManager. The audio source and button handlers are attached in OnEnable and
 * detached in OnDisable.
 */
using UnityEngine;
using System;

public class PlayerShopUpgradePopup : MonoBehaviour
{
    public GameObject go_Pop;

    public tk2dTextMesh txt_CurrentLevel;
    public tk2dTextMesh txt_NextLevel;

    public tk2dTextMesh txt_CurrentAttack;
    public tk2dTextMesh txt_CurrentShot;
    public tk2dTextMesh txt_CurrentHp;

    public tk2dTextMesh txt_NextAttack;
    public tk2dTextMesh txt_NextShot;
    public tk2dTextMesh txt_NextHp;

    public tk2dTextMesh txt_Price;

    public tk2dUIItem btn_Back;
    public tk2dUIItem btn_Upgrade;

    public AudioClip clip_Upgrade;
    AudioSource source_Effect;

    /// <summary>
    /// Set by OnPopup and run at most once, on a paid upgrade. It is cleared after every Upgrade
    /// click, but Back leaves it until the next OnPopup replaces it.
    /// </summary>
    System.Action Upgrade;

    // fixed position
    Vector3 iniPosition = new Vector3(-300f, 0f, -35f);
    private void Update()
    {
        // While the popup is shown, each frame moves it to iniPosition, so the position OnPopup
        // sets lasts only until the next Update.
        if(go_Pop.activeSelf)
        go_Pop.transform.position = iniPosition;
    }
    public void OnPopup(CharData currentData, CharData nextData,System.Action onComplete)
    {
        go_Pop.SetActive(true);
        go_Pop.transform.position = new Vector3(0f, 0f , -35f);

        Upgrade = onComplete;

        txt_CurrentLevel.SetText("Lv " + currentData.dataLevel.Descryption());
        txt_CurrentAttack.SetText(currentData.dataAttackDamage.Descryption());
        txt_CurrentShot.SetText(currentData.dataArrowDamage.Descryption());
        txt_CurrentHp.SetText(currentData.dataMaxHP.Descryption());

        txt_NextLevel.SetText("Lv " + nextData.dataLevel.Descryption());
        txt_NextAttack.SetText(nextData.dataAttackDamage.Descryption());
        txt_NextShot.SetText(nextData.dataArrowDamage.Descryption());
        txt_NextHp.SetText(nextData.dataMaxHP.Descryption());
        txt_Price.SetText(nextData.dataPrice.Descryption());
    }

    private void OnEnable()
    {
        if (source_Effect == null)
        {
            source_Effect = gameObject.AddComponent<AudioSource>();
        }

        source_Effect.playOnAwake = false;

        VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);

        btn_Back.OnClick += OffPopup;
        btn_Upgrade.OnClick += UpgradeClicked;
    }
    private void OnDisable()
    {
        // Remove volume source
        VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);

        btn_Back.OnClick -= OffPopup;
        btn_Upgrade.OnClick -= UpgradeClicked;
    }
    private void OffPopup()
    {
        go_Pop.SetActive(false);
    }
    private void UpgradeClicked()
    {
        // The price is parsed back from the label text, so it must hold a plain integer. For
        // example, 250 coins against a price of 300 takes the coin shop branch, and nothing is
        // charged.
        if (int.Parse(MoneyData.GetValue()) >= int.Parse(txt_Price.text))
        {
            if (Upgrade != null)
            {
                Upgrade();
            }
            // Sound
            SoundPlayManager.playClip(source_Effect, clip_Upgrade);
            // Mony
            MoneyData.SetValue((int.Parse(txt_Price.text) * -1).ToString());
        }
        else
        {
            MonoSingleton<TopUIManager>.inst.BuyCoin();
        }

        Upgrade = null;
        go_Pop.SetActive(false);
    }
}
