/*
 * Holds a 2D transform plus color, and turns a parent's world values and a child's local values
 * into the child's world values: scales multiply, rotations add, and position and pivot are scaled
 * by the parent, offset by the pivot, rotated by the parent's rotation and moved by the parent's
 * position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Torvolia.Quizocalypse.Graphics
{
    public struct Location2d
    {
        public Color Color;
        public Vector2 Pivot;
        public Vector2 Position;
        public Vector2 Scale;
        public float Rotation;

        public void UpdateAsWorldFromParent(Location2d ParentWorld, Location2d Local)
        {
            this.Scale = ParentWorld.Scale * Local.Scale;
            this.Rotation = ParentWorld.Rotation + Local.Rotation;

            this.Position = Local.Position * ParentWorld.Scale;
            this.Pivot = Local.Pivot * ParentWorld.Scale;


            this.Position -= this.Pivot;
            if (ParentWorld.Rotation != 0)
            {
                float sin = Convert.ToSingle(Math.Sin(ParentWorld.Rotation));
                float cos = Convert.ToSingle(Math.Cos(ParentWorld.Rotation));
                float oldX = this.Position.X;

                this.Position.X = this.Position.X * cos - this.Position.Y * sin;
                this.Position.Y = this.Position.Y * cos + oldX * sin;
                // v-.x = v.x * cos(x)-v.y*sin(x);
                // v-.y = v.y * cos(x) +v.x *sin(x);       
            }

            this.Position = this.Position + ParentWorld.Position;


            // An opaque parent passes the local color through; otherwise the parent's missing
            // opacity is subtracted from the child's alpha and clamped: a parent alpha of 200
            // turns 255 into 200 and 40 into 0.
            if (ParentWorld.Color.A == 255)
            {
                this.Color = Local.Color;
            }
            else
            {
                this.Color.R = Local.Color.R;
                this.Color.G = Local.Color.G;
                this.Color.B = Local.Color.B;

                int NewA = Local.Color.A-(255-ParentWorld.Color.A);

                if (NewA> 255)
                {
                    NewA =255;
                }
                else if(NewA < 0)
                {
                    NewA=0;
                }
                this.Color.A = Convert.ToByte(NewA);
            }
        }
    }
}
