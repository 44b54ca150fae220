using UnityEngine;

/// <summary>
/// Plain variant with the default head and arrow sprites.
/// </summary>
public class SkelArcher_06 : SkelArcherData {
	
	// Use this for initialization
	public override void Start () 
    {
        base.Start();
	}
}
