/*
 * Sets up a skeleton at start with queued Attack and Spear plays paired with Idle and the delay
 * state, then swaps the Head, Sword1 and Shield bone textures.
 */
using UnityEngine;
using TargetPro;


public class Skeleton_20 : SkeletonData {
	public override void Start () {
		base.Start ();
		
		attackNext = new QueuedPlay("Attack","Idle",ANIMSTATE.delay);
		spearNext = new QueuedPlay("Spear","Idle",ANIMSTATE.delay);
		boneAnim.SwapBoneTexture("Head", "Skel Atlase", "Head6","Skel Atlase","Head7");
		boneAnim.SwapBoneTexture("Sword1", "Skel Atlase", "Sword5","Skel Atlase","Sword6");
		boneAnim.SwapBoneTexture("Shield", "Skel Atlase","Shield1","Skel Atlase","none");
		
		
	}
}
