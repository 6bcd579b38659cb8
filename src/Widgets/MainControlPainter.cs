/*
 * Lays out and paints a two-tab control from slices of one skin bitmap: a framed panel, two tabs
 * standing on the panel's top edge, and their captions. The constructor stores the graphics
 * surface, drawing area and active flags, then computes the panel first, the first tab upward from
 * the panel's top, and the second tab to the right of the first, so that order is required.
 * DrawBackgroundAndPanel, DrawFirstTab and DrawSecondTab read those stored rectangles. They copy
 * fixed-size corner slices 1:1 and stretch edge slices to fit. Colors come from static brushes
 * built once from the settings and shared by every instance.
 */
#region

using System.Drawing;
using System.Drawing.Drawing2D;

#endregion

namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
    /// <summary>
    /// Рисует вкладки, боковые и верхние разделители для вкладок
    /// надпись на вкладках.
    /// </summary>
    public struct MainControlPainter
    {
        /// <summary>
        /// Built once, when the struct's static fields are initialized, from the settings color at
        /// that moment; a later change to the setting does not reach this brush, and the same holds
        /// for the other five brushes below. Fills the caption area of an active tab.
        /// </summary>
        public static readonly Brush ActiveTabBackgroundBrush =
            new SolidBrush(SimpleNotes.MainControlSettings.ActiveTabBackgroundColor);

        /// <summary>
        /// Fills the caption area of a tab that is not active, whether it is drawn plain or
        /// highlighted.
        /// </summary>
        public static readonly Brush InactiveTabBrush =
            new SolidBrush(SimpleNotes.MainControlSettings.InactiveTabBackgroundColor);

        /// <summary>
        /// Text brush for the active tab's caption, which is drawn without a shadow.
        /// </summary>
        public static readonly Brush ActiveTabCaptionBrush =
            new SolidBrush(SimpleNotes.MainControlSettings.ActiveTabCaptionColor);

        /// <summary>
        /// Text brush for an inactive caption, plain or highlighted alike.
        /// </summary>
        public static readonly Brush InactiveTabCaptionBrush =
            new SolidBrush(SimpleNotes.MainControlSettings.InactiveTabCaptionColor);

        /// <summary>
        /// Painted one pixel above the inactive caption and before it, so only its upper edge stays
        /// visible under the main text.
        /// </summary>
        public static readonly Brush InactiveTabCaptionShadowBrush =
            new SolidBrush(SimpleNotes.MainControlSettings.InactiveTabCaptionShadowColor);

        /// <summary>
        /// Fills the panel interior that lies inside the border slices, as given by
        /// PanelAreaToFill.
        /// </summary>
        public static readonly Brush PanelBrush =
            new SolidBrush(
                SimpleNotes.MainControlSettings.PaneBackgroundColor);

        /// <summary>
        /// The : this() call zero-initializes every backing field, which C# requires of a struct
        /// before its auto-properties are assigned and instance methods are called. The three
        /// Configure calls must stay in this order: the tab rectangles are measured upward from
        /// PanelRectangle, and the second tab is placed after FirstTabArea.Right. Run earlier, they
        /// would read empty rectangles. Caption text is measured with the given Graphics here, so
        /// it must already be usable during construction.
        /// </summary>
        public MainControlPainter(Graphics graphics, Rectangle drawingArea,
                                  bool firstTabIsActive, bool secondTabIsActive)
          : this()
        {
            // Stored before configuring because every Configure method reads these properties.
            Graphics = graphics;
            FirstTabIsActive = firstTabIsActive;
            SecondTabIsActive = secondTabIsActive;
            DrawingArea = drawingArea;

            ConfigurePanelRectangles();
            ConfigureFirstTabRectangles();
            ConfigureSecondTabRectangles();
        }

        /// <summary>
        /// Whole area handed in by the caller; the panel is inset from it by the settings offsets,
        /// and the background strips span its full width.
        /// </summary>
        public Rectangle DrawingArea { get; private set; }

        public Graphics Graphics { get; private set; }
        public bool FirstTabIsActive { get; private set; }
        /// <summary>
        /// Outer bounds of the first tab including its border slices; for an active tab it reaches
        /// ActiveTabAdditionHeight below the panel's top edge.
        /// </summary>
        public Rectangle FirstTabArea { get; private set; }
        /// <summary>
        /// Adjusted caption size; its width is the length of the stretched top and bottom border
        /// rows, and its height is the length of the side columns.
        /// </summary>
        private Size FirstTabCaptionSize { get; set; }
        /// <summary>
        /// Panel interior, inset by the top-left corner slice's size on every side, filled last
        /// with PanelBrush.
        /// </summary>
        private Rectangle PanelAreaToFill { get; set; }
        /// <summary>
        /// Panel outer bounds including its border; both tabs are positioned relative to its top
        /// edge.
        /// </summary>
        public Rectangle PanelRectangle { get; private set; }
        /// <summary>
        /// Outer bounds of the second tab, placed to the right of FirstTabArea.
        /// </summary>
        public Rectangle SecondTabArea { get; private set; }
        /// <summary>
        /// Adjusted size of the second caption, used the same way as FirstTabCaptionSize.
        /// </summary>
        private Size SecondTabCaptionSize { get; set; }
        public bool SecondTabIsActive { get; private set; }

        #region Configuration Rectangles


        /// <summary>
        /// Derives the first tab's bounds from the measured caption and the panel's top-left
        /// corner, so PanelRectangle must already be set when this runs.
        /// </summary>
        private void ConfigureFirstTabRectangles()
        {
            // MeasureString returns a SizeF; ToSize truncates any fraction to whole pixels.
            Size tabCaptionSize = Graphics.MeasureString(
                SimpleNotes.MainControlSettings.FirstTabCaption,
                SimpleNotes.MainControlSettings.TabCaptionFont).ToSize();

            // The caption width grows by 9 pixels and its height shrinks by the vertical offset;
            // for example, a 60x17 measurement with an offset of 3 gives 69x14.
            FirstTabCaptionSize =
                new Size(tabCaptionSize.Width + 9,
                         tabCaptionSize.Height -
                         SimpleNotes.MainControlSettings.VerticalOffsetBetweenTabCaptionAndTabBorder);

            // The tab's left edge lines up with the panel's left edge. Its top sits the caption
            // height plus twice the vertical offset above the panel's top: with the panel at Y 30,
            // 30 - 14 - 6 = 10.
            var firstTabLocation =
                new Point(PanelRectangle.Location.X,
                          PanelRectangle.Location.Y - FirstTabCaptionSize.Height -
                          2*SimpleNotes.MainControlSettings.VerticalOffsetBetweenTabCaptionAndTabBorder);

            // Width is the inactive top-left corner, the caption and the inactive top-right corner
            // added together, whatever the tab's state. With 4-pixel corners that is 4 + 69 + 4 =
            // 77. Height reaches down to the panel's top: 30 - 10 = 20.
            var firstTabSize =
                new Size((SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare.Width +
                          FirstTabCaptionSize.Width +
                          SimpleNotes.Skin.TabControl.InactiveTabTopRightSquare.Width),
                         (PanelRectangle.Location.Y - firstTabLocation.Y));

            // An active tab grows downward only, so its top stays put and it overlaps the panel's
            // top border; with an addition of 2 the example becomes 22 high.
            if (FirstTabIsActive)
                firstTabSize.Height += SimpleNotes.MainControlSettings.ActiveTabAdditionHeight;

            FirstTabArea = new Rectangle(firstTabLocation, firstTabSize);
        }

        /// <summary>
        /// Same computation as the first tab but with the second caption. FirstTabArea must already
        /// be set, because this tab starts after the first tab's right edge.
        /// </summary>
        private void ConfigureSecondTabRectangles()
        {
            Size tabCaptionSize = Graphics.MeasureString(
                SimpleNotes.MainControlSettings.SecondTabCaption,
                SimpleNotes.MainControlSettings.TabCaptionFont).ToSize();

            SecondTabCaptionSize =
                new Size(tabCaptionSize.Width + 9,
                         tabCaptionSize.Height -
                         SimpleNotes.MainControlSettings.VerticalOffsetBetweenTabCaptionAndTabBorder);

            // FirstTabArea already includes its right corner, so the gap between tabs is exactly
            // HorizontalOffsetBetweenTabs: a first tab ending at X 82 with an offset of 2 puts
            // this tab at X 84. The top comes from this tab's own caption height, so captions of
            // different heights give tabs of different heights.
            var secondTabLocation =
                new Point((FirstTabArea.Right + SimpleNotes.MainControlSettings.HorizontalOffsetBetweenTabs),
                          PanelRectangle.Location.Y - SecondTabCaptionSize.Height -
                          2*SimpleNotes.MainControlSettings.VerticalOffsetBetweenTabCaptionAndTabBorder);

            var secondTabSize =
                new Size((SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare.Width +
                          SecondTabCaptionSize.Width +
                          SimpleNotes.Skin.TabControl.InactiveTabTopRightSquare.Width),
                         (PanelRectangle.Location.Y - secondTabLocation.Y));

            // Each tab grows only on its own flag; if both flags are true, both tabs grow.
            if (SecondTabIsActive)
                secondTabSize.Height += SimpleNotes.MainControlSettings.ActiveTabAdditionHeight;

            SecondTabArea = new Rectangle(secondTabLocation, secondTabSize);
        }

        /// <summary>
        /// Insets the panel from DrawingArea by PanelHorizontalOffset on the left and right, and by
        /// separate top and bottom offsets. For a 200x150 area at the origin with offsets 5, 25 and
        /// 5, the panel is (5, 25, 190, 120). An area smaller than the offsets gives a negative
        /// width or height.
        /// </summary>
        private void ConfigurePanelRectangles()
        {
            var panelLocation =
                new Point((DrawingArea.Location.X + SimpleNotes.MainControlSettings.PanelHorizontalOffset),
                          (DrawingArea.Location.Y + SimpleNotes.MainControlSettings.PanelTopVerticalOffset));

            var panelSize =
                new Size((DrawingArea.Width - 2*SimpleNotes.MainControlSettings.PanelHorizontalOffset),
                         (DrawingArea.Height - SimpleNotes.MainControlSettings.PanelTopVerticalOffset -
                          SimpleNotes.MainControlSettings.PanelBottomVerticalOffset));

            PanelRectangle = new Rectangle(panelLocation, panelSize);

            // The top-left corner's width and height are taken off once on each side; the other
            // corner sizes are not consulted. A 4x4 corner on the example panel gives (9, 29, 182,
            // 112).
            PanelAreaToFill = new Rectangle(
                (PanelRectangle.Location.X + SimpleNotes.Skin.TabControl.PanelTopLeftSquare.Width),
                (PanelRectangle.Location.Y + SimpleNotes.Skin.TabControl.PanelTopLeftSquare.Height),
                (PanelRectangle.Width - 2*SimpleNotes.Skin.TabControl.PanelTopLeftSquare.Width),
                (PanelRectangle.Height - 2*SimpleNotes.Skin.TabControl.PanelTopLeftSquare.Height));
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Paints the background strips, then the eight border pieces, then the interior, each step
        /// drawing over any earlier pixels it overlaps. The tabs are not drawn here. An active tab
        /// reaches ActiveTabAdditionHeight into the panel's top border, so painting the panel after
        /// the tabs would cover that part of the tab.
        /// </summary>
        public void DrawBackgroundAndPanel()
        {
            // Each strip is only as high as its skin slice, so any band of DrawingArea between the
            // two strips is not painted by this method.
            DrawBackgroundTopGradientStrip();
            DrawBackgroundBottomGradientStrip();

            // Corners are copied at their native size, while the rows and columns between them are
            // stretched to the panel's remaining width or height.
            DrawPanelTopLeftSquare();
            DrawPanelTopSizingRow();

            DrawPanelTopRightSquare();
            DrawPanelLeftSizingColumn();
            DrawPanelRightSizingColumn();

            DrawPanelBottomLeftSquare();
            DrawPanelBottomSizingRow();

            DrawPanelBottomRightSquare();

            // The interior fill comes last so it lands inside the borders drawn above.
            Graphics.FillRectangle(PanelBrush, PanelAreaToFill);
        }

        /// <summary>
        /// Stretches a skin slice to the full DrawingArea width at the slice's own height.
        /// DrawImage scales the source rectangle into the destination, and both are given in bitmap
        /// pixels. Only the width changes, so even a narrow slice becomes a strip as wide as the
        /// control.
        /// </summary>
        private void DrawBackgroundGradientStrip(Rectangle stripRect, Point topLeftPoint)
        {
            var gradientStripArea = new Rectangle(topLeftPoint,
                                                  new Size(
                                                      DrawingArea.Width,
                                                      stripRect.Height));

            Graphics.DrawImage(SimpleNotes.Skin.TabControl.SkinBitmap,
                               gradientStripArea,
                               stripRect,
                               GraphicsUnit.Pixel);
        }

        private void DrawBackgroundBottomGradientStrip()
        {
            // Places the strip so its lower edge meets DrawingArea.Bottom: for a 150-high area at
            // Y 0 and a 20-high slice, it starts at Y 130.
            Point topLeftPoint =
                new Point(DrawingArea.Location.X,
                          DrawingArea.Bottom -
                          SimpleNotes.Skin.TabControl.BackgroundBottomGradientStrip.Height);

            DrawBackgroundGradientStrip(
                SimpleNotes.Skin.TabControl.BackgroundBottomGradientStrip,
                topLeftPoint);
        }

        private void DrawBackgroundTopGradientStrip()
        {
            // The top strip starts at the area's top-left corner.
            DrawBackgroundGradientStrip(SimpleNotes.Skin.TabControl.BackgroundTopGradientStrip,
                                        DrawingArea.Location);
        }

        /// <summary>
        /// Picks the border skin from two flags. Inactive and not highlighted gives the plain
        /// inactive skin, inactive and highlighted gives the highlighted skin, and an active tab
        /// always gets the active skin whatever highlighted says. Caption background and text are
        /// then drawn over the border with brushes chosen by FirstTabIsActive alone, so a
        /// highlighted inactive tab keeps the plain inactive caption colors.
        /// </summary>
        public void DrawFirstTab(bool highlighted)
        {
            // Tab bounds without the active addition, used only to center the active caption; it
            // differs from the FirstTabArea property only by case.
            Rectangle firstTabArea;

            if (FirstTabIsActive == false &&
                highlighted == false)
                DrawFirstTabLikeInactive();
            else if (FirstTabIsActive == false &&
                     highlighted)
                DrawFirstTabLikeHighlightedInactive();
            else
                DrawFirstTabLikeActive();

            if (FirstTabIsActive)
            {
                // The active fill starts inside the first-tab active top-left corner and covers
                // the caption height plus the addition, matching the longer side columns drawn by
                // DrawFirstTabLikeActive.
                FillTabCaptionAreaWithBackgroundColor(FirstTabArea,
                                                      SimpleNotes.Skin.TabControl.FirstActiveTabTopLeftSquare.Size,
                                                      new Size(
                                                          FirstTabCaptionSize.Width,
                                                          FirstTabCaptionSize.Height +
                                                          SimpleNotes.MainControlSettings.ActiveTabAdditionHeight),
                                                      ActiveTabBackgroundBrush);

                // The caption is centered in the bounds minus the addition, so the text sits where
                // it would on an inactive tab instead of moving down into the overlap with the
                // panel.
                firstTabArea = new Rectangle(FirstTabArea.X,
                                             FirstTabArea.Y,
                                             FirstTabArea.Width,
                                             (FirstTabArea.Height -
                                              SimpleNotes.MainControlSettings.ActiveTabAdditionHeight));

                // Passing null for the shadow brush makes the active caption draw without a
                // shadow.
                DrawTabCaption(SimpleNotes.MainControlSettings.FirstTabCaption,
                               firstTabArea,
                               FirstTabCaptionSize,
                               SimpleNotes.Skin.TabControl.FirstActiveTabTopLeftSquare.Width,
                               ActiveTabCaptionBrush, null);
            }
            else
            {
                // Plain and highlighted inactive tabs both place this fill by the inactive skin's
                // top-left corner size.
                FillTabCaptionAreaWithBackgroundColor(FirstTabArea,
                                                      SimpleNotes.Skin.TabControl.
                                                          InactiveTabTopLeftSquare.Size,
                                                      FirstTabCaptionSize,
                                                      InactiveTabBrush);

                // The inactive caption is drawn over its shadow, one pixel up.
                DrawTabCaption(SimpleNotes.MainControlSettings.FirstTabCaption,
                               FirstTabArea,
                               FirstTabCaptionSize,
                               SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare.Width,
                               InactiveTabCaptionBrush,
                               InactiveTabCaptionShadowBrush);
            }
        }

        /// <summary>
        /// Draws the first tab's eight border pieces from the first-tab active slices. The side
        /// columns are the caption height plus ActiveTabAdditionHeight long, so they span the extra
        /// height an active tab has. The top and bottom rows are the caption width long.
        /// </summary>
        private void DrawFirstTabLikeActive()
        {
            DrawTabTopLeftSquare(FirstTabArea,
                                 SimpleNotes.Skin.TabControl.FirstActiveTabTopLeftSquare);

            DrawTabTopSizingRow(FirstTabArea,
                                SimpleNotes.Skin.TabControl.FirstActiveTabTopLeftSquare.Width,
                                FirstTabCaptionSize.Width,
                                SimpleNotes.Skin.TabControl.FirstActiveTabTopSizingRow);

            DrawTabTopRightSquare(FirstTabArea,
                                  SimpleNotes.Skin.TabControl.FirstActiveTabTopRightSquare);

            DrawTabLeftSizingColumn(FirstTabArea,
                                    SimpleNotes.Skin.TabControl.FirstActiveTabTopLeftSquare.Height,
                                    (FirstTabCaptionSize.Height +
                                     SimpleNotes.MainControlSettings.ActiveTabAdditionHeight),
                                    SimpleNotes.Skin.TabControl.FirstActiveTabLeftSizingColumn);

            DrawTabRightSizingColumn(FirstTabArea,
                                     SimpleNotes.Skin.TabControl.FirstActiveTabTopRightSquare.
                                         Height,
                                     (FirstTabCaptionSize.Height +
                                      SimpleNotes.MainControlSettings.ActiveTabAdditionHeight),
                                     SimpleNotes.Skin.TabControl.FirstActiveTabRightSizingColumn);

            // Bottom corners are anchored to the tab's bottom edge, which for an active tab lies
            // inside the panel's top border.
            DrawTabBottomLeftSquare(FirstTabArea,
                                    SimpleNotes.Skin.TabControl.FirstActiveTabBottomLeftSquare);

            DrawTabBottomSizingRow(FirstTabArea,
                                   SimpleNotes.Skin.TabControl.FirstActiveTabBottomLeftSquare.
                                       Width,
                                   FirstTabCaptionSize.Width,
                                   SimpleNotes.Skin.TabControl.FirstActiveTabBottomSizingRow);

            DrawTabBottomRightSquare(FirstTabArea,
                                     SimpleNotes.Skin.TabControl.FirstActiveTabBottomRightSquare);
        }

        /// <summary>
        /// Same layout as the plain inactive border but from the highlighted slices. The columns
        /// are only the caption height long, because an inactive tab has no addition.
        /// </summary>
        private void DrawFirstTabLikeHighlightedInactive()
        {
            DrawTabTopLeftSquare(FirstTabArea,
                                 SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopLeftSquare);
            DrawTabTopSizingRow(FirstTabArea,
                                SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopLeftSquare.
                                    Width,
                                FirstTabCaptionSize.Width,
                                SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopSizingRow);
            DrawTabTopRightSquare(FirstTabArea,
                                  SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopRightSquare);

            DrawTabLeftSizingColumn(FirstTabArea,
                                    SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopLeftSquare
                                        .Height,
                                    FirstTabCaptionSize.Height,
                                    SimpleNotes.Skin.TabControl.
                                        HighlightedInactiveTabLeftSizingColumn);
            DrawTabRightSizingColumn(FirstTabArea,
                                     SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopRightSquare.
                                         Height,
                                     FirstTabCaptionSize.Height,
                                     SimpleNotes.Skin.TabControl.
                                         HighlightedInactiveTabRightSizingColumn);

            DrawTabBottomLeftSquare(FirstTabArea,
                                    SimpleNotes.Skin.TabControl.HighlightedInactiveTabBottomLeftSquare);
            DrawTabBottomSizingRow(FirstTabArea,
                                   SimpleNotes.Skin.TabControl.HighlightedInactiveTabBottomLeftSquare.
                                       Width,
                                   FirstTabCaptionSize.Width,
                                   SimpleNotes.Skin.TabControl.HighlightedInactiveTabBottomSizingRow);
            DrawTabBottomRightSquare(FirstTabArea,
                                     SimpleNotes.Skin.TabControl.
                                         HighlightedInactiveTabBottomRightSquare);
        }

        /// <summary>
        /// Plain inactive border; these are the same corner widths that size the tab in
        /// ConfigureFirstTabRectangles.
        /// </summary>
        private void DrawFirstTabLikeInactive()
        {
            DrawTabTopLeftSquare(FirstTabArea,
                                 SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare);
            DrawTabTopSizingRow(FirstTabArea,
                                SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare.Width,
                                FirstTabCaptionSize.Width,
                                SimpleNotes.Skin.TabControl.InactiveTabTopSizingRow);
            DrawTabTopRightSquare(FirstTabArea,
                                  SimpleNotes.Skin.TabControl.InactiveTabTopRightSquare);

            DrawTabLeftSizingColumn(FirstTabArea,
                                    SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare.Height,
                                    FirstTabCaptionSize.Height,
                                    SimpleNotes.Skin.TabControl.InactiveTabLeftSizingColumn);
            DrawTabRightSizingColumn(FirstTabArea,
                                     SimpleNotes.Skin.TabControl.InactiveTabTopRightSquare.Height,
                                     FirstTabCaptionSize.Height,
                                     SimpleNotes.Skin.TabControl.InactiveTabRightSizingColumn);

            DrawTabBottomLeftSquare(FirstTabArea,
                                    SimpleNotes.Skin.TabControl.InactiveTabBottomLeftSquare);
            DrawTabBottomSizingRow(FirstTabArea,
                                   SimpleNotes.Skin.TabControl.InactiveTabBottomLeftSquare.Width,
                                   FirstTabCaptionSize.Width,
                                   SimpleNotes.Skin.TabControl.InactiveTabBottomSizingRow);
            DrawTabBottomRightSquare(FirstTabArea,
                                     SimpleNotes.Skin.TabControl.InactiveTabBottomRightSquare);
        }

        /// <summary>
        /// Copies a skin slice 1:1; the destination has the slice's own size, so nothing is scaled.
        /// </summary>
        private void DrawFixedSizeSquare(Rectangle squareRect, Point topLeftPoint)
        {
            var squareArea = new Rectangle(topLeftPoint, squareRect.Size);

            Graphics.DrawImage(SimpleNotes.Skin.TabControl.SkinBitmap, squareArea, squareRect,
                               GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Its lower edge lands on DrawingArea.Bottom minus PanelBottomVerticalOffset, which equals
        /// PanelRectangle.Bottom; with a 150-high area, a bottom offset of 5 and a 4-high corner,
        /// it is drawn at Y 141.
        /// </summary>
        private void DrawPanelBottomLeftSquare()
        {
            var panelBottomLeftSquareLocation =
                new Point(DrawingArea.Location.X, DrawingArea.Bottom);

            panelBottomLeftSquareLocation.Offset(
                SimpleNotes.MainControlSettings.PanelHorizontalOffset,
                -SimpleNotes.Skin.TabControl.PanelBottomLeftSquare.Height -
                SimpleNotes.MainControlSettings.PanelBottomVerticalOffset);

            DrawFixedSizeSquare(SimpleNotes.Skin.TabControl.PanelBottomLeftSquare,
                                panelBottomLeftSquareLocation);
        }

        /// <summary>
        /// Its right edge lands on DrawingArea.Right minus PanelHorizontalOffset, which equals
        /// PanelRectangle.Right; with a 200-wide area, an offset of 5 and a 4-wide corner, its X is
        /// 191.
        /// </summary>
        private void DrawPanelBottomRightSquare()
        {
            var panelBottomRightSquareLocation =
                new Point(DrawingArea.Right, DrawingArea.Bottom);

            panelBottomRightSquareLocation.Offset(
                -SimpleNotes.MainControlSettings.PanelHorizontalOffset -
                SimpleNotes.Skin.TabControl.PanelBottomRightSquare.Width,
                -SimpleNotes.Skin.TabControl.PanelBottomRightSquare.Height -
                SimpleNotes.MainControlSettings.PanelBottomVerticalOffset);

            DrawFixedSizeSquare(SimpleNotes.Skin.TabControl.PanelBottomRightSquare,
                                panelBottomRightSquareLocation);
        }

        /// <summary>
        /// Starts just after the bottom-left corner, with its lower edge at the panel's bottom,
        /// using the row slice's own height.
        /// </summary>
        private void DrawPanelBottomSizingRow()
        {
            var panelBottomSizingRowLocation =
                new Point(DrawingArea.Location.X, DrawingArea.Bottom);

            panelBottomSizingRowLocation.Offset(
                (SimpleNotes.MainControlSettings.PanelHorizontalOffset +
                 SimpleNotes.Skin.TabControl.PanelBottomLeftSquare.Width),
                (-SimpleNotes.Skin.TabControl.PanelBottomSizingRow.Height -
                 SimpleNotes.MainControlSettings.PanelBottomVerticalOffset));

            DrawPanelHorizontalBorderSizingRow(
                SimpleNotes.Skin.TabControl.PanelBottomSizingRow,
                panelBottomSizingRowLocation,
                SimpleNotes.Skin.TabControl.PanelBottomLeftSquare.Width,
                SimpleNotes.Skin.TabControl.PanelBottomRightSquare.Width);
        }

        /// <summary>
        /// Starts directly under the top-left corner at the panel's left edge;
        /// DrawPanelVerticalBorderSizingColumn works out its length from the left corner heights.
        /// </summary>
        private void DrawPanelLeftSizingColumn()
        {
            var leftPanelTopLocation =
                new Point(DrawingArea.Location.X, DrawingArea.Location.Y);
            leftPanelTopLocation.Offset(SimpleNotes.MainControlSettings.PanelHorizontalOffset,
                                        SimpleNotes.MainControlSettings.PanelTopVerticalOffset +
                                        SimpleNotes.Skin.TabControl.PanelTopLeftSquare.Height);

            DrawPanelVerticalBorderSizingColumn(
                SimpleNotes.Skin.TabControl.PanelLeftSizingColumn,
                leftPanelTopLocation,
                SimpleNotes.Skin.TabControl.PanelTopLeftSquare.Height,
                SimpleNotes.Skin.TabControl.PanelBottomLeftSquare.Height);
        }

        /// <summary>
        /// Its X is the panel's right edge minus the top-right corner's width, so the column lines
        /// up under that corner's left edge. It starts below that corner.
        /// </summary>
        private void DrawPanelRightSizingColumn()
        {
            var rightPanelTopLocation =
                new Point(DrawingArea.Right, DrawingArea.Location.Y);

            rightPanelTopLocation.Offset(
                (-SimpleNotes.MainControlSettings.PanelHorizontalOffset -
                 SimpleNotes.Skin.TabControl.PanelTopRightSquare.Width),
                (SimpleNotes.MainControlSettings.PanelTopVerticalOffset +
                 SimpleNotes.Skin.TabControl.PanelTopRightSquare.Height));

            DrawPanelVerticalBorderSizingColumn(
                SimpleNotes.Skin.TabControl.PanelRightSizingColumn,
                rightPanelTopLocation,
                SimpleNotes.Skin.TabControl.PanelTopRightSquare.Height,
                SimpleNotes.Skin.TabControl.PanelBottomRightSquare.Height);
        }

        /// <summary>
        /// Stretches a row slice across the panel width between the two corners. With a 200-wide
        /// area, an offset of 5 and 4-pixel corners, the row is 200 - 10 - 4 - 4 = 182 wide, the
        /// same as the interior fill width when the corners are equal.
        /// </summary>
        private void DrawPanelHorizontalBorderSizingRow(Rectangle sizingRowRect, Point topLeftPoint,
                                                        int leftSkinSquareWidth,
                                                        int rightSkinSquareWidth)
        {
            // The row height is taken from the row slice that is passed in.
            var panelHorizontalBorderSize =
                new Size((DrawingArea.Width - (2*SimpleNotes.MainControlSettings.PanelHorizontalOffset) -
                          leftSkinSquareWidth - rightSkinSquareWidth),
                         sizingRowRect.Height);

            var panelHorizontalBorderRect =
                new Rectangle(
                    topLeftPoint,
                    panelHorizontalBorderSize);

            Graphics.DrawImage(SimpleNotes.Skin.TabControl.SkinBitmap,
                               panelHorizontalBorderRect,
                               sizingRowRect,
                               GraphicsUnit.Pixel);
        }

        /// <summary>
        /// The top-left corner goes at PanelRectangle.Location.
        /// </summary>
        private void DrawPanelTopLeftSquare()
        {
            var panelTopLeftDrawingPoint =
                new Point(DrawingArea.Location.X, DrawingArea.Location.Y);
            panelTopLeftDrawingPoint.Offset(SimpleNotes.MainControlSettings.PanelHorizontalOffset,
                                            SimpleNotes.MainControlSettings.PanelTopVerticalOffset);

            DrawFixedSizeSquare(SimpleNotes.Skin.TabControl.PanelTopLeftSquare,
                                panelTopLeftDrawingPoint);
        }

        /// <summary>
        /// Placed so its right edge matches the panel's right edge, at the panel's top.
        /// </summary>
        private void DrawPanelTopRightSquare()
        {
            var panelTopRightDrawingPoint =
                new Point(DrawingArea.Right, DrawingArea.Location.Y);
            panelTopRightDrawingPoint.Offset(-SimpleNotes.MainControlSettings.PanelHorizontalOffset -
                                             SimpleNotes.Skin.TabControl.PanelTopRightSquare.Width,
                                             SimpleNotes.MainControlSettings.PanelTopVerticalOffset);

            DrawFixedSizeSquare(SimpleNotes.Skin.TabControl.PanelTopRightSquare,
                                panelTopRightDrawingPoint);
        }

        /// <summary>
        /// Starts right after the top-left corner at the panel's top; its length leaves out both
        /// top corners.
        /// </summary>
        private void DrawPanelTopSizingRow()
        {
            var topAreaLocation =
                new Point(DrawingArea.Location.X, DrawingArea.Location.Y);
            topAreaLocation.Offset(
                (SimpleNotes.MainControlSettings.PanelHorizontalOffset +
                 SimpleNotes.Skin.TabControl.PanelTopLeftSquare.Width),
                SimpleNotes.MainControlSettings.PanelTopVerticalOffset);

            DrawPanelHorizontalBorderSizingRow(
                SimpleNotes.Skin.TabControl.PanelTopSizingRow,
                topAreaLocation,
                SimpleNotes.Skin.TabControl.PanelTopLeftSquare.Width,
                SimpleNotes.Skin.TabControl.PanelTopRightSquare.Width);
        }

        /// <summary>
        /// The column length is the DrawingArea height minus both panel offsets and both corner
        /// heights. With 150, 25, 5 and two 4-high corners that gives 112, matching the interior
        /// height of PanelAreaToFill when the corners are equal. Only the height is stretched; the
        /// width stays the slice's own.
        /// </summary>
        private void DrawPanelVerticalBorderSizingColumn(Rectangle sizingColumnRect,
                                                         Point topLeftPoint,
                                                         int topSkinSquareHeight,
                                                         int bottomSkinSquareHeight)
        {
            var panelVerticalBorderSize =
                new Size(sizingColumnRect.Width,
                         (DrawingArea.Height - SimpleNotes.MainControlSettings.PanelTopVerticalOffset -
                          SimpleNotes.MainControlSettings.PanelBottomVerticalOffset - topSkinSquareHeight -
                          bottomSkinSquareHeight));

            var panelVerticalBorderRect =
                new Rectangle(
                    topLeftPoint,
                    panelVerticalBorderSize);

            Graphics.DrawImage(SimpleNotes.Skin.TabControl.SkinBitmap,
                               panelVerticalBorderRect,
                               sizingColumnRect,
                               GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Same as DrawFirstTab but for the second tab: the same three-way choice of skin and the
        /// same caption handling. The second tab has its own active slices but shares the inactive
        /// and highlighted slices with the first.
        /// </summary>
        public void DrawSecondTab(bool highlighted)
        {
            Rectangle secondTabArea;

            if (SecondTabIsActive == false &&
                highlighted == false)
                DrawSecondTabLikeInactive();
            else if (SecondTabIsActive == false &&
                     highlighted)
                DrawSecondTabLikeHighlightedInactive();
            else
                DrawSecondTabLikeActive();

            if (SecondTabIsActive)
            {
                // Fill covers the caption height plus the addition, inside the second-tab active
                // top-left corner.
                FillTabCaptionAreaWithBackgroundColor(SecondTabArea,
                                                      SimpleNotes.Skin.TabControl.SecondActiveTabTopLeftSquare.Size,
                                                      new Size(
                                                          SecondTabCaptionSize.Width,
                                                          SecondTabCaptionSize.Height +
                                                          SimpleNotes.MainControlSettings.ActiveTabAdditionHeight),
                                                      ActiveTabBackgroundBrush);

                // The addition is taken off again so the caption centers at inactive height.
                secondTabArea = new Rectangle(SecondTabArea.X,
                                              SecondTabArea.Y,
                                              SecondTabArea.Width,
                                              (SecondTabArea.Height -
                                               SimpleNotes.MainControlSettings.ActiveTabAdditionHeight));

                DrawTabCaption(SimpleNotes.MainControlSettings.SecondTabCaption,
                               secondTabArea,
                               SecondTabCaptionSize,
                               SimpleNotes.Skin.TabControl.SecondActiveTabTopLeftSquare.Width,
                               ActiveTabCaptionBrush, null);
            }
            else
            {
                // Placed by the inactive top-left corner size in both inactive states.
                FillTabCaptionAreaWithBackgroundColor(SecondTabArea,
                                                      SimpleNotes.Skin.TabControl.
                                                          InactiveTabTopLeftSquare.Size,
                                                      SecondTabCaptionSize,
                                                      InactiveTabBrush);

                DrawTabCaption(SimpleNotes.MainControlSettings.SecondTabCaption,
                               SecondTabArea,
                               SecondTabCaptionSize,
                               SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare.Width,
                               InactiveTabCaptionBrush,
                               InactiveTabCaptionShadowBrush);
            }
        }

        /// <summary>
        /// Second-tab active slices; the side columns again include ActiveTabAdditionHeight.
        /// </summary>
        private void DrawSecondTabLikeActive()
        {
            DrawTabTopLeftSquare(SecondTabArea,
                                 SimpleNotes.Skin.TabControl.SecondActiveTabTopLeftSquare);

            DrawTabTopSizingRow(SecondTabArea,
                                SimpleNotes.Skin.TabControl.SecondActiveTabTopLeftSquare.Width,
                                SecondTabCaptionSize.Width,
                                SimpleNotes.Skin.TabControl.SecondActiveTabTopSizingRow);

            DrawTabTopRightSquare(SecondTabArea,
                                  SimpleNotes.Skin.TabControl.SecondActiveTabTopRightSquare);

            DrawTabLeftSizingColumn(SecondTabArea,
                                    SimpleNotes.Skin.TabControl.SecondActiveTabTopLeftSquare.
                                        Height,
                                    (SecondTabCaptionSize.Height +
                                     SimpleNotes.MainControlSettings.ActiveTabAdditionHeight),
                                    SimpleNotes.Skin.TabControl.SecondActiveTabLeftSizingColumn);

            DrawTabRightSizingColumn(SecondTabArea,
                                     SimpleNotes.Skin.TabControl.SecondActiveTabTopRightSquare.
                                         Height,
                                     (SecondTabCaptionSize.Height +
                                      SimpleNotes.MainControlSettings.ActiveTabAdditionHeight),
                                     SimpleNotes.Skin.TabControl.SecondActiveTabRightSizingColumn);

            DrawTabBottomLeftSquare(SecondTabArea,
                                    SimpleNotes.Skin.TabControl.SecondActiveTabBottomLeftSquare);

            DrawTabBottomSizingRow(SecondTabArea,
                                   SimpleNotes.Skin.TabControl.SecondActiveTabBottomLeftSquare.
                                       Width,
                                   SecondTabCaptionSize.Width,
                                   SimpleNotes.Skin.TabControl.SecondActiveTabBottomSizingRow);

            DrawTabBottomRightSquare(SecondTabArea,
                                     SimpleNotes.Skin.TabControl.SecondActiveTabBottomRightSquare);
        }

        /// <summary>
        /// Same highlighted slices as the first tab, placed by SecondTabArea.
        /// </summary>
        private void DrawSecondTabLikeHighlightedInactive()
        {
            DrawTabTopLeftSquare(SecondTabArea,
                                 SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopLeftSquare);
            DrawTabTopSizingRow(SecondTabArea,
                                SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopLeftSquare.
                                    Width,
                                SecondTabCaptionSize.Width,
                                SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopSizingRow);
            DrawTabTopRightSquare(SecondTabArea,
                                  SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopRightSquare);

            DrawTabLeftSizingColumn(SecondTabArea,
                                    SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopLeftSquare
                                        .Height,
                                    SecondTabCaptionSize.Height,
                                    SimpleNotes.Skin.TabControl.
                                        HighlightedInactiveTabLeftSizingColumn);
            DrawTabRightSizingColumn(SecondTabArea,
                                     SimpleNotes.Skin.TabControl.HighlightedInactiveTabTopRightSquare
                                         .Height,
                                     SecondTabCaptionSize.Height,
                                     SimpleNotes.Skin.TabControl.
                                         HighlightedInactiveTabRightSizingColumn);

            DrawTabBottomLeftSquare(SecondTabArea,
                                    SimpleNotes.Skin.TabControl.HighlightedInactiveTabBottomLeftSquare);
            DrawTabBottomSizingRow(SecondTabArea,
                                   SimpleNotes.Skin.TabControl.HighlightedInactiveTabBottomLeftSquare.
                                       Width,
                                   SecondTabCaptionSize.Width,
                                   SimpleNotes.Skin.TabControl.HighlightedInactiveTabBottomSizingRow);
            DrawTabBottomRightSquare(SecondTabArea,
                                     SimpleNotes.Skin.TabControl.
                                         HighlightedInactiveTabBottomRightSquare);
        }

        /// <summary>
        /// Plain inactive border for the second tab.
        /// </summary>
        private void DrawSecondTabLikeInactive()
        {
            DrawTabTopLeftSquare(SecondTabArea,
                                 SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare);
            DrawTabTopSizingRow(SecondTabArea,
                                SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare.Width,
                                SecondTabCaptionSize.Width,
                                SimpleNotes.Skin.TabControl.InactiveTabTopSizingRow);
            DrawTabTopRightSquare(SecondTabArea,
                                  SimpleNotes.Skin.TabControl.InactiveTabTopRightSquare);

            DrawTabLeftSizingColumn(SecondTabArea,
                                    SimpleNotes.Skin.TabControl.InactiveTabTopLeftSquare.Height,
                                    SecondTabCaptionSize.Height,
                                    SimpleNotes.Skin.TabControl.InactiveTabLeftSizingColumn);
            DrawTabRightSizingColumn(SecondTabArea,
                                     SimpleNotes.Skin.TabControl.InactiveTabTopRightSquare.Height,
                                     SecondTabCaptionSize.Height,
                                     SimpleNotes.Skin.TabControl.InactiveTabRightSizingColumn);

            DrawTabBottomLeftSquare(SecondTabArea,
                                    SimpleNotes.Skin.TabControl.InactiveTabBottomLeftSquare);
            DrawTabBottomSizingRow(SecondTabArea,
                                   SimpleNotes.Skin.TabControl.InactiveTabBottomLeftSquare.Width,
                                   SecondTabCaptionSize.Width,
                                   SimpleNotes.Skin.TabControl.InactiveTabBottomSizingRow);
            DrawTabBottomRightSquare(SecondTabArea,
                                     SimpleNotes.Skin.TabControl.InactiveTabBottomRightSquare);
        }

        /// <summary>
        /// The lower-left corner sits flush with the tab's left and bottom edges.
        /// </summary>
        private void DrawTabBottomLeftSquare(Rectangle tabArea, Rectangle squareRect)
        {
            var tabLocation = new Point(tabArea.Location.X,
                                        tabArea.Bottom - squareRect.Height);

            DrawFixedSizeSquare(squareRect, tabLocation);
        }

        /// <summary>
        /// The lower-right corner sits flush with the tab's right and bottom edges.
        /// </summary>
        private void DrawTabBottomRightSquare(Rectangle tabArea, Rectangle squareRect)
        {
            var tabLocation = new Point(tabArea.Right - squareRect.Width,
                                        tabArea.Bottom - squareRect.Height);

            DrawFixedSizeSquare(squareRect, tabLocation);
        }

        /// <summary>
        /// The bottom row starts after the bottom-left corner and is the caption width long. It
        /// closes the gap to the bottom-right corner only when the bottom corner widths add up to
        /// the inactive top corner widths that sized the tab.
        /// </summary>
        private void DrawTabBottomSizingRow(Rectangle tabArea, int bottomLeftSquareWidth,
                                            int tabCaptionWidth, Rectangle squareRect)
        {
            var tabLocation = new Point(tabArea.Location.X + bottomLeftSquareWidth,
                                        tabArea.Bottom - squareRect.Height);

            DrawTabHorizontalBorderSizingRow(squareRect, tabLocation, tabCaptionWidth);
        }

        /// <summary>
        /// Centers the caption on a point 5 pixels right of the tab's horizontal middle and half
        /// the vertical offset above its vertical middle, using integer division throughout.
        /// Example: tab (5, 10, 77, 20), caption 69x14 and offset 3 give x = 5 + 38 + 5 = 48 and y
        /// = 10 + 10 - 1 = 19, so the text is drawn at (14, 12).
        /// </summary>
        private void DrawTabCaption(string caption,
                                    Rectangle tabArea, Size tabCaptionSize, int leftBorderWidth,
                                    Brush captionBrush, Brush captionShadowBrush)
        {
            var x = tabArea.Location.X +
                    tabArea.Width/2 + 5;

            var y = tabArea.Location.Y +
                    tabArea.Height/2 - SimpleNotes.MainControlSettings.VerticalOffsetBetweenTabCaptionAndTabBorder/2;

            var drawingPoint = new PointF(
                (x - tabCaptionSize.Width/2),
                (y - tabCaptionSize.Height/2));

            // A null shadow brush skips the shadow. Otherwise the shadow is drawn first and one
            // pixel higher, so the main text covers all of it except its top edge.
            if (captionShadowBrush != null)
            {
                var shadowPoint =
                    new PointF(drawingPoint.X,
                               drawingPoint.Y - 1);

                Graphics.DrawString(caption,
                                    SimpleNotes.MainControlSettings.TabCaptionFont,
                                    captionShadowBrush,
                                    shadowPoint);
            }

            Graphics.DrawString(caption,
                                SimpleNotes.MainControlSettings.TabCaptionFont,
                                captionBrush,
                                drawingPoint);
        }

        /// <summary>
        /// Stretches a border row slice to the caption width at the slice's own height.
        /// </summary>
        private void DrawTabHorizontalBorderSizingRow(Rectangle sizingRowRect, Point topLeftPoint,
                                                      int tabCaptionWidth)
        {
            var tabHorizontalBorderSize =
                new Size(tabCaptionWidth,
                         sizingRowRect.Height);

            var tabHorizontalBorderRect =
                new Rectangle(topLeftPoint,
                              tabHorizontalBorderSize);

            Graphics.DrawImage(SimpleNotes.Skin.TabControl.SkinBitmap,
                               tabHorizontalBorderRect,
                               sizingRowRect,
                               GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Starts below the top-left corner and runs for the given length, which callers pass as
        /// the caption height, plus the addition for an active tab. Rectangle.Location returns a
        /// copy, so Offset changes only the local Point and not tabArea.
        /// </summary>
        private void DrawTabLeftSizingColumn(Rectangle tabArea, int topLeftSquareHeight,
                                             int tabCaptionHeight, Rectangle squareRect)
        {
            var tabLocation = tabArea.Location;
            tabLocation.Offset(0, topLeftSquareHeight);

            DrawTabVerticalBorderSizingColumn(squareRect,
                                              tabLocation,
                                              tabCaptionHeight);
        }

        /// <summary>
        /// Offset left by the column slice's own width so the column hugs the tab's right edge, and
        /// down by the top-right corner's height.
        /// </summary>
        private void DrawTabRightSizingColumn(Rectangle tabArea, int topRightSquareHeight,
                                              int tabCaptionHeight, Rectangle squareRect)
        {
            var tabLocation = new Point(tabArea.Right,
                                        tabArea.Location.Y);
            tabLocation.Offset(-squareRect.Width,
                               topRightSquareHeight);

            DrawTabVerticalBorderSizingColumn(squareRect,
                                              tabLocation,
                                              tabCaptionHeight);
        }

        /// <summary>
        /// The top-left corner goes at the tab's origin.
        /// </summary>
        private void DrawTabTopLeftSquare(Rectangle tabArea, Rectangle squareRect)
        {
            DrawFixedSizeSquare(squareRect,
                                new Point(tabArea.Location.X,
                                          tabArea.Location.Y));
        }

        /// <summary>
        /// Placed at X = tabArea.Right minus the slice width, so its right edge matches the tab's.
        /// </summary>
        private void DrawTabTopRightSquare(Rectangle tabArea, Rectangle squareRect)
        {
            var tabLocation = new Point(tabArea.Right,
                                        tabArea.Location.Y);

            tabLocation.Offset(-squareRect.Width, 0);

            DrawFixedSizeSquare(squareRect, tabLocation);
        }

        /// <summary>
        /// Starts after the top-left corner. The tab width was built as inactive corner + caption +
        /// inactive corner, so a caption-wide row ends where the top-right corner begins when the
        /// state's corner widths match the inactive ones.
        /// </summary>
        private void DrawTabTopSizingRow(Rectangle tabArea, int topLeftSquareWidth,
                                         int tabCaptionWidth, Rectangle squareRect)
        {
            var tabLocation = tabArea.Location;

            tabLocation.Offset(topLeftSquareWidth, 0);
            
            DrawTabHorizontalBorderSizingRow(squareRect,
                                             tabLocation,
                                             tabCaptionWidth);
        }

        /// <summary>
        /// Stretches a column slice to the given length at the slice's own width.
        /// </summary>
        private void DrawTabVerticalBorderSizingColumn(Rectangle sizingColumnRect, Point topLeftPoint,
                                                       int tabCaptionHeight)
        {
            var tabVerticalBorderSize = new Size(sizingColumnRect.Width,
                                                 tabCaptionHeight);

            var tabVerticalBorderRect = new Rectangle(topLeftPoint,
                                                      tabVerticalBorderSize);

            Graphics.DrawImage(SimpleNotes.Skin.TabControl.SkinBitmap,
                               tabVerticalBorderRect,
                               sizingColumnRect,
                               GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Fills the area inside the tab borders, offset from the tab's top-left by the left
        /// corner's width and height and sized to the given caption size. For an active tab at (5,
        /// 10) with a 4x4 corner, a 69x14 caption and an addition of 2, the fill is (9, 14, 69,
        /// 16).
        /// </summary>
        private void FillTabCaptionAreaWithBackgroundColor(Rectangle tabArea, Size leftSquareSize,
                                                           Size captionSize, Brush brush)
        {
            var tabCaptionBackgroundDrawingPoint = tabArea.Location;
            tabCaptionBackgroundDrawingPoint.Offset(leftSquareSize.Width,
                                                    leftSquareSize.Height);

            var tabCaptionArea = new Rectangle(tabCaptionBackgroundDrawingPoint,
                                               captionSize);

            Graphics.FillRectangle(brush, tabCaptionArea);
        }

        #endregion
    }
}
