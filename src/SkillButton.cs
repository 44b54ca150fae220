/*
 * When the button starts, it spawns the skill prefab chosen for its slot. Button 0 reads the left
 * slot and any other number reads the right. A SkillManager slot of -1 falls back to the stored
 * choice from CharacterItem. If that choice is also -1, the button hides itself. The spawned skill
 * becomes a child of the button, and its clipped sprite drives the progress bar.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour {	
	/// <summary>
	/// 0 selects the left skill slot; every other value selects the right.
	/// </summary>
	public int ButtonNumber;
	public GameObject[] skills;
	public tk2dUIProgressBar pgb_Skill;
	
	void Start () {
		if(ButtonNumber == 0) {
			if(MonoSingleton<SkillManager>.inst.left == -1) {
				// The comparison is done in encrypted form: the literal "-1" is encrypted rather
				// than the stored value being decrypted.
				if(CharacterItem.GetSkillLeft() == "-1".Encryption()) {
					gameObject.SetActive(false);
				} else {
					// The decrypted stored value is parsed as an index into skills. A non-numeric
					// or out-of-range value throws.
					GameObject skill = Instantiate(skills[int.Parse(CharacterItem.GetSkillLeft().Descryption())], Vector3.zero, Quaternion.identity) as GameObject;
					skill.transform.parent = transform;
					skill.transform.localPosition = Vector2.zero;
					// The bar uses the first tk2dClippedSprite found in the spawned skill.
					pgb_Skill.clippedSpriteBar = skill.GetComponentInChildren<tk2dClippedSprite> ();
				}
			} else {
				GameObject skill = Instantiate(skills[MonoSingleton<SkillManager>.inst.left], Vector3.zero, Quaternion.identity) as GameObject;
				skill.transform.parent = transform;
				skill.transform.localPosition = Vector2.zero;
				pgb_Skill.clippedSpriteBar = skill.GetComponentInChildren<tk2dClippedSprite> ();
			}
		} else {
			if(MonoSingleton<SkillManager>.inst.right == -1) {
				if(CharacterItem.GetSkillRight() == "-1".Encryption()) {
					gameObject.SetActive(false);
				} else {
					GameObject skill = Instantiate(skills[int.Parse(CharacterItem.GetSkillRight().Descryption())], Vector3.zero, Quaternion.identity) as GameObject;
					skill.transform.parent = transform;
					skill.transform.localPosition = Vector2.zero;
					pgb_Skill.clippedSpriteBar = skill.GetComponentInChildren<tk2dClippedSprite> ();
				}
			} else {
				GameObject skill = Instantiate(skills[MonoSingleton<SkillManager>.inst.right], Vector3.zero, Quaternion.identity) as GameObject;
				skill.transform.parent = transform;
				skill.transform.localPosition = Vector2.zero;
				pgb_Skill.clippedSpriteBar = skill.GetComponentInChildren<tk2dClippedSprite> ();
			}
		}
	}
}
