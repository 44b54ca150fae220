/*
 * Archer variant whose Start, after base setup, swaps textures on Head (Head6, Head7) and Arrow
 * (Arrow1, Arrow2) in Skel Atlase.
 */
using UnityEngine;

public class SkelArcher_08 : SkelArcherData {
	
	// Use this for initialization
	public override void Start () 
    {
        base.Start();
        boneAnim.SwapBoneTexture("Head", "Skel Atlase", "Head6", "Skel Atlase", "Head7");
        boneAnim.SwapBoneTexture("Arrow", "Skel Atlase", "Arrow1", "Skel Atlase", "Arrow2");
	}
}
