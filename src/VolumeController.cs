/*
 * Volume sliders. On enable they show the stored music and sound volumes, and each scroll sends
 * the new value to VolumeManager for the matching group.
 */
using UnityEngine;

public class VolumeController : MonoBehaviour {

	public tk2dUIScrollbar scrMusic;
	public tk2dUIScrollbar scrSound;

	void OnEnable()
	{
		scrMusic.Value = VolumeManager.volume_MUSIC;
		scrSound.Value = VolumeManager.volume_SOUND;
		
		scrMusic.OnScroll += OnScolling;
		scrSound.OnScroll += OnScolling;
	}
	
	void OnDisable()
	{
		scrMusic.OnScroll -= OnScolling;
		scrSound.OnScroll -= OnScolling;
	}
	
	void OnScolling(tk2dUIScrollbar obj)
	{
		// Both scrollbars share one handler, told apart here by reference.
		if(obj == scrMusic)
			VolumeManager.SetVolume(obj.Value, SOUNDTYPE.MUSIC);
		else if(obj == scrSound)
			VolumeManager.SetVolume(obj.Value, SOUNDTYPE.SOUND);
	}
}
