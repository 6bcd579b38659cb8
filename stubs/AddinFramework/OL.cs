// Stand-in for the add-in framework (ObroVik.OL): the Outlook forms manager, its items and the form base class.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.MSO;

namespace ObroVik.OL
{
    // Unknown (0) means "not set"; the designer's names and the host's names of a side are the same value.
    [Flags] public enum ADXOlExplorerLayout { Unknown, adxolelRight = 1, olRight = 1, adxolelLeft = 2, olLeft = 2, adxolelBottom = 4, olBottom = 4, adxolelTop = 8, olTop = 8, olNone = 16 }
    [Flags] public enum ADXOlExplorerAllowedDropRegions { adxoledrTop = 1, adxoledrBottom = 2, adxoledrLeft = 4, adxoledrRight = 8, adxoledrTopSubpane = 16, adxoledrBottomSubpane = 32, adxoledrLeftSubpane = 64, adxoledrRightSubpane = 128 }
    [Flags] public enum ADXOlExplorerItemTypes { adxoletMailItem = 1, adxoletAppointmentItem = 2, adxoletContactItem = 4, adxoletJournalItem = 8, adxoletNoteItem = 16, adxoletPostItem = 32, adxoletTaskItem = 64, adxoletReportItem = 128 }
    public enum ADXOlCachingStrategy { adxolcsCacheNever = 1 }
    public enum ADXRegionBorderStyle { adxRegionBorderNone = 1 }
    public enum ADXOlKeyFilterAction { FilterAndRaiseEvent = 1 }

    public class ADXLeaveEventArgs : EventArgs { }
    public delegate void ADXLeaveEventHandler(object sender, ADXLeaveEventArgs e);
    public class ADXOlKeyFilterEventArgs : EventArgs
    {
        internal ADXOlKeyFilterEventArgs(Keys keyData) { Control = (keyData & Keys.Control) != 0; KeyCode = keyData & Keys.KeyCode; }
        public bool Control { get; }
        public Keys KeyCode { get; }
        public ADXOlKeyFilterAction Action { get; set; }
    }
    public delegate void ADXOlKeyFilterEventHandler(object sender, ADXOlKeyFilterEventArgs e);
    public class ErrorEventArgs : EventArgs
    {
        public Exception Exception { get; internal set; }
        public bool Handled { get; set; }
    }

    public class ADXOlFormsManager : ADXPaneManager
    {
        public delegate void OnComponentInitialize_EventHandler();
        public ADXOlFormsManager(IContainer container) : base(container, ADXOfficeHostApp.ohaOutlook) { }
        public List<ADXOlFormsCollectionItem> Items { get; } = new List<ADXOlFormsCollectionItem>();
        public event OnComponentInitialize_EventHandler OnInitialize;
        internal override void RaiseInitialize() { OnInitialize?.Invoke(); }
        internal override IEnumerable<ADXPaneItem> PaneItems { get { return Items; } }
    }

    public class ADXOlFormsCollectionItem : ADXPaneItem
    {
        private static readonly ADXOlExplorerLayout[] order = { ADXOlExplorerLayout.olRight, ADXOlExplorerLayout.olLeft, ADXOlExplorerLayout.olBottom, ADXOlExplorerLayout.olTop };
        private static readonly DockStyle[] docks = { DockStyle.Right, DockStyle.Left, DockStyle.Bottom, DockStyle.Top };
        private ADXOlExplorerLayout layout;
        public ADXOlFormsCollectionItem(IContainer container) : base(container) { }
        public ADXOlCachingStrategy Cached { get; set; }
        public ADXOlExplorerAllowedDropRegions ExplorerAllowedDropRegions { get; set; }
        public ADXOlExplorerItemTypes ExplorerItemTypes { get; set; }
        public ADXRegionBorderStyle RegionBorder { get; set; }
        public string FormClassName { get; set; }
        public ADXOlExplorerLayout ExplorerLayout { get { return layout; } set { layout = value; PositionChanged(); } }
        public int FormInstanceCount { get { return Panes.Count; } }
        public ADXOlForm FormInstances(int index) { return index < Panes.Count ? (ADXOlForm)Panes[index] : null; }
        internal override string ClassName { get { return FormClassName; } }
        // Several layouts OR'ed together: the form takes the first of right, left, bottom, top.
        internal override DockStyle Dock
        {
            get { int i = Array.FindIndex(order, l => (layout & l) != 0); if (i < 0) return DockStyle.Right; layout = order[i]; return docks[i]; }
            set { layout = order[Array.IndexOf(docks, value)]; }
        }
        internal override int DropFlags { get { return (int)ExplorerAllowedDropRegions; } }
        internal override bool Border { get { return RegionBorder != ADXRegionBorderStyle.adxRegionBorderNone; } }
    }

    public class ADXOlForm : ADXPane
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
        public class ADXCloseButtonClickEventArgs : EventArgs { }
        public class ADXAfterFormHideEventArgs : EventArgs { }
        public delegate void ADXSplitterMoveEventHandler(object sender, ADXSplitterMoveEventArgs e);
        public delegate void DragOverMinimized_EventHandler(object sender, ADXDragOverMinimizedEventArgs e);
        public delegate void ADXCloseButtonClickEventHandler(object sender, ADXCloseButtonClickEventArgs e);
        public delegate void ADXAfterFormHideEventHandler(object sender, ADXAfterFormHideEventArgs e);
        public delegate void BeforeFormShow_EventHandler();
        public delegate void AfterFormShow_EventHandler();

        public ADXOlFormsCollectionItem Item { get { return (ADXOlFormsCollectionItem)PaneItem; } }
        public event ADXSplitterMoveEventHandler ADXSplitterMove;
        public event DragOverMinimized_EventHandler ADXDragOverMinimized;
        public event ADXLeaveEventHandler ADXLeave;
        public event ADXOlKeyFilterEventHandler ADXKeyFilter;
        public event ADXCloseButtonClickEventHandler ADXCloseButtonClick;
        public event BeforeFormShow_EventHandler ADXBeforeFormShow;
        public event AfterFormShow_EventHandler ADXAfterFormShow;
        public event ADXAfterFormHideEventHandler ADXAfterFormHide;

        internal override void RaiseBeforeShow() { ADXBeforeFormShow?.Invoke(); }
        internal override void RaiseAfterShow() { ADXAfterFormShow?.Invoke(); }
        internal override void RaiseAfterHide() { ADXAfterFormHide?.Invoke(this, new ADXAfterFormHideEventArgs()); }
        internal override void RaiseLeave() { ADXLeave?.Invoke(this, new ADXLeaveEventArgs()); }
        internal override void RaiseCloseButtonClick() { ADXCloseButtonClick?.Invoke(this, new ADXCloseButtonClickEventArgs()); }
        internal override bool RaiseSplitterMove(Size size) { ADXSplitterMoveEventArgs e = new ADXSplitterMoveEventArgs(size); ADXSplitterMove?.Invoke(this, e); return e.Cancel; }
        internal override bool RaiseDragOverMinimized(IDataObject data) { ADXDragOverMinimizedEventArgs e = new ADXDragOverMinimizedEventArgs(data); ADXDragOverMinimized?.Invoke(this, e); return e.Expand; }

        // Outlook takes Ctrl shortcuts for itself unless the form filters them: a filtered key stays with the form's control.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData & Keys.Control) != 0 && ADXKeyFilter != null)
            {
                ADXOlKeyFilterEventArgs e = new ADXOlKeyFilterEventArgs(keyData);
                ADXKeyFilter(this, e);
                if (e.Action == ADXOlKeyFilterAction.FilterAndRaiseEvent) return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
