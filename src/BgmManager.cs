/*
 * Plays looping background music that persists across scene loads, registered with VolumeManager
 * as music. OnBGM fades in a randomly chosen clip and OffBGM fades out the last chosen one; each
 * first stops running coroutines so only one fade drives the source.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class BgmManager : MonoSingleton<BgmManager> {
    public AudioClip[] clip_BGM;
    private int selectClipNumber;

    public void OnEnable() {
        VolumeManager.AddVolumeController(GetComponent<AudioSource>(), SOUNDTYPE.MUSIC);
        GetComponent<AudioSource>().loop = true;
        DontDestroyOnLoad(gameObject);
    }
    
    void OnDisable() {
        VolumeManager.RemoveVolumeController(GetComponent<AudioSource>(), SOUNDTYPE.MUSIC);
    }

    public void OnBGM() {
        // Unity's integer Random.Range excludes the maximum, so the index stays inside clip_BGM,
        // and OffBGM reuses it later.
        selectClipNumber = Random.Range(0, clip_BGM.Length);
        StopAllCoroutines();
        StartCoroutine(SoundPlayManager.fadeIn(GetComponent<AudioSource>(), clip_BGM[selectClipNumber], 5, null, VolumeManager.volume_MUSIC));
    }

    public void OffBGM(bool isDestroy) {
        if(clip_BGM == null)
            return;

        StopAllCoroutines();
        StartCoroutine(SoundPlayManager.fadeOut(GetComponent<AudioSource>(), clip_BGM[selectClipNumber], 3, delegate {
            if(isDestroy)
                GetComponent<AudioSource>().volume = 0;
        }));
    }
}
