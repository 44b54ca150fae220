/*
 * Runs the skill panel: a grid of skill buttons, left and right equip slots, a detail view, and
 * action buttons of which only one shows at a time. Clicking an unlocked skill shows its details
 * and equips it into a free slot. Clicking a lock shows either the wave still needed or the unlock
 * price. Buy and upgrade go through the skill's SkillStats popups, whose callbacks store the
 * level, refresh the stats and re-run CheckSkill.
 */
using UnityEngine;

public class SkillInfomanager : MonoBehaviour {

	public tk2dUIItem[] btn_Skill;
	public tk2dUIItem[] btn_Lock;
	public GameObject[] go_SkillStats;
	public tk2dSpriteAnimator anim_InfoSkill;
	public tk2dTextMesh txt_Info;
	public tk2dTextMesh txt_Price;
	public tk2dTextMesh txt_Unlock;
	public tk2dUIItem[] btn_Cancle;

	public tk2dSpriteAnimator[] anim_Skill;

	public tk2dUIItem btn_Buy;
	public tk2dUIItem btn_Upgrade;

	public GameObject[] go_Button;
	// Popup 해금한 스킬의 업그레이드, 언락, 구매 버튼을 온오프로 제어해준다.
	private int _index;
	/// <summary>
	/// Setting it shows only go_Button[value]. CheckSkill sets 1 below the top level and 2 at it;
	/// LockSkill sets 0 once the wave is reached and 3 before that.
	/// </summary>
	public int Index
	{
		get { return _index; }
		set
		{
			SetButtonState(value);
		}
	}
	private void SetButtonState(int val)
	{
		for (int i = 0; i < go_Button.Length; i++)
		{
			go_Button[i].SetActive(false);
		}
		go_Button[val].SetActive(true);
		_index = val;
	}


	//---------------------

	private SkillStats currentSkill;

	public int[] iUnLockLevel;

	/// <summary>
	/// Skill number equipped in the left (0) and right (1) slot, or -1 when the slot is empty. A
	/// stored number also indexes btn_Skill.
	/// </summary>
	private int[] selectedIndex = { -1, -1 };

	/// <summary>
	/// Restores the saved equip state when the panel opens, then shows the left skill's info. An
	/// empty left slot shows skill 0's info, which equips and saves it there unless it is on the
	/// right.
	/// </summary>
	private void Init()
	{
		// 좌측 스킬 불러오기
		selectedIndex[0] = int.Parse(CharacterItem.GetSkillLeft().Descryption());

		// 우측 스킬 불러오기
		selectedIndex[1] = int.Parse(CharacterItem.GetSkillRight().Descryption());

		// 아무 스킬도 장착하지 않았을 경우
		if (selectedIndex[0] == -1)
		{
			DeSelectSkill(0);
		}
		else
		{
			SelectSkill(0); // 일단 왼쪽 스킬을 장착
		}

		if (selectedIndex[1] == -1)
		{
			DeSelectSkill(1); // 오른쪽 스킬없으면 이미지 비활성화
		}
		else
		{
			SelectSkill(1);
		}

		CheckSkill(btn_Skill[selectedIndex[0] == -1 ? 0 : selectedIndex[0]]);
	}
	/// <summary>
	/// Shows the slot's image with the clip named by the equipped skill number and tints that
	/// skill's button white. DeSelectSkill hides the image and turns the button gray.
	/// </summary>
	private void SelectSkill(int index)
	{
		anim_Skill[index].gameObject.SetActive(true);
		anim_Skill[index].Play(selectedIndex[index].ToString());
		btn_Skill[selectedIndex[index]].GetComponent<tk2dSprite>().color = Color.white;
	}
	private void DeSelectSkill(int index)
	{
		anim_Skill[index].gameObject.SetActive(false);
		if (selectedIndex[index] != -1)
		{
			btn_Skill[selectedIndex[index]].GetComponent<tk2dSprite>().color = Color.gray;
		}
	}

	private void OnEnable()
	{
		for (int i = 0; i < btn_Skill.Length; i++)
		{
			btn_Skill[i].OnClickUIItem += CheckSkill;

			btn_Lock[i].OnClickUIItem += LockSkill;
		}
		for (int i = 0; i < btn_Cancle.Length; i++)
		{
			btn_Cancle[i].OnClickUIItem += RemoveSkill;
		}

		btn_Buy.OnClick += BuySkill;
		btn_Upgrade.OnClick += UpgradeSkill;
		Init();
	}

	private void OnDisable()
	{
		for (int i = 0; i < btn_Skill.Length; i++)
		{
			btn_Skill[i].OnClickUIItem -= CheckSkill;

			btn_Lock[i].OnClickUIItem -= LockSkill;
		}
		for (int i = 0; i < btn_Cancle.Length; i++)
		{
			btn_Cancle[i].OnClickUIItem -= RemoveSkill;
		}

		btn_Buy.OnClick -= BuySkill;
		btn_Upgrade.OnClick -= UpgradeSkill;
	}
	/// <summary>
	/// Button names must be the skill number as text. The name picks the animation, the fixed texts
	/// for "6" and "8", the MaxLevel entry and the equipped value.
	/// </summary>
	private void CheckSkill(tk2dUIItem source)
	{
		for (int i = 0; i < go_SkillStats.Length; i++)
		{
			go_SkillStats[i].SetActive(false);
		}

		currentSkill = source.GetComponent<SkillStats>();

		currentSkill.go_Stats.SetActive(true);

		anim_InfoSkill.Play(source.name);

		// 도발과 장갑차에 대한 스탯정보는 하드코딩으로 진행한다
		if (source.name == "6") // 도발
        {
			txt_Info.SetText("Immortal\nBecome invincible\nfor a short time");
		}
		else if (source.name == "8") // 장갑차
        {
			txt_Info.SetText("Amored car\nDefeat enemies\nuntil the car's\ndurability runs out ");
		}
		else // 나머지 스킬
        {
			txt_Info.SetText(currentSkill.strInfo);
		}

		// The top level is MaxLevel minus one. For example, MaxLevel 5 means a stored level of "4"
		// shows the max state with an empty price.
		if (SkillDataStats.GetSkillLevel(currentSkill.type).Descryption() == (SkillDataStats.MaxLevel[source.name.Int()] - 1).ToString())
		{
			Index = 2;
			txt_Price.SetText(string.Empty);
		}
		else
		{
			Index = 1;
			txt_Price.SetText(currentSkill.nextData.price.Descryption());
		}

		int index = source.name.Int();

		// Set Equip Data
		if (CheckAnotherSkill(index))
        {
			for (int i = 0; i < selectedIndex.Length; i++)
			{
				if (selectedIndex[i] == -1)
				{
					selectedIndex[i] = index;
					SelectSkill(i);

					if (i == 0)
					{
						CharacterItem.SetSkillLeftEquip(index.ToString().Encryption());
					}
					else
					{
						CharacterItem.SetSkillRightEquip(index.ToString().Encryption());
					}

					break;
				}
			}
		}
		// End
	}

	private bool CheckAnotherSkill(int index)
	{
		for (int i = 0; i < selectedIndex.Length; i++)
		{
			if (selectedIndex[i] == index)
			{
				return false;
			}
		}
		return true;
	}

	private void LockSkill(tk2dUIItem source)
	{
		for (int i = 0; i < go_SkillStats.Length; i++)
		{
			go_SkillStats[i].SetActive(false);
		}

		// The lock button sits under the skill button, so its SkillStats comes from the parent.
		// The lock button's name must also be the skill number.
		currentSkill = source.transform.parent.GetComponent<SkillStats>();

		// 잠금스킬 돋보기를 누르면 어떤 스킬인지 안내해주는 문구 기획의도에 따라 수정
		if (source.name == "6") // 도발
		{
			txt_Info.SetText("Immortal\nBecome invincible\nfor a short time");
		}
		else if (source.name == "8") // 장갑차
		{
			txt_Info.SetText("Amored car\nDefeat enemies\nuntil the car's\ndurability runs out ");
		}
		else
		{
			txt_Info.SetText(currentSkill.strInfo);
		}

		// 잠금스킬 돋보기를 누르면 어떤 스킬인지 안내해주는 애니메이션 기획의도에 따라 수정
		anim_InfoSkill.Play(source.name);

		// For example, at current stage 2 with iUnLockLevel 5 it shows "Need Clear 5 Wave". At
		// stage 5 or higher, it shows nextData's price, which for a locked skill is its level-0
		// data.
		if (MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption().Int() < iUnLockLevel[source.name.Int()])
		{
			Index = 3;
			string str = "Need Clear " + iUnLockLevel[source.name.Int()] + " Wave";

			txt_Unlock.SetText(str);
			txt_Price.SetText("");
		}
		else
		{
			Index = 0;
			txt_Price.SetText(currentSkill.nextData.price.Descryption());
		}
	}
	private void BuySkill()
	{
		// The popup calls back only after a paid purchase. The callback then stores the level,
		// refreshes the labels and re-runs CheckSkill, which may also equip the skill.
		currentSkill.OnBuy(() => { BaughtSkill(); });
	}
	private void BaughtSkill()
	{
		SkillDataStats.SetSkillLevel(currentSkill.type);
		currentSkill.RefreshStats();
		CheckSkill(btn_Skill[currentSkill.name.Int()]);
	}
	private void UpgradeSkill()
	{
		currentSkill.OnUpgrade(() => { UpgradedSkill(); });
	}
	private void UpgradedSkill()
	{
		SkillDataStats.SetSkillLevel(currentSkill.type);
		currentSkill.RefreshStats();
		CheckSkill(btn_Skill[currentSkill.name.Int()]);
	}

	private void RemoveSkill(tk2dUIItem source)
	{
		int index = source.name.Int();
		// Cancel button names are the slot number, "0" for left or "1" for right. An already empty
		// slot is left as it is.
		if (selectedIndex[index] == -1) return;

		DeSelectSkill(index);
		selectedIndex[index] = -1;

		if (index == 0)
		{
			CharacterItem.SetSkillLeftEquip("-1".Encryption());
		}
		else
		{
			CharacterItem.SetSkillRightEquip("-1".Encryption());
		}
	}
}
