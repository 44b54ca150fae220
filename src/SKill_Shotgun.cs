/*
 * Shotgun skill: returns false without starting when the player can't use a skill, so SkillManager
 * leaves the gauge full.
 */
using UnityEngine;

public class SKill_Shotgun : SkillData {

	public Player player;
	
	public override bool SkillOn()
    {
        if(!player.isPossibleSkill())
            return false;
        
        base.SkillOn();
		
		player.SkillShotGun(ref mData);
        return true;
		
	}
}
