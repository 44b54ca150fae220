/*
 * An ice skill placed above the player hits and slows every target in tTracker twice a second for
 * the skill's duringtime. It then ends the slow and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class Skill_Ice : SkillData {
	public Player player;
	public TargetTracker tTracker;

	Transform tMyTrans;
	Vector3 vOnPosition;
	void OnEnable(){
		if(tMyTrans == null)
			tMyTrans = transform;
	}

	public override bool SkillOn(){
		if(player.isPossibleSkill() == false){
			return false;
		}
		base.SkillOn();

		float time = float.Parse(mData.duringtime.Descryption()) - 1;

		vOnPosition = player.tMyTrans.position;
		vOnPosition.y += 30;
		vOnPosition.z -= 10;
		tMyTrans.position = vOnPosition;
		player.state = CharacterData.ANIMSTATE.skill;

		StartCoroutine("EnemyHit", time+1);
		return true;
	}

	IEnumerator EnemyHit(float _time){
		float timer = 0;
		int damage = int.Parse(mData.damage.Descryption());
		// The check comes before each wait, so a duringtime of 3 gives six ticks 0.5 s apart.
		while(timer < _time){
			yield return new WaitForSeconds(0.5f);
			for(int i = 0; i < tTracker.targets.Count; i++){
				tTracker.targets[i].transform.SendMessage("Hit", damage,SendMessageOptions.DontRequireReceiver);
				tTracker.targets[i].transform.SendMessage("SlowStart", 0f,SendMessageOptions.DontRequireReceiver);
			}
			timer += 0.5f;
		}
		// SlowEnd reaches only the targets still tracked at the end, not ones that left earlier.
		for(int i = 0; i < tTracker.targets.Count; i++){
			tTracker.targets[i].transform.SendMessage("SlowEnd", SendMessageOptions.DontRequireReceiver);
		}
		gameObject.SetActive(false);
	}
}
