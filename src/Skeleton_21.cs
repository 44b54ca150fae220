/*
 * Sets queued Attack and Spear plays at start and swaps only the Sword1 bone texture.
 */
using UnityEngine;
using TargetPro;

public class Skeleton_21 : SkeletonData {
	public override void Start () {
		base.Start ();
		attackNext = new QueuedPlay("Attack","Idle",ANIMSTATE.delay);
		spearNext = new QueuedPlay("Spear","Idle",ANIMSTATE.delay);
		boneAnim.SwapBoneTexture("Sword1", "Skel Atlase", "Sword5","Skel Atlase","Sword2");
		
		
	}
}
