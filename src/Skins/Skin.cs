using System.Drawing;

namespace ObroVik.AddIns.ofSimpleNotes.Skins
{
    /// <summary>
    /// Base of the skins: keeps the skin bitmap and has the derived skin set its source
    /// rectangles inside it.
    /// </summary>
    public abstract class Skin
    {
        protected Skin(Image skinBitmap)
        {
            this.SkinBitmap = skinBitmap;
            this.ConfigureSkinRectangles();
        }

        public Image SkinBitmap { get; private set; }

        protected abstract void ConfigureSkinRectangles();
    }
}
