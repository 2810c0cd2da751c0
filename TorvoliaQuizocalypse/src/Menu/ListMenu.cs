using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Gui;
using Torvolia.Quizocalypse.Input;
using System.Collections.Generic;
namespace Torvolia.Quizocalypse.Menu
{
    /// <summary>
    /// hold elements to display and control menus and submenus
    /// </summary>
    public class ListMenu : ScreenElement, IGuiControl
    {
        /// <summary>
        /// cache to store the enabled setting for the current
        /// and next update cycle
        /// </summary>
        bool _CurrentIgnore;
        /// <summary>
        /// Input ignore uses two flags: a change made during this frame takes effect one frame
        /// later, so the same button press is not handled by two menus.
        /// </summary>
        bool _NextIgnore;
        /// <summary>
        /// if ture the menu is skiped from input
        /// else normally processed
        /// </summary>
        public bool IgnoreInput
        {
            get { return _NextIgnore; }
            set { _NextIgnore = value; }
        }
        /// <summary>
        /// use it to activate or deactivate the menu in the update cycle
        /// </summary>
        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                if (base.Enabled == value)
                    return;
                base.Enabled = value;
            }
        }
        /// <summary>
        /// place the menuitem in sort after spercial properies
        /// </summary>
        readonly Vector2 ItemSpacing = new Vector2(0, 40);
        /// <summary>
        /// place the selctor beside the selected item
        /// </summary>
        readonly Vector2 SelectorOffset = new Vector2(-40, 0);
        /// <summary>
        /// Simple container to hold the menu items
        /// </summary>
        List<ListMenuItem> _Items = new List<ListMenuItem>();
        /// <summary>
        /// get the current selected item
        /// </summary>
        ListMenuItem SelectedItem
        {
            get
            {
                return _Items[_SelectedIndex];
            }
        }
        int _SelectedIndex;
        /// <summary>
        /// show the current selected menu item by display a icon besie
        /// if value it set dependend on count of items value is fixed clampd to
        /// max or min value
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _SelectedIndex;
            }
            set
            {
                if (_SelectedIndex == value)
                    return;
                // Moving past either end wraps around: -1 becomes the last item, and Count becomes
                // 0.
                if (value < 0)
                    value = _Items.Count - 1;
                if (value > _Items.Count - 1)
                    value = 0;
                // With no items this indexing throws, so SelectedIndex must only change after at
                // least one item has been added.
                _Items[_SelectedIndex].State = ListMenuItem.ItemState.Normal;
                _SelectedIndex = value;
                _Items[_SelectedIndex].State = ListMenuItem.ItemState.Hover;
                Quizocalypse.Instance.SoundManager.Play("fx_menue_button_switch");
            }
        }
        /// <summary>
        /// shows the user that a item is selected because it may apear
        /// next or before this item
        /// </summary>
        Sprite _Selector = new Sprite("Textures/Controler/xboxControllerButtonA");

        /// <summary>
        /// contructor
        /// </summary>
        public ListMenu()
        {
            Add(_Selector);
            _Selector.Enabled = false;
            _Selector.LocalColor = Color.White;
            _Selector.LocalScale = Vector2.One * 0.4f;
            _Selector.DrawOrder = 0.5f;
            IgnoreInput = false;
            Quizocalypse.Instance.Gui.Add(this);
        }
        /// <summary>
        /// used to create and add new MenuItems use it to keep them in 
        /// congurent layout
        /// </summary>
        /// <param name="Text"></param>
        public ListMenuItem Add(string Text)
        {
            ListMenuItem item = new ListMenuItem(this);
            // The label is not drawn as text; it selects a button texture, so "Start" loads
            // "Textures/Gui/ButtonMenuStart".
            item.Texture = "Textures/Gui/ButtonMenu" + Text;
            _Items.Add(item);
            // Items stack 40 px apart starting at one spacing: the first at y=40, the second at
            // y=80.
            item.LocalPosition += _Items.Count * ItemSpacing;
            if (_Items.Count == 1 && SelectedIndex == 0)
                item.State = ListMenuItem.ItemState.Hover;
            return item;
        }
        /// <summary>
        /// proccesing input at update cycle and repsond to input from user
        /// </summary>
        /// <param name="im"></param>
        public void Update(Torvolia.Quizocalypse.Input.InputManager im)
        {
            if (Enabled == false || Freez == true)
                return;
            // A frame marked as ignored is skipped entirely but still moves the pending value
            // forward.
            if (_CurrentIgnore == true)
            {
                _CurrentIgnore = _NextIgnore;
                return;
            }
            else
            {
                _CurrentIgnore = _NextIgnore;
            }
            PlayerIndex targetIndex = PlayerIndex.One;
            // Left and right move the selection even though items are stacked vertically.
            if (im.Pad.IsHit(Buttons.DPadLeft) || im.Pad.IsHit(Buttons.LeftThumbstickLeft))
            {
                SelectedIndex--;
            }
            if (im.Pad.IsHit(Buttons.DPadRight) || im.Pad.IsHit(Buttons.LeftThumbstickRight))
            {
                SelectedIndex++;
            }
            if (_Items.Count > 0)
            {
                ListMenuItem selected = SelectedItem;
                Vector2 selectorPos = selected.LocalPosition + SelectorOffset;
                // The selector sits 20 px left of the item (-40 + 20) and is centred on its
                // height.
                selectorPos.Y += selected.Size.Y / 2;
                selectorPos.X += 20;
                _Selector.LocalPosition = selectorPos;
                // Only the A press reports which pad pressed it, and that pad becomes the player
                // passed to the item.
                if (im.Pad.IsHit(Buttons.A, out targetIndex))
                {
                    selected.State = ListMenuItem.ItemState.Use;
                    selected.OnClicked(Torvolia.Quizocalypse.Quizocalypse.Instance.PlayerManager.Resolve(targetIndex));
                    Quizocalypse.Instance.SoundManager.Play("fx_menue_button_press");
                }
            }
        }
    }
}
