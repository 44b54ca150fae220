using UnityEngine;

/// <summary>
/// Plain variant with the default head and arrow sprites.
/// </summary>
public class SkelArcher_00 : SkelArcherData {

	// Use this for initialization
	public override void Start () 
    {
        base.Start();
	}
}
