/*
 * Skeleton variant: after their clips, attack and spear return to Idle in the delay state, and the
 * shield bone texture is swapped.
 */
using UnityEngine;

public class Skeleton_00 : SkeletonData
{
	public override void Start()
	{
		base.Start();
		attackNext = new SkeletonData.QueuedPlay("Attack","Idle",SkeletonData.ANIMSTATE.delay);
		spearNext = new SkeletonData.QueuedPlay("Spear","Idle",SkeletonData.ANIMSTATE.delay);
		boneAnim.SwapBoneTexture("Shield", "Skel Atlase", "Shield1", "Skel Atlase", "none");
	}
}
