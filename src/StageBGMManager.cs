/*
 * Background music player kept across scene loads. OnBGM registers the source for music volume and
 * fades in a random looping track over 4 seconds, and OffBGM fades that track out over 2 seconds.
 */
using UnityEngine;
using System;

[RequireComponent (typeof (AudioSource))]
public class StageBGMManager : MonoSingleton<StageBGMManager> {
	
	public AudioClip[] clip_BGM;
	int currentIndex;
	
	void OnEnable ()
	{
		DontDestroyOnLoad(gameObject);
	}

	
	public void OnBGM()
	{
		GetComponent<AudioSource>().AddVolumeController(SOUNDTYPE.MUSIC);
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().playOnAwake = false;
		
		currentIndex = UnityEngine.Random.Range(0, clip_BGM.Length);
		
		// Fades up to the current music volume rather than 1, the same level SetVolume gives
		// registered music sources.
		StartCoroutine(GetComponent<AudioSource>().fadeIn(clip_BGM[currentIndex], 4.0f, null, VolumeManager.volume_MUSIC));
	}
	
	public void OffBGM(Action onComplete)
	{
		// Fades the track chosen by the last OnBGM call, held in currentIndex.
		StartCoroutine(GetComponent<AudioSource>().fadeOut(clip_BGM[currentIndex], 2.0f, onComplete));
	}
	
	void OnDisable()
	{
		GetComponent<AudioSource>().RemoveVolumeController(SOUNDTYPE.MUSIC);
	}
}
