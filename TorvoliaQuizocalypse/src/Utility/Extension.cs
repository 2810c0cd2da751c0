using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Torvolia.Quizocalypse.Utility
{
    /// <summary>
    /// Extention class
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// Converts a <code>Viewport</code> to a <code>Rectangle</code>
        /// </summary>
        /// <param name="vp">the viewport to convert</param>
        /// <returns>the viewport as rectangle</returns>
        public static Rectangle ToRectangle(this Viewport vp)
        {
            // Keeps the viewport's X and Y, so a split-screen viewport yields its real screen
            // area.
            return new Rectangle(vp.X, vp.Y, vp.Width, vp.Height);
        }
        /// <summary>
        /// Gets the center of the viewport.
        /// </summary>
        /// <param name="viewPort">The viewport.</param>
        /// <returns>The center of the viewport.</returns>
        public static Vector2 GetCenter(this Viewport viewPort)
        {
            // Relative to the viewport, ignoring its X and Y. Width and Height are divided as
            // integers before conversion, so a 1281 by 721 viewport gives (640,360).
            return new Vector2(viewPort.Width / 2, viewPort.Height / 2);
        }
        /// <summary>
        /// Converts a <code>Vector2</code> to a <code>Point</code>
        /// </summary>
        /// <param name="v">the current value</param>
        /// <returns>the value as <code>Point</code></returns>
        public static Point ToPoint(this Vector2 v)
        {
            // The cast truncates toward zero, not down: (-1.7, 2.9) becomes (-1, 2). There is no
            // overflow check for values outside the int range.
            return new Point((int)v.X, (int)v.Y);
        }
        /// <summary>
        /// Converts a <code>Vector2</code> to a <code>Vector3</code>
        /// </summary>
        /// <param name="v">the current value</param>
        /// <returns></returns>
        public static Vector3 ToVector3(this Vector2 v)
        {
            // Z is always 0, placing the point on the XY plane.
            return new Vector3(v.X, v.Y, 0);
        }
        /// <summary>
        /// Gets the source rectangle.
        /// </summary>
        /// <param name="texture">the current texture</param>
        /// <returns>The source <code>Rectangle</code></returns>
        public static Rectangle GetSourceRectangle(this Texture2D texture)
        {
            // Covers the whole texture starting at its top-left corner.
            return new Rectangle(0, 0, texture.Width, texture.Height);
        }
        /// <summary>
        /// Gets the size of the texture
        /// </summary>
        /// <param name="texture">the texture to get the size from</param>
        /// <returns>The <code>Size</code> of the texture</returns>
        public static Vector2 GetSize(this Texture2D texture)
        {
            return new Vector2(texture.Width, texture.Height);
        }
        /// <summary>
        /// Gets the size of a Rectangle as <code>Point</code>
        /// </summary>
        /// <returns>the size as point</returns>
        public static Point GetSizeAsPoint(this Rectangle r)
        {
            // Returns the size only. The rectangle's position is dropped.
            return new Point(r.Width, r.Height);
        }
        /// <summary>
        /// Gets the bottom right of the Rectangle as Point
        /// </summary>
        /// <returns></returns>
        public static Point BottomRightAsPoint(this Rectangle r)
        {
            // Right and Bottom are exclusive in XNA, so this point lies just outside the
            // rectangle's last pixel.
            return new Point(r.Right, r.Bottom);
        }
        /// <summary>
        /// Determines whether the <code>Rectangle</code> contains the specified x y cords.
        /// </summary>
        /// <param name="r">The <code>Rectangle</code> to use.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns><code>true</code> if <code>Rectangle</code> in contains <code>Vector2</code>;otherwise <code>false</code></returns>
        public static bool Contains(this Rectangle r, float x, float y)
        {
            // Both edges count as inside here. For a rectangle at (0,0) with width 10, x = 10
            // returns true.
            return (x >= r.X) && (x <= r.X + r.Width) && (y >= r.Y) && (y <= r.Y + r.Height);
        }
        /// <summary>
        /// Determines whether the <code>Rectangle</code> contains the Vector.
        /// </summary>
        /// <param name="r">The <code>Rectangle</code> to use.</param>
        /// <param name="pos">Tthe x y cords.</param>
        /// <returns><code>true</code> if <code>Rectangle</code> in contains <code>Vector2</code>;otherwise <code>false</code></returns>
        public static bool Contains(this Rectangle r, Vector2 pos)
        {
            // Same inclusive bounds as the float overload: a point exactly on the right or bottom
            // edge counts as contained.
            return (pos.X >= r.X) && (pos.X <= r.X + r.Width) && (pos.Y >= r.Y) && (pos.Y <= r.Y + r.Height);
        }
        /// <summary>
        /// Use a yaw value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <returns> the modiied <code>Quaternion</code></returns>
        public static Quaternion Yaw(this Quaternion q, float value)
        {
            // The yaw is applied by multiplying on the right of q. Quaternion multiplication does
            // not commute, so swapping the operands gives a different rotation.
            return q * Quaternion.CreateFromYawPitchRoll(value, 0, 0);
        }
        /// <summary>
        /// Use a yaw value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <param name="result">the modiied <code>Qaternion</code></param>
        public static void Yaw(this Quaternion q, float value, out Quaternion result)
        {
            // Same rotation as the returning overload, written to result instead of returned.
            result = q * Quaternion.CreateFromYawPitchRoll(value, 0, 0);
        }
        /// <summary>
        /// Use a yaw value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <param name="normalize">If true modifyed <code>Quaternion</code> will be normalized</param>
        /// <returns> the modiied <code>Quaternion</code></returns>
        public static Quaternion Yaw(this Quaternion q, float value, bool normalize)
        {
            // Repeated multiplication lets rounding drift the length away from 1. Normalizing
            // restores a unit quaternion.
            var result = q * Quaternion.CreateFromYawPitchRoll(value, 0, 0);
            if(normalize)
                result.Normalize();
            return result;
        }
        /// <summary>
        /// Use a yaw value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <param name="normalize">If true modifyed <code>Quaternion</code> will be normalized</param>
        /// <param name="result">the modiied <code>Qaternion</code></param>
        public static void Yaw(this Quaternion q, float value, bool normalize, out Quaternion result)
        {
            // Normalizes only when requested, after the multiplication.
            result = q * Quaternion.CreateFromYawPitchRoll(value, 0, 0);
            if(normalize)
                result.Normalize();
        }

        /// <summary>
        /// Use a pitch value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <returns> the modiied <code>Quaternion</code></returns>
        public static Quaternion Pitch(this Quaternion q, float value)
        {
            // The pitch is multiplied on the right of q, and the order matters.
            return q * Quaternion.CreateFromYawPitchRoll(0, value, 0);
        }
        /// <summary>
        /// Use a pitch value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <param name="result">the modiied <code>Qaternion</code></param>
        public static void Pitch(this Quaternion q, float value, out Quaternion result)
        {
            // Same as the returning pitch overload, written to result.
            result = q * Quaternion.CreateFromYawPitchRoll(0, value, 0);
        }
        /// <summary>
        /// Use a pitch value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <param name="normalize">If true modifyed <code>Quaternion</code> will be normalized</param>
        /// <returns> the modiied <code>Quaternion</code></returns>
        public static Quaternion Pitch(this Quaternion q, float value, bool normalize)
        {
            // Optional normalization guards against length drift after many small rotations.
            var result = q * Quaternion.CreateFromYawPitchRoll(0, value, 0);
            if (normalize)
                result.Normalize();
            return result;
        }
        /// <summary>
        /// Use a pitch value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <param name="normalize">If true modifyed <code>Quaternion</code> will be normalized</param>
        /// <param name="result">the modiied <code>Qaternion</code></param>
        public static void Pitch(this Quaternion q, float value, bool normalize, out Quaternion result)
        {
            // Normalizes only when requested.
            result = q * Quaternion.CreateFromYawPitchRoll(0, value, 0);
            if (normalize)
                result.Normalize();
        }


        /// <summary>
        /// Use a roll value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <returns> the modiied <code>Quaternion</code></returns>
        public static Quaternion Roll(this Quaternion q, float value)
        {
            // The roll is multiplied on the right of q, and the order matters.
            return q * Quaternion.CreateFromYawPitchRoll(0, 0, value);
        }
        /// <summary>
        /// Use a roll value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <param name="result">the modiied <code>Qaternion</code></param>
        public static void Roll(this Quaternion q, float value, out Quaternion result)
        {
            // Same as the returning roll overload, written to result.
            result = q * Quaternion.CreateFromYawPitchRoll(0, 0, value);
        }
        /// <summary>
        /// Use a roll value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <param name="normalize">If true modifyed <code>Quaternion</code> will be normalized</param>
        /// <returns> the modiied <code>Quaternion</code></returns>
        public static Quaternion Roll(this Quaternion q, float value, bool normalize)
        {
            // Optional normalization keeps the result a unit rotation.
            var result = q * Quaternion.CreateFromYawPitchRoll(0, 0, value);
            if (normalize)
                result.Normalize();
            return result;
        }
        /// <summary>
        /// Use a roll value to modiy a <code>Qaternion</code>
        /// </summary>
        /// <param name="q">The <code>Quaternion</code>to modify</param>
        /// <param name="value">the value to use to modify</param>
        /// <param name="normalize">If true modifyed <code>Quaternion</code> will be normalized</param>
        /// <param name="result">the modiied <code>Qaternion</code></param>
        public static void Roll(this Quaternion q, float value, bool normalize, out Quaternion result)
        {
            // Normalizes only when requested.
            result = q * Quaternion.CreateFromYawPitchRoll(0, 0, value);
            if (normalize)
                result.Normalize();
        }
        /// <summary>
        /// Creates a copy of the <code>Rectangle</code>
        /// </summary>
        /// <param name="src">The <code>Rectangle</code> to copy.</param>
        /// <param name="left">The x of the <code>Rectangle</code> copy.</param>
        /// <param name="top">The y of the <code>Rectangle</code> copy.</param>
        /// <param name="right">The right of the <code>Rectangle</code> copy.</param>
        /// <param name="bottom">The bottom of the <code>Rectangle</code> copy.</param>
        /// <returns>A copy of the <code>Rectangle</code>.</returns>
        public static Rectangle FromLTRB(this Rectangle src, float left, float top, float right, float bottom)
        {
            return new Rectangle((int)left, (int)top, (int)(right - left), (int)(bottom - top));
        }

        /// <summary>
        /// Gets the bottom right of the Rectangle as Vector2
        /// </summary>
        /// <returns></returns>
        public static Vector2 BottomRightAsVector2(this Rectangle r)
        {
            // Right and Bottom are exclusive edges, one past the last covered pixel.
            return new Vector2(r.Right,r.Bottom);
        }
        /// <summary>
        /// Gets the size of a Rectangle as <code>Vector2</code>
        /// </summary>
        /// <returns>the size as vector</returns>
        public static Vector2 GetSizeAsVector2(this Rectangle r)
        {
            // Returns the size only, as floats. The position is dropped.
            return new Vector2(r.Width, r.Height);
        }
        /// <summary>
        /// Gets a Rectangle center to a point
        /// </summary>
        /// <param name="r">The current rectangle</param>
        /// <param name="x">The center of the point to center</param>
        /// <param name="y">Thew y-axis of the point</param>
        /// <returns>The new Rectangle</returns>
        public static Rectangle CenterRectangle(this Rectangle r, int x, int y)
        {
            return new Rectangle(x - (r.Center.X - r.X), y - (r.Center.Y - r.Y), r.Width, r.Height);
        }
        /// <summary>
        /// Gets a service from a service GameCamponet provider.
        /// </summary>
        /// <typeparam name="T">The <code>Type</code> of the service to retrieve.</typeparam>
        /// <param name="component">The component to get the service from.</param>
        /// <returns>The service to retrieve</returns>
        public static T GetService<T>(this GameComponent component)
        {
            // Looks up the service on the component's Game. For a reference type this is null when
            // nothing is registered under T, while for a value type T the cast of null throws.
            return (T)component.Game.Services.GetService(typeof(T));
        }
        /// <summary>
        /// Gets the service from the service container.
        /// </summary>
        /// <typeparam name="T">The <code>Type</code> of the service to retrieve.</typeparam>
        /// <param name="service">The service container.</param>
        /// <returns>The service to retrieve.</returns>
        public static T GetService<T>(this GameServiceContainer service)
        {
            // The lookup is by exact type: a service registered under a different key type is not
            // found for T.
            return (T)service.GetService(typeof(T));
        }
        /// <summary>
        /// Gets position from a <code>MouseState</code>
        /// </summary>
        /// <param name="mouse">The <code>MouseState</code>.</param>
        /// <returns>A <code>Vector2</code> representation of the given <code>MouseState</code>.</returns>
        public static Vector2 GetPosition(this MouseState mouse)
        {
            // Coordinates are those reported by the mouse state, converted to floats without
            // change.
            return new Vector2(mouse.X, mouse.Y);
        }
    }
}
