using UnityEngine;

/// <summary>
/// The screen's area, a trigger collider that moves with the camera: a unit that comes into it is
/// drawn and animated again (OnRender), one that leaves it is switched off (OffRender).
/// </summary>
public class RenderArea : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		other.SendMessage("OnRender", SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerExit(Collider other)
	{
		other.SendMessage("OffRender", SendMessageOptions.DontRequireReceiver);
	}
}
