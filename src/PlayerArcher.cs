/*
 * Ally archer driven by Update. With no tracked enemy it walks until it passes its dead line and
 * then idles; once the arrow cooldown reaches zero, it enters the arrow state against the nearest
 * tracked enemy. The Arrow animation trigger plays a shot sound and launches the weapawn_Arrow
 * projectile with the current arrow damage.
 */
using UnityEngine;
using SmoothMoves;

public class PlayerArcher : CharacterData
{
    public PlayerArrow weapawn_Arrow;

    public override void Start()
    {
        base.Start();
        arrowNext = new QueuedPlay("Arrow", "Idle", ANIMSTATE.delay);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Stops 20 units short of the dead line left by base.OnEnable, so a line at 100 becomes
        // 80.
        fDeadLine -= 20;
    }

    public override void Update()
    {
        if (Time.timeScale == 0)
            return;

        if (MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game && _state != ANIMSTATE.die && MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.tutorial)
        {
            // Outside play and the tutorial, a living archer idles after a loss and otherwise
            // plays the win state.
            if (MonoSingleton<GameInterface>.inst.gameState == GAMESTATE.lose)
                state = ANIMSTATE.idle;
            else
                state = ANIMSTATE.win;
            return;
        }


        if (_state == ANIMSTATE.die)
        {
            diePosition.x = tMyTrans.position.x;
            diePosition.y = tMyTrans.position.y;
            tMyTrans.position = diePosition;
            // With the renderer off, a dead archer is hidden at once instead of fading out.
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

        // Movement is decided only outside the arrow state. No target means walk until past the
        // dead line; any target means stand idle.
        if (tTracker.targets.Count == 0 && _state != ANIMSTATE.arrow)
        {
            if (tMyTrans.position.x > fDeadLine)
            {
                state = ANIMSTATE.idle;
            }
            else
            {
                state = ANIMSTATE.walk;
                Walk();
            }
        }
        else if (_state != ANIMSTATE.arrow)
        {
            state = ANIMSTATE.idle;
        }

        // While the cooldown is positive it only counts down, and no new arrow starts.
        if (fArrowdelayTime > 0)
        {
            fArrowdelayTime -= Time.deltaTime;
            return;
        }

        if (tTracker.targets.Count > 0)
        {
            tAttackTarget = CheckNearEnemy();
            state = ANIMSTATE.arrow;
            if (!GetComponent<Renderer>().enabled) // 미니맵용 카메라에서는 불필요한 연출을 사용하지 않음.
            {
                tAttackTarget.SendMessage("Hit",
                    int.Parse(mData.dataArrowDamage.Descryption()),
                    SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public override void FindTarget(UserTriggerEvent userTriggerEvent)
    {
        if (userTriggerEvent.tag == "Arrow")
        {
            SoundPlayManager.playClip(source_Effect, clip_Arrow[UnityEngine.Random.Range(0, clip_Arrow.Length)]);
            weapawn_Arrow.gameObject.SetActive(true);

            // The damage is handed to the projectile, which Shot aims at the target chosen in
            // Update.
            weapawn_Arrow.iDamage = mData.dataArrowDamage.Descryption();
            weapawn_Arrow.Shot(tAttackTarget);
        }
    }
}
