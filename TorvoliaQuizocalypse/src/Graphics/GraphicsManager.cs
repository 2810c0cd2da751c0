/*
 * Registers itself as a drawable game component and draws a tree of screen elements rooted at Root
 * each frame, using one shared sprite batch that RequestSpriteBatch opens on demand and
 * EndSpriteBatch closes after the tree is drawn. Debug overlays (a title-safe outline and a
 * frames-per-second counter) are drawn after that batch is closed. DrawRectangle draws plain
 * rectangles in pixel coordinates with a basic effect. StartRenderToTexture sends later drawing to
 * an off-screen target, and DrawTileScene draws that target back to the screen through a tile
 * shader, with bBlurStopped limiting this to once per start.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Torvolia.Quizocalypse.Graphics;

namespace Torvolia.Quizocalypse.Graphics
{
    public class GraphicsManager : Microsoft.Xna.Framework.DrawableGameComponent, Preloader.IPerload
    {
        private BasicEffect _be;
        private SpriteBatch _sp;
        /// <summary>
        /// True between the Begin in RequestSpriteBatch and the End in EndSpriteBatch, so repeated
        /// requests reuse one open batch.
        /// </summary>
        private bool _spOpen = false;
        /// <summary>
        /// The camera sits one unit in front of the z=0 plane where rectangles are drawn and looks
        /// straight at it, with Y up.
        /// </summary>
        private Matrix _ScreenViewMatrix = Matrix.CreateLookAt(
                new Vector3(0, 0, 1),
                Vector3.Zero, Vector3.Up);
        private Matrix _ScreenProjectionMatrix;
        private VertexDeclaration _VertexPositionColorDecl;




        /// <summary>
        /// When true, StartRenderToTexture redirects drawing into rendertarget1; LoadContent sets
        /// it to true.
        /// </summary>
        public bool bBlur { get; set; }

        /// <summary>
        /// Static so Preload can fill it before any instance exists; DrawText needs it loaded
        /// first.
        /// </summary>
        private static SpriteFont _Font;

        private ScreenElement _Root = new ScreenElement();
        public ScreenElement Root { get { return _Root; } }

        /// <summary>
        /// Adding itself to the game's components is what makes the game call Initialize,
        /// LoadContent and Draw on it.
        /// </summary>
        public GraphicsManager(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
            game.Components.Add(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            
            // The batch and effect are created before the element tree loads, so they exist before
            // the first Draw.
            _sp = new SpriteBatch(GraphicsDevice);
            _be = new BasicEffect(GraphicsDevice, null);

            // Maps pixels to clip space with the origin at the top-left and Y growing downward; on
            // a 1280x720 viewport the point (1280,720) is the bottom-right corner.
            _ScreenProjectionMatrix = Matrix.CreateOrthographicOffCenter(
                        0,
                        GraphicsDevice.Viewport.Width,
                        GraphicsDevice.Viewport.Height,
                        0, 1, 1000);

            _VertexPositionColorDecl = new VertexDeclaration(
                    GraphicsDevice,
                    VertexPositionColor.VertexElements);

            // Elements added to the tree later are loaded through RequestLoad instead.
            _Root.LoadContent(Game.Content, GraphicsDevice);

            PresentationParameters pp = 
                    GraphicsDevice.PresentationParameters;
            // Both targets match the back buffer size, with one mip level and the display format.
            rendertarget1 = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth,
                          pp.BackBufferHeight, 1, GraphicsDevice.DisplayMode.Format);
            rendertarget2 = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth,
                          pp.BackBufferHeight, 1, GraphicsDevice.DisplayMode.Format);

            // ContentManager throws if these assets are missing, so LoadContent fails as a whole.
            effectBlurVertical = Game.Content.Load<Effect>("Effects/BlurVertical");
            effectBlurHorizontal = Game.Content.Load<Effect>("Effects/BlurHorizontal");
            bBlur = true;
            effectBlurVertical.Parameters["blurSize"].SetValue(0.0f);
            effectBlurHorizontal.Parameters["blurSize"].SetValue(0.0f);
            _TielShader = Game.Content.Load<Effect>("Effects/PostTiles");
        }

        /// <summary>
        /// Loads an element's content with the same content manager and device used for the root.
        /// </summary>
        public void RequestLoad(ScreenElement element)
        {
            element.LoadContent(Game.Content, GraphicsDevice);
        }

        /// <summary>
        /// Must run before DrawText is used, since that draws with _Font.
        /// </summary>
        public static void Preload(ContentManager cm)
        {
            _Font = cm.Load<SpriteFont>("Fonts/Debug");
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
           
            // The tree is drawn first and the shared batch ended, so the overlays below draw on
            // top with their own Begin and End.
            _Root.CallDraw(this);
            EndSpriteBatch();
            
            
            if (ShowSaveArea)
            {
                DrawRectangle(GraphicsDevice.Viewport.TitleSafeArea, Color.Red, false);
            }

            if (ShowFps)
            {
                
                // The text is refreshed at most every 0.1 s of real time and uses only the last
                // frame's duration: a frame of 0.02 s shows 50.
                TimeSpan elaps = gameTime.TotalRealTime - _FpsLastUpdate;
                if(elaps.TotalSeconds >0.1f)
                {
                    _FpsLastUpdate = gameTime.TotalRealTime;
                    _FpsDisplay = Math.Round(
                            1.0d/gameTime.ElapsedRealTime.TotalSeconds,0).ToString();
                }



                DrawText(_FpsDisplay, new Vector2(0, 0));
                
            }
               
            
        }



        /// <summary>
        /// Begins with alpha blending, deferred sorting and saved device state only on the first
        /// call; callers get the same open batch and must not End it themselves, or _spOpen no
        /// longer matches its state.
        /// </summary>
        public SpriteBatch RequestSpriteBatch()
        {
            if (_spOpen == false)
            {
                _sp.Begin(SpriteBlendMode.AlphaBlend,
                        SpriteSortMode.Deferred,
                        SaveStateMode.SaveState);
                _spOpen = true;
            }
            return _sp ;
        }

        /// <summary>
        /// Does nothing; the batch stays open until EndSpriteBatch.
        /// </summary>
        public void FreeSpriteBatch()
        {            
        }

        /// <summary>
        /// Does nothing when no batch is open, so Draw can call it every frame.
        /// </summary>
        public void EndSpriteBatch()        
        {
            if (_spOpen)
            {
                _sp.End();
                _spOpen = false;
            }
        }

        /// <summary>
        /// Begins and ends _sp itself, so it may be called only while the shared batch is closed;
        /// SpriteBatch does not allow a second Begin.
        /// </summary>
        public void DrawText(string Text, Vector2 position)
        {
            _sp.Begin();
            _sp.DrawString(_Font, Text, position, Color.Black);
            _sp.End();
           
        }

        public void DrawRectangle(Rectangle rec, bool Fill)
        {
            DrawRectangle(rec, Color.Black, Fill);
        }
        
        /// <summary>
        /// A unit square from (0,0) to (1,1) is scaled to the rectangle's size and moved to its
        /// corner: for (10,20,100,50) the corner (1,1) lands on (110,70).
        /// </summary>
        public void DrawRectangle(Rectangle rec, Color color, bool Fill)
        {
            VertexPositionColor[] pts = new VertexPositionColor[]
            {
                new VertexPositionColor(new Vector3(0,0,0), Color.White),
                new VertexPositionColor(new Vector3(1,0,0), Color.White),
                new VertexPositionColor(new Vector3(1,1,0), Color.White),
                new VertexPositionColor(new Vector3(0,1,0), Color.White)
            };

            short[] indices = null;

            // Filled draws two triangles 0-1-2 and 0-2-3; the outline draws four line segments
            // around the edges.
            if (Fill)
            {
                indices = new short[]
                    { 
                        0, 1 ,2 ,0 ,2, 3
                    };
            }
            else
            {
                indices = new short[]
                    {
                        0,1, 1,2, 2,3, 3,0
                    };            
            }
                
            
            GraphicsDevice.RenderState.PointSize = 10f;
            _be.Projection = _ScreenProjectionMatrix;
            _be.View = _ScreenViewMatrix;
            _be.World = Matrix.CreateScale(rec.Width, rec.Height,0f) *
                    Matrix.CreateTranslation(rec.X,rec.Y,0);
            _be.VertexColorEnabled = true;
            // The vertices are all white, so the requested color is brought in through the ambient
            // light.
            _be.LightingEnabled = true;
            _be.AmbientLightColor = color.ToVector3();
            // The vertex declaration must be set on the device before the user primitives are
            // drawn.
            GraphicsDevice.VertexDeclaration = _VertexPositionColorDecl;
            _be.Begin();
            foreach (EffectPass pass in _be.CurrentTechnique.Passes)
            {
                pass.Begin();
                if (Fill)
                {
                    // Six indices give two triangles; in the outline branch, eight indices give
                    // four lines.
                    GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColor>(
                        PrimitiveType.TriangleList, pts, 0, 4, indices, 0, 2);
                }
                else
                {
                    GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColor>(
                        PrimitiveType.LineList, pts, 0, pts.Length, indices, 0, 4);
                }

                pass.End();
            }
            _be.End();

            
        }

        public bool ShowSaveArea { get; set;}
        public bool ShowFps { get; set; }

        /// <summary>
        /// Keeps the last text shown between the 0.1 s refreshes.
        /// </summary>
        private string _FpsDisplay = "0";
        private TimeSpan _FpsLastUpdate;

        
        RenderTarget2D rendertarget1;
        RenderTarget2D rendertarget2;
        Texture2D tex2DScene;
        Effect effectBlurVertical;
        Effect effectBlurHorizontal;
        
        /// <summary>
        /// Set false by StartRenderToTexture and true once DrawTileScene has run; it starts false,
        /// so a DrawTileScene call before any start still runs.
        /// </summary>
        bool bBlurStopped=false;
        
        /// <summary>
        /// When bBlur is false nothing is redirected and drawing goes straight to the back buffer;
        /// the target is cleared to a fully transparent white.
        /// </summary>
        public void StartRenderToTexture()
        {
            if (bBlur == true)
            {
                GraphicsDevice.SetRenderTarget(0, rendertarget1);
                GraphicsDevice.Clear(new Color(255, 255, 255, 0));
                bBlurStopped = false;
            }
        }

        Effect _TielShader;

        /// <summary>
        /// Unsetting the render target comes before GetTexture so the scene drawn into
        /// rendertarget1 can be read; the texture is then stretched over the whole viewport once
        /// per shader pass, using _sp directly, so the shared batch must be closed.
        /// </summary>
        public void DrawTileScene()
        {
            if (bBlurStopped == false)
            {
            GraphicsDevice.SetRenderTarget(0, null);
            tex2DScene = rendertarget1.GetTexture();
            GraphicsDevice.Clear(Color.Black);
            _sp.Begin(SpriteBlendMode.AlphaBlend,
            SpriteSortMode.Deferred,
            SaveStateMode.SaveState);
            _TielShader.Begin();
            foreach (EffectPass pass in _TielShader.CurrentTechnique.Passes)
            {
                pass.Begin();
                _sp.Draw(tex2DScene, new Rectangle(0, 0,
                        GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height),
                        Color.White);

                pass.End();
            }
            _TielShader.End();

            _sp.End();
            bBlurStopped = true;
            }
        }

        /// <summary>
        /// Forwards to DrawTileScene, so it follows the same once-per-start rule.
        /// </summary>
        public void DrawBluredScene(float fblurStrength)
        {
            DrawTileScene();
        }



    }
}
