/*
 * Custom drawing for a task grid: separator lines under rows, dotted filler lines in the empty
 * area below them, two vertical lines beside the checkbox column, a centered hint text for adding
 * a task, a drop-position line and a background image. Every method reads geometry from the grid
 * view's current view info, so it must run after the view has laid out its rows. Pens and brush
 * are static and built once from the shared task grid settings, so all painter instances share
 * them.
 */
using System;
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ObroVik.AddIns.ofSimpleNotes.Skins;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets {
    public sealed class TaskGridControlPainter
    {

        public TaskGridControlPainter(GridControl gridControl, GridView gridView)
        {
            this.GridControl = gridControl;
            this.GridView = gridView;
        }

        /// <summary>
        /// Built when the type is first used, so later changes to the settings' colors are not
        /// picked up.
        /// </summary>
        public static readonly Brush AddNewTaskDrawingBrush = new SolidBrush(SimpleNotes.TaskGridControlSettings.AddNewTaskHintTextColor);

        public static readonly Pen DropPositionDrawingPen = new Pen(SimpleNotes.TaskGridControlSettings.DropPositionColor, 3);

        public static readonly Pen HorizontalLineDrawingPen = new Pen(SimpleNotes.TaskGridControlSettings.HorizontalLineColor)
        {
            DashStyle = System.Drawing.Drawing2D.DashStyle.Dot
        };

        public static readonly Pen VerticalLineDrawingPen = new Pen(SimpleNotes.TaskGridControlSettings.VerticalLineColor);

        public GridControl GridControl { get; private set; }

        public GridView GridView { get; private set; }

        /// <summary>
        /// Horizontal lines start at the border width on the left, and filler lines start at the
        /// border width from the top.
        /// </summary>
        private Point _topLeftPoint = new Point(SimpleNotes.TaskGridControlSettings.BorderWidth, SimpleNotes.TaskGridControlSettings.BorderWidth);

        public void DrawAddNewTaskHintRow(Graphics graphics, Point hintTopLeftPoint)
        {
            GridViewInfo gridViewInfo = this.GetViewInfo();
            SizeF textSize = graphics.MeasureString(SimpleNotes.TaskGridControlSettings.AddNewTaskHintText, SimpleNotes.CommonFont);
            Int32 addNewTaskHintRowWidth = gridViewInfo.Bounds.Width - hintTopLeftPoint.X;
            // The text is centered between the hint's left X and the view's right edge. With a
            // view width of 300 and X of 20, the span is 280 and the center is 160. Text 100 wide
            // then starts at 110.
            float textCenterX = hintTopLeftPoint.X + addNewTaskHintRowWidth / 2;
            float textCenterY = hintTopLeftPoint.Y + SimpleNotes.TaskGridControlSettings.AddNewTaskHintRowHeight / 2;
            PointF textAlignedTopLeftPoint = new PointF(textCenterX - textSize.Width / 2, textCenterY - textSize.Height / 2);
            graphics.DrawString(SimpleNotes.TaskGridControlSettings.AddNewTaskHintText, SimpleNotes.CommonFont, AddNewTaskDrawingBrush, textAlignedTopLeftPoint);
        }

        public void DrawDropPosition(Graphics graphics, DragDropSessionInfo dropInfo)
        {
            graphics.DrawLine(DropPositionDrawingPen, dropInfo.DropDestinationVisualLineStartPoint, dropInfo.DropDestinationVisualLineEndPoint);
        }

        public void DrawFakeRowsInEmptyArea(Graphics graphics)
        {
            GridViewInfo gridViewInfo = this.GetViewInfo();

            Int32 currentVertPosition = _topLeftPoint.Y;

            // With rows present, filler starts one hint row height below the last row, leaving
            // room for the hint. With no rows, it starts at the top border.
            if (GridView.RowCount > 0)
            {
                GridRowInfo lastRowInfo = gridViewInfo.GetGridRowInfo(GridView.RowCount - 1);
                if (null != lastRowInfo)
                {
                    // With the last row ending at 100, a hint height of 24, a row height of 20 and
                    // a view bottom of 190, lines are drawn at 124, 144, 164 and 184.
                    currentVertPosition = lastRowInfo.Bounds.Bottom + SimpleNotes.TaskGridControlSettings.AddNewTaskHintRowHeight;
                    this.DrawHorzLine(graphics, gridViewInfo.Bounds.Width, currentVertPosition);
                    currentVertPosition += SimpleNotes.TaskGridControlSettings.DefaultLowRowHeight;
                }
                else
                {
                    // If the last row has no row info, no filler lines are drawn at all.
                    return;
                }
            }

            // A do-while loop, so at least one line is drawn even when the start is already past
            // the view's bottom.
            do
            {
                this.DrawHorzLine(graphics, gridViewInfo.Bounds.Width, currentVertPosition);
                currentVertPosition += SimpleNotes.TaskGridControlSettings.DefaultLowRowHeight;
            }
            while (currentVertPosition < gridViewInfo.Bounds.Bottom);

        }

        private void DrawHorzLine(Graphics graphics, int horzWidth, int vertPosition)
        {
            Point lineLeftPoint = new Point(_topLeftPoint.X, vertPosition);
            // The line runs the full view width starting from the border offset.
            Point lineRightPoint = new Point(lineLeftPoint.X + horzWidth, vertPosition);
            graphics.DrawLine(HorizontalLineDrawingPen, lineLeftPoint, lineRightPoint);
        }

        public void DrawHorizontalLine(Graphics graphics, Int32 vertPosition)
        {
            GridViewInfo gridViewInfo = this.GetViewInfo();
            this.DrawHorzLine(graphics, gridViewInfo.Bounds.Width, vertPosition);
        }

        public void DrawGridControlBackGround(Graphics graphics)
        {
            GridViewInfo gridViewInfo = this.GetViewInfo();
            Point drawPoint;

            // The image's anchor is 64 percent of the client's right edge, at the client bottom.
            drawPoint = new Point((int)(gridViewInfo.ClientBounds.Right * 0.64f), gridViewInfo.ClientBounds.Bottom);

            // Offsetting by half the width and the full height centers the image on that anchor
            // and sits its bottom on the client bottom. With a right edge of 500 and an image of
            // 100 by 80, the top-left corner is at X 270, 80 above the bottom.
            drawPoint.Offset(-SimpleNotes.Skin.ToDoListBackgroundImage.Size.Width / 2, -SimpleNotes.Skin.ToDoListBackgroundImage.Size.Height);

            graphics.DrawImage(SimpleNotes.Skin.ToDoListBackgroundImage, drawPoint);
        }

        public void DrawVerticalLines(Graphics graphics)
        {
            Int32 offset = 2;
            // Draws two parallel lines, 2 pixels apart, just right of the checkbox area.
            for (Int32 i = 0; i < 2; i++)
            {
                Point topPoint, bottomPoint;
                Int32 offsetTopPosition = SimpleNotes.TaskGridControlSettings.BorderWidth;
                topPoint = new Point(SimpleNotes.TaskGridControlSettings.BorderWidth + SimpleNotes.TaskGridControlSettings.CheckBoxAreaWidth + i * offset, offsetTopPosition);
                // Each line ends twice the border width above the grid control's Bottom.
                bottomPoint = new Point(topPoint.X, GridControl.Bottom - SimpleNotes.TaskGridControlSettings.BorderWidth * 2);
                graphics.DrawLine(VerticalLineDrawingPen, topPoint, bottomPoint);
            }
        }

        public void DrawVisibleTaskHorizontalLines(Graphics graphics)
        {
            if (GridView.RowCount <= 0) return;

            GridViewInfo gridInfo = this.GetViewInfo();

            for (int i = 0; i < GridView.RowCount; i++)
            {
                // Rows without a valid handle or without row info are skipped, so only rows laid
                // out in the view get a line under them.
                if (GridView.IsValidRowHandle(i))
                {
                    GridRowInfo rowInfo = gridInfo.GetGridRowInfo(i);

                    if (null != rowInfo)
                    {
                        this.DrawHorzLine(graphics, gridInfo.Bounds.Width, rowInfo.Bounds.Bottom);
                    }
                }
            }

        }

        private GridViewInfo GetViewInfo()
        {
            // The cast requires the view to produce GridViewInfo, as the grid view does.
            return (GridViewInfo) this.GridView.GetViewInfo();
        }

        public Point LocalPointToScreen(Point point)
        {
            return this.GridControl.PointToScreen(point);
        }


    }

}
