/*
 * Loads plugin assemblies from a Plugins folder beside the program when the game initializes. It
 * creates one object for each type in them that implements IPlugin and calls its Load with the
 * game. The objects are kept in a list, so disposing the component calls Unload on each of them
 * and then empties the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Plugin
{
    public class PluginManager: GameComponent
    {
        List<IPlugin> _LoadedPlugins = new List<IPlugin>();
        public PluginManager(Game game)
            : base(game)
        {
            game.Components.Add(this);
        }
        public override void Initialize()
        {
            LoadAllPlugins();
            base.Initialize();
        }
        protected override void Dispose(bool disposing)
        {
            UnloadAllPlugins();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Hands every assembly in the Plugins folder beside the program to LoadPluginFromAssambly;
        /// without that folder nothing is loaded.
        /// </summary>
        private void LoadAllPlugins() 
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
                LoadPluginFromAssambly(Assembly.LoadFrom(file));
        }
        private void LoadPluginFromAssambly(Assembly asm)
        {
            foreach (Type t in asm.GetTypes())
            {
                foreach (Type i in t.GetInterfaces())
                {
                    if (i == typeof(IPlugin))
                    {
                        // Activator.CreateInstance needs a parameterless constructor on the type.
                        // Each implementing type yields one instance, because GetInterfaces lists
                        // IPlugin once.
                        IPlugin p = (IPlugin)Activator.CreateInstance(t);
                        p.Load(Game);
                        _LoadedPlugins.Add(p);
                    }
                }
            }
        }
        private void UnloadAllPlugins()
        {
            // Plugins are unloaded in the order they were loaded.
            foreach (IPlugin plugin in _LoadedPlugins)
                plugin.Unload();
            _LoadedPlugins.Clear();
        }
    }
}
