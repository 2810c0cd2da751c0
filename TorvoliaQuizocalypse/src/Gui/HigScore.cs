using System.Collections.Generic;
using System.Xml;
using System;
using System.IO;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Animation;

namespace Torvolia.Quizocalypse.Gui
{
    public class HigScore : Microsoft.Xna.Framework.GameComponent
    {
        [Serializable]
        public struct Score
        {
            public string Name;
            public int Points;
            public System.Guid Id;
        }


        public List<Score> Scores = new List<Score>();

        private List<Lable> _Names = new List<Lable>();
        private List<Lable> _Scores = new List<Lable>();

        public string FileName
        {
            get {
                StorageContainer sc = Quizocalypse.Instance.
                        StorageManager.GetStarageContainer();
                if (sc == null)
                    return "";
                return Path.Combine(sc.Path, "higscore");
            }
        }

        protected override void OnEnabledChanged(object sender, EventArgs args)
        {
            base.OnEnabledChanged(sender, args);
            if (this.Enabled)
            {
                Load();
            }
        }

        public ScreenElement Root = new ScreenElement();

        private Lable _Back = new Lable("Back");
        private Sprite _BackButton = new Sprite("Textures/Controler/xboxControllerButtonB");
        private Sprite _BackGround = new Sprite("Textures/Gui/BackGroundHigScore");
        private Sprite _OutOfOrder = new Sprite("Textures/Gui/outoforder");

        private PositionAnimation _Anim = new PositionAnimation(0.4f,
                    new Microsoft.Xna.Framework.Vector2(0, 720),
                    Microsoft.Xna.Framework.Vector2.Zero);
        

        public HigScore(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
            game.Components.Add(this);
            Root.DrawOrder = 0.8f;
            this.Root.Enabled = false;
            
            Root.Add(_BackGround);

            Root.Add(_Back);
            Root.Add(_BackButton);
            Root.Add(_OutOfOrder);

            _Back.LocalPosition = new Microsoft.Xna.Framework.Vector2(600, 500);
            _Back.DrawOrder = 0.2f;
            _Back.Font = "Fonts/QuestionNormal";
            _Back.LocalColor = Microsoft.Xna.Framework.Graphics.Color.White;
            _Back.LocalPosition = new Microsoft.Xna.Framework.Vector2(1070,607);

            _BackButton.DrawOrder = 0.2f;
            _BackButton.LocalPosition =
                new Microsoft.Xna.Framework.Vector2(1020, 600);
            _BackButton.LocalScale = new Microsoft.Xna.Framework.Vector2(0.5f, 0.5f);


            _OutOfOrder.Enabled = Guide.IsTrialMode;

            _Anim.Element = this.Root;
            _Anim.Reset();
            _Anim.OnStop += new EventHandler<AnimationEvent>(_Anim_OnStop);


            _OutOfOrder.LocalPosition = new Microsoft.Xna.Framework.Vector2(230, 110);
            _OutOfOrder.DrawOrder = 0.5f;
            _OutOfOrder.Enabled = Guide.IsTrialMode;

            Quizocalypse.Instance.StorageManager.StatusChange += 
                new EventHandler<Torvolia.Quizocalypse.Utility.StorageRequestEventArgs>(StorageManager_StatusChange);           
        }

        void StorageManager_StatusChange(object sender, Torvolia.Quizocalypse.Utility.StorageRequestEventArgs e)
        {
            if (e.Status == Torvolia.Quizocalypse.Utility.StorageRequestStatus.Sucess)
            {
                Load();
            }
        }

        public void AddScore(string Name, int Points)
        {
            if (!IsLoaded)
            {
                //if Higscore is not loaded (No storage container, first loading ....
                Load();
            }

            if (Points <= 0)
                return;
            Score s = new Score();
            s.Name = Name;
            s.Points = Points;
            //get a unique Id
            System.Guid id = System.Guid.NewGuid();
            while (Contains(id)==true)
            {
                id = System.Guid.NewGuid();
            }
            s.Id = id;

            Scores.Add(s);
            Sort();
            TrimScores();
            UpdateGui();
        }

        private void TrimScores()
        {
            if (Scores.Count > 10)
            {
                Scores.RemoveRange(10, Scores.Count - 10);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            Quizocalypse.Instance.GraphicsManager.Root.Add(this.Root);
        }


        public void UpdateGui()
        {
            _OutOfOrder.Enabled = Guide.IsTrialMode;
            if (Guide.IsTrialMode)
                return;

            int row = 0;
            foreach (Score s in Scores)
            {
                if (_Names.Count < (row + 1))
                {
                    Lable nameLabel = new Lable();
                    Lable scoreLabel = new Lable();

                    nameLabel.LocalColor = Microsoft.Xna.Framework.Graphics.Color.White;
                    nameLabel.Font = "Fonts/QuestionBig";
                    nameLabel.DrawOrder = 0.1f;
                    nameLabel.LocalPosition = new Microsoft.Xna.Framework.Vector2(350, 103)
                            + new Microsoft.Xna.Framework.Vector2(0, 54) * row;


                    scoreLabel.LocalColor = Microsoft.Xna.Framework.Graphics.Color.White;
                    scoreLabel.Font = "Fonts/QuestionBig";
                    scoreLabel.DrawOrder = 0.1f;
                    scoreLabel.LocalPosition = new Microsoft.Xna.Framework.Vector2(800, 103)
                            + new Microsoft.Xna.Framework.Vector2(0, 54) * row;

                    _Names.Add(nameLabel);
                    _Scores.Add(scoreLabel);

                    Root.Add(nameLabel);
                    Root.Add(scoreLabel);
                }

                _Names[row].Text = s.Name.ToString();
                _Scores[row].Text = s.Points.ToString();

                row++;
            }
        }


        public void Load()
        {
           
            
            try
            {
                
                //cancel if this feature is gold locked
                if (Guide.IsTrialMode == true)
                    return;

                string FileName = this.FileName;
                if (FileName == "")
                    return;
                
                
                
                if (System.IO.File.Exists(FileName) == false)
                    return;
                
                
                using (System.Xml.XmlTextReader reader =
                        new System.Xml.XmlTextReader(FileName))
                {
                    reader.XmlResolver = null;

                    reader.ReadToDescendant("score");
                    while (reader.LocalName == "score" && reader.IsStartElement())
                    {
                        Score sc = new Score();
                        sc.Points = 
                                int.Parse(reader.GetAttribute("points"),
                                System.Globalization.CultureInfo.InvariantCulture);
                        string id = reader.GetAttribute("id");
                        if (id == null)
                            sc.Id = System.Guid.NewGuid();
                        else
                            sc.Id = new Guid(id);
                        sc.Name = reader.ReadElementString();
                        if (Contains(sc.Id) == false)
                            Scores.Add(sc);
                    }
                }
                IsLoaded = true;
                Sort();
                TrimScores();
                UpdateGui();
            }
            catch (Exception e)
            {
#if DEBUG
                Torvolia.Quizocalypse.Utility.Logger.Instance.Log("Exception in HigScore load", e.Message);
                Torvolia.Quizocalypse.Utility.Logger.Instance.Log(e.StackTrace);
#endif
            }
        }


        public void Save()
        {
            Sort();
            try
            {
                string FileName = this.FileName;
                if (FileName == "")
                    return;
                if (IsLoaded == false)
                {
                    Load();
                }
                
                if (System.IO.File.Exists(FileName) == false)
                    System.IO.File.Delete(FileName);          
          
                
                using (System.Xml.XmlTextWriter writer =
                        new System.Xml.XmlTextWriter(FileName, System.Text.Encoding.UTF8))
                {
                    writer.WriteStartElement("higscore");
                    foreach (Score sc in Scores)
                    {
                        writer.WriteStartElement("score");
                        writer.WriteAttributeString("points",
                            sc.Points.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("id", sc.Id.ToString());
                        writer.WriteString(sc.Name);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }

            }
            catch (Exception e)
            {
#if DEBUG
                Torvolia.Quizocalypse.Utility.Logger.Instance.Log("Exception in HigScore Save", e.Message);
                Torvolia.Quizocalypse.Utility.Logger.Instance.Log(e.StackTrace);
#endif
            }
        }


        bool IsLoaded = false;


        public bool Contains(System.Guid id)
        {
            foreach (Score sc in Scores)
            {
                if (sc.Id == id)
                    return true;
            }
            return false;
        }


        public void Sort()
        {          
            Scores.Sort(delegate(Score left, Score right)
            {
                return right.Points.CompareTo(left.Points);
            });
        }
        

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            
            _OutOfOrder.Enabled = Guide.IsTrialMode;
            base.Update(gameTime);

            

            if (!Root.Enabled)
                return;

            if (!IsLoaded)
            {
                    if (Quizocalypse.Instance.StorageManager.GetStarageContainer() != null)
                        Load();
            }


            if (!_Open && !_Close)
            {
                Root.Enabled = true;
                _Anim.IsReverse = false;
                _Anim.Play();
                _Open = true;
            }
            

            if ((!Quizocalypse.Instance.QuestionGame.Enabled)
                && (!Quizocalypse.Instance.MainMenu.Enabled))
            {
                Quizocalypse.Instance.MainMenu.Enabled = true;
                Quizocalypse.Instance.MainMenu.Menu.Enabled = false;
            }

            if (Quizocalypse.Instance.Input.Pad.IsHit(Microsoft.Xna.Framework.Input.Buttons.B))
            {
                _Anim.IsReverse = true;
                _Anim.Play();
                _Close = true;
                _Open = false;
            }
        }

        bool _Close = false;
        bool _Open = false;

        void _Anim_OnStop(object sender, AnimationEvent e)
        {
            if (_Close)
            {
                Root.Enabled = false;
                Quizocalypse.Instance.MainMenu.Enabled = true;
                Quizocalypse.Instance.SoundManager.Play("fx_menue_button_back");
                _Close = false;
            }
        }

    }
}
