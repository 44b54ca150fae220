/*
 * Single-instance popup that offers a weapon for sale and shows its animation, name and price.
 * OnPopup keeps the callback. Buy checks coins against the shown price, then runs the callback,
 * plays a sound and passes the negated price to MoneyData; if coins are short, it opens the coin
 * shop instead. Every close goes through OffPopup, which also drops the callback.
 */
using UnityEngine;

public class PopupBuy : MonoSingleton<PopupBuy> {
	public GameObject go_Pop;
	public tk2dSpriteAnimator animItemView;

	public tk2dTextMesh txt_Itemname;
	public tk2dTextMesh txt_Price;
	
	public tk2dUIItem btn_Buy;
	public tk2dUIItem btn_Back;

	public AudioClip clip_Buy;
	AudioSource source_Effect;
	
	System.Action actionBuy;

	public void OnPopup(WeaponDataArr currentData,string ItemName , System.Action onComplete)
	{
		go_Pop.SetActive(true);

		actionBuy = onComplete;
		// The clip is chosen by the Descryption() text of the weapon id, so an animation clip must
		// exist under that name.
		animItemView.Play(currentData.id.Descryption());
		txt_Itemname.SetText(ItemName);
		txt_Price.SetText(currentData.price.Descryption());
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
		btn_Buy.OnClick += BuyItem;
	}
	private void OnDisable()
	{
		// Remove volume source
		VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);

		btn_Back.OnClick -= OffPopup;
		btn_Buy.OnClick -= BuyItem;
	}
	private void OffPopup()
	{
		actionBuy = null;
		go_Pop.SetActive(false);
	}
	private void BuyItem()
	{
        if(int.Parse(MoneyData.GetValue()) >= int.Parse(txt_Price.text))
        {
			if (actionBuy != null)
			{
				actionBuy();
			}
			// Sound
			SoundPlayManager.playClip(source_Effect, clip_Buy);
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
