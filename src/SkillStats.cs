/*
 * Holds one skill's level data and stat labels, reading the stored level from SkillDataStats by
 * type. RefreshStats runs in Awake and again after each purchase. It sorts the skill into locked,
 * top-level or middle and loads currentData and nextData to match. OnBuy and OnUpgrade hand that
 * data to the buy and upgrade popups along with the caller's callback.
 */
using UnityEngine;

public class SkillStats : MonoBehaviour {
	public string type;
	public string strInfo;
	// Info
	public GameObject go_Lock;

	// Level Data
	// currentData는 언락되지 않았으면 null
	// nextData는 최고 레벨이면 null
	public SkillDataArr currentData;
	public SkillDataArr nextData;

	//Popup Script
	public SkillBuyPopup buyPop;
	public SkillUpgradePopup upgradePop;

	public GameObject go_Stats;
	public tk2dTextMesh txt_damage;
	public tk2dTextMesh txt_cooldown;
	public tk2dTextMesh txt_effectTime;
	public tk2dTextMesh txt_hitCount;
	private void Awake()
	{
        RefreshStats();
	}

	public void RefreshStats()
	{
		// Setting info 
		if (SkillDataStats.GetSkillLevel(type) == "-1".Encryption())
		{
			go_Lock.SetActive(true);
			currentData = null;
			nextData = SkillDataStats.GetSkillData(type, 0);
		}
		else if (SkillDataStats.GetSkillLevel(type) == (SkillDataStats.MaxLevel[this.transform.name.Int()]-1).ToString().Encryption())
		{
			// The top level is the MaxLevel entry for this object's name, read as a number, minus
			// one.
			go_Lock.SetActive(false);
			currentData = SkillDataStats.GetSkillData(type, SkillDataStats.MaxLevel[this.transform.name.Int()] - 1);
			nextData = null;
		}
		else
		{
			// For example, with MaxLevel 3 a stored level of 1 loads levels 1 and 2 as current and
			// next. A stored 2 is the top level and takes the branch above.
			go_Lock.SetActive(false);
			currentData = SkillDataStats.GetSkillData(type, SkillDataStats.GetSkillLevel(type).Descryption().Int());
			nextData = SkillDataStats.GetSkillData(type, SkillDataStats.GetSkillLevel(type).Descryption().Int() + 1);

		}
		if (currentData != null)
		{
            if(txt_damage != null)
            {
			    txt_damage.SetText(currentData.damage.Descryption());
            }
            if(txt_cooldown != null)
            {
			    txt_cooldown.SetText(currentData.cooldown.Descryption());
            }
            if(txt_effectTime != null)
            {
			    txt_effectTime.SetText(currentData.duringtime.Descryption());
            }
            if (txt_hitCount != null)
            {
                // The hit count is shown as twice the duration, so 1.5 shows "3". Each label is
                // optional and is skipped when null.
                txt_hitCount.SetText((currentData.duringtime.Descryption().Float() * 2f).ToString());
            }
        }
	}

	public void OnBuy(System.Action onComplete)
	{
		buyPop.OnPopup(nextData, onComplete);
	}
	public void OnUpgrade(System.Action onComplete)
	{
		upgradePop.OnPopup(currentData, nextData, onComplete);
	}
}
