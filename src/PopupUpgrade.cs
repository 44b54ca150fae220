/*
 * Single-instance popup for upgrading a weapon. It shows the weapon's name, its current and next
 * level and damage, and the next level's price. OnPopup fills the labels and keeps the callback,
 * and the Upgrade button either charges the price or sends the player to the coin shop. Both
 * buttons end in OffPopup, which clears the callback and hides the popup.
 */
using UnityEngine;

public class PopupUpgrade : MonoSingleton<PopupUpgrade> {
	public GameObject go_Pop;

	public tk2dUIItem btn_Back;
	public tk2dUIItem btn_Upgrade;

	public tk2dTextMesh txt_Name;
	public tk2dTextMesh txt_CurrentLevel;
	public tk2dTextMesh txt_CurrentDamage;
	public tk2dTextMesh txt_NextLevel;
	public tk2dTextMesh txt_NextDamage;
	public tk2dTextMesh txt_Price;

	public AudioClip clip_Upgrade;
	AudioSource source_Effect;

	System.Action Upgrade;
	public void OnPopup(WeaponDataArr currentData, WeaponDataArr nextData,string ItemName, System.Action onComplete)
	{
		go_Pop.SetActive(true);

		Upgrade = onComplete;
		txt_Name.SetText(ItemName);

		txt_CurrentLevel.SetText("Lv " + currentData.level.Descryption());
		txt_CurrentDamage.SetText(currentData.damage.Descryption());

		txt_NextLevel.SetText("Lv " + nextData.level.Descryption());
		txt_NextDamage.SetText(nextData.damage.Descryption());

		// This is the next level's price, and UpgradeData later parses it back from this label as
		// an integer.
		txt_Price.SetText(nextData.price.Descryption());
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
		btn_Upgrade.OnClick += UpgradeData;
	}
	private void OnDisable()
	{
		// Remove volume source
		VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);

		btn_Back.OnClick -= OffPopup;
		btn_Upgrade.OnClick -= UpgradeData;
	}
	private void OffPopup()
	{
		Upgrade = null;
		go_Pop.SetActive(false);
	}
	private void UpgradeData()
	{
        if (int.Parse(MoneyData.GetValue()) >= int.Parse(txt_Price.text))
        {
			// The callback runs before the sound and the MoneyData change. A price of 120, for
			// example, is passed as "-120".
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

		OffPopup();
	}
}
