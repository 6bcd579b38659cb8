using System;
using System.Drawing;

namespace ObroVik.AddIns.ofSimpleNotes.Skins
{
    /// <summary>
    /// The tab control image holds two one-pixel background strips followed by five tile groups:
    /// panel, first active tab, second active tab, inactive tab and highlighted inactive tab. Each
    /// group is a 3x3 arrangement of corner squares, top and bottom rows, and left and right
    /// columns.
    /// </summary>
    public class TabControlSkin : Skin
    {       
        public TabControlSkin(Image tabControlBitmap) : base(tabControlBitmap)  { }

        public Rectangle BackgroundBottomGradientStrip { get; private set; }
        public Rectangle BackgroundTopGradientStrip { get; private set; }

        public Rectangle FirstActiveTabBottomLeftSquare { get; private set; }
        public Rectangle FirstActiveTabBottomRightSquare { get; private set; }
        public Rectangle FirstActiveTabBottomSizingRow { get; private set; }
        public Rectangle FirstActiveTabLeftSizingColumn { get; private set; }
        public Rectangle FirstActiveTabRightSizingColumn { get; private set; }
        public Rectangle FirstActiveTabTopLeftSquare { get;  private set; }
        public Rectangle FirstActiveTabTopRightSquare { get; private set; }
        public Rectangle FirstActiveTabTopSizingRow { get; private set; }

        public Rectangle HighlightedInactiveTabBottomLeftSquare { get; private set; }
        public Rectangle HighlightedInactiveTabBottomRightSquare { get; private set; }
        public Rectangle HighlightedInactiveTabBottomSizingRow { get; private set; }
        public Rectangle HighlightedInactiveTabLeftSizingColumn { get; private set; }
        public Rectangle HighlightedInactiveTabRightSizingColumn { get; private set; }
        public Rectangle HighlightedInactiveTabTopLeftSquare { get; private set; }
        public Rectangle HighlightedInactiveTabTopRightSquare { get; private set; }
        public Rectangle HighlightedInactiveTabTopSizingRow { get; private set; }

        public Rectangle InactiveTabBottomLeftSquare { get; private set; }
        public Rectangle InactiveTabBottomRightSquare { get; private set; }
        public Rectangle InactiveTabBottomSizingRow { get; private set; }
        public Rectangle InactiveTabLeftSizingColumn { get; private set; }
        public Rectangle InactiveTabRightSizingColumn { get; private set; }
        public Rectangle InactiveTabTopLeftSquare { get; private set; }
        public Rectangle InactiveTabTopRightSquare { get; private set; }
        public Rectangle InactiveTabTopSizingRow { get; private set; }

        public Rectangle PanelBottomSizingRow { get; private set; }
        public Rectangle PanelBottomLeftSquare { get; private set; }
        public Rectangle PanelBottomRightSquare { get; private set; }
        public Rectangle PanelLeftSizingColumn { get; private set; }
        public Rectangle PanelRightSizingColumn { get; private set; }
        public Rectangle PanelTopLeftSquare { get; private set; }
        public Rectangle PanelTopRightSquare { get; private set; }
        public Rectangle PanelTopSizingRow { get; private set; }

        public Rectangle SecondActiveTabBottomLeftSquare { get; private set; }
        public Rectangle SecondActiveTabBottomRightSquare { get; private set; }
        public Rectangle SecondActiveTabBottomSizingRow { get; private set; }
        public Rectangle SecondActiveTabLeftSizingColumn { get; private set; }
        public Rectangle SecondActiveTabRightSizingColumn { get; private set; }
        public Rectangle SecondActiveTabTopLeftSquare { get; private set; }
        public Rectangle SecondActiveTabTopRightSquare { get; private set; }
        public Rectangle SecondActiveTabTopSizingRow { get; private set; }

        /// <summary>
        /// All groups share one vertical layout: top pieces at y 1–9, side columns at y 11–17 and
        /// bottom pieces at y 20–28. Across, a group is 9 + 8 + 9 pixels with one-pixel gaps, and
        /// groups start 30 pixels apart, at x 7, 37, 67, 97 and 127.
        /// </summary>
        protected override void ConfigureSkinRectangles()
        {
            // Both strips are one pixel wide and 33 tall, at x 1 and x 4, so they reach lower than
            // the tile groups, which end at y 28.
            this.BackgroundTopGradientStrip = new Rectangle(1, 1, 1, 33);
            this.BackgroundBottomGradientStrip = new Rectangle(4, 1, 1, 33);

            // The highlighted inactive group covers x 127–135 for the left pieces, 137–144 for the
            // middle and 147–155 for the right, which is the rightmost area this skin reads.
            this.HighlightedInactiveTabBottomLeftSquare = new Rectangle(127, 20, 9, 9);
            this.HighlightedInactiveTabBottomRightSquare = new Rectangle(147, 20, 9, 9);
            this.HighlightedInactiveTabBottomSizingRow = new Rectangle(137, 20, 8, 9);
            this.HighlightedInactiveTabLeftSizingColumn = new Rectangle(127, 11, 9, 7);
            this.HighlightedInactiveTabRightSizingColumn = new Rectangle(147, 11, 9, 7);
            this.HighlightedInactiveTabTopLeftSquare = new Rectangle(127, 1, 9, 9);
            this.HighlightedInactiveTabTopRightSquare = new Rectangle(147, 1, 9, 9);
            this.HighlightedInactiveTabTopSizingRow = new Rectangle(137, 1, 8, 9);
            
            // The inactive group is the highlighted one moved 30 pixels left, with identical
            // sizes.
            this.InactiveTabBottomLeftSquare = new Rectangle(97, 20, 9, 9);
            this.InactiveTabBottomRightSquare = new Rectangle(117, 20, 9, 9);
            this.InactiveTabBottomSizingRow = new Rectangle(107, 20, 8, 9);
            this.InactiveTabLeftSizingColumn = new Rectangle(97, 11, 9, 7);
            this.InactiveTabRightSizingColumn = new Rectangle(117, 11, 9, 7);
            this.InactiveTabTopLeftSquare = new Rectangle(97, 1, 9, 9);
            this.InactiveTabTopRightSquare = new Rectangle(117, 1, 9, 9);
            this.InactiveTabTopSizingRow = new Rectangle(107, 1, 8, 9);

            // The first and second active groups differ only in their 30-pixel offset (x 37 and x
            // 67). The sizes are the same in every group.
            this.FirstActiveTabBottomLeftSquare = new Rectangle(37, 20, 9, 9);
            this.FirstActiveTabBottomRightSquare = new Rectangle(57, 20, 9, 9);
            this.FirstActiveTabBottomSizingRow = new Rectangle(47, 20, 8, 9);
            this.FirstActiveTabLeftSizingColumn = new Rectangle(37, 11, 9, 7);
            this.FirstActiveTabRightSizingColumn = new Rectangle(57, 11, 9, 7);
            this.FirstActiveTabTopLeftSquare = new Rectangle(37, 1, 9, 9);
            this.FirstActiveTabTopRightSquare = new Rectangle(57, 1, 9, 9);
            this.FirstActiveTabTopSizingRow = new Rectangle(47, 1, 8, 9);

            this.SecondActiveTabBottomLeftSquare = new Rectangle(67, 20, 9, 9);
            this.SecondActiveTabBottomRightSquare = new Rectangle(87, 20, 9, 9);
            this.SecondActiveTabBottomSizingRow = new Rectangle(77, 20, 8, 9);
            this.SecondActiveTabLeftSizingColumn = new Rectangle(67, 11, 9, 7);
            this.SecondActiveTabRightSizingColumn = new Rectangle(87, 11, 9, 7);
            this.SecondActiveTabTopLeftSquare = new Rectangle(67, 1, 9, 9);
            this.SecondActiveTabTopRightSquare = new Rectangle(87, 1, 9, 9);
            this.SecondActiveTabTopSizingRow = new Rectangle(77, 1, 8, 9);

            // For example, PanelTopSizingRow (17, 1, 8, 9) covers x 17–24 and y 1–9, between the
            // 9-pixel corners at x 7–15 and x 27–35.
            this.PanelTopLeftSquare = new Rectangle(7, 1, 9, 9);
            this.PanelTopSizingRow = new Rectangle(17, 1, 8, 9);
            this.PanelTopRightSquare = new Rectangle(27, 1, 9, 9);
            this.PanelBottomLeftSquare = new Rectangle(7, 20, 9, 9);
            this.PanelBottomSizingRow = new Rectangle(17, 20, 8, 9);
            this.PanelBottomRightSquare = new Rectangle(27, 20, 9, 9);
            this.PanelLeftSizingColumn = new Rectangle(7, 11, 9, 7);
            this.PanelRightSizingColumn = new Rectangle(27, 11, 9, 7);
        }
    }

    /// <summary>
    /// The add button image holds a normal row at y 1–24 and a highlighted row at y 26–49. Each row
    /// is cut into a 25-pixel left piece, an 8-pixel middle strip and a 9-pixel right piece.
    /// </summary>
    public class AddButtonSkin : Skin
    {
        public AddButtonSkin(Image addButtonBitmap) : base(addButtonBitmap) { }

        public Rectangle HighlightedLeftSquare { get; private set; }
        public Rectangle HighlightedRightSquare { get; private set; }
        public Rectangle HighlightedSizingRow { get; private set; }
        public Rectangle LeftSquare { get; private set; }
        public Rectangle RightSquare { get; private set; }
        public Rectangle SizingRow { get; private set; }

        /// <summary>
        /// The left piece (x 1–25) and the middle strip (27–34) are one pixel apart, while the
        /// right piece starts at 37, leaving a two-pixel gap. The highlighted rectangles equal the
        /// normal ones moved down by 25.
        /// </summary>
        protected override void ConfigureSkinRectangles()
        {
            this.HighlightedLeftSquare = new Rectangle(1, 26, 25, 24);
            this.HighlightedRightSquare = new Rectangle(37, 26, 9, 24);
            this.HighlightedSizingRow = new Rectangle(27, 26, 8, 24);
            this.LeftSquare = new Rectangle(1, 1, 25, 24);
            this.RightSquare = new Rectangle(37, 1, 9, 24);
            this.SizingRow = new Rectangle(27, 1, 8, 24);
        }
    }
}

namespace ObroVik.AddIns.ofSimpleNotes
{
    /// <summary>
    /// Fixed caption values for the add button. Each instance builds its own copies in the
    /// constructor, including a new Font object.
    /// </summary>
    public sealed class ToDoListViewerSettings
    {
        public readonly String AddButtonCaption;
        public readonly Color AddButtonCaptionColor;
        public readonly Color AddButtonCaptionShadowColor;
        public readonly Font AddButtonCaptionFont;
        public readonly Int32 AddButtonLeftOffset;

        public ToDoListViewerSettings()
        {
            this.AddButtonCaption = "Add task";
            this.AddButtonCaptionColor = Color.White;
            // The shadow is a dark gray-blue (87, 101, 113) behind the white caption text.
            this.AddButtonCaptionShadowColor = Color.FromArgb(87, 101, 113);
            this.AddButtonCaptionFont = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            this.AddButtonLeftOffset = 1;
        }
    }
}
