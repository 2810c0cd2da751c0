/*
 * Adapts the draw pass to sprite batches: Draw(GraphicsManager) borrows a SpriteBatch from the
 * manager, hands it to Draw(SpriteBatch) for derived classes, then frees it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Torvolia.Quizocalypse.Graphics
{
    public class SpriteBatchElement : ScreenElement
    {
        public override void  Draw(GraphicsManager gm)
        {
 	         base.Draw(gm);
             SpriteBatch s = gm.RequestSpriteBatch();
            this.Draw(s);
             gm.FreeSpriteBatch();
        }

        public virtual void Draw(SpriteBatch sp)
        { }
    }
}
