/*
 * Contract for plugins: Load receives the XNA Game instance, and Unload takes no arguments.
 */
using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Plugin
{
    public interface IPlugin
    {
        void Load(Game game);

        void Unload();
    }
}
