using System.Drawing;
using ObroVik.AddIns.ofSimpleNotes.Skins;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
    /// <summary>
    /// Draws the to-do list's filter box frame (at the top) and the "Add task" button (below the
    /// grid) from the skin bitmaps.
    /// </summary>
    public struct ToDoListViewerPainter
    {
        public ToDoListViewerPainter(Graphics graphics, Rectangle displayRectangle, int gridBottom)
            : this()
        {
            Graphics = graphics;
            DisplayRectangle = displayRectangle;
            // The button is as wide as its two caps plus the caption, at the left under the grid.
            AddButtonSkin skin = SimpleNotes.Skin.AddButton;
            ToDoListViewerSettings settings = SimpleNotes.ToDoViewerSettings;
            int captionWidth = (int)graphics.MeasureString(settings.AddButtonCaption, settings.AddButtonCaptionFont).Width;
            AddButtonRectangle = new Rectangle(displayRectangle.X + settings.AddButtonLeftOffset, gridBottom,
                skin.LeftSquare.Width + captionWidth + skin.RightSquare.Width, skin.LeftSquare.Height);
        }

        public Graphics Graphics { get; private set; }

        public Rectangle DisplayRectangle { get; private set; }

        public Rectangle AddButtonRectangle { get; private set; }

        /// <summary>
        /// The frame spans the width at the top: left cap, stretched middle, right cap. The filter
        /// box itself sits inside it at (7,3).
        /// </summary>
        public void DrawFilterBox(bool red)
        {
            FilterBoxDefaultSkin skin = SimpleNotes.Skin.FilterBox;
            DrawRow(skin.SkinBitmap, new Point(DisplayRectangle.X, DisplayRectangle.Y), DisplayRectangle.Width,
                red ? skin.RedLeftSquare : skin.LeftSquare, red ? skin.RedSizingRow : skin.SizingRow, red ? skin.RedRightSquare : skin.RightSquare);
        }

        public void DrawAddTaskButton(bool highlighted)
        {
            AddButtonSkin skin = SimpleNotes.Skin.AddButton;
            ToDoListViewerSettings settings = SimpleNotes.ToDoViewerSettings;
            DrawRow(skin.SkinBitmap, AddButtonRectangle.Location, AddButtonRectangle.Width,
                highlighted ? skin.HighlightedLeftSquare : skin.LeftSquare,
                highlighted ? skin.HighlightedSizingRow : skin.SizingRow,
                highlighted ? skin.HighlightedRightSquare : skin.RightSquare);

            // The caption is drawn over the middle, with its shadow one pixel lower.
            SizeF captionSize = Graphics.MeasureString(settings.AddButtonCaption, settings.AddButtonCaptionFont);
            PointF point = new PointF(AddButtonRectangle.X + skin.LeftSquare.Width,
                AddButtonRectangle.Y + (AddButtonRectangle.Height - captionSize.Height) / 2);
            using (Brush shadow = new SolidBrush(settings.AddButtonCaptionShadowColor))
                Graphics.DrawString(settings.AddButtonCaption, settings.AddButtonCaptionFont, shadow, point.X, point.Y + 1);
            using (Brush caption = new SolidBrush(settings.AddButtonCaptionColor))
                Graphics.DrawString(settings.AddButtonCaption, settings.AddButtonCaptionFont, caption, point);
        }

        private void DrawRow(Image bitmap, Point topLeft, int width, Rectangle left, Rectangle sizing, Rectangle right)
        {
            Graphics.DrawImage(bitmap, new Rectangle(topLeft, left.Size), left, GraphicsUnit.Pixel);
            Graphics.DrawImage(bitmap, new Rectangle(topLeft.X + left.Width, topLeft.Y, width - left.Width - right.Width, sizing.Height), sizing, GraphicsUnit.Pixel);
            Graphics.DrawImage(bitmap, new Rectangle(topLeft.X + width - right.Width, topLeft.Y, right.Width, right.Height), right, GraphicsUnit.Pixel);
        }
    }
}
