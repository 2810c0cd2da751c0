/*
 * Keeps a list of GUI controls, and on each game update gives the shared InputManager to every
 * enabled control. No control is updated while the system Guide overlay is visible. The
 * constructor registers the manager with the game's components, so Update runs automatically.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Torvolia.Quizocalypse.Input;

namespace Torvolia.Quizocalypse.Gui
{
    public class GuiManager : GameComponent
    {
        List<IGuiControl> _Controls = new List<IGuiControl>();


        public GuiManager(Game game)
            : base(game)
        {
            game.Components.Add(this);
        }
        public void Add(IGuiControl control)
        {
            _Controls.Add(control);
        }
        public void Remove(IGuiControl control)
        {
            _Controls.Remove(control);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (Guide.IsVisible)
            {
                return;
            }

            // Controls are updated in the order they were added. Adding or removing a control
            // during this loop changes the list mid-enumeration, and List then throws
            // InvalidOperationException.
            foreach (var control in _Controls)
            {
                if (control.Enabled) 
                {
                    control.Update(InputManager.Instance);
                }
            }            
        }

    }
}
