/*
 * Makes the player immortal for a countdown whose only state is the number shown in txt_Timer.
 * Each second, TimerOn reparses the text and decrements it; at 0 it clears immortality and hides
 * the object. SkillOn starts the count from duringtime, while Revive always starts it from 5.
 */
using UnityEngine;
using System.Collections;

public class Skill_Immotal : SkillData {
	public Player player;
	public tk2dTextMesh txt_Timer;
	public override bool SkillOn(){
		if(player.isPossibleSkill() == false){
			return false;
		}
		gameObject.SetActive (true);
		player.isImmortal = true;
		player.state = CharacterData.ANIMSTATE.skill;
		base.SkillOn ();
		
		txt_Timer.SetText( mData.duringtime.Descryption());

		StartCoroutine("TimerOn");
		return true;
	}

	public void Revive(){
		gameObject.SetActive (true);
		player.isImmortal = true;
		player.state = CharacterData.ANIMSTATE.skill;
		
		txt_Timer.SetText(5.ToString());
		
		StartCoroutine("TimerOn");
	}

	IEnumerator TimerOn(){
		while(int.Parse(txt_Timer.text) > 0)
		{	
			yield return new WaitForSeconds(1);
			txt_Timer.SetText((int.Parse(txt_Timer.text) -1).ToString());
		}
		
		player.isImmortal = false;
		gameObject.SetActive (false);
	}
}
