/*
 * Shows a skill's current and next level with damage, hit count and cooldown, and charges the next
 * level's price. OnPopup fills the labels and keeps the callback. The Upgrade button checks coins
 * against the price label; if there are enough, it runs the callback, plays a sound and passes the
 * negated price to MoneyData, and otherwise it opens the coin shop. Both buttons hide the popup,
 * but only Upgrade clears the callback.
 */
using UnityEngine;
using System;

public class SkillUpgradePopup : MonoBehaviour {

	public GameObject go_Pop;
	public tk2dUIItem btn_Upgrade;
	public tk2dUIItem btn_Back;

	// Level Display
	public tk2dTextMesh txt_CurrentLevel;
	public tk2dTextMesh txt_CurrentDamage;
	public tk2dTextMesh txt_CurrentHitCount;
	public tk2dTextMesh txt_CurrentCoolTime;

	public tk2dTextMesh txt_NextLevel;
	public tk2dTextMesh txt_NextDamage;
	public tk2dTextMesh txt_NextHitCount;
	public tk2dTextMesh txt_NextCoolTime;

	public tk2dTextMesh txt_Price;

	public AudioClip clip_Upgrade;
	
	AudioSource source_Effect;

	System.Action OnUpgrade;

	private void OnEnable()
	{
		// Set source
		if (source_Effect == null)
		{
			source_Effect = gameObject.AddComponent<AudioSource>();
		}

		source_Effect.playOnAwake = false;

		VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);

		btn_Upgrade.OnClick += ClickUpgrade;
		btn_Back.OnClick += ClickBack;
	}
	private void OnDisable()
	{
		// Remove volume source
		VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);

		btn_Upgrade.OnClick -= ClickUpgrade;
		btn_Back.OnClick -= ClickBack;
	}
	private void ClickUpgrade()
    {
        // The price is parsed from the label that OnPopup set, so the label must hold a plain
        // integer.
        if (int.Parse(MoneyData.GetValue()) >= int.Parse(txt_Price.text))
        {
			if (OnUpgrade != null)
			{
				OnUpgrade();
			}
			// Sound
			SoundPlayManager.playClip(source_Effect, clip_Upgrade);
			// Mony
			MoneyData.SetValue((int.Parse(txt_Price.text) * -1).ToString());
		}
        // 돈 부족시 돈 상점으로
        else
        {
			MonoSingleton<TopUIManager>.inst.BuyCoin();
        }

		OnUpgrade = null;
		go_Pop.SetActive(false);
	}
	private void ClickBack()
	{
		go_Pop.SetActive(false);
	}

	/// <summary>
	/// Both data sets are read directly, so the skill must have both a current and a next level.
	/// </summary>
	public void OnPopup(SkillDataArr currentData, SkillDataArr nextData, System.Action onComplete)
	{
		go_Pop.SetActive(true);

		OnUpgrade = onComplete;

		txt_CurrentLevel.SetText("Lv " + currentData.level.Descryption());
		txt_NextLevel.SetText("Lv " + nextData.level.Descryption());

		// Each stat pair is filled only when its current-value label is active. Rows with inactive
		// labels keep whatever text they had.
		if (txt_CurrentDamage.gameObject.activeSelf)
		{
			txt_CurrentDamage.SetText(currentData.damage.Descryption());
			txt_NextDamage.SetText(nextData.damage.Descryption());
		}

		if (txt_CurrentHitCount.gameObject.activeSelf)
		{
            // The id is compared against "immortal" in its Encryption() form. Other skills show
            // twice the duration, so 2.5 shows "5".
            if (currentData.id == "immortal".Encryption())
            {
                // 도발 스킬은 무적시간 * 1만 한다
                txt_CurrentHitCount.SetText(currentData.duringtime.Descryption().Float().ToString());
                txt_NextHitCount.SetText(nextData.duringtime.Descryption().Float().ToString());
            }
            else
            {
			    txt_CurrentHitCount.SetText((currentData.duringtime.Descryption().Float() * 2f).ToString());
			    txt_NextHitCount.SetText((nextData.duringtime.Descryption().Float() * 2f).ToString());
            }
		}

		if (txt_CurrentCoolTime.gameObject.activeSelf)
		{
			txt_CurrentCoolTime.SetText(currentData.cooldown.Descryption());
			txt_NextCoolTime.SetText(nextData.cooldown.Descryption());
		}
		txt_Price.SetText(nextData.price.Descryption());
	}
}
