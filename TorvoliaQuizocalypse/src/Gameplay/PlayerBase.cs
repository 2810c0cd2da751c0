/*
 * Base player with defaults that subclasses override: always connected, named "No Player", no
 * image, never valid, an answer of 0 meaning none, and no feedback.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class PlayerBase
    {
        /// <summary>
        /// Set outside this class; GamePadPlayer reads it on sign-out to decide whether the player
        /// leaves the quiz.
        /// </summary>
        public bool IsPlaying { get; set; }
        public virtual bool Connected
        {
            get { return true; }
        }

        public virtual string Name
        {
            get {return "No Player"; }
        }

        public virtual Texture2D Image
        {
            get { return null; }
        }

        public virtual bool Validate()
        {
            return false;
        }

        public virtual int GetAnswer()
        {
            return 0;
        }

        public virtual void SignalAlowAnswer(bool ForceFeedback)
        {
            
        }
        public virtual void AfterAnswerGiven(bool ForceFeedback)
        {
            
        }
    }
}
