/*
 * Ally healer that clears GameInterface.isPossibleHealer while enabled. Each frame outside the
 * heal animation, it takes PlayerCheck's first unit as its target. If that unit is out of range,
 * it switches to the lowest-HP tracked unit below full HP, or walks on if there is none; if the
 * unit is in range, it may switch to a unit below half HP before healing. Healing is delivered as
 * a "Hit" message carrying dataAttackDamage, either at the HealEnd trigger or directly when the
 * renderer is off.
 */
using UnityEngine;
using SmoothMoves;

public class PlayerHealer : CharacterData
{
    private Transform tHealTarget;

    private Vector3 vDistanceTarget;

    /// <summary>
    /// Compared against a squared distance, so 200 means about 14.1 units.
    /// </summary>
    public float fHealDistance = 200;

    public override void Start()
    {
        base.Start();

        healNext = new QueuedPlay("Heal", "Idle", ANIMSTATE.delay);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        MonoSingleton<GameInterface>.inst.isPossibleHealer = false;

        respawnPosition.y = -6;
        // y = -6 gives z = -1 + 0.1 × -6 = -1.6.
        respawnPosition.z = -1 + 0.1f * respawnPosition.y;
        tMyTrans.position = respawnPosition;

        tHealTarget = null;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MonoSingleton<GameInterface>.inst.isPossibleHealer = true;
    }

    public override void Update()
    {

        if (Time.timeScale == 0)
            return;

        if (MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game && _state != ANIMSTATE.die && MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.tutorial)
        {
            if (MonoSingleton<GameInterface>.inst.gameState == GAMESTATE.lose)
                state = ANIMSTATE.idle;
            else
                state = ANIMSTATE.win;
            return;
        }

        if (fAttackdelayTime > 0)
        {
            fAttackdelayTime -= Time.deltaTime;
        }


        // During the heal animation the target is not re-chosen, so HealEnd hits the target picked
        // when the heal began.
        if (_state == ANIMSTATE.heal)
            return;

        if (_state == ANIMSTATE.die)
        {
            diePosition.x = tMyTrans.position.x;
            diePosition.y = tMyTrans.position.y;
            tMyTrans.position = diePosition;
            if (!GetComponent<Renderer>().enabled)
            {
                pgb_HP.gameObject.SetActive(false);
                this.gameObject.SetActive(false);
            }

            if (!boneAnim.isPlaying)
            {
                boneAnim.updateColors = true;
                fDisAppearTime += Time.deltaTime * 0.1f;
                boneAnim.mMeshColor = Color.Lerp(boneAnim.mMeshColor, outColor, fDisAppearTime);
                if (boneAnim.mMeshColor.a <= 0.01f)
                {
                    boneAnim.updateColors = false;
                    pgb_HP.gameObject.SetActive(false);
                    this.gameObject.SetActive(false);
                }
            }
            return;
        }

        // PlayerCheck's first unit is the default target on every frame, and CheckRowHpPlayer may
        // replace it.
        tHealTarget = MonoSingleton<PlayerCheck>.inst.GetFirstUnit();
        vDistanceTarget = tHealTarget.position - tMyTrans.position;


        // Out of range, the healer heals the most hurt tracked unit if any is below full HP;
        // otherwise it walks.
        if (vDistanceTarget.sqrMagnitude > fHealDistance && _state != ANIMSTATE.heal)
        {
            if (CheckRowHpPlayer(true))
            {
                state = ANIMSTATE.heal;
                if (!GetComponent<Renderer>().enabled)
                {
                    tHealTarget.SendMessage("Hit",
                                            int.Parse(mData.dataAttackDamage.Descryption()),
                                            SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                state = ANIMSTATE.walk;
                Walk();
            }
        }
        else if (vDistanceTarget.sqrMagnitude <= fHealDistance)
        {
            // In range, the return value is ignored; the call is made only so that it can retarget
            // tHealTarget.
            CheckRowHpPlayer(false);
            state = ANIMSTATE.heal;
            if (!GetComponent<Renderer>().enabled)
            {
                tHealTarget.SendMessage("Hit",
                                        int.Parse(mData.dataAttackDamage.Descryption()),
                                        SendMessageOptions.DontRequireReceiver);
            }
        }
    }



    public override void FindTarget(UserTriggerEvent userTriggerEvent)
    {
        if (userTriggerEvent.tag == "HealEnd")
        {
            tHealTarget.SendMessage("Hit",
                int.Parse(mData.dataAttackDamage.Descryption()),
                SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Picks the tracked unit with the lowest fHpPercent strictly below a threshold, sets
    /// tHealTarget to it and returns true. The threshold is 1 when the target is far and 0.5 when
    /// it is near.
    /// </summary>
    private bool CheckRowHpPlayer(bool isTargetTooFar)
    {
        if (isTargetTooFar)
        {
            float lowestHpPercent = 1f;

            for (int i = 0; i < tTracker.targets.Count; i++)
            {
                CharacterData chara = tTracker.targets[i].transform.GetComponent<CharacterData>();
                if (chara != null && lowestHpPercent > chara.fHpPercent)
                {
                    lowestHpPercent = chara.fHpPercent;
                    tHealTarget = chara.transform;
                }
            }

            // Percents of 1.0, 0.7 and 0.4 select the 0.4 unit. If all are 1, or no unit is
            // tracked, the method returns false and leaves the target unchanged.
            if (lowestHpPercent != 1f)
            {
                return true;
            }
        }
        else
        {
            // When near, a search runs only if the current target is above 90% HP. At 0.95, with
            // tracked units at 0.6 and 0.3, it switches to the 0.3 unit; with only a 0.6 unit, it
            // keeps the current target.
            if (tHealTarget.GetComponent<CharacterData>().fHpPercent > 0.9f)
            {
                float lowestHpPercent = 0.5f;

                for (int i = 0; i < tTracker.targets.Count; i++)
                {
                    CharacterData chara = tTracker.targets[i].transform.GetComponent<CharacterData>();
                    if (chara != null && lowestHpPercent > chara.fHpPercent)
                    {
                        lowestHpPercent = chara.fHpPercent;
                        tHealTarget = chara.transform;
                    }
                }

                if (lowestHpPercent != 0.5f)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
