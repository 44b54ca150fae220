/*
 * Melee ally that stops 10 units short of its dead line and queues Idle and the delay state after
 * its Attack clip.
 */
using UnityEngine;
using SmoothMoves;

public class PlayerMummy : CharacterData
{
    public override void OnEnable()
    {
        base.OnEnable();
        fDeadLine -= 10;
    }

    public override void Start()
    {
        base.Start();

        attackNext = new QueuedPlay("Attack", "Idle", ANIMSTATE.delay);
    }
}
