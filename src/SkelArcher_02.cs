/*
 * Archer variant whose Start also calls SwapBoneTexture on Head with Head4 and Head3.
 */
using UnityEngine;

public class SkelArcher_02 : SkelArcherData {
	
	// Use this for initialization
	public override void Start () 
    {
        base.Start();
        boneAnim.SwapBoneTexture("Head", "Skel Atlase", "Head4", "Skel Atlase", "Head3");
    }
}
