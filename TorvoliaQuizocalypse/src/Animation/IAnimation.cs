/*
 * Animations are started with Play and advanced each frame by Animate.
 */
namespace Torvolia.Quizocalypse.Animation
{
    public interface IAnimation
    {
        bool Active { get; }
        void Animate(Microsoft.Xna.Framework.GameTime time);
        void Play();
    }
}
