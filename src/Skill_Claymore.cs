/*
 * Spawns a claymore object at the origin when the player can use a skill, and passes it the
 * skill's damage string as stored.
 */
using UnityEngine;

public class Skill_Claymore : SkillData {
	public Player player;
	public GameObject pf_Clay;

	public override bool SkillOn(){
		if(player.isPossibleSkill() == false){
			return false;
		}
		GameObject go = Instantiate(pf_Clay, Vector3.zero, Quaternion.identity) as GameObject;
		go.SetActive(true);
		go.GetComponent<Claymore>()._damage = mData.damage;
		base.SkillOn ();

		return true;
	}

	void SkillOff(){
	}
}
