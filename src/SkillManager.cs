/*
 * Hides every skill object at Start, then fills two slots from the inspector indexes left and
 * right, or from the saved choices when an index is -1. Skill_0 and Skill_1 take a button item and
 * fire their slot's skill only when its progress bar is full. They then start GaugeFillStart,
 * which refills the bar over that skill's cooldown.
 */
using UnityEngine;
using System.Collections;

public class SkillManager : MonoSingleton<SkillManager> {

	public SkillData[] skills;
	private System.Collections.Generic.List<SkillData> selectedSkills = new System.Collections.Generic.List<SkillData>();   
    public int left = -1;
    public int right = -1;

	// Use this for initialization
	void Start ()
	{
		for(int i = 0; i < skills.Length; ++i)
		{
			skills[i].gameObject.SetActive(false);
		}
        
        // An inspector value of -1 means take the saved slot; a saved "-1" means that slot is
        // empty, and an empty left slot holds null so the right skill stays at index 1.
        if(left == -1)
        {
		    if(CharacterItem.GetSkillLeft() != "-1".Encryption())
		        selectedSkills.Add(skills[int.Parse(CharacterItem.GetSkillLeft().Descryption())]);
		    else
		        selectedSkills.Add(null);
        }
        else
        {
            selectedSkills.Add(skills[left]);
        }
        
        if(right == -1)
        {
            // Unlike the left slot, a saved -1 adds nothing here, so index 1 exists only when a
            // right skill is chosen.
            if(CharacterItem.GetSkillRight() != "-1".Encryption())
		        selectedSkills.Add(skills[int.Parse(CharacterItem.GetSkillRight().Descryption())]);
        }
        else
        {
            selectedSkills.Add(skills[right]);
        }
	}
	
	void Skill_0(tk2dUIItem item)
	{
		gaugeData data;
		data = new gaugeData();
		data.pgb = item.GetComponent<tk2dUIProgressBar>();
		data.time = float.Parse(selectedSkills[0].mData.cooldown.Descryption());
		
		// The bar is reset only when SkillOn returns true, so a refused skill leaves it full for
		// another try.
		if(data.pgb.Value == 1 && selectedSkills[0].SkillOn())
		{
			data.pgb.Value = 0;
			StartCoroutine("GaugeFillStart", data);
		}
		
	}
	
	void Skill_1(tk2dUIItem item)
	{
		gaugeData data;
		data = new gaugeData();
		data.pgb = item.GetComponent<tk2dUIProgressBar>();
		data.time = float.Parse(selectedSkills[1].mData.cooldown.Descryption());
		
		if(data.pgb.Value == 1 && selectedSkills[1].SkillOn())
		{
			data.pgb.Value = 0;
			
			StartCoroutine("GaugeFillStart", data);
		}
		
	}
	
	IEnumerator GaugeFillStart(gaugeData data)
	{
		while(data.pgb.Value < 1)
		{
			yield return null;
			// Adds deltaTime/cooldown each frame, so a cooldown of 5 fills the bar in 5 seconds of
			// scaled time. Faster game speeds therefore refill it sooner in real time.
			data.pgb.Value += Time.deltaTime / data.time;
		}
	}
	
	/// <summary>
	/// Passed by value to the coroutine, but pgb is a reference, so the coroutine still updates the
	/// button's bar.
	/// </summary>
	public struct gaugeData
	{
		public tk2dUIProgressBar pgb;
		public float time;
	}
}
