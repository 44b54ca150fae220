/*
 * Sets queued Attack and Spear plays at start, with no texture swaps.
 */
using UnityEngine;
using TargetPro;



public class Skeleton_22 : SkeletonData {
	public override void Start () {
		base.Start ();
		attackNext = new QueuedPlay("Attack","Idle",ANIMSTATE.delay);
		spearNext = new QueuedPlay("Spear","Idle",ANIMSTATE.delay);
		
	}
}
