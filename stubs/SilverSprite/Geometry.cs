// Stand-in for SilverSprite's Vector2 and Rectangle: structs with public fields, as src/
// assigns them.
using System;

namespace SilverArcade.SilverSprite
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float X, float Y)
        {
            this.X = X;
            this.Y = Y;
        }

        public static Vector2 Zero
        {
            get { return new Vector2(0, 0); }
        }

        /// <summary>
        /// Scales the vector to length 1; a zero vector becomes NaN, as a division by its zero
        /// length gives.
        /// </summary>
        public void Normalize()
        {
            float Length = (float)Math.Sqrt(X * X + Y * Y);
            X /= Length;
            Y /= Length;
        }

        public static Vector2 operator -(Vector2 A, Vector2 B)
        {
            return new Vector2(A.X - B.X, A.Y - B.Y);
        }

        public override string ToString()
        {
            return "{X:" + X + " Y:" + Y + "}";
        }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int X, int Y, int Width, int Height)
        {
            this.X = X;
            this.Y = Y;
            this.Width = Width;
            this.Height = Height;
        }

        public int Left { get { return X; } }
        public int Right { get { return X + Width; } }
        public int Top { get { return Y; } }
        public int Bottom { get { return Y + Height; } }

        public void Offset(int OffsetX, int OffsetY)
        {
            X += OffsetX;
            Y += OffsetY;
        }

        /// <summary>
        /// The left and top edges are inside, the right and bottom edges outside.
        /// </summary>
        public bool Contains(int PointX, int PointY)
        {
            return PointX >= X && PointX < Right && PointY >= Y && PointY < Bottom;
        }

        public override string ToString()
        {
            return X + " " + Y + " " + Width + " " + Height;
        }
    }
}
