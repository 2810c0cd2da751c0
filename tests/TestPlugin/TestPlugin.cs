using System;
using Microsoft.Xna.Framework;
using Torvolia.Quizocalypse.Plugin;

namespace TestPlugin
{
    /// <summary>
    /// Says on standard output when the game loads and unloads it.
    /// </summary>
    public class TestPlugin : IPlugin
    {
        public void Load(Game game)
        {
            Console.Out.WriteLine("plugin: loaded with " + game.GetType().Name);
        }

        public void Unload()
        {
            Console.Out.WriteLine("plugin: unloaded");
        }
    }
}
