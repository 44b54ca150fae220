/*
 * AudioSource extension methods. They give a plain clip play, a coroutine that calls back when the
 * clip ends, and linear fade-out and fade-in coroutines that must be run with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System;

public static class SoundPlayManager{

	public static void playClip( this AudioSource audioSource, AudioClip audioClip){
		audioSource.clip = audioClip;
		audioSource.Play();
	}
	
	public static IEnumerator playClip( this AudioSource audioSource, AudioClip audioClip,Action onComplete){
		if(audioSource == null){
			Debug.LogError("playClip - audioSource is null");
			yield break;
		}
		audioSource.playClip(audioClip);
		// Ends at once when there is no callback or the source loops, since a looping clip never
		// stops playing.
		if(onComplete==null || audioSource.loop){
			yield break;
		}
		while(audioSource.isPlaying){yield return null;}
		onComplete();
		
	}
	
	public static IEnumerator fadeOut(this AudioSource audioSource,AudioClip audioClip,float duration,Action onComplete=null){
		if(!audioSource.isPlaying){
			audioSource.playClip(audioClip);
		}
		float startingVolume = audioSource.volume;
		while(audioSource.volume>0){
			// Volume falls linearly: starting at 0.8 with a duration of 2, it drops 0.4 per second
			// and reaches 0 after about 2 seconds.
			audioSource.volume -= Time.deltaTime * startingVolume/duration;
			yield return null;
		}
		// Restored after stopping so the next play starts at the original level.
		audioSource.volume = startingVolume;
		audioSource.Stop();
		if(onComplete!=null){
			onComplete();
		}
	}
	
	public static IEnumerator fadeIn(this AudioSource audioSource,AudioClip audioClip,float duration,Action onComplete=null,float targetVolume=1f){
		// Does nothing if the source is already playing, so a running track is not restarted.
		if(audioSource.isPlaying){
			yield break;
		}
		audioSource.playClip(audioClip);
		audioSource.volume = 0;
		while(audioSource.volume<targetVolume){
			audioSource.volume += Time.deltaTime * targetVolume/duration;
			yield return null;
		}
		if(onComplete!=null){
			onComplete();
		}
	}
		
}
