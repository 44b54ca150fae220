/*
 * Keeps one volume per group and the list of sources in that group. Sources registered with
 * AddVolumeController take the current volume at once. SetVolume stores a new value and pushes it
 * to every registered source.
 */
using UnityEngine;
using System.Collections.Generic;

public static class VolumeManager{

	public static List<AudioSource> listMUSIC = new List<AudioSource>();
	public static List<AudioSource> listSOUND = new List<AudioSource>();

	public static float volume_MUSIC = 1;
	public static float volume_SOUND = 1;
	
	public static void AddVolumeController( this AudioSource source, SOUNDTYPE type)
	{
		// Every type other than MUSIC goes to the SOUND group.
		if(type == SOUNDTYPE.MUSIC)
		{
			source.volume = volume_MUSIC;
			listMUSIC.Add(source);
			source.volume = volume_MUSIC;
		}
		else
		{
			source.volume = volume_SOUND;
			listSOUND.Add(source);	
			source.volume = volume_SOUND;
		}
	}
	
	public static void RemoveVolumeController( this AudioSource source, SOUNDTYPE type)
	{
		if(type == SOUNDTYPE.MUSIC)
		{
			// List.Remove drops one occurrence and does nothing when the source is absent, so a
			// second removal is harmless.
			listMUSIC.Remove(source);
		}
		else
		{
			listSOUND.Remove(source);
		}
	}

	public static void SetVolume(float volume, SOUNDTYPE type)
	{
		if(type == SOUNDTYPE.MUSIC)
		{
			volume_MUSIC = volume;

			for(int i = 0; i < listMUSIC.Count; ++i)
			{
				listMUSIC[i].volume = volume_MUSIC;
			}
		}
		else
		{
			volume_SOUND = volume;

			for(int i = 0; i < listSOUND.Count; ++i)
			{
				listSOUND[i].volume = volume_SOUND;
			}
		}
	}
}
