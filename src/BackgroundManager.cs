/*
 * Switches every background layer to an alternate sprite whose name ends in _f, all in one call.
 * The layers are the tiled backdrop, the road, the outer strip, and each sprite in the static
 * array and the four tree arrays.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
   public tk2dTiledSprite sprBack;
   public tk2dSprite[] sprStatic;
   public tk2dSprite[] sprTree0;
   public tk2dSprite[] sprTree1;
   public tk2dSprite[] sprTree2;
   public tk2dSprite[] sprTree3;
   public tk2dTiledSprite sprRoad;
   public tk2dTiledSprite sprOutSide;

   public void LastChange()
   {
      this.sprBack.SetSprite("bg_f");

      // An empty array is just skipped, but every entry that is present must be assigned, because
      // each one is dereferenced.
      for (int i = 0; i < this.sprStatic.Length; i++)
      {
         this.sprStatic[i].SetSprite("static_f");
      }
      for (int i = 0; i < this.sprTree0.Length; i++)
      {
         this.sprTree0[i].SetSprite("tree0_f");
      }
      for (int i = 0; i < this.sprTree1.Length; i++)
      {
         this.sprTree1[i].SetSprite("tree1_f");
      }
      for (int i = 0; i < this.sprTree2.Length; i++)
      {
         this.sprTree2[i].SetSprite("tree2_f");
      }
      for (int i = 0; i < this.sprTree3.Length; i++)
      {
         this.sprTree3[i].SetSprite("tree3_f");
      }

      this.sprRoad.SetSprite("road_f");
      this.sprOutSide.SetSprite("out-side_f");
   }
}
