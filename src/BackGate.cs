/*
 * Sets the enemy spawn point 13 units right of this gate, with y and z zeroed, and the player end
 * point 8 units right of the gate.
 */
using UnityEngine;

public class BackGate : MonoBehaviour
{
   public void SetEndPosition()
   {
      Vector3 value = this.transform.position;
      value.x += 13;
      value.y = 0;
      value.z = 0;
      MonoSingleton<GameInterface>.inst.managerEnemyRespawner.respawnPosition = value;
      value.x -= 5;
      MonoSingleton<GameInterface>.inst.managerPlayerRespawner.endPosition = value;
   }
}
