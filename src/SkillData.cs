/*
 * Base component for a skill. On Awake it loads the skill stats table once, adds an audio source
 * if none is assigned, and looks up its data by type and stored level. SkillOn activates the
 * object and plays a random effect clip after soundDelay; derived skills extend it.
 */
using UnityEngine;
using System.Collections;

public class SkillData : MonoBehaviour
{		
	public string type;
	public SkillDataArr mData;
	
	[HideInInspector]
	public AudioSource	source_Effect;
	public AudioClip[]	clip_Effect;
	public float soundDelay;
	#region Life Cycle
#region Skill
	public virtual bool SkillOn() {
		gameObject.SetActive(true);
		StartCoroutine ("SkillOnSound");
		return true;
	}
#endregion

#region Sound
	void Awake () {
		if(!SkillDataStats.isLoad) {
			SkillDataStats.LoadData (null);
		}
		if(source_Effect == null) {
			source_Effect = gameObject.AddComponent<AudioSource>();
		}
		// The stored level is decrypted and parsed to an int before the lookup.
		mData = SkillDataStats.GetSkillData(this.type, int.Parse(SkillDataStats.GetSkillLevel(type).Descryption()));
	}

	void OnEnable() {
		// The source is registered on enable and removed on disable, so it follows the sound
		// volume only while active.
		VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);
	}

	void OnDisable() {
		if(source_Effect.isPlaying) {
			source_Effect.Stop();
		}
		VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);
	}

	public virtual IEnumerator SkillOnSound(){
		yield return new WaitForSeconds (soundDelay);
		// An empty clip array plays nothing.
		if(clip_Effect.Length != 0) {
			SoundPlayManager.playClip( source_Effect, clip_Effect[Random.Range(0, clip_Effect.Length)]);
		}
	}
#endregion
#endregion
}
