/*
 * Bats skill. When the player can use skills, it places itself offset from the player and puts the
 * player in the skill state. It then hits every tracked target each half second for the skill's
 * duration.
 */
using UnityEngine;
using System.Collections;

public class Skill_Bats : SkillData {
	public Player player;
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
		// soundTime is the duration minus one, and EnemyHit gets soundTime + 1, so it runs for the
		// full duration.
		soundTime = float.Parse (mData.duringtime.Descryption ()) - 1;
		vOnPosition =  player.tMyTrans.position;
		vOnPosition.x -= 10;
		vOnPosition.y += 5;
		vOnPosition.z -= 10;
		tMyTrans.position = vOnPosition;
		player.state = CharacterData.ANIMSTATE.skill;
		StartCoroutine ("EnemyHit", soundTime + 1);
		return true;
	}

	IEnumerator EnemyHit(float _time) {
		float timer = 0;
		int damage = int.Parse (mData.damage.Descryption ());
		// With a 3-second duration, hits land from 0.5 to 3 seconds, giving six rounds.
		while(timer < _time) {
			yield return new WaitForSeconds(0.5f);
			for(int i = 0 ; i < tTracker.targets.Count ; i++) {
				tTracker.targets[i].transform.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
			}
			timer += 0.5f;
		}
		// The particles are cleared before the object deactivates.
		GetComponent<ParticleSystem> ().Clear ();
		gameObject.SetActive (false);
	}
}
