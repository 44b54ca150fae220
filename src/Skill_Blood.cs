/*
 * Blood skill. When the player can use skills, it positions itself beside the player and sets the
 * particle lifetime to the duration minus one second. Each half second it damages and slows every
 * tracked target and heals the player. When time runs out, it ends the slow on the current targets
 * and deactivates.
 */
using UnityEngine;
using System.Collections;

public class Skill_Blood : SkillData {
	public Player player;
	public ParticleSystem paricle;
	public TargetTracker tTracker;
	Transform tMyTrans;
	Vector3 vOnPosition;

	void OnEnable() {
		if( tMyTrans == null ) {
			tMyTrans = this.transform;
		}
	}
	
	public override bool SkillOn() {
		if(player.isPossibleSkill() == false) {
			return false;
		}
		gameObject.SetActive(true);
		base.SkillOn ();
		float soundTime;
		soundTime = float.Parse (mData.duringtime.Descryption ()) - 1;
		paricle.startLifetime = soundTime;
		vOnPosition = player.tMyTrans.position;
		vOnPosition.x += 20;
		vOnPosition.y += 2;
		vOnPosition.z -= 5;
		tMyTrans.position = vOnPosition;
		player.state = CharacterData.ANIMSTATE.skill;
		StartCoroutine ("EnemyHit", soundTime + 1);
		return true;
	}


	IEnumerator EnemyHit(float _time) {
		float timer = 0;
		int damage = int.Parse (mData.damage.Descryption ());
		// Heal is 5% of damage, truncated: damage 30 heals 1, and damage 10 heals 0.
		int heal = (int)(damage * 0.05f);
		while(timer < _time) {
			yield return new WaitForSeconds(0.5f);
			for(int i = 0 ; i < tTracker.targets.Count ; i++) {
				tTracker.targets[i].transform.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
				tTracker.targets[i].transform.SendMessage("SlowStart", 0.1f, SendMessageOptions.DontRequireReceiver);
				// This call sits inside the target loop, so the player gets Hit with a negative
				// amount once per target each tick.
				player.Hit(-heal);
			}
			timer += 0.5f;
		}
		// SlowEnd goes only to the targets tracked at the end, not to every target that was
		// slowed.
		for(int i = 0 ; i < tTracker.targets.Count ; i++) {
			tTracker.targets[i].transform.SendMessage("SlowEnd",  SendMessageOptions.DontRequireReceiver);
		}
		gameObject.SetActive (false);
	}
}
