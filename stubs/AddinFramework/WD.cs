// Stand-in for the add-in framework (ObroVik.WD): the Word task pane manager, its items and the task pane base class.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.MSO;

namespace ObroVik.WD
{
    // Value 0 means "not set"; the designer's name and the host's name of the right side are the same value.
    public enum ADXWordTaskPanePosition { wdTaskPanePositionNone, wdTaskPanePositionLeft, wdTaskPanePositionTop, wdTaskPanePositionRightFull, wdTaskPanePositionBottom, adxwdpRight = wdTaskPanePositionRightFull }
    [Flags] public enum ADXWordAllowedDropPositions { adxwdpPositionTop = 1, adxwdpPositionBottom = 2, adxwdpPositionLeft = 4, adxwdpPositionRight = 8 }
    public enum ADXRegionBorderStyle { adxRegionBorderNone = 1 }

    public class ADXInitializeEventArgs : EventArgs { }
    public class ADXBeforeTaskPaneShowEventArgs : EventArgs { }
    public class ADXAfterTaskPaneShowEventArgs : EventArgs { }
    public class ADXAfterTaskPaneHideEventArgs : EventArgs { }
    public class ADXLeaveEventArgs : EventArgs { }
    public class ADXCloseButtonClickEventArgs : EventArgs { }
    public delegate void ADXInitializeEventHandler(object sender, ADXInitializeEventArgs e);
    public delegate void ADXBeforeTaskPaneShowEventHandler(object sender, ADXBeforeTaskPaneShowEventArgs e);
    public delegate void ADXAfterTaskPaneShowEventHandler(object sender, ADXAfterTaskPaneShowEventArgs e);
    public delegate void ADXAfterTaskPaneHideEventHandler(object sender, ADXAfterTaskPaneHideEventArgs e);
    public delegate void ADXLeaveEventHandler(object sender, ADXLeaveEventArgs e);
    public delegate void ADXCloseButtonClickEventHandler(object sender, ADXCloseButtonClickEventArgs e);

    public class ADXWordTaskPanesManager : ADXPaneManager
    {
        public ADXWordTaskPanesManager(IContainer container) : base(container, ADXOfficeHostApp.ohaWord) { }
        public List<ADXWordTaskPanesCollectionItem> Items { get; } = new List<ADXWordTaskPanesCollectionItem>();
        public event ADXInitializeEventHandler ADXInitialize;
        internal override void RaiseInitialize() { ADXInitialize?.Invoke(this, new ADXInitializeEventArgs()); }
        internal override IEnumerable<ADXPaneItem> PaneItems { get { return Items; } }
    }

    public class ADXWordTaskPanesCollectionItem : ADXPaneItem
    {
        private ADXWordTaskPanePosition position;
        public ADXWordTaskPanesCollectionItem(IContainer container) : base(container) { }
        public ADXWordAllowedDropPositions AllowedDropPositions { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public ADXRegionBorderStyle RegionBorder { get; set; }
        public string TaskPaneClassName { get; set; }
        public ADXWordTaskPanePosition Position { get { return position; } set { position = value; PositionChanged(); } }
        public List<ADXWordTaskPane> TaskPaneInstances { get { return Panes.ConvertAll(p => (ADXWordTaskPane)p); } }
        internal override string ClassName { get { return TaskPaneClassName; } }
        internal override DockStyle Dock { get { return Sides[(int)position]; } set { position = (ADXWordTaskPanePosition)Array.IndexOf(Sides, value); } }
        internal override int DropFlags { get { return (int)AllowedDropPositions; } }
        internal override bool Border { get { return RegionBorder != ADXRegionBorderStyle.adxRegionBorderNone; } }
    }

    public class ADXWordTaskPane : ADXPane
    {
        public class ADXSplitterMoveEventArgs : EventArgs
        {
            internal ADXSplitterMoveEventArgs(Size size) { NewRegionSize = size; }
            public Size NewRegionSize { get; }
            public bool Cancel { get; set; }
        }
        public class ADXDragOverMinimizedEventArgs : EventArgs
        {
            internal ADXDragOverMinimizedEventArgs(IDataObject data) { Data = data; }
            public IDataObject Data { get; }
            public bool Expand { get; set; }
        }
        public delegate void ADXSplitterMoveEventHandler(object sender, ADXSplitterMoveEventArgs e);
        public delegate void DragOverMinimized_EventHandler(object sender, ADXDragOverMinimizedEventArgs e);

        public ADXWordTaskPanesCollectionItem Item { get { return (ADXWordTaskPanesCollectionItem)PaneItem; } }
        public event ADXBeforeTaskPaneShowEventHandler ADXBeforeTaskPaneShow;
        public event ADXAfterTaskPaneShowEventHandler ADXAfterTaskPaneShow;
        public event ADXAfterTaskPaneHideEventHandler ADXAfterTaskPaneHide;
        public event ADXLeaveEventHandler ADXLeave;
        public event ADXCloseButtonClickEventHandler ADXCloseButtonClick;
        public event ADXSplitterMoveEventHandler ADXSplitterMove;
        public event DragOverMinimized_EventHandler ADXDragOverMinimized;

        internal override void RaiseBeforeShow() { ADXBeforeTaskPaneShow?.Invoke(this, new ADXBeforeTaskPaneShowEventArgs()); }
        internal override void RaiseAfterShow() { ADXAfterTaskPaneShow?.Invoke(this, new ADXAfterTaskPaneShowEventArgs()); }
        internal override void RaiseAfterHide() { ADXAfterTaskPaneHide?.Invoke(this, new ADXAfterTaskPaneHideEventArgs()); }
        internal override void RaiseLeave() { ADXLeave?.Invoke(this, new ADXLeaveEventArgs()); }
        internal override void RaiseCloseButtonClick() { ADXCloseButtonClick?.Invoke(this, new ADXCloseButtonClickEventArgs()); }
        internal override bool RaiseSplitterMove(Size size) { ADXSplitterMoveEventArgs e = new ADXSplitterMoveEventArgs(size); ADXSplitterMove?.Invoke(this, e); return e.Cancel; }
        internal override bool RaiseDragOverMinimized(IDataObject data) { ADXDragOverMinimizedEventArgs e = new ADXDragOverMinimizedEventArgs(data); ADXDragOverMinimized?.Invoke(this, e); return e.Expand; }
    }
}
