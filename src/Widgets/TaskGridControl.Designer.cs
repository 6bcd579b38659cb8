namespace ObroVik.AddIns.ofSimpleNotes.Widgets {
    partial class TaskGridControl {
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraGrid.GridControl _gCtrl;
        private DevExpress.XtraBars.PopupMenu _popupMenu;
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem _barBtnCreate;
        private DevExpress.XtraBars.BarButtonItem _barBtnComplete;
        private DevExpress.XtraBars.BarButtonItem _barBtnEditFocusedTask;
        private DevExpress.XtraBars.BarButtonItem _barBtnDelete;
        private DevExpress.XtraBars.BarSubItem _barSubMenuStyle;
        private DevExpress.XtraBars.BarButtonItem _barBtnDefaultStyle;
        private DevExpress.XtraBars.BarButtonItem _barBtnYellow;
        private DevExpress.XtraBars.BarCheckItem _barCheckBtnBoldText;
        private DevExpress.XtraBars.BarButtonItem _barBtnNew;
        private DevExpress.XtraBars.BarButtonItem _barBtnBlueStyle;
        private DevExpress.XtraBars.BarButtonItem _barBtnGreenStyle;
        private DevExpress.XtraBars.BarButtonItem _barBtnMagenta;
        private DevExpress.XtraGrid.Columns.GridColumn _colComplete;
        private DevExpress.XtraGrid.Columns.GridColumn _colCheckBoxTextSeparator;
        private DevExpress.XtraGrid.Columns.GridColumn _colText;
        private DevExpress.XtraGrid.Columns.GridColumn _colStyle;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit _pictureEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit _memoEdit;
        private System.Windows.Forms.BindingSource _bindingSource;
        private DevExpress.XtraGrid.Views.Grid.GridView _gView;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this._gCtrl = new DevExpress.XtraGrid.GridControl();
            this._bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._gView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._colComplete = new DevExpress.XtraGrid.Columns.GridColumn();
            this._pictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this._colCheckBoxTextSeparator = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colText = new DevExpress.XtraGrid.Columns.GridColumn();
            this._memoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this._colStyle = new DevExpress.XtraGrid.Columns.GridColumn();
            this._popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this._barBtnCreate = new DevExpress.XtraBars.BarButtonItem();
            this._barBtnEditFocusedTask = new DevExpress.XtraBars.BarButtonItem();
            this._barBtnDelete = new DevExpress.XtraBars.BarButtonItem();
            this._barSubMenuStyle = new DevExpress.XtraBars.BarSubItem();
            this._barBtnDefaultStyle = new DevExpress.XtraBars.BarButtonItem();
            this._barBtnMagenta = new DevExpress.XtraBars.BarButtonItem();
            this._barBtnYellow = new DevExpress.XtraBars.BarButtonItem();
            this._barBtnGreenStyle = new DevExpress.XtraBars.BarButtonItem();
            this._barBtnBlueStyle = new DevExpress.XtraBars.BarButtonItem();
            this._barCheckBtnBoldText = new DevExpress.XtraBars.BarCheckItem();
            this._barBtnComplete = new DevExpress.XtraBars.BarButtonItem();
            this._barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._barBtnNew = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this._gCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._memoEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // _gCtrl
            // 
            this._gCtrl.AllowDrop = true;
            this._gCtrl.AllowRestoreSelectionAndFocusedRow = DevExpress.Utils.DefaultBoolean.False;
            this._gCtrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._gCtrl.DataSource = this._bindingSource;
            this._gCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gCtrl.Location = new System.Drawing.Point(0, 0);
            this._gCtrl.MainView = this._gView;
            this._gCtrl.Name = "_gCtrl";
            this._gCtrl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._pictureEdit,
            this._memoEdit});
            this._gCtrl.Size = new System.Drawing.Size(281, 318);
            this._gCtrl.TabIndex = 0;
            this._gCtrl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gView});
            this._gCtrl.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.GridControlProcessGridKeyEventHandler);
            this._gCtrl.DragDrop += new System.Windows.Forms.DragEventHandler(this.GirdControlDragDropEventHandler);
            this._gCtrl.DragEnter += new System.Windows.Forms.DragEventHandler(this.GridControlDragEnterEventHandler);
            this._gCtrl.DragOver += new System.Windows.Forms.DragEventHandler(this.GridControlDragOverEventHandler);
            this._gCtrl.DragLeave += new System.EventHandler(this.GridControlDragLeaveEventHandler);
            this._gCtrl.Paint += new System.Windows.Forms.PaintEventHandler(this.GridControlPaintEventHandler);
            this._gCtrl.DoubleClick += new System.EventHandler(this.GridControlDoubleClickEventHandler);
            this._gCtrl.MouseEnter += new System.EventHandler(this.GridControlMouseEnterEventHandler);
            // 
            // _gView
            // 
            this._gView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._colComplete,
            this._colCheckBoxTextSeparator,
            this._colText,
            this._colStyle});
            this._gView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this._gView.GridControl = this._gCtrl;
            this._gView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this._gView.Name = "_gView";
            this._gView.OptionsBehavior.AutoPopulateColumns = false;
            this._gView.OptionsBehavior.AutoSelectAllInEditor = false;
            this._gView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this._gView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Click;
            this._gView.OptionsBehavior.FocusLeaveOnTab = true;
            this._gView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this._gView.OptionsCustomization.AllowColumnMoving = false;
            this._gView.OptionsCustomization.AllowColumnResizing = false;
            this._gView.OptionsCustomization.AllowFilter = false;
            this._gView.OptionsCustomization.AllowGroup = false;
            this._gView.OptionsCustomization.AllowQuickHideColumns = false;
            this._gView.OptionsCustomization.AllowSort = false;
            this._gView.OptionsDetail.AllowZoomDetail = false;
            this._gView.OptionsDetail.EnableMasterViewMode = false;
            this._gView.OptionsDetail.ShowDetailTabs = false;
            this._gView.OptionsDetail.SmartDetailExpand = false;
            this._gView.OptionsFilter.AllowColumnMRUFilterList = false;
            this._gView.OptionsFilter.AllowFilterEditor = false;
            this._gView.OptionsFilter.AllowMRUFilterList = false;
            this._gView.OptionsHint.ShowColumnHeaderHints = false;
            this._gView.OptionsHint.ShowFooterHints = false;
            this._gView.OptionsMenu.EnableColumnMenu = false;
            this._gView.OptionsMenu.EnableFooterMenu = false;
            this._gView.OptionsMenu.EnableGroupPanelMenu = false;
            this._gView.OptionsMenu.ShowGroupSortSummaryItems = false;
            this._gView.OptionsNavigation.AutoFocusNewRow = true;
            this._gView.OptionsNavigation.UseTabKey = false;
            this._gView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._gView.OptionsSelection.EnableAppearanceHideSelection = false;
            this._gView.OptionsSelection.MultiSelect = true;
            this._gView.OptionsView.RowAutoHeight = true;
            this._gView.OptionsView.ShowColumnHeaders = false;
            this._gView.OptionsView.ShowDetailButtons = false;
            this._gView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this._gView.OptionsView.ShowGroupExpandCollapseButtons = false;
            this._gView.OptionsView.ShowGroupPanel = false;
            this._gView.OptionsView.ShowHorzLines = false;
            this._gView.OptionsView.ShowIndicator = false;
            this._gView.OptionsView.ShowPreview = true;
            this._gView.OptionsView.ShowPreviewLines = false;
            this._gView.OptionsView.ShowVertLines = false;
            this._gView.RowHeight = 32;
            this._gView.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            this._gView.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.RowCellClickEventHandler);
            this._gView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.CustomDrawCellEventHandler);
            this._gView.CustomDrawRowPreview += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.CustomDrawRowPreviewEventHandler);
            this._gView.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(this.ShowGridMenuEventHandler);
            this._gView.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.CalcRowHeightEventHandler);
            this._gView.MeasurePreviewHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.MeasurePreviewHeightEventHandler);
            this._gView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.SelectionChangedEventHandler);
            this._gView.CustomDrawEmptyForeground += new DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler(this.CustomDrawEmptyForegroundEventHandler);
            this._gView.HiddenEditor += new System.EventHandler(this.HiddenEditorEventHandler);
            this._gView.ShownEditor += new System.EventHandler(this.ShownEditorEventHandler);
            this._gView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.CustomUnboundColumnDataEventHandler);
            this._gView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.CustomRowFilterEventHandler);
            this._gView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressEventHandler);
            this._gView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDownEventHandler);
            this._gView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MouseMoveEventHandler);
            this._gView.RowCountChanged += new System.EventHandler(this.RowCountChangedEventHandler);
            // 
            // _colComplete
            // 
            this._colComplete.ColumnEdit = this._pictureEdit;
            this._colComplete.FieldName = "_colComplete";
            this._colComplete.MinWidth = 10;
            this._colComplete.Name = "_colComplete";
            this._colComplete.OptionsColumn.AllowEdit = false;
            this._colComplete.OptionsColumn.AllowFocus = false;
            this._colComplete.OptionsColumn.AllowIncrementalSearch = false;
            this._colComplete.OptionsColumn.AllowMove = false;
            this._colComplete.OptionsColumn.AllowShowHide = false;
            this._colComplete.OptionsColumn.AllowSize = false;
            this._colComplete.OptionsColumn.FixedWidth = true;
            this._colComplete.OptionsColumn.ReadOnly = true;
            this._colComplete.OptionsColumn.ShowCaption = false;
            this._colComplete.OptionsColumn.ShowInCustomizationForm = false;
            this._colComplete.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            this._colComplete.Visible = true;
            this._colComplete.VisibleIndex = 0;
            // 
            // _pictureEdit
            // 
            this._pictureEdit.AllowFocused = false;
            this._pictureEdit.Name = "_pictureEdit";
            this._pictureEdit.NullText = " ";
            this._pictureEdit.ShowMenu = false;
            this._pictureEdit.UseParentBackground = true;
            // 
            // _colCheckBoxTextSeparator
            // 
            this._colCheckBoxTextSeparator.MinWidth = 10;
            this._colCheckBoxTextSeparator.Name = "_colCheckBoxTextSeparator";
            this._colCheckBoxTextSeparator.OptionsColumn.AllowEdit = false;
            this._colCheckBoxTextSeparator.OptionsColumn.AllowFocus = false;
            this._colCheckBoxTextSeparator.OptionsColumn.AllowIncrementalSearch = false;
            this._colCheckBoxTextSeparator.OptionsColumn.AllowMove = false;
            this._colCheckBoxTextSeparator.OptionsColumn.AllowShowHide = false;
            this._colCheckBoxTextSeparator.OptionsColumn.AllowSize = false;
            this._colCheckBoxTextSeparator.OptionsColumn.FixedWidth = true;
            this._colCheckBoxTextSeparator.OptionsColumn.ReadOnly = true;
            this._colCheckBoxTextSeparator.Visible = true;
            this._colCheckBoxTextSeparator.VisibleIndex = 1;
            // 
            // _colText
            // 
            this._colText.ColumnEdit = this._memoEdit;
            this._colText.FieldName = "Text";
            this._colText.Name = "_colText";
            this._colText.Visible = true;
            this._colText.VisibleIndex = 2;
            // 
            // _memoEdit
            // 
            this._memoEdit.AcceptsReturn = false;
            this._memoEdit.Name = "_memoEdit";
            this._memoEdit.ScrollBars = System.Windows.Forms.ScrollBars.None;
            // 
            // _colStyle
            // 
            this._colStyle.ColumnEdit = this._pictureEdit;
            this._colStyle.FieldName = "_colStyle";
            this._colStyle.MinWidth = 10;
            this._colStyle.Name = "_colStyle";
            this._colStyle.OptionsColumn.AllowEdit = false;
            this._colStyle.OptionsColumn.AllowFocus = false;
            this._colStyle.OptionsColumn.AllowIncrementalSearch = false;
            this._colStyle.OptionsColumn.AllowMove = false;
            this._colStyle.OptionsColumn.AllowShowHide = false;
            this._colStyle.OptionsColumn.AllowSize = false;
            this._colStyle.OptionsColumn.FixedWidth = true;
            this._colStyle.OptionsColumn.ReadOnly = true;
            this._colStyle.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            this._colStyle.Visible = true;
            this._colStyle.VisibleIndex = 3;
            // 
            // _popupMenu
            // 
            this._popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._barBtnCreate),
            new DevExpress.XtraBars.LinkPersistInfo(this._barBtnEditFocusedTask, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._barBtnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this._barSubMenuStyle, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._barCheckBtnBoldText),
            new DevExpress.XtraBars.LinkPersistInfo(this._barBtnComplete, true)});
            this._popupMenu.Manager = this._barManager;
            this._popupMenu.Name = "_popupMenu";
            this._popupMenu.CloseUp += new System.EventHandler(this.PopupMenuCloseUpEventHandler);
            // 
            // _barBtnCreate
            // 
            this._barBtnCreate.Caption = "Add a new task";
            this._barBtnCreate.Glyph = global::ObroVik.AddIns.ofSimpleNotes.Properties.Resources.AddTask;
            this._barBtnCreate.Id = 1;
            this._barBtnCreate.Name = "_barBtnCreate";
            this._barBtnCreate.ShortcutKeyDisplayString = "Ctrl+Insert";
            this._barBtnCreate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonCreateClickEventHandler);
            // 
            // _barBtnEditFocusedTask
            // 
            this._barBtnEditFocusedTask.Caption = "Edit";
            this._barBtnEditFocusedTask.Glyph = global::ObroVik.AddIns.ofSimpleNotes.Properties.Resources.Edit;
            this._barBtnEditFocusedTask.Id = 3;
            this._barBtnEditFocusedTask.Name = "_barBtnEditFocusedTask";
            this._barBtnEditFocusedTask.ShortcutKeyDisplayString = "Enter";
            this._barBtnEditFocusedTask.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonEditFocusedTaskClickEventHandler);
            // 
            // _barBtnDelete
            // 
            this._barBtnDelete.Caption = "Delete";
            this._barBtnDelete.Glyph = global::ObroVik.AddIns.ofSimpleNotes.Properties.Resources.Delete;
            this._barBtnDelete.Id = 4;
            this._barBtnDelete.Name = "_barBtnDelete";
            this._barBtnDelete.ShortcutKeyDisplayString = "Delete";
            this._barBtnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonDeleteClickEventHandler);
            // 
            // _barSubMenuStyle
            // 
            this._barSubMenuStyle.Caption = "Category";
            this._barSubMenuStyle.Id = 5;
            this._barSubMenuStyle.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._barBtnDefaultStyle),
            new DevExpress.XtraBars.LinkPersistInfo(this._barBtnMagenta, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._barBtnYellow),
            new DevExpress.XtraBars.LinkPersistInfo(this._barBtnGreenStyle),
            new DevExpress.XtraBars.LinkPersistInfo(this._barBtnBlueStyle)});
            this._barSubMenuStyle.Name = "_barSubMenuStyle";
            // 
            // _barBtnDefaultStyle
            // 
            this._barBtnDefaultStyle.Caption = "Default";
            this._barBtnDefaultStyle.Id = 9;
            this._barBtnDefaultStyle.Name = "_barBtnDefaultStyle";
            this._barBtnDefaultStyle.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonDefaultStyleClickEventHandler);
            // 
            // _barBtnMagenta
            // 
            this._barBtnMagenta.Caption = "Magenta";
            this._barBtnMagenta.Glyph = global::ObroVik.AddIns.ofSimpleNotes.Properties.Resources.MagentaStyle;
            this._barBtnMagenta.Id = 13;
            this._barBtnMagenta.Name = "_barBtnMagenta";
            this._barBtnMagenta.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonMagentaClickEventHandler);
            // 
            // _barBtnYellow
            // 
            this._barBtnYellow.Caption = "Yellow";
            this._barBtnYellow.Glyph = global::ObroVik.AddIns.ofSimpleNotes.Properties.Resources.YellowStyle;
            this._barBtnYellow.Id = 10;
            this._barBtnYellow.Name = "_barBtnYellow";
            this._barBtnYellow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonYellowClickEventHandler);
            // 
            // _barBtnGreenStyle
            // 
            this._barBtnGreenStyle.Caption = "Green";
            this._barBtnGreenStyle.Glyph = global::ObroVik.AddIns.ofSimpleNotes.Properties.Resources.GreenStyle;
            this._barBtnGreenStyle.Id = 12;
            this._barBtnGreenStyle.Name = "_barBtnGreenStyle";
            this._barBtnGreenStyle.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonGreenStyleClickEventHandler);
            // 
            // _barBtnBlueStyle
            // 
            this._barBtnBlueStyle.Caption = "Blue";
            this._barBtnBlueStyle.Glyph = global::ObroVik.AddIns.ofSimpleNotes.Properties.Resources.BlueStyle;
            this._barBtnBlueStyle.Id = 11;
            this._barBtnBlueStyle.Name = "_barBtnBlueStyle";
            this._barBtnBlueStyle.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonBlueStyleClickEventHandler);
            // 
            // _barCheckBtnBoldText
            // 
            this._barCheckBtnBoldText.Caption = "Bold Text";
            this._barCheckBtnBoldText.Id = 7;
            this._barCheckBtnBoldText.Name = "_barCheckBtnBoldText";
            this._barCheckBtnBoldText.ShortcutKeyDisplayString = "Ctrl+B";
            this._barCheckBtnBoldText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarCheckButtonBoldTextClickEventHandler);
            // 
            // _barBtnComplete
            // 
            this._barBtnComplete.Caption = "Mark as Complete";
            this._barBtnComplete.Id = 2;
            this._barBtnComplete.Name = "_barBtnComplete";
            this._barBtnComplete.ShortcutKeyDisplayString = "Space";
            this._barBtnComplete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonCompleteClickEventHandler);
            // 
            // _barManager
            // 
            this._barManager.DockControls.Add(this.barDockControlTop);
            this._barManager.DockControls.Add(this.barDockControlBottom);
            this._barManager.DockControls.Add(this.barDockControlLeft);
            this._barManager.DockControls.Add(this.barDockControlRight);
            this._barManager.Form = this;
            this._barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._barBtnNew,
            this._barBtnCreate,
            this._barBtnComplete,
            this._barBtnEditFocusedTask,
            this._barBtnDelete,
            this._barSubMenuStyle,
            this._barCheckBtnBoldText,
            this._barBtnDefaultStyle,
            this._barBtnYellow,
            this._barBtnBlueStyle,
            this._barBtnGreenStyle,
            this._barBtnMagenta});
            this._barManager.MaxItemId = 14;
            // 
            // _barBtnNew
            // 
            this._barBtnNew.Caption = "New";
            this._barBtnNew.Id = 0;
            this._barBtnNew.Name = "_barBtnNew";
            // 
            // TaskGridControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._gCtrl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "TaskGridControl";
            this.Size = new System.Drawing.Size(281, 318);
            ((System.ComponentModel.ISupportInitialize)(this._gCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._memoEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
