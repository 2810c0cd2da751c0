// Stand-in for the XNA Game Studio 3.1 framework, not the real one: the game loop and its
// components, driven by the gamepad device on standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public class GameTime
    {
        public TimeSpan ElapsedGameTime { get; private set; }
        public TimeSpan TotalGameTime { get; private set; }
        public TimeSpan ElapsedRealTime { get; private set; }
        public TimeSpan TotalRealTime { get; private set; }

        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            TotalRealTime = totalRealTime;
            ElapsedRealTime = elapsedRealTime;
            TotalGameTime = totalGameTime;
            ElapsedGameTime = elapsedGameTime;
        }
    }

    public class GameServiceContainer : IServiceProvider
    {
        private Dictionary<Type, object> _Services = new Dictionary<Type, object>();

        public void AddService(Type type, object provider)
        {
            _Services.Add(type, provider);
        }

        public object GetService(Type type)
        {
            object provider;
            _Services.TryGetValue(type, out provider);
            return provider;
        }
    }

    public class GameComponentCollection : Collection<GameComponent>
    {
        internal event Action<GameComponent> ComponentAdded;

        protected override void InsertItem(int index, GameComponent item)
        {
            base.InsertItem(index, item);
            if (ComponentAdded != null)
                ComponentAdded(item);
        }
    }

    public class GameComponent : IDisposable
    {
        private bool _Enabled = true;

        public Game Game { get; private set; }

        public event EventHandler EnabledChanged;

        public GameComponent(Game game)
        {
            Game = game;
        }

        /// <summary>
        /// A change raises OnEnabledChanged, which raises EnabledChanged.
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled == value)
                    return;
                _Enabled = value;
                OnEnabledChanged(this, EventArgs.Empty);
            }
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void OnEnabledChanged(object sender, EventArgs args)
        {
            if (EnabledChanged != null)
                EnabledChanged(sender, args);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// This stub's Dispose does nothing, unlike XNA, whose GameComponent.Dispose also removes
        /// the component from Game.Components and raises Disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class DrawableGameComponent : GameComponent
    {
        public bool Visible { get; set; }

        public GraphicsDevice GraphicsDevice
        {
            get { return Game.GraphicsDevice; }
        }

        public DrawableGameComponent(Game game)
            : base(game)
        {
            Visible = true;
        }

        /// <summary>
        /// As in XNA, a drawable component loads its own content once it is initialized.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (GraphicsDevice != null)
                LoadContent();
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        protected virtual void LoadContent()
        {
        }
    }

    public class GraphicsDeviceManager
    {
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }

        public GraphicsDeviceManager(Game game)
        {
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
            game.GraphicsDeviceManager = this;
        }
    }

    /// <summary>
    /// Runs the game: initialize, then frames of input, Update and Draw at a fixed step of 1/60 s
    /// until Exit or the end of input, then UnloadContent.
    /// </summary>
    public class Game : IDisposable
    {
        static readonly TimeSpan FrameTime = TimeSpan.FromTicks(166667);

        private bool _ExitRequested;
        private bool _Initialized;
        private GraphicsDevice _GraphicsDevice;

        public GameComponentCollection Components { get; private set; }
        public GameServiceContainer Services { get; private set; }
        public ContentManager Content { get; private set; }
        internal GraphicsDeviceManager GraphicsDeviceManager { get; set; }

        public GraphicsDevice GraphicsDevice
        {
            get { return _GraphicsDevice; }
        }

        public Game()
        {
            Components = new GameComponentCollection();
            Components.ComponentAdded += Components_ComponentAdded;
            Services = new GameServiceContainer();
            Content = new ContentManager(Services);
            // A new game finds the host as at power-on: all pads plugged in, nobody signed in.
            GamePad.Reset();
            SignedInGamer.Reset();
        }

        void Components_ComponentAdded(GameComponent component)
        {
            if (_Initialized)
                component.Initialize();
        }

        public void Run()
        {
            // The console starts a title in its own folder, so relative paths are found from there.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            _GraphicsDevice = new GraphicsDevice(
                    GraphicsDeviceManager.PreferredBackBufferWidth,
                    GraphicsDeviceManager.PreferredBackBufferHeight);
            Initialize();

            GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero);
            Stopwatch clock = Stopwatch.StartNew();
            GamePad.Device.Start();
            while (!_ExitRequested && GamePad.Device.Poll())
            {
                TimeSpan now = clock.Elapsed;
                time = new GameTime(now, now - time.TotalRealTime, time.TotalGameTime + FrameTime, FrameTime);
                Update(time);
                if (_ExitRequested)
                    break;
                _GraphicsDevice.BeginFrame();
                Draw(time);
                _GraphicsDevice.Present();

                // Each pass runs exactly one Update and one Draw, and game time advances by one
                // FrameTime per pass whatever the clock says. When a frame runs late, XNA's fixed
                // step runs extra Updates before the next Draw to catch up; this stub never does,
                // so game time simply falls behind real time.
                if (GamePad.Device.RealTime)
                {
                    TimeSpan ahead = time.TotalGameTime - clock.Elapsed;
                    if (ahead > TimeSpan.Zero)
                        System.Threading.Thread.Sleep(ahead);
                }
            }
            UnloadContent();
        }

        public void Exit()
        {
            _ExitRequested = true;
        }

        /// <summary>
        /// Initializes every component in the order added, those added meanwhile included, then
        /// loads the content.
        /// </summary>
        protected virtual void Initialize()
        {
            for (int i = 0; i < Components.Count; i++)
                Components[i].Initialize();
            _Initialized = true;
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        /// <summary>
        /// Reaches the components in order; each one's Enabled is read when it is reached.
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            // Components are updated in the order they were added to Components, unlike XNA, which
            // sorts updateable components by UpdateOrder.
            foreach (GameComponent component in new List<GameComponent>(Components))
            {
                if (component.Enabled)
                    component.Update(gameTime);
            }
        }

        protected virtual void Draw(GameTime gameTime)
        {
            // Components are drawn in the order they were added to Components, unlike XNA, which
            // sorts drawable components by DrawOrder.
            foreach (GameComponent component in new List<GameComponent>(Components))
            {
                DrawableGameComponent drawable = component as DrawableGameComponent;
                if (drawable != null && drawable.Visible)
                    drawable.Draw(gameTime);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            foreach (GameComponent component in new List<GameComponent>(Components))
                component.Dispose();
        }
    }
}
