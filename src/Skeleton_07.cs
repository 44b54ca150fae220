/*
 * Skeleton variant: after their clips, attack and spear return to Idle in the delay state, and the
 * head, sword and shield bone textures are swapped.
 */
using UnityEngine;

public class Skeleton_07 : SkeletonData
{
	public override void Start()
	{
		base.Start();
		attackNext = new SkeletonData.QueuedPlay("Attack","Idle",SkeletonData.ANIMSTATE.delay);
		spearNext = new SkeletonData.QueuedPlay("Spear","Idle",SkeletonData.ANIMSTATE.delay);
		boneAnim.SwapBoneTexture("Head", "Skel Atlase", "Head2", "Skel Atlase", "Head3");
		boneAnim.SwapBoneTexture("Sword1", "Skel Atlase", "Sword1", "Skel Atlase", "Sword2");
		boneAnim.SwapBoneTexture("Shield", "Skel Atlase", "Shield1", "Skel Atlase", "none");
	}
}
