/*
 * Archer variant whose Start also calls SwapBoneTexture on Head with Head1 and Head2.
 */
using UnityEngine;

public class SkelArcher_01 : SkelArcherData {
	
	// Use this for initialization
	public override void Start () 
    {
        base.Start();
        boneAnim.SwapBoneTexture("Head", "Skel Atlase", "Head1", "Skel Atlase", "Head2");
	}
}
