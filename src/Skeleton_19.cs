/*
 * Configures a skeleton variant at start: after base setup it assigns queued Attack and Spear
 * plays paired with Idle and the delay state, then swaps the head, shield and sword textures.
 */
using UnityEngine;
using TargetPro;

public class Skeleton_19 : SkeletonData {
	public override void Start () {
		base.Start ();
		attackNext = new QueuedPlay("Attack","Idle",ANIMSTATE.delay);
		spearNext = new QueuedPlay("Spear","Idle",ANIMSTATE.delay);
		boneAnim.SwapBoneTexture("Head", "Skel Atlase", "Head6","Skel Atlase","Head7");
		boneAnim.SwapBoneTexture("Shield", "Skel Atlase","Shield2","Skel Atlase","none");
		boneAnim.SwapBoneTexture("Sword1", "Skel Atlase", "Sword5","Skel Atlase","Sword6");
		
	}
}
