/*
 * Locates the filter box's tiles inside one skin image, which holds a normal row and a red row.
 * Each row is cut into a left piece, a middle strip and a right piece.
 */
using System.Drawing;

namespace ObroVik.AddIns.ofSimpleNotes.Skins
{
    public sealed class FilterBoxDefaultSkin : Skin
    {       
        public FilterBoxDefaultSkin(Image filterBoxBitmap) : base (filterBoxBitmap)  { }

        public Rectangle LeftSquare { get; private set; }
        public Rectangle RedLeftSquare { get; private set; }
        public Rectangle RedRightSquare { get; private set; }
        public Rectangle RedSizingRow { get; private set; }
        public Rectangle RightSquare { get; private set; }
        public Rectangle SizingRow { get; private set; }       
        
        /// <summary>
        /// Both rows are 24 pixels tall. The normal row spans y 1–24 and the red row y 26–49, over
        /// the same x ranges: left 1–7, middle 9–14 and right 17–38. The red tiles are therefore
        /// the normal ones shifted down by 25.
        /// </summary>
        protected override void ConfigureSkinRectangles()
        {
            this.LeftSquare         = new Rectangle(1, 1, 7, 24);
            this.RightSquare        = new Rectangle(17, 1, 22, 24);
            this.SizingRow          = new Rectangle(9, 1, 6, 24);

            this.RedLeftSquare      = new Rectangle(1, 26, 7, 24);
            this.RedRightSquare     = new Rectangle(17, 26, 22, 24);
            this.RedSizingRow       = new Rectangle(9, 26, 6, 24);
        }
    }
}
