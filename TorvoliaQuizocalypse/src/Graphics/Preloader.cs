/*
 * Calls static Preload and Unload methods on every type in the running assembly that implements
 * IPerload, finding the types by reflection. The _IsLoaded flag stops a second Preload, and Unload
 * does nothing until Preload has finished. GetInterfaces also lists interfaces taken from base
 * types, so subclasses of a marked type are visited as well.
 */
using Microsoft.Xna.Framework.Content;
using System.Reflection;

namespace Torvolia.Quizocalypse.Graphics
{
    public partial class Preloader
    {
        /// <summary>
        /// Marks a type whose public static Preload(ContentManager) and Unload() are called by
        /// Preload and Unload.
        /// </summary>
        public interface IPerload
        {
        }

        static bool _IsLoaded;
        public static bool IsLoaded
        {
            get { return _IsLoaded; }
        }

        public static void Preload(ContentManager mgr)
        {
            if (_IsLoaded)
            {
                return;
            }

            var preloadType =typeof(IPerload);

            foreach (var type in System.Reflection.Assembly.GetExecutingAssembly().GetTypes())
            {
                foreach (var interFace in  type.GetInterfaces())
                {
                    if (interFace == preloadType) 
                    {
                       // GetMethods returns every public method, both instance and static,
                       // including inherited ones. Each method named Preload is invoked with a
                       // null target and one argument, so it must be static and take a single
                       // ContentManager. Otherwise Invoke throws.
                       foreach (var method in type.GetMethods())
                       {
                           if (method.Name == "Preload")
                           {
                               method.Invoke(null, new object[] { mgr });
                           }
                       }
                    }
                }
            }
            // The flag is set only after every call returns. If one throws, _IsLoaded stays false
            // and the next Preload calls the earlier types again.
            _IsLoaded = true;
        }

        public static void Unload()
        {
            if (!_IsLoaded)
            {
                return;
            }

            var preloadType = typeof(IPerload);

            foreach (var type in System.Reflection.Assembly.GetExecutingAssembly().GetTypes())
            {
                foreach (var interFace in type.GetInterfaces())
                {
                    if (interFace == preloadType)
                    {
                        foreach (var method in type.GetMethods())
                        {
                            if (method.Name == "Unload")
                            {
                                // Any Unload found must be static and take no parameters.
                                method.Invoke(null, new object[] { });
                            }
                        }
                    }
                }
            }

            _IsLoaded = false;
        }
    }
}
