/*
 * Skeleton variant: after their clips, attack and spear return to Idle in the delay state, and the
 * head bone texture is swapped.
 */
using UnityEngine;

public class Skeleton_10 : SkeletonData
{
	public override void Start()
	{
		base.Start();
		attackNext = new SkeletonData.QueuedPlay("Attack","Idle",SkeletonData.ANIMSTATE.delay);
		spearNext = new SkeletonData.QueuedPlay("Spear","Idle",SkeletonData.ANIMSTATE.delay);
		boneAnim.SwapBoneTexture("Head", "Skel Atlase", "Head3", "Skel Atlase", "Head4");
	}
}
