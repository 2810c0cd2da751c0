/*
 * Builds a tree of drawable elements in which each node is also the list of its children. Every
 * node keeps a local location (position, scale, rotation, pivot, color) and a cached world
 * location derived from its parent's world location. Changing any local part marks the node and
 * all its descendants stale, and the world value is recomputed on the next read, walking up to the
 * nearest stale ancestor. CallDraw draws a node and then its children in DrawOrder, and requests
 * content loading on demand. The IList members keep each child's parent link and world state in
 * step with the child list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Torvolia.Quizocalypse.Utility;
using Microsoft.Xna.Framework.Content;

namespace Torvolia.Quizocalypse.Graphics
{
    public class ScreenElement : IList<ScreenElement>
    {
        private bool _Freez = false;
        /// <summary>
        /// Setting it pushes the same value to every current child, and their setters recurse
        /// through the whole subtree; an unchanged value stops early.
        /// </summary>
        public bool Freez
        {
            get
            {
                return _Freez;
            }
            set
            {
                if (_Freez == value)
                    return;
                _Freez = value;

                if (_Childs != null)
                    foreach (ScreenElement e in _Childs)
                        e.Freez = value;
            }
        }

        private ResolveTexture2D _ResolveBack;
        private ResolveTexture2D _OwnStuff;
        private Effect _Effect;
        public string EffectName { get; set; }
        public float BlurStrength { get; set; }

        private bool _Enabled = true;
        /// <summary>
        /// Read by CallDraw: a disabled element skips itself and its whole subtree.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                _Enabled = value;
            }
        }

        private float _DrawOrder = 0;
        public float DrawOrder
        {
            get
            {
                return _DrawOrder;
            }
            set
            {
                // Siblings are ordered by this value, so the parent is told to re-sort before its
                // next draw.
                _DrawOrder = value;
                if (_Parent != null)
                    _Parent.RequreSort = true;
            }
        }

        #region Location

        private Location2d _LocalLocation;
        private Location2d _WorldLocation;
        /// <summary>
        /// False means _WorldLocation is stale and must be rebuilt by UpdateWorldPos before it is
        /// returned.
        /// </summary>
        private bool _WorldIsValid = true;

        #region Color

        public Color LocalColor
        {
            get
            {
                return _LocalLocation.Color;
            }
            set
            {
                // The local setters compare first, so an unchanged value does not invalidate the
                // subtree.
                if (_LocalLocation.Color == value)
                    return;
                _LocalLocation.Color = value;
                WorldInvalid();
            }
        }

        public Color WorldColor
        {
            get
            {
                if (!_WorldIsValid)
                    UpdateWorldPos();
                return _WorldLocation.Color;
            }
        }

        public byte LocalAlpha
        {
            get
            {
                return this.LocalColor.A;
            }
            set
            {
                // Builds a new color that keeps RGB and replaces only alpha, going through
                // LocalColor so the world colors are invalidated.
                if (value == this.LocalColor.A)
                    return;
                this.LocalColor = new Color(
                    this.LocalColor.R,
                   this.LocalColor.G ,
                   this.LocalColor.B,
                   value);
            }
        }

        #endregion

        public bool StartRTT { get; set; }

        #region Position

        public Vector2 LocalPosition
        {
            get
            {
                return _LocalLocation.Position;
            }
            set
            {
                if (_LocalLocation.Position == value)
                    return;
                _LocalLocation.Position = value;
                WorldInvalid();
            }
        }

        public Vector2 WorldPosition
        {
            get
            {
                if (!_WorldIsValid)
                    UpdateWorldPos();
                return _WorldLocation.Position;
            }
        }

        public Location2d WorldLocation
        {
            get
            {
                if (!_WorldIsValid)
                    UpdateWorldPos();
                return _WorldLocation;
            }
        }

        #endregion

        /// <summary>
        /// A stale parent is rebuilt first, which recurses up toward the root, so the parent's
        /// world location is current before this node combines it with its local one. A node
        /// without a parent takes its local location as its world location.
        /// </summary>
        private void UpdateWorldPos()
        {
            if (_Parent != null)
            {
                if (!_Parent._WorldIsValid)
                    _Parent.UpdateWorldPos();

                _WorldLocation.UpdateAsWorldFromParent(_Parent.WorldLocation, _LocalLocation);
            }
            else
                _WorldLocation = _LocalLocation;

            _WorldIsValid = true;
        }

        /// <summary>
        /// Only marks nodes stale and recomputes nothing, so a burst of local changes costs one
        /// recomputation per node on the next read.
        /// </summary>
        private void WorldInvalid()
        {
            _WorldIsValid = false;
            if (_Childs == null)
                return;
            foreach (ScreenElement e in _Childs)
                e.WorldInvalid();
        }


        #region Scale

        public Vector2 LocalScale
        {
            get
            {
                return _LocalLocation.Scale;
            }
            set
            {
                if (_LocalLocation.Scale == value)
                    return;
                _LocalLocation.Scale = value;
                WorldInvalid();
            }
        }

        public Vector2 WorldScale
        {
            get
            {
                if (!_WorldIsValid)
                    UpdateWorldPos();
                return _WorldLocation.Scale;
            }
        }

        #endregion

        #region Rotation

        public float LocalRotation
        {
            get
            {
                return _LocalLocation.Rotation;
            }
            set
            {
                if (_LocalLocation.Rotation == value)
                    return;
                _LocalLocation.Rotation = value;
                WorldInvalid();
            }
        }

        public float WorldRotation
        {
            get
            {
                if (!_WorldIsValid)
                    UpdateWorldPos();
                return _WorldLocation.Rotation;
            }
        }

        #endregion

        #region Pivot

        public Vector2 LocalPivot
        {
            get
            {
                return _LocalLocation.Pivot;
            }
            set
            {
                if (_LocalLocation.Pivot == value)
                    return;
                _LocalLocation.Pivot = value;
                WorldInvalid();
            }
        }

        public Vector2 WorldPivot
        {
            get
            {
                if (!_WorldIsValid)
                    UpdateWorldPos();
                return _WorldLocation.Pivot;
            }
        }
        #endregion

        #endregion

        #region Animation

        public Animation.ElementAnimator Animation { get; set; }

        #endregion

        #region Chamels

        private ScreenElement _Parent;
        private List<ScreenElement> _Childs;

        /// <summary>
        /// Set when children are added, removed, replaced or given a new DrawOrder; CallDraw sorts
        /// only while it is true.
        /// </summary>
        public bool RequreSort { get; set; }
        public ScreenElement Parent { get { return _Parent; } }

        /// <summary>
        /// Scale starts at one in both locations, and color starts at opaque white.
        /// </summary>
        public ScreenElement()
        {
            _LocalLocation.Scale = Vector2.One;
            _WorldLocation.Scale = Vector2.One;
            this.LocalColor = new Color(255, 255, 255, 255);
            this.EffectName = "Effects/PostTiles";
        }

        public bool ContentLoaded { get; set; }

        /// <summary>
        /// Marks this node loaded and loads every child, recursing through the subtree; a leaf only
        /// sets the flag.
        /// </summary>
        public virtual void LoadContent(ContentManager cm, GraphicsDevice gd)
        {
            this.ContentLoaded = true;
            if (_Childs == null)
                return;

            foreach (ScreenElement sp in this)
                sp.LoadContent(cm, gd);
        }

        /// <summary>
        /// Order matters: the element draws itself, then its children are sorted ascending by
        /// DrawOrder and drawn in that order. A child with 0.5 draws before a sibling with 0.6, and
        /// every child draws after its parent. List.Sort is not stable, so siblings with equal
        /// DrawOrder may change places between sorts.
        /// </summary>
        public void CallDraw(GraphicsManager gm)
        {
            if (!_Enabled)
                return;

            // The manager is asked to load this node's content; drawing still goes on in the same
            // call.
            if (!ContentLoaded)
                gm.RequestLoad(this);

            // With StartRTT, the element and its subtree are bracketed by the manager's
            // render-to-texture start and, after the last child, by ending the sprite batch and
            // drawing the blurred scene with BlurStrength.
            if (StartRTT)
                gm.StartRenderToTexture();
            Draw(gm);
            if (RequreSort && _Childs != null)
                _Childs.Sort((left, rigth) => left.DrawOrder.CompareTo(rigth.DrawOrder));
            foreach (ScreenElement s in this)
                s.CallDraw(gm);
            if (StartRTT)
            {
                gm.EndSpriteBatch();
                gm.DrawBluredScene(this.BlurStrength);
            }
        }

        /// <summary>
        /// The base draws nothing; an override paints this element alone, because CallDraw handles
        /// the children.
        /// </summary>
        public virtual void Draw(GraphicsManager gm)
        {
        }

        private void StartRenderToTexture(GraphicsManager gm)
        {

            if (_ResolveBack == null)
            {
                PresentationParameters pp = gm.GraphicsDevice.PresentationParameters;

                _ResolveBack = new ResolveTexture2D(gm.GraphicsDevice,
                    pp.BackBufferWidth, pp.BackBufferHeight, 1, pp.BackBufferFormat);
                _OwnStuff = new ResolveTexture2D(gm.GraphicsDevice,
                pp.BackBufferWidth, pp.BackBufferHeight, 1, pp.BackBufferFormat);
            }
            gm.GraphicsDevice.ResolveBackBuffer(_ResolveBack);
            gm.GraphicsDevice.Clear(new Color(0, 0, 0, 255));
        }

        private void EndRenderToTexture(GraphicsManager gm)
        {
            if (_ResolveBack == null)
                return;
            if (_Effect == null)
                _Effect = Quizocalypse.Instance.Content.Load<Effect>(EffectName);

            SpriteBatch sp = gm.RequestSpriteBatch();
            gm.GraphicsDevice.ResolveBackBuffer(_OwnStuff);
            gm.GraphicsDevice.Clear(new Color(0, 0, 0, 255));
            sp.Draw(_ResolveBack, Vector2.Zero, Color.White);
            sp.Draw(_OwnStuff, Vector2.Zero, Color.White);
            gm.FreeSpriteBatch();
        }

        #endregion

        #region IList<ScreenElement> Members

        /// <summary>
        /// An element that already has a parent, even this node, is first removed from it, so
        /// adding a child again moves it to the end of the list. Its world location is invalidated
        /// for the whole subtree and rebuilt at once for the element itself.
        /// </summary>
        public void Add(ScreenElement element)
        {
            if (_Childs == null)
                _Childs = new List<ScreenElement>();

            if (element.Parent != null)
                element.Parent.Remove(element);

            _Childs.Add(element);
            element._Parent = this;


            this.RequreSort = true;

            element.WorldInvalid();
            element.UpdateWorldPos();
        }

        /// <summary>
        /// Detaches every child; their world locations fall back to their local ones.
        /// </summary>
        public void Clear()
        {
            if (_Childs == null)
                return;

            foreach (ScreenElement e in _Childs)
            {
                e._Parent = null;
                e.WorldInvalid();
            }

            _Childs.Clear();
        }

        /// <summary>
        /// Contains, CopyTo and Count treat a missing child list as empty: false, nothing copied,
        /// and zero.
        /// </summary>
        public bool Contains(ScreenElement item)
        {
            if (_Childs == null)
                return false;
            return _Childs.Contains(item);
        }

        public void CopyTo(ScreenElement[] array, int arrayIndex)
        {
            if (_Childs == null)
                return;
            _Childs.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                if (_Childs == null)
                    return 0;
                return _Childs.Count;
            }
        }


        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The removed element's world location falls back to its local one, matching a parentless
        /// root, and its descendants' follow.
        /// </summary>
        public bool Remove(ScreenElement element)
        {
            // Returns false when there are no children. Otherwise the element's world state is
            // reset even when it is not a child here, and the List.Remove result tells whether it
            // was one.
            if (_Childs == null)
                return false;

            // The parent link is cleared only when it points to this node, so removing an element
            // that is not a child here leaves its real parent intact.
            if (element._Parent == this)
                element._Parent = null;
            this.RequreSort = true;


            element._WorldLocation = element._LocalLocation;
            element.WorldInvalid();

            return _Childs.Remove(element);
        }

        #endregion

        #region IEnumerable<ScreenElement> Members

        public IEnumerator<ScreenElement> GetEnumerator()
        {
            // Leaves have no list, so an empty enumerator lets foreach run over any node without a
            // null check.
            if (_Childs == null)
                return new EmptyEnumerator<ScreenElement>();

            return _Childs.GetEnumerator();

        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            if (_Childs == null)
                return new EmptyEnumerator<ScreenElement>();
            return _Childs.GetEnumerator();
        }

        #endregion

        #region IEnumerable<ScreenElement> Members

        IEnumerator<ScreenElement> IEnumerable<ScreenElement>.GetEnumerator()
        {
            if (_Childs == null)
                return new EmptyEnumerator<ScreenElement>();

            return _Childs.GetEnumerator();
        }

        #endregion

        #region IList<ScreenElement> Members

        /// <summary>
        /// With no child list nothing is found: -1, as List.IndexOf gives.
        /// </summary>
        public int IndexOf(ScreenElement item)
        {
            if (_Childs == null)
                return -1;

            return _Childs.IndexOf(item);
        }

        /// <summary>
        /// Like Add, this detaches the element from a previous parent and invalidates its world
        /// location.
        /// </summary>
        public void Insert(int index, ScreenElement element)
        {
            if (_Childs == null)
                _Childs = new List<ScreenElement>();

            if (element.Parent != null)
                element.Parent.Remove(element);
            element._Parent = this;
            _Childs.Insert(index, element);
            this.RequreSort = true;
            // Unlike Add, the world location is not rebuilt here; it is recomputed on its next
            // read.
            element.WorldInvalid();
        }

        public void RemoveAt(int index)
        {
            if (_Childs == null)
                return;

            // An out-of-range index throws from the list indexer before anything is changed.
            if (_Childs[index] != null)
            {
                _Childs[index]._Parent = null;
                _Childs[index].WorldInvalid();
            }

            _Childs.RemoveAt(index);
            this.RequreSort = true;
        }

        public ScreenElement this[int index]
        {
            get
            {
                // A missing child list behaves like an empty list: any index is out of range.
                if (_Childs == null)
                    throw new ArgumentOutOfRangeException();
                return _Childs[index];
            }
            set
            {
                if (_Childs == null)
                    _Childs = new List<ScreenElement>();

                // The replaced child is detached, and the new one leaves its previous parent.
                _Childs[index]._Parent = null;
                _Childs[index].WorldInvalid();
                if (value._Parent != null && value._Parent != this)
                    value._Parent.Remove(value);
                value._Parent = this;
                RequreSort = true;

                _Childs[index] = value;
                value.WorldInvalid();
            }
        }

        #endregion


        public override string ToString()
        {
            return "ScreenElement";
        }
    }
}
