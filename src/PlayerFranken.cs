/*
 * Melee ally that clears GameInterface.isPossibleFranken while enabled and sets it again on
 * disable. It spawns on a fixed row and stops 5 units short of its dead line.
 */
using UnityEngine;
using SmoothMoves;

public class PlayerFranken : CharacterData
{

    public override void Start()
    {
        base.Start();

        attackNext = new QueuedPlay("Attack", "Idle", ANIMSTATE.delay);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        MonoSingleton<GameInterface>.inst.isPossibleFranken = false;

        respawnPosition.y = -4;
        // Depth follows the row: y = -4 gives z = 1 + 0.1 × -4 = 0.6.
        respawnPosition.z = 1 + 0.1f * respawnPosition.y;
        tMyTrans.position = respawnPosition;
        fDeadLine -= 5;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MonoSingleton<GameInterface>.inst.isPossibleFranken = true;
    }
}
