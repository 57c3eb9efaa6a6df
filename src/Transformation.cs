/*
 * Models one rotation or reflection piece in a game: where it sits, whether it is grabbed or
 * marked poop, and how it is drawn. The static textures and sounds are shared by every instance
 * and must be assigned before a piece is built, because the constructor copies the text texture
 * then. Update refreshes GlowRadius each frame, and Draw reads it, so Update should run before
 * Draw. IsWithinInfluence tests a circle of radius_of_influence, centred on the piece, against
 * another object's rectangle.
 */
using System;
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Graphics;
using SilverArcade.SilverSprite.Audio;

namespace SuperTransformation
{
    public class Transformation
    {
        /// <summary>
        /// Indices into each per-type texture array, so those arrays need at least three entries
        /// once IsPoop can be true.
        /// </summary>
        private const int UP_INDEX = 0;
        private const int GRABBED_INDEX = 1;
        private const int POOP_INDEX = 2;

        public static Texture2D[] COUNTER_CLOCKWISE_ROTATION_TEXTURE;
        public static Texture2D[] CLOCKWISE_ROTATION_TEXTURE;
        public static Texture2D[] HORIZONTAL_REFLECTION_TEXTURE;
        public static Texture2D[] VERTICAL_REFLECTION_TEXTURE;
        public static Texture2D RADIAL_GRADIENT_GLOW;
        public static Texture2D REFLECTION_TEXT_TEXTURE;
        public static Texture2D ROTATION_TEXT_TEXTURE;
        public static SoundEffect DROP_TRANSFORMATION_SOUND;
        public static SoundEffect ANIMATION_SOUND;
        public Texture2D TextTexture;

        public int Width;
        public int Height;
        public float radius_of_influence; // in pixels
        /// <summary>
        /// Set only by Update and read by Draw to size the glow square.
        /// </summary>
        public float GlowRadius;
        /// <summary>
        /// X and Y are the top-left corner that Draw uses, and Width and Height give the centre for
        /// the glow and influence tests.
        /// </summary>
        public float X;
        public float Y;

        //Locations where text will appear.
        public static int TEXT_CENTER_X;
        public static int TEXT_CENTER_Y;
        public static int TEXT_MAX_WIDTH;
        public static int TEXT_MAX_HEIGHT;

        public bool IsGrabbed;
        public bool IsPoop = false;
        public Type TransformationType;
        public Status CurrentStatus;
        public float AnimationTime = 1;
        public void Update(GameTime gameTime)
        {
            // Milliseconds is the 0–999 part of the elapsed time, so the glow pulses once per
            // second between radius_of_influence minus 5 and plus 5. For example, at 250 ms the
            // sine is 1 and the radius is r + 5.
            GlowRadius = radius_of_influence + 5 * (float)Math.Sin(gameTime.TotalGameTime.Milliseconds / 1000.0 * 2 * Math.PI);
        }

        public Transformation(Type TransformationType, float X, float Y, int Width, int Height,float radius_of_influence) 
        {
            IsGrabbed = false;
            this.TransformationType = TransformationType;
            this.X = X;
            this.Y = Y;
            this.Width = Width;
            this.Height = Height;
            this.radius_of_influence = radius_of_influence;
            // New pieces start in the stack, and the caller moves them into play.
            CurrentStatus = Status.IN_STACK;
            // The text texture is copied here, so assigning the static text textures after
            // construction does not change existing pieces.
            switch (TransformationType)
            {
                case Type.CLOCKWISE_ROTATION:
                    TextTexture = ROTATION_TEXT_TEXTURE;
                    break;
                case Type.COUNTER_CLOCKWISE_ROTATION:
                    TextTexture = ROTATION_TEXT_TEXTURE;
                    break;
                case Type.HORIZONTAL_REFLECTION:
                    TextTexture = REFLECTION_TEXT_TEXTURE;
                    break;
                case Type.VERTICAL_REFLECTION:
                    TextTexture = REFLECTION_TEXT_TEXTURE;
                    break;
            }   
        }

        /// <summary>
        /// Checks if the rectangular object at ObjectX,ObjectY with width and height is within the radius of influence of this transformation.
        /// </summary>
        public bool IsWithinInfluence(float ObjectX, float ObjectY, int ObjectWidth, int ObjectHeight)
        {
            // The int halves use integer division, so odd sizes lose half a pixel.
            float dx = Math.Abs((X+Width/2) - (ObjectX+ObjectWidth/2));
            float dy = Math.Abs((Y+Height/2) - (ObjectY+ObjectHeight/2));

            if (dx > ObjectWidth / 2 + radius_of_influence)
            {
                return false;
            }

            if (dy > ObjectHeight / 2 + radius_of_influence)
            {
                return false;
            }

            // Centre within the rectangle's half-extent on one axis: the circle overlaps an edge
            // directly.
            if (dx <= ObjectWidth / 2)
            {
                return true;
            }

            if (dy <= ObjectHeight / 2)
            {
                return true;
            }

            // Otherwise the closest point is a corner. For example, with a 10×10 object, a radius
            // of 20 and dx = dy = 20, this gives 15² + 15² = 450, which is more than 400, so the
            // result is false.
            float cornerDistanceSquared = ((dx - ObjectWidth / 2) * (dx - ObjectWidth / 2) + (dy - ObjectHeight / 2) * (dy - ObjectHeight / 2));

            return cornerDistanceSquared <= radius_of_influence * radius_of_influence;
        }

        public Texture2D GetTexture()
        {
            int index = IsGrabbed?GRABBED_INDEX:UP_INDEX;
            // Poop overrides the grabbed state.
            index = IsPoop ? POOP_INDEX : index;
            switch (TransformationType)
            {
                case Type.CLOCKWISE_ROTATION:
                    return CLOCKWISE_ROTATION_TEXTURE[index];
                case Type.COUNTER_CLOCKWISE_ROTATION:
                    return COUNTER_CLOCKWISE_ROTATION_TEXTURE[index];
                case Type.HORIZONTAL_REFLECTION:
                    return HORIZONTAL_REFLECTION_TEXTURE[index];
                case Type.VERTICAL_REFLECTION:
                    return VERTICAL_REFLECTION_TEXTURE[index];
            }

            int num = 0;
            int denom = 1 / num; 

            return VERTICAL_REFLECTION_TEXTURE[index];
        }

        public static Type RandomTransformationType()
        {
            Random r = new Random();
            // pick falls in 0–3, and 3 falls through to the horizontal reflection below.
            int pick = (int)(r.NextDouble() * 4);
            switch (pick)
            {
                case 0:
                    return Type.CLOCKWISE_ROTATION;
                case 1:
                    return Type.COUNTER_CLOCKWISE_ROTATION;
                case 2:
                    return Type.VERTICAL_REFLECTION;
            }
            return Type.HORIZONTAL_REFLECTION;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The glow is drawn first so the piece's texture sits on top. It is a square of side
            // 2·GlowRadius centred on the piece.
            spriteBatch.Draw(
                       RADIAL_GRADIENT_GLOW,
                       new Rectangle((int)(X + Width/2 -GlowRadius), (int)(Y + Height/2 - GlowRadius), (int)(2*GlowRadius), (int)(2*GlowRadius)),
                       Color.White);

            spriteBatch.Draw(
                       GetTexture(),
                       new Rectangle((int)X, (int)Y, Width, Height),
                       Color.White);
        }

        public void DrawText(SpriteBatch spriteBatch,float AnimationTimer)
        {
            // The size follows sin(π·t/AnimationTime). It is zero at t = 0, reaches TEXT_MAX_WIDTH
            // at half of AnimationTime, and shrinks back to zero at AnimationTime.
            double new_width = TEXT_MAX_WIDTH * Math.Sin(Math.PI * AnimationTimer / AnimationTime);
            // The height keeps the texture's aspect ratio, scaled from the computed width.
            double new_height = TEXT_MAX_WIDTH * Math.Sin(Math.PI * AnimationTimer / AnimationTime) / TextTexture.Width * TextTexture.Height;
            spriteBatch.Draw(TextTexture, new Rectangle(TEXT_CENTER_X - (int)new_width / 2, TEXT_CENTER_Y - (int)new_height / 2, (int)new_width, (int)new_height), Color.White);
        }

        public enum Type { COUNTER_CLOCKWISE_ROTATION, CLOCKWISE_ROTATION, HORIZONTAL_REFLECTION, VERTICAL_REFLECTION };

        public enum Status { IN_PLAY, IN_STACK };
    }

    public enum Direction { Up, Down, Left, Right, None };
}
