/*
 * Derives from SkillData and adds nothing, because both callbacks are empty.
 */
using UnityEngine;

public class InteruptEffect : SkillData {
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
}
