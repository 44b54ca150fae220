/*
 * Skeleton variant: after their clips, attack and spear return to Idle in the delay state, and the
 * shield and sword bone textures are swapped.
 */
using UnityEngine;

public class Skeleton_17 : SkeletonData
{
	public override void Start()
	{
		base.Start();
		attackNext = new SkeletonData.QueuedPlay("Attack","Idle",SkeletonData.ANIMSTATE.delay);
		spearNext = new SkeletonData.QueuedPlay("Spear","Idle",SkeletonData.ANIMSTATE.delay);
		boneAnim.SwapBoneTexture("Shield", "Skel Atlase", "Shield2", "Skel Atlase", "none");
		boneAnim.SwapBoneTexture("Sword1", "Skel Atlase", "Sword5", "Skel Atlase", "Sword6");
	}
}
