/*
 * Spawns an Interrupt object at the origin when the player can use a skill, and hands it the
 * skill's damage string.
 */
using UnityEngine;

public class Skill_Interrupt : SkillData {
	public Player player;
	public GameObject pf_In;

	public override bool SkillOn(){
		if(player.isPossibleSkill() == false){
			return false;
		}
		GameObject go = Instantiate(pf_In, Vector3.zero, Quaternion.identity) as GameObject;
		go.SetActive(true);
		go.GetComponent<Interrupt>()._damage = mData.damage;
		base.SkillOn ();
		return true;
	}
}
