/*
 * Drives one unit-summon button. Each physics step during play, it lights the button when the
 * shared points exceed iPoint, but a healer or franken only while none of that type is alive.
 * Pressing it when the gauge is full and lit summons the unit, plays a random clip and spends
 * iPoint points. The gauge then refills over fDelay seconds before the next press.
 */
using UnityEngine;
using System.Collections;

public class RespawnButton : MonoBehaviour {

    public tk2dUIProgressBar pgb_Gauge;
    public tk2dUIItem btn_Gauge;
    public int iPoint;
    public float fDelay;
    public TYPE type;
    public tk2dTextMesh txt_Point;
	public AudioClip [] clip_Respawn;
    private AudioSource source_Effect;

    private void OnEnable()
    {
        btn_Gauge.OnClick += Respawn;
        txt_Point.SetText(iPoint.ToString());

        // The AudioSource is added only once and reused after the object is enabled again; each
        // enable registers it with VolumeManager and each disable removes it.
        if (source_Effect == null)
        {
            source_Effect = gameObject.AddComponent<AudioSource>();
        }

        source_Effect.playOnAwake = false;
       
        VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);
    }

    private void OnDisable()
    {
        btn_Gauge.OnClick -= Respawn;
        VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);
    }

    private void FixedUpdate()
    {
        if (MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game)
        {
            return;
        }

        // The test is strict, so with iPoint 30 exactly 30 points is not enough.
        if (PointTimer.GetPoint() > iPoint)
        {
			// Healer and franken are limited to one on the field: the button stays gray and
			// disabled while that type's count is above zero.
			if(type == TYPE.healer) {
				if(PlayerRespawner.GetHealerCount() == 0) {
					pgb_Gauge.clippedSpriteBar.color = Color.white;
					btn_Gauge.enabled = true;
				} else {
					pgb_Gauge.clippedSpriteBar.color = Color.gray;
					btn_Gauge.enabled = false;
				}
			} else if(type == TYPE.franken) {
				if(PlayerRespawner.GetFrankenCount() == 0) {
					pgb_Gauge.clippedSpriteBar.color = Color.white;
					btn_Gauge.enabled = true;
				} else {
					pgb_Gauge.clippedSpriteBar.color = Color.gray;
					btn_Gauge.enabled = false;
				}
			} else {
				pgb_Gauge.clippedSpriteBar.color = Color.white;
            	btn_Gauge.enabled = true;
			}
        }
        else
        {
            btn_Gauge.enabled = false;

            pgb_Gauge.clippedSpriteBar.color = Color.gray;
        }
    }

    void Respawn()
    {
        // Both checks are needed: the color confirms that FixedUpdate allowed the press, and Value
        // == 1 confirms the cooldown has finished. RevivePopup sets the gauges to 1 after a revive
        // so they can be used at once.
        if(pgb_Gauge.Value == 1 && pgb_Gauge.clippedSpriteBar.color == Color.white)
        {
            pgb_Gauge.Value = 0;		
			// Random.Range with int arguments excludes the upper bound, so any clip in the array
			// can be picked.
			SoundPlayManager.playClip (source_Effect, clip_Respawn[Random.Range(0, clip_Respawn.Length)]);
            btn_Gauge.enabled = false;

            switch (type)
            {
                case TYPE.dog:
                    PlayerRespawner.DogRespawn();
                    break;
                case TYPE.mummy:
                    PlayerRespawner.MummyRespawn();
                    break;
                case TYPE.archer:
                    PlayerRespawner.ArcherRespawn();
                    break;
				case TYPE.healer:
					PlayerRespawner.HealerRespawn();
					break;
				case TYPE.franken:
					PlayerRespawner.FrankenRespawn();
					break;
            }

            // The cost is spent after the summon; PointTimer clamps the pool at zero.
            PointTimer.UsePoint(iPoint);

            StartCoroutine(WaitForDelay());
        }            
    }

    /// <summary>
    /// Refills the gauge by deltaTime / fDelay per frame: with fDelay 4 it takes about 4 seconds.
    /// The loop ends once the value reaches 1.
    /// </summary>
    IEnumerator WaitForDelay()
    {
        while (pgb_Gauge.Value < 1f)
        {
            yield return null;
            pgb_Gauge.Value += Time.deltaTime / fDelay;
        }
    }

    public enum TYPE
    {
        dog,
        mummy,
        archer,
		healer,
		franken,
    }
}
