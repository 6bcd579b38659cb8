// Stand-in for the DevExpress.XtraGrid view event arguments, enums and view-info types on plain WinForms.
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Auto, Always, Never }
    public enum ShowFilterPanelMode { Default, Never }

    public abstract class BaseView : Component, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class CustomDrawEventArgs : EventArgs
    {
        internal CustomDrawEventArgs(Graphics graphics, Rectangle bounds) { Graphics = graphics; Bounds = bounds; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }
    }

    public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs
    {
        internal RowObjectCustomDrawEventArgs(Graphics graphics, Rectangle bounds) : base(graphics, bounds) { }
    }

    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        internal RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, int rowHandle, GridColumn column, AppearanceObject appearance)
            : base(graphics, bounds) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public class RowFilterEventArgs : EventArgs
    {
        internal RowFilterEventArgs(int listSourceRow, bool visible) { ListSourceRow = listSourceRow; Visible = visible; }
        public int ListSourceRow { get; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }

    public class CustomColumnDataEventArgs : EventArgs
    {
        internal CustomColumnDataEventArgs(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        /// <summary>
        /// Always true, since this stub only raises the event to read values. DevExpress also
        /// raises it with IsSetData when an edited unbound cell is posted.
        /// </summary>
        public bool IsGetData => true;
        public object Value { get; set; }
    }

    public delegate void CustomDrawEventHandler(object sender, CustomDrawEventArgs e);
    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { CellFocus, None }
    public enum GridMenuType { User, Row }

    public class RowHeightEventArgs : EventArgs
    {
        internal RowHeightEventArgs(int rowHandle, int rowHeight) { RowHandle = rowHandle; RowHeight = rowHeight; }
        public int RowHandle { get; }
        public int RowHeight { get; set; }
    }

    public class RowCellClickEventArgs : EventArgs
    {
        /// <summary>
        /// Carries only the column. DevExpress's RowCellClickEventArgs also gives the row handle,
        /// mouse button, click count and location.
        /// </summary>
        internal RowCellClickEventArgs(GridColumn column) { Column = column; }
        public GridColumn Column { get; }
    }

    public class GridMenuEventArgs : EventArgs
    {
        internal GridMenuEventArgs(GridMenuType menuType, GridHitInfo hitInfo, Point point) { MenuType = menuType; HitInfo = hitInfo; Point = point; }
        public GridMenuType MenuType { get; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
    }

    public delegate void RowHeightEventHandler(object sender, RowHeightEventArgs e);
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public class GridViewAppearances
    {
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    }

    public class GridOptionsBehavior
    {
        public bool AutoPopulateColumns = true, AutoSelectAllInEditor = true, AutoUpdateTotalSummary = true, FocusLeaveOnTab, KeepGroupExpandedOnSorting = true;
        public EditorShowMode EditorShowMode;
    }
    public class GridOptionsCustomization { public bool AllowColumnMoving = true, AllowColumnResizing = true, AllowFilter = true, AllowGroup = true, AllowQuickHideColumns = true, AllowSort = true; }
    public class GridOptionsDetail { public bool AllowZoomDetail = true, EnableMasterViewMode = true, ShowDetailTabs = true, SmartDetailExpand = true; }
    public class GridOptionsFilter { public bool AllowColumnMRUFilterList = true, AllowFilterEditor = true, AllowMRUFilterList = true; }
    public class GridOptionsHint { public bool ShowColumnHeaderHints = true, ShowFooterHints = true; }
    public class GridOptionsMenu { public bool EnableColumnMenu = true, EnableFooterMenu = true, EnableGroupPanelMenu = true, ShowGroupSortSummaryItems = true; }
    public class GridOptionsNavigation { public bool AutoFocusNewRow, UseTabKey = true; }
    public class GridOptionsSelection { public bool EnableAppearanceFocusedCell = true, EnableAppearanceHideSelection = true, MultiSelect; }
    public class GridOptionsView
    {
        /// <summary>
        /// Of these, the stub's GridView reads only RowAutoHeight, ShowPreview, ShowHorzLines and
        /// ShowVertLines. ShowColumnHeaders, ShowIndicator, ShowGroupPanel and the rest change
        /// nothing here, unlike in DevExpress.
        /// </summary>
        public bool RowAutoHeight, ShowColumnHeaders = true, ShowDetailButtons = true, ShowGroupExpandCollapseButtons = true, ShowGroupPanel = true,
            ShowHorzLines = true, ShowIndicator = true, ShowPreview, ShowPreviewLines = true, ShowVertLines = true;
        public Base.ShowFilterPanelMode ShowFilterPanelMode;
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, RowCell, RowPreview, EmptyRow }

    public class GridHitInfo
    {
        public GridHitTest HitTest { get; internal set; }
        public int RowHandle { get; internal set; } = GridView.InvalidRowHandle;
        /// <summary>
        /// This is an internal field here, whereas DevExpress exposes Column on GridHitInfo
        /// publicly.
        /// </summary>
        internal GridColumn Column;
        public bool InRow => HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowPreview;
    }

    public class GridRowInfo
    {
        internal GridRowInfo(Rectangle bounds) { Bounds = DataBounds = bounds; }
        public Rectangle Bounds { get; }
        public Rectangle DataBounds { get; }
    }

    public class GridViewInfo
    {
        readonly GridView view;
        internal GridViewInfo(GridView view) { this.view = view; }
        public Rectangle Bounds => view.GridControl?.ClientRectangle ?? Rectangle.Empty;
        public Rectangle ClientBounds => view.ClientBounds;
        public GridRowInfo GetGridRowInfo(int rowHandle) => view.RowInfo(rowHandle);
    }
}

// Only imported by the code, never used: each namespace holds one hidden marker type so that it exists.
namespace DevExpress.XtraGrid.Views.Layout { internal static class LayoutNamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Layout.ViewInfo { internal static class LayoutViewInfoNamespaceMarker { } }
