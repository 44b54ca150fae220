/*
 * Keeps a list of unit transforms that callers add and remove, and finds the leftmost one. The
 * list is emptied whenever the component is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyCheck : MonoSingleton<EnemyCheck>
{
   public List<Transform> listUnits = new List<Transform>();

   public void AddUnit(Transform trans)
   {
      this.listUnits.Add(trans);
   }

   public void DeleteUnit(Transform trans)
   {
      this.listUnits.Remove(trans);
   }

   public Transform GetFirstUnit()
   {
      // Only units left of x = 1000 can be picked; if no unit is, index stays -1.
      float minValue = 1000;
      int index = -1;

      for (int i = 0; i < this.listUnits.Count; i++)
      {
         if (minValue > this.listUnits[i].position.x)
         {
            minValue = this.listUnits[i].position.x;
            index = i;
         }
      }

      return this.listUnits[index];
   }

   void OnDisable()
   {
      this.listUnits.Clear();
   }
}
