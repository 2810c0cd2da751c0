/*
 * Keeps one list of animations and, on every game update, advances each animation that reports
 * itself active. The constructor stores the new manager in Instance and registers it with the
 * game's components, so Update runs with no further wiring.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Animation
{
   public class AnimationManager : GameComponent
   {
       private static AnimationManager _Instance;

       public static AnimationManager Instance
       {
           get { return AnimationManager._Instance; }
       }

      List<IAnimation> _Animations = new List<IAnimation>();
            
      public AnimationManager(Game game)
         : base(game)
      {
          // Each construction overwrites Instance, so Instance returns the last manager built.
          _Instance = this;
          game.Components.Add(this);	 
      }

      public override void Update(GameTime gameTime)
      {
         base.Update(gameTime);

         // Calling AddAnimation or RemoveAnimation from inside Animate changes the list during
         // this foreach, and List then throws InvalidOperationException.
         foreach (var anim in _Animations)
         {
            if (anim.Active)
            {
               anim.Animate(gameTime); 
            }
         }
      }


      /// <summary>
      /// An animation is kept once: adding it again must not animate it twice a frame.
      /// </summary>
      public void AddAnimation(IAnimation anim)
      {
          if (!_Animations.Contains(anim))
              _Animations.Add(anim);
      }

      public void RemoveAnimation(IAnimation anim)
      {
          _Animations.Remove(anim);

      }

   }
}
