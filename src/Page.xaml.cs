/*
 * Sets up a user-control page: the constructor loads its XAML-defined content through
 * InitializeComponent and then sets the cursor shown over it to the eraser shape.
 */
namespace SuperTransformation
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;


    using SilverArcade.SilverSprite;
    using SilverArcade.SilverSprite.Graphics;
    using Keyboard = SilverArcade.SilverSprite.Keyboard;
    using Mouse = SilverArcade.SilverSprite.Mouse;


    public partial class Page : UserControl
    {
        public Page()
        {
            this.InitializeComponent();
            this.Cursor = Cursors.Eraser;
        }

       
    }
}
