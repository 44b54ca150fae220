/*
 * Runs the skill and unit steps of the tutorial. Enabling it shows the skill guide and pauses the
 * game with timeScale 0. The skill button restores the saved game speed and hides the guide, and
 * two seconds later the game pauses again and shows the unit guide. The unit button restores the
 * speed and ends the tutorial.
 */
using UnityEngine;

public class Tutorial_3 : MonoBehaviour {
        
    public GameObject go_Skill;
    public GameObject go_Unit;
    
    public tk2dUIItem btn_Skill;
    public tk2dUIItem btn_Unit;
	public GameObject go_SkillCollider;
	public GameObject go_UnitCollider;

    private void OnEnable()
    {
        go_Skill.SetActive(true);
        go_Unit.SetActive(false);

		go_SkillCollider.SetActive(false);

        btn_Skill.OnClick += OnSkill;
        btn_Unit.OnClick += OnUnit;


        //튜토리얼 잠시 멈추기~
        Time.timeScale = 0;
    }

    private void OnDisable()
    {
        btn_Skill.OnClick -= OnSkill;
        btn_Unit.OnClick -= OnUnit;
    }

    void OnSkill()
    {
        //튜토리얼 풀기~~
		
		switch (PlayerPrefs.GetInt("nSpeedNum", 1)) {
			case 1:
				Time.timeScale = 1f;
				break;
			case 2:
				Time.timeScale = 1.3f;
				break;
			case 4:
				Time.timeScale = 1.6f;
				break;
		}
		
        go_Skill.SetActive(false);
		
		// Invoke counts scaled time, so the two seconds pass at the restored game speed.
		Invoke("UnitTuto", 2f);
    }
	
	void UnitTuto()
	{
		//튜토리얼 잠시 멈추기~
        Time.timeScale = 0;
		
		go_Unit.SetActive(true);
		go_UnitCollider.SetActive(false);
	}

    void OnUnit()
    {
        //튜토리얼 풀기~~
		
		switch (PlayerPrefs.GetInt("nSpeedNum", 1)) {
			case 1:
				Time.timeScale = 1f;
				break;
			case 2:
				Time.timeScale = 1.3f;
				break;
			case 4:
				Time.timeScale = 1.6f;
				break;
		}
		
        MonoSingleton<TutorialManager>.inst.TutorialEnd();
    }
}
