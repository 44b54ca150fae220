/*
 * Skeleton variant: after their clips, attack and spear queue Idle and the delay state, with no
 * texture swaps.
 */
using UnityEngine;

public class Skeleton_13 : SkeletonData
{
	public override void Start()
	{
		base.Start();
		attackNext = new SkeletonData.QueuedPlay("Attack","Idle",SkeletonData.ANIMSTATE.delay);
		spearNext = new SkeletonData.QueuedPlay("Spear","Idle",SkeletonData.ANIMSTATE.delay);
	}
}
