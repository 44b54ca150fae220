/*
 * Preloads enemy pools for the current stage and then spawns from them, declaring a win once the
 * spawn list is used up and every pool is empty. PreLoading must finish before StartRespawn,
 * because both spawn paths index the pools it builds. On normal stages, entry i of the wave list
 * is paired with a one-object pool i, and the pools are woken in order. The endless stage, the
 * encrypted "50", instead runs three looping coroutines that draw from six enemy pools and two
 * hero pools with shrinking delays. Money and point pickups get ten-object pools either way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyRespawner : MonoBehaviour
{
   [HideInInspector]
   public ObjectRecycler rc_Money = new ObjectRecycler();
   [HideInInspector]
   public ObjectRecycler rc_Point = new ObjectRecycler();

   public Transform parent_Enemy;
   public Vector3 respawnPosition;

   public Transform parent_item;
   public GameObject pf_Money;
   public GameObject pf_Point;

   public GameObject go_Win;

   public tk2dTextMesh txt_Wave;

   /// <summary>
   /// Wave entries for normal stages; entry i drives pool i of rc_Enemy.
   /// </summary>
   private List<RespawnEnemy> listEnemy;
   private ObjectRecycler[] rc_Enemy;
   /// <summary>
   /// Built only on the endless stage.
   /// </summary>
   private ObjectRecycler[] rc_Hero;

   private int[] Shuffle(int[] arr)
   {
      System.Random rnd = new System.Random(UnityEngine.Random.Range(0, 100));
      for (int idx = 0; idx < arr.Length; idx++)
      {
         int randomPos = rnd.Next(idx);
         int temp = arr[randomPos];
         arr[randomPos] = arr[idx];
         arr[idx] = temp;
      }
      return arr;
   }

   void OnEnable()
   {
      this.isRespawn = false;
   }

   public IEnumerator PreLoading(System.Action onComplete)
   {
      // Loads the enemy and respawn tables here if they were not loaded earlier, passing no
      // completion callback.
      if (!EnemyStats.isLoad)
      {
         EnemyStats.LoadData(null);
      }
      if (!RespawnData.isLoad)
      {
         RespawnData.LoadData(null);
      }
      yield return null;
      yield return null;

      // GetCurrentStage returns the encrypted form, so it is compared against "50" run through the
      // same Encryption.
      if (MonoSingleton<GameDataManager>.inst.GetCurrentStage() != "50".Encryption())
      {
         // The shown wave number is one above the stored stage index, so a stored 0 shows WAVE 1.
         this.txt_Wave.SetText("WAVE " + (int.Parse(MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption()) + 1).ToString());

         RespawnData.GetWaveData(out this.listEnemy, int.Parse(MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption()));
         yield return null;

         this.rc_Enemy = new ObjectRecycler[listEnemy.Count];

         for (int i = 0; i < this.rc_Enemy.Length; i++)
         {
            this.rc_Enemy[i] = new ObjectRecycler(this.listEnemy[i].go_Enemy, 1, this.parent_Enemy);

            // Each pooled enemy carries either SkeletonData or SkelArcherData, and whichever it
            // has receives respawnPosition. Vector3 is a struct, so a later change to
            // respawnPosition does not reach pools already built.
            SkeletonData target = this.rc_Enemy[i].gameObject.GetComponent<SkeletonData>();

            if (target != null)
            {
               target.respawnPosition = this.respawnPosition;
            }
            else
            {
               this.rc_Enemy[i].gameObject.GetComponent<SkelArcherData>().respawnPosition = this.respawnPosition;
            }

            yield return null;
         }
      }
      else
      {
         // Endless layout: pools 0 and 1 are drawn by EndLessArcher, and pools 2 to 5 by
         // EndLessSkeleton.
         this.rc_Enemy = new ObjectRecycler[6];

         for (int i = 0; i < this.rc_Enemy.Length; i++)
         {
            this.rc_Enemy[i] = new ObjectRecycler();
         }
         yield return StartCoroutine(this.rc_Enemy[0].ObjectRecyclerThreading(Resources.Load("Prefabs/Char/Enemy/" + RespawnData.listEnemyName[8]) as GameObject, 20, this.parent_Enemy));
         yield return StartCoroutine(this.rc_Enemy[1].ObjectRecyclerThreading(Resources.Load("Prefabs/Char/Enemy/" + RespawnData.listEnemyName[9]) as GameObject, 20, this.parent_Enemy));

         for (int i = 2; i < rc_Enemy.Length; i++)
         {
            // 27 + i maps pools 2 to 5 onto name entries 29 to 32, with fifteen objects each.
            yield return StartCoroutine(this.rc_Enemy[i].ObjectRecyclerThreading(Resources.Load("Prefabs/Char/Enemy/" + RespawnData.listEnemyName[27 + i]) as GameObject, 15, this.parent_Enemy));
         }

         this.rc_Hero = new ObjectRecycler[2];

         for (int i = 0; i < this.rc_Hero.Length; i++)
         {
            this.rc_Hero[i] = new ObjectRecycler();
         }

         // The hero pools hold two objects each, enough for the double spawns in EndLessHero.
         yield return StartCoroutine(this.rc_Hero[0].ObjectRecyclerThreading(Resources.Load("Prefabs/Char/Enemy/" + RespawnData.listEnemyName[37]) as GameObject, 2, this.parent_Enemy));
         yield return StartCoroutine(this.rc_Hero[1].ObjectRecyclerThreading(Resources.Load("Prefabs/Char/Enemy/" + RespawnData.listEnemyName[35]) as GameObject, 2, this.parent_Enemy));

         this.txt_Wave.SetText("ENDLESS");
      }

      // These pickup pools are started but not awaited, so onComplete can run before they finish
      // filling.
      StartCoroutine(this.rc_Money.ObjectRecyclerThreading(this.pf_Money, 10, this.parent_item));
      StartCoroutine(this.rc_Point.ObjectRecyclerThreading(this.pf_Point, 10, this.parent_item));

      if (onComplete != null)
      {
         onComplete();
      }
   }

   private bool isRespawn;



   public void StartRespawn()
   {
      this.isRespawn = true;

      if (MonoSingleton<GameDataManager>.inst.GetCurrentStage() != "50".Encryption())
      {
         StartCoroutine("Respawn");
      }
      else
      {
         // Resets the endless difficulty: skeletons start at pool 2 with 2–7 s gaps, and archers
         // at pool 0 with 3–7 s gaps.
         this.SkeletonTimer = 7;
         this.targetSkeleton = 2;
         this.targetArcher = 0;
         this.ArcherTimer = 7;

         this.SkeletonCount = 0;
         this.ArcherCount = 0;

         this.HeroCount = 0;

         StartCoroutine("EndLessSkeleton");
         StartCoroutine("EndLessArcher");
         StartCoroutine("EndLessHero");
      }
   }


   private int targetSkeleton;
   private int SkeletonCount;

   private int targetArcher;
   private int ArcherCount;

   private float SkeletonTimer;
   private float ArcherTimer;

   private int HeroCount;

   private IEnumerator EndLessSkeleton()
   {
      while (this.isRespawn)
      {
         yield return new WaitForSeconds(UnityEngine.Random.Range(2, this.SkeletonTimer));

         // The integer range is one wide, so this always wakes pool targetSkeleton.
         this.rc_Enemy[UnityEngine.Random.Range(this.targetSkeleton, this.targetSkeleton + 1)].AwakeNext();

         this.SkeletonCount++;

         // Every 20 spawns, the max delay drops by one down to a floor of 4, and the pool index
         // advances, capped at 5. After 60 spawns it uses pool 5 with 2–4 s gaps.
         if (this.SkeletonCount > 19)
         {
            this.SkeletonCount = 0;

            if ((this.SkeletonTimer -= 1) < 4)
            {
               this.SkeletonTimer = 4;
            }
            if ((this.targetSkeleton += 1) > 5)
            {
               this.targetSkeleton = 5;
            }
         }
      }
   }

   private IEnumerator EndLessArcher()
   {
      while (this.isRespawn)
      {
         yield return new WaitForSeconds(UnityEngine.Random.Range(3, this.ArcherTimer));

         this.rc_Enemy[this.targetArcher].AwakeNext();

         this.ArcherCount++;

         // Every 30 spawns the max delay drops by one. Starting from 7, it reaches the floor of 4
         // after 90 spawns, and from then on archers come from pool 1.
         if (this.ArcherCount > 29)
         {
            this.ArcherCount = 0;

            if ((this.ArcherTimer -= 1) < 4)
            {
               this.ArcherTimer = 4;
            }

            if (this.ArcherTimer == 4)
            {
               this.targetArcher = 1;
            }
         }
      }
   }

   private IEnumerator EndLessHero()
   {
      // The first hero wave comes a minute after the endless run starts.
      yield return new WaitForSeconds(60);

      while (this.isRespawn)
      {
         // HeroCount picks the pattern. At 0, one hero comes from pool 0; at 1, one from pool 1;
         // at 2, two from pool 0; at 3, one from each. At 4 or more, two come from pool 1, five
         // seconds apart.
         if (this.HeroCount == 0)
         {
            Debug.Log("Hero_0");

            this.rc_Hero[0].AwakeNext();
         }
         else if (this.HeroCount == 1)
         {
            Debug.Log("Hero_1");

            this.rc_Hero[1].AwakeNext();
         }
         else if (this.HeroCount == 2)
         {
            Debug.Log("Hero_2");

            this.rc_Hero[0].AwakeNext();

            yield return new WaitForSeconds(4);

            this.rc_Hero[0].AwakeNext();
         }
         else if (this.HeroCount == 3)
         {
            Debug.Log("Hero_3");

            this.rc_Hero[0].AwakeNext();

            yield return new WaitForSeconds(4);

            this.rc_Hero[1].AwakeNext();
         }
         else
         {
            Debug.Log("Hero_4");

            this.rc_Hero[1].AwakeNext();

            yield return new WaitForSeconds(5);

            this.rc_Hero[1].AwakeNext();
         }

         // No new hero wave starts until both hero pools have nothing alive, checked every 2 s;
         // after that another minute passes.
         while (this.rc_Hero[0].GetAliveCount() != 0 || this.rc_Hero[1].GetAliveCount() != 0)
         {
            yield return new WaitForSeconds(2);
         }

         yield return new WaitForSeconds(60);
         this.HeroCount++;
      }
   }

   private IEnumerator Respawn()
   {
      int count = 0;

      // Entries are woken strictly in list order, each respawnTime measured from the previous
      // spawn rather than from the start.
      while (count < this.listEnemy.Count)
      {
         yield return new WaitForSeconds(listEnemy[count].respawnTime);
         this.rc_Enemy[count].AwakeNext();
         count++;

         // Holds off the next spawn for as long as gameState is anything other than game.
         while (MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game)
         {
            yield return null;
         }
      }

      // After the last spawn, polls every half second until CheckWin holds.
      bool isCheck = true;

      while (isCheck)
      {
         yield return new WaitForSeconds(0.5f);

         if (this.CheckWin())
         {
            isCheck = false;
         }
      }

      // A win is declared only if the state is still game, so any other state reached meanwhile is
      // kept.
      if (MonoSingleton<GameInterface>.inst.gameState == GAMESTATE.game)
      {
         this.go_Win.SetActive(true);
         MonoSingleton<GameInterface>.inst.gameState = GAMESTATE.win;
      }
   }

   /// <summary>
   /// Counts the stage as won only when every enemy pool reports zero alive; the hero pools are not
   /// checked.
   /// </summary>
   public bool CheckWin()
   {
      bool isWin = true;
      for (int i = 0; i < this.rc_Enemy.Length; i++)
      {
         if (this.rc_Enemy[i].GetAliveCount() > 0)
         {
            isWin = false;
         }
      }

      return isWin;
   }
}
