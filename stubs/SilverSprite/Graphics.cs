// Stand-in for SilverSprite's graphics. Nothing is rendered: a SpriteBatch keeps each draw
// (asset name, destination, source, effects) and hands them to its GraphicsDevice at End, where
// the host reads the frame.
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace SilverArcade.SilverSprite.Graphics
{
    public enum SpriteEffects { None, FlipHorizontally, FlipVertically }

    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte R, byte G, byte B, byte A)
        {
            this.R = R;
            this.G = G;
            this.B = B;
            this.A = A;
        }

        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Red { get { return new Color(255, 0, 0, 255); } }
    }

    public class Texture2D
    {
        private readonly Color[] Pixels;

        private Texture2D(string Name, int Width, int Height, Color[] Pixels)
        {
            this.Name = Name;
            this.Width = Width;
            this.Height = Height;
            this.Pixels = Pixels;
        }

        public string Name { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public static Texture2D FromFile(string Name, string Path)
        {
            ImageResult Image = ImageResult.FromMemory(File.ReadAllBytes(Path), ColorComponents.RedGreenBlueAlpha);
            Color[] Pixels = new Color[Image.Width * Image.Height];
            for (int i = 0; i < Pixels.Length; i++)
                Pixels[i] = new Color(Image.Data[4 * i], Image.Data[4 * i + 1], Image.Data[4 * i + 2], Image.Data[4 * i + 3]);
            return new Texture2D(Name, Image.Width, Image.Height, Pixels);
        }

        /// <summary>
        /// Copies the pixels of rect (the whole texture when null), row by row, into data from
        /// startIndex on, at most elementCount of them. There are no mipmaps: level 0 is the only
        /// one.
        /// </summary>
        public void GetData(int level, Rectangle? rect, Color[] data, int startIndex, int elementCount)
        {
            if (level != 0)
                throw new System.ArgumentOutOfRangeException(nameof(level), "The texture has no mipmaps");
            Rectangle Area = rect ?? new Rectangle(0, 0, Width, Height);
            int Count = 0;
            for (int y = Area.Top; y < Area.Bottom; y++)
                for (int x = Area.Left; x < Area.Right && Count < elementCount; x++)
                    data[startIndex + Count++] = Pixels[y * Width + x];
        }
    }

    public class DrawCall
    {
        public string Texture;
        public Rectangle Destination;
        public Rectangle? Source;
        public SpriteEffects Effects;

        public override string ToString()
        {
            return "draw " + Texture + " at " + Destination + (Source.HasValue ? " from " + Source.Value : "") + (Effects != SpriteEffects.None ? " " + Effects : "");
        }
    }

    public class GraphicsDevice
    {
        public List<DrawCall> Frame { get; } = new List<DrawCall>();
    }

    public class SpriteBatch
    {
        private readonly GraphicsDevice Device;
        private readonly List<DrawCall> Batch = new List<DrawCall>();

        public SpriteBatch(GraphicsDevice Device)
        {
            this.Device = Device;
        }

        public void Begin()
        {
            Batch.Clear();
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Draw(texture, destinationRectangle, null, color, 0, Vector2.Zero, SpriteEffects.None, 0);
        }

        /// <summary>
        /// This stub keeps only the texture's name, the rectangles and the effects, and draws
        /// nothing. Color, rotation, origin and layerDepth are ignored, whereas a real sprite batch
        /// tints, rotates and depth-orders each sprite it draws.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            Batch.Add(new DrawCall { Texture = texture.Name, Destination = destinationRectangle, Source = sourceRectangle, Effects = effects });
        }

        public void End()
        {
            Device.Frame.AddRange(Batch);
            Batch.Clear();
        }
    }
}
