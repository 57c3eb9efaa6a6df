/*
 * Holds three textures for an on-screen button and picks one to draw from CurrentState, stretched
 * into CurrentRectangle. Callers set CurrentState and timer, and use hit to test a pointer
 * position against the same rectangle that Draw fills.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using SilverArcade.SilverSprite.Graphics;
using SilverArcade.SilverSprite;
namespace SuperTransformation
{
    public class Button
    {
        public Texture2D UpTexture; 
        public Texture2D HoverTexture; 
        public Texture2D DownTexture;
        public Rectangle CurrentRectangle;

        public Button(Texture2D UpTexture, Texture2D HoverTexture, Texture2D DownTexture, Rectangle CurrentRectangle)
        {
            this.UpTexture = UpTexture;
            this.DownTexture = DownTexture;
            this.HoverTexture = HoverTexture;
            this.CurrentRectangle = CurrentRectangle;
        }
        /// <summary>
        /// Does not set CurrentRectangle, so callers assign it before relying on hit or Draw.
        /// </summary>
        public Button(Texture2D UpTexture, Texture2D HoverTexture, Texture2D DownTexture)
        {
            this.UpTexture = UpTexture;
            this.DownTexture = DownTexture;
            this.HoverTexture = HoverTexture;
        }
        public void SetTextures(Texture2D UpTexture, Texture2D HoverTexture, Texture2D DownTexture)
        {
            this.UpTexture = UpTexture;
            this.DownTexture = DownTexture;
            this.HoverTexture = HoverTexture;
        }
        /// <summary>
        /// While timer is above zero, the UP state still shows the down texture.
        /// </summary>
        public float timer = 0;
        public State CurrentState = State.UP;
        public enum State
        {
            UP,
            DOWN,
            HOVER,
            JUST_RELEASED,
            INVISIBLE
        }
        private static bool hit_image(float tx, float ty, Texture2D tex, int x, int y)
        {
            return x >= tx && x <= tx + tex.Width && y >= ty && y <= ty + tex.Height;
        }
        /// <summary>
        /// Edges are inclusive: a rectangle at X 10 with Width 20 accepts x from 10 to 30, which is
        /// 21 columns.
        /// </summary>
        public bool hit(int x, int y)
        {
            return x >= CurrentRectangle.X && x <= CurrentRectangle.X + CurrentRectangle.Width && y >= CurrentRectangle.Y  && y <= CurrentRectangle.Y + CurrentRectangle.Height;
        }

        public Texture2D GetTexture(State state)
        {
            switch (state)
            {
                case State.DOWN: return DownTexture;
                case State.UP: return (timer > 0) ? DownTexture : UpTexture;
                case State.JUST_RELEASED: return UpTexture;
                case State.HOVER: return HoverTexture;
                // INVISIBLE falls through to here, so it still draws the up texture.
                default: return UpTexture;
            }
        }

        public void Draw(SpriteBatch spriteBatch )
        {
            spriteBatch.Draw(GetTexture(CurrentState), CurrentRectangle, Color.White);
        }
    }
}
