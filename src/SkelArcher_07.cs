/*
 * Archer variant whose Start also calls SwapBoneTexture on Head with Head6 and Head7.
 */
using UnityEngine;

public class SkelArcher_07 : SkelArcherData {
	
	// Use this for initialization
	public override void Start () 
    {
        base.Start();
        boneAnim.SwapBoneTexture("Head", "Skel Atlase", "Head6", "Skel Atlase", "Head7");
	}
}
