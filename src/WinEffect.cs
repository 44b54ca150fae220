using UnityEngine;

/// <summary>
/// The win screen, the twin of BloodEffect's defeat: pays the clear prize plus the stage's prize,
/// saves the next stage and offers the next stage (the ending after the last one) or the menu.
/// </summary>
public class WinEffect : MonoBehaviour {
	public tk2dTextMesh txt_Point;

	public tk2dUIItem btn_Next;
	public tk2dUIItem btn_Quit;

	AudioSource source_BGM;
	public AudioClip[] clip_BGM;

	bool isLastStage;

	void OnEnable()
	{
		if(source_BGM == null)
			source_BGM = gameObject.AddComponent<AudioSource>();

		source_BGM.playOnAwake = false;
		VolumeManager.AddVolumeController(source_BGM, SOUNDTYPE.SOUND);

		btn_Quit.OnClick += OnMain;
		btn_Next.OnClick += OnNext;

		StartCoroutine(SoundPlayManager.fadeIn(source_BGM, clip_BGM[Random.Range(0,clip_BGM.Length)], 2f, null, 1f));
		MonoSingleton<StageBGMManager>.inst.OffBGM(null);

		GameDataManager data = MonoSingleton<GameDataManager>.inst;
		int stage = int.Parse(data.GetCurrentStage().Descryption());
		// The endless stage (50), won by a revive with no enemy left, has no stage prize.
		int point = int.Parse(data.clearPrize.Descryption());
		if (stage < RespawnData.prize.Length)
			point += int.Parse(RespawnData.prize[stage].Descryption());

		txt_Point.SetText(point.ToString());
		MoneyData.SetValue(point.ToString());

		isLastStage = stage == 49;
		data.ClearCurrentStage();
	}
	void OnDisable()
	{
		VolumeManager.RemoveVolumeController(source_BGM, SOUNDTYPE.SOUND);
		btn_Quit.OnClick -= OnMain;
		btn_Next.OnClick -= OnNext;
	}
	void OnMain()
	{
		MonoSingleton<GameDataManager>.inst.pf_Loading.SetActive(true);
		MonoSingleton<StageBGMManager>.inst.OffBGM(null);
		Application.LoadLevel("_main");
	}
	void OnNext()
	{
		MonoSingleton<GameDataManager>.inst.pf_Loading.SetActive(true);
		MonoSingleton<StageBGMManager>.inst.OffBGM(null);
		Application.LoadLevel(isLastStage ? "_ending" : "_shop");
	}
}
