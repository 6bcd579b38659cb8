/*
 * Hosts a pane of sticky-note controls on a DevExpress panel, with one shared hidden editor and
 * two popup menus: mnuPane for empty space and mnuNote for a single note. New notes arrive by
 * double-click, by the Add and Paste menu items, or by drag-and-drop, and all of these go through
 * AddNote, which places the note, brings it to the front and opens the editor. Edits are written
 * to the Notes store through Notes.Save or Notes.Remove, and RefreshAllNotes and RefreshOneNote
 * rebuild controls from that store. LatestMenuShownControl is the state every note-menu handler
 * acts on. ChangeNoteMenuButtonsState syncs the menu items from it, with CheckFromChangeState set
 * so the check-item handlers ignore those changes. Each note has a ShadowControl that is moved
 * through the child order alongside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using PowPoint = Microsoft.Office.Interop.PowerPoint;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.IO;
using ObroVik.MSO;
using ObroVik.WD;
using ObroVik.PP;
using ObroVik.XL;
using ObroVik.OL;
using ObroVik.AddIns.Common.XL;
using ObroVik.AddIns.ofSimpleNotes.Skins;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes
{  
  public class NotesGroupControl
    : DevExpress.XtraEditors.XtraPanel
  {
    /// <summary>
    /// Cleared by OnMouseClick or OnMouseDoubleClick when a click lands while an empty new note is
    /// being edited. OnMouseDoubleClick reads it to skip AddNote and then sets it back to true, so
    /// that one double-click does not add a second note.
    /// </summary>
    private bool DoAdd = true;

    public NotesGroupControl()
      : base()
    {
      this.SuspendLayout();      
      this.DoubleBuffered = true;
      // UserPaint with AllPaintingInWmPaint and double buffering lets OnPaint draw the skin image
      // and the empty-pane hint without flicker.
      this.SetStyle(ControlStyles.UserPaint | 
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.DoubleBuffer | 
        ControlStyles.OptimizedDoubleBuffer, true);
      // With Selectable off, the pane itself cannot take focus.
      this.SetStyle(ControlStyles.Selectable, false);
      this.UpdateStyles();
      
      // Runs before the settings below, so those override the designer values; for example, the
      // designer Size of 245x237 is replaced.
      this.InitializeComponent();
      this.BackColor = Consts.PaneBackgroundColor;
      this.AutoScroll = true;
      this.AutoSize = true;
      this.AllowDrop = true;
      this.BorderStyle = BorderStyle.None;
      this.Dock = DockStyle.Fill;
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "notesGroupControl";
      this.Size = new System.Drawing.Size(200, 200);

      // One editor is shared by every note. It is created hidden, and its Visible flag is how the
      // other methods tell that an edit is in progress.
      this.mEditor = new NotesEditControl();
      this.mEditor.Visible = false;
      this.Controls.Add(this.mEditor);
      this.ResumeLayout();
    }

    #region Fields

    /// <summary>
    /// Cleared when CompliteEditNote closes the editor for a note that is no longer pinned.
    /// </summary>
    internal bool EditComplite = false;
    /// <summary>
    /// True only while ChangeNoteMenuButtonsState sets Checked on the four application items, so
    /// their CheckedChanged handlers return at once instead of rewriting the note.
    /// </summary>
    private bool CheckFromChangeState = false;
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraBars.PopupMenu mnuPane;
    public DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.BarButtonItem bmAddNote;
    private DevExpress.XtraBars.BarButtonItem bmPaste;
    private DevExpress.XtraBars.BarButtonItem bmClearAll;
    private DevExpress.XtraBars.BarButtonItem bmUnpinAll;
    public DevExpress.XtraBars.PopupMenu mnuNote;
    private DevExpress.XtraBars.BarButtonItem bmRemove;
    private DevExpress.XtraBars.BarButtonItem bmEdit;    
    private DevExpress.XtraBars.BarButtonItem bmBringToFront;
    private DevExpress.XtraBars.BarButtonItem bmBringToBackground;
    private System.Windows.Forms.ImageList imageList16;
    private DevExpress.XtraBars.BarButtonItem bmMove;
    private DevExpress.XtraBars.BarButtonItem bmSize;
    private DevExpress.XtraBars.BarButtonItem bmAutosize;
    private DevExpress.XtraBars.BarButtonItem bmRegularize;
    private DevExpress.XtraBars.BarButtonItem bmConvertToText;
    private DevExpress.XtraBars.BarButtonItem barButtonItem1;
    private DevExpress.XtraBars.BarSubItem bmStyle;
    private DevExpress.XtraBars.BarButtonItem bmYellow;
    private DevExpress.XtraBars.BarButtonItem bmBlue;    
    private DevExpress.XtraBars.BarButtonItem bmGreen;
    private DevExpress.XtraBars.BarButtonItem bmMagenta;
    private DevExpress.XtraBars.BarCheckItem cbmExcel;
    private DevExpress.XtraBars.BarCheckItem cbmWord;
    private DevExpress.XtraBars.BarCheckItem cbmOutlook;
    private DevExpress.XtraBars.BarCheckItem cbmPowerPoint;
    /// <summary>
    /// OnDragDrop treats a drop whose text equals this note's Text as a move of that note, then
    /// sets this field back to null.
    /// </summary>
    public NoteControl LatestDraggedControl;
    /// <summary>
    /// Client point where the pane menu was opened; the Add and Paste items create their note here.
    /// </summary>
    private Point LatestMenuPoint;
    /// <summary>
    /// Not assigned in this class. ChangeNoteMenuButtonsState and the note-menu handlers skip their
    /// work on this control when it is null.
    /// </summary>
    public NoteControl LatestMenuShownControl;
    /// <summary>
    /// Set back to false in mnuNote_CloseUp.
    /// </summary>
    public bool MenuNotesShown = false;
    internal NotesEditControl mEditor;
    internal EditHostsForm mHostsForm;
    /// <summary>
    /// Note whose text is currently in mEditor, or null when no edit is open.
    /// </summary>
    internal NoteControl EditingNote = null;
    #endregion

    #region Methods
    /// <summary>
    /// Builds the bar manager, the two popup menus and their items. The images come from
    /// imageList16 through ImageIndex. MaxItemId is 40, one above the highest item Id set here
    /// (39). The application check items keep the menu open when clicked because
    /// CloseSubMenuOnClick is off.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotesGroupControl));
      this.mnuPane = new DevExpress.XtraBars.PopupMenu(this.components);
      this.bmAddNote = new DevExpress.XtraBars.BarButtonItem();
      this.bmPaste = new DevExpress.XtraBars.BarButtonItem();
      this.bmRegularize = new DevExpress.XtraBars.BarButtonItem();
      this.bmClearAll = new DevExpress.XtraBars.BarButtonItem();
      this.bmUnpinAll = new DevExpress.XtraBars.BarButtonItem();
      this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.imageList16 = new System.Windows.Forms.ImageList(this.components);
      this.bmRemove = new DevExpress.XtraBars.BarButtonItem();
      this.bmEdit = new DevExpress.XtraBars.BarButtonItem();
      this.bmBringToFront = new DevExpress.XtraBars.BarButtonItem();
      this.bmBringToBackground = new DevExpress.XtraBars.BarButtonItem();
      this.bmMove = new DevExpress.XtraBars.BarButtonItem();
      this.bmSize = new DevExpress.XtraBars.BarButtonItem();
      this.bmAutosize = new DevExpress.XtraBars.BarButtonItem();
      this.bmConvertToText = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
      this.bmStyle = new DevExpress.XtraBars.BarSubItem();
      this.bmMagenta = new DevExpress.XtraBars.BarButtonItem();
      this.bmYellow = new DevExpress.XtraBars.BarButtonItem();
      this.bmGreen = new DevExpress.XtraBars.BarButtonItem();
      this.bmBlue = new DevExpress.XtraBars.BarButtonItem();
      this.cbmExcel = new DevExpress.XtraBars.BarCheckItem();
      this.cbmWord = new DevExpress.XtraBars.BarCheckItem();
      this.cbmOutlook = new DevExpress.XtraBars.BarCheckItem();
      this.cbmPowerPoint = new DevExpress.XtraBars.BarCheckItem();
      this.mnuNote = new DevExpress.XtraBars.PopupMenu(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.mnuPane)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mnuNote)).BeginInit();
      this.SuspendLayout();
      // 
      // mnuPane
      // 
      this.mnuPane.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bmAddNote),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmRegularize, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmClearAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmUnpinAll)});
      this.mnuPane.Manager = this.barManager1;
      this.mnuPane.MenuAppearance.Menu.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.mnuPane.MenuAppearance.Menu.Options.UseFont = true;
      this.mnuPane.Name = "mnuPane";
      // 
      // bmAddNote
      // 
      this.bmAddNote.Caption = "Add a new note";
      this.bmAddNote.Id = 0;      
      this.bmAddNote.ImageIndex = 0;
      this.bmAddNote.Name = "bmAddNote";
      this.bmAddNote.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmAddNote_ItemClick);
      // 
      // bmPaste
      // 
      this.bmPaste.Caption = "Paste";
      this.bmPaste.Id = 1;
      this.bmPaste.Name = "bmPaste";
      this.bmPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmPaste_ItemClick);
      // 
      // bmRegularize
      // 
      this.bmRegularize.Caption = "Auto arrange notes";
      this.bmRegularize.Id = 19;
      this.bmRegularize.Name = "bmRegularize";
      this.bmRegularize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmRegularize_ItemClick);
      // 
      // bmClearAll
      // 
      this.bmClearAll.Caption = "Delete all notes";
      this.bmClearAll.Id = 2;      
      this.bmClearAll.ImageIndex = 1;
      this.bmClearAll.Name = "bmClearAll";
      this.bmClearAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmClearAll_ItemClick);
      // 
      // bmUnpinAll
      // 
      this.bmUnpinAll.Caption = "Unpin all notes from this application";
      this.bmUnpinAll.Id = 3;
      this.bmUnpinAll.Name = "bmUnpinAll";
      this.bmUnpinAll.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;      
      this.bmUnpinAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmUnpinAll_ItemClick);
      // 
      // barManager1
      // 
      this.barManager1.DockControls.Add(this.barDockControlTop);
      this.barManager1.DockControls.Add(this.barDockControlBottom);
      this.barManager1.DockControls.Add(this.barDockControlLeft);
      this.barManager1.DockControls.Add(this.barDockControlRight);
      this.barManager1.Form = this;
      this.barManager1.Images = this.imageList16;
      this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bmAddNote,
            this.bmPaste,
            this.bmClearAll,
            this.bmUnpinAll,
            this.bmRemove,
            this.bmEdit,
            this.bmBringToFront,
            this.bmBringToBackground,
            this.bmMove,
            this.bmSize,
            this.bmAutosize,
            this.bmRegularize,
            this.bmConvertToText,
            this.barButtonItem1,
            this.bmStyle,
            this.bmYellow,
            this.bmBlue,
            this.bmGreen,
            this.bmMagenta,
            this.cbmExcel,
            this.cbmWord,
            this.cbmOutlook,
            this.cbmPowerPoint});
      this.barManager1.MaxItemId = 40;
      // 
      // imageList16
      // 
      this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
      this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList16.Images.SetKeyName(0, "simple-notes-16.png");
      this.imageList16.Images.SetKeyName(1, "Delete.png");
      this.imageList16.Images.SetKeyName(2, "Edit.png");
      this.imageList16.Images.SetKeyName(3, "Blue.png");
      this.imageList16.Images.SetKeyName(4, "Green.png");
      this.imageList16.Images.SetKeyName(5, "Magenta.png");
      this.imageList16.Images.SetKeyName(6, "Red.ico");
      this.imageList16.Images.SetKeyName(7, "Yellow.png");
      this.imageList16.Images.SetKeyName(8, "excel16.ico");
      this.imageList16.Images.SetKeyName(9, "excel16disabled.png");
      this.imageList16.Images.SetKeyName(10, "outlook16.ico");
      this.imageList16.Images.SetKeyName(11, "outlook16disabled.png");
      this.imageList16.Images.SetKeyName(12, "powerpoint16.ico");
      this.imageList16.Images.SetKeyName(13, "powerpoint16disabled.png");
      this.imageList16.Images.SetKeyName(14, "word16.ico");
      this.imageList16.Images.SetKeyName(15, "word16disabled.png");
      // 
      // bmRemove
      // 
      this.bmRemove.Caption = "Delete";
      this.bmRemove.Id = 6;      
      this.bmRemove.ImageIndex = 1;
      this.bmRemove.Name = "bmRemove";
      this.bmRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmRemove_ItemClick);
      // 
      // bmEdit
      // 
      this.bmEdit.Caption = "Edit";
      this.bmEdit.Id = 7;      
      this.bmEdit.ImageIndex = 2;
      this.bmEdit.Name = "bmEdit";
      this.bmEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmEdit_ItemClick);
      // 
      // bmBringToFront
      // 
      this.bmBringToFront.Caption = "Bring to Front";
      this.bmBringToFront.Id = 8;
      this.bmBringToFront.Name = "bmBringToFront";
      this.bmBringToFront.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmBringToFront_ItemClick);
      // 
      // bmBringToBackground
      // 
      this.bmBringToBackground.Caption = "Send to Back";
      this.bmBringToBackground.Id = 9;
      this.bmBringToBackground.Name = "bmBringToBackground";
      this.bmBringToBackground.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmBringToBackground_ItemClick);
      // 
      // bmMove
      // 
      this.bmMove.Caption = "Move";
      this.bmMove.Id = 16;      
      this.bmMove.Name = "bmMove";
      // 
      // bmSize
      // 
      this.bmSize.Caption = "Size";
      this.bmSize.Id = 17;      
      this.bmSize.Name = "bmSize";
      // 
      // bmAutosize
      // 
      this.bmAutosize.Caption = "Autosize";
      this.bmAutosize.Id = 18;      
      this.bmAutosize.Name = "bmAutosize";
      this.bmAutosize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmAutosize_ItemClick);
      // 
      // bmConvertToText
      // 
      this.bmConvertToText.Caption = "Convert to text";
      this.bmConvertToText.Id = 20;      
      this.bmConvertToText.Name = "bmConvertToText";
      this.bmConvertToText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmConvertToText_ItemClick);
      // 
      // barButtonItem1
      // 
      this.barButtonItem1.Id = 38;
      this.barButtonItem1.Name = "barButtonItem1";      
      // 
      // bmStyle
      // 
      this.bmStyle.Caption = "Category";
      this.bmStyle.Id = 22;
      this.bmStyle.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bmMagenta),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmYellow),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmGreen),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmBlue)});
      this.bmStyle.Name = "bmStyle";
      // 
      // bmMagenta
      // 
      this.bmMagenta.Caption = "Magenta";
      this.bmMagenta.Id = 26;      
      this.bmMagenta.ImageIndex = 5;
      this.bmMagenta.Name = "bmMagenta";
      this.bmMagenta.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmMagenta_ItemClick);
      // 
      // bmYellow
      // 
      this.bmYellow.Caption = "Yellow";
      this.bmYellow.Id = 23;      
      this.bmYellow.ImageIndex = 7;
      this.bmYellow.Name = "bmYellow";
      this.bmYellow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmYellow_ItemClick);
      // 
      // bmGreen
      // 
      this.bmGreen.Caption = "Green";
      this.bmGreen.Id = 25;      
      this.bmGreen.ImageIndex = 4;
      this.bmGreen.Name = "bmGreen";
      this.bmGreen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmGreen_ItemClick);
      // 
      // bmBlue
      // 
      this.bmBlue.Caption = "Blue";
      this.bmBlue.Name = "bmBlue";
      this.bmBlue.Id = 24;      
      this.bmBlue.ImageIndex = 3;
      this.bmBlue.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bmBlue_ItemClick);
      // 
      // cbmExcel
      // 
      this.cbmExcel.Caption = "Excel";
      this.cbmExcel.Checked = true;
      this.cbmExcel.CloseSubMenuOnClick = false;
      this.cbmExcel.Id = 34;      
      this.cbmExcel.Name = "cbmExcel";
      this.cbmExcel.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bmExcel_CheckedChanged);
      // 
      // cbmWord
      // 
      this.cbmWord.Caption = "Word";
      this.cbmWord.CloseSubMenuOnClick = false;
      this.cbmWord.Id = 35;      
      this.cbmWord.Name = "cbmWord";
      this.cbmWord.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bmWord_CheckedChanged);
      // 
      // cbmOutlook
      // 
      this.cbmOutlook.Caption = "Outlook";
      this.cbmOutlook.CloseSubMenuOnClick = false;
      this.cbmOutlook.Id = 36;      
      this.cbmOutlook.Name = "cbmOutlook";
      this.cbmOutlook.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bmOutlook_CheckedChanged);
      // 
      // cbmPowerPoint
      // 
      this.cbmPowerPoint.Caption = "PowerPoint";
      this.cbmPowerPoint.CloseSubMenuOnClick = false;
      this.cbmPowerPoint.Id = 39;      
      this.cbmPowerPoint.Name = "cbmPowerPoint";
      this.cbmPowerPoint.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bmPowerPoint_CheckedChanged);
      // 
      // mnuNote
      // 
      this.mnuNote.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bmEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmConvertToText),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmRemove),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmStyle, true),            
            new DevExpress.XtraBars.LinkPersistInfo(this.bmAutosize),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmBringToFront),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmBringToBackground),
            new DevExpress.XtraBars.LinkPersistInfo(this.cbmExcel, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.cbmWord),
            new DevExpress.XtraBars.LinkPersistInfo(this.cbmOutlook),
            new DevExpress.XtraBars.LinkPersistInfo(this.cbmPowerPoint)});
      this.mnuNote.Manager = this.barManager1;
      this.mnuNote.MenuAppearance.Menu.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.mnuNote.MenuAppearance.Menu.Options.UseFont = true;
      this.mnuNote.Name = "mnuNote";
      this.mnuNote.CloseUp += new EventHandler(mnuNote_CloseUp);
      // 
      // notesGroupControl
      // 
      this.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 224);
      this.Appearance.Options.UseBackColor = true;
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.Size = new System.Drawing.Size(245, 237);
      ((System.ComponentModel.ISupportInitialize)(this.mnuPane)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mnuNote)).EndInit();
      this.ResumeLayout(false);

    }    
                  
    protected override void Dispose(bool disposing)
    {
      // mEditor is disposed before components, which owns the menus, bar manager and image list;
      // base.Dispose runs last.
      if (disposing && mEditor != null)
          mEditor.Dispose();
      if (disposing && components != null)
      {
          components.Dispose();
      }
      base.Dispose(disposing);
    }
    
    /// <summary>
    /// Adds a note exactly at pnt, with no centering, no z-order change and no editor. Callers
    /// rebuilding from the store then copy ID, size, text and the other fields onto the returned
    /// control.
    /// </summary>
    public NoteControl AddNoteByRefresh(Point pnt)
    {
      NoteControl ntcontrol = new NoteControl(this);
      this.Controls.Add(ntcontrol);
      ntcontrol.Location = pnt;
      // The empty-pane hint is painted only when there are no notes. A count of one means this
      // is the first note, so a repaint is forced to clear it.
      if (GetNotesCount() == 1)
        this.Invalidate();

      return ntcontrol;
    }

    public NoteControl AddNote(Point pnt)
    {
      NoteControl ntcontrol = new NoteControl(this);
      this.Controls.Add(ntcontrol);
      // Centers the note on the point horizontally. For example, a click at X=100 with a 150-wide
      // note gives x=25, while a click at X=40 gives -35, which is clamped to 1.
      int x = pnt.X - ntcontrol.Width / 2;
      if (x <= 0)
        x = 1;
      ntcontrol.Location = new Point(x, pnt.Y);
      // The new note gets the front Position. Then the note and its shadow are each moved to child
      // index 0, the note first, so the pair sits together at the top of the z-order before
      // editing starts.
      ntcontrol.Position = Notes.GetFrontPosition(ntcontrol);
      this.Controls.SetChildIndex(ntcontrol, 0);
      this.Controls.SetChildIndex(ntcontrol.ShadowControl, 0);
      ntcontrol.StartEditNote();
      if (GetNotesCount() == 1)
        this.Invalidate();
      return ntcontrol;
    }

    internal void AutoRegularizeNotes()
    {
      AutoRegularizeNotes(true);
    }

    /// <summary>
    /// Packs all notes into rows, tallest first, with 2-pixel gaps. Each placed note is saved at
    /// once, and all note views are refreshed at the end. Passing false skips the confirmation box.
    /// </summary>
    internal void AutoRegularizeNotes(bool AskQuestion)
    { 
      if (AskQuestion)
        if (MessageBox.Show("The notes will be arranged automatically and the current order will be changed.",
          "Note and Do for Microsoft Office", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
          return;

      // Scrolls to the top so that DisplayRectangle starts at the pane origin and the first note
      // lands at (1,1).
      this.VScrollBar.Value = 0;
      List<NoteControl> NotesList = new List<NoteControl>();
      foreach (Control cont in this.Controls)
        if (cont is NoteControl)
          NotesList.Add(cont as NoteControl);
      // The sort is by height, descending, so the first note of each row sets that row's
      // MaxHeight.
      NotesList.Sort((NoteControl Ctrl1, NoteControl Ctrl2) => { return Ctrl2.Height.CompareTo(Ctrl1.Height); });      
                        
      this.SuspendLayout();
      {
        List<NoteControl> SortedNotesList = new List<NoteControl>();

        int x = this.DisplayRectangle.X + 1;
        int y = this.DisplayRectangle.Y + 1;
        int MaxHeight = 0;

        for (int i = 0, cnt = NotesList.Count; i < cnt; i++)
        {
          NoteControl ntcontrol = NotesList[i];
          // Notes already placed by the column or row-end filling below are skipped when the outer
          // loop reaches them.
          if (!SortedNotesList.Contains(ntcontrol))
          {
            ntcontrol.Location = new Point(x, y);
            SortedNotesList.Add(ntcontrol);
            Notes.Save(Notes.NoteFromNoteControl(ntcontrol), this, false);

            MaxHeight = MaxHeight < ntcontrol.Height ? ntcontrol.Height : MaxHeight;
            x = ntcontrol.Right + 2;

            // Under a note that is shorter than the row, the free height (MaxHeight - NoteHeight)
            // is filled. For example, with a row height of 200 and a note 120 high, 80 pixels
            // remain, and the tallest unplaced note no higher than 80 and no wider than this note
            // goes below it at Bottom+2.
            if (SortedNotesList.Count < cnt)
            {
              int FindY = ntcontrol.Bottom + 2;
              int NoteHeight = ntcontrol.Height;
              while (MaxHeight - NoteHeight >= Consts.NoteMinimumSize.Height)
              {
                NoteControl HeightNoteControl = FindNoteByHeightAndWidth(NotesList, SortedNotesList, MaxHeight - NoteHeight, ntcontrol.Width);
                if (HeightNoteControl != null)
                {
                  HeightNoteControl.Location = new Point(ntcontrol.Left, FindY);
                  SortedNotesList.Add(HeightNoteControl);
                  Notes.Save(Notes.NoteFromNoteControl(HeightNoteControl), this, false);

                  // Notes of no greater height are placed to the right of the stacked note, up to
                  // the right edge of the current note's column.
                  int RightFindX = ntcontrol.Right;
                  int NextRightX = HeightNoteControl.Right + 2;
                  while (RightFindX - NextRightX > Consts.NoteMinimumSize.Width)
                  {
                    // Candidates here must be no taller than the stacked note and fit in the width
                    // left before this column's right edge.
                    NoteControl RightHeightNoteControl = FindNoteByHeightAndWidth(NotesList, SortedNotesList, HeightNoteControl.Height, RightFindX - NextRightX);                    
                    if (RightHeightNoteControl != null)
                    {
                      RightHeightNoteControl.Location = new Point(NextRightX, FindY);
                      SortedNotesList.Add(RightHeightNoteControl);
                      Notes.Save(Notes.NoteFromNoteControl(RightHeightNoteControl), this, false);
                      NextRightX = RightHeightNoteControl.Right + 2;
                    }
                    else
                      break;
                  }

                  // NoteHeight grows by each stacked note so the free height shrinks; the loop
                  // stops once less than the minimum note height remains.
                  FindY = FindY + HeightNoteControl.Height + 2;
                  NoteHeight = NoteHeight + HeightNoteControl.Height;                  
                }
                else
                  break;        
              }
              
              // The vertical scroll bar's width is held back.
              int RestWidth = this.Width - Consts.StandardScrollBarWidth;
              // Reaching this test means some note is still unplaced, and every note before index
              // i has been placed, so i+1 is inside the list. The next note in height order is the
              // one used to decide whether the row is full.
              if (x + NotesList[i + 1].Width >= RestWidth)
              {
                FindY = y;
                while (RestWidth - x > Consts.NoteMinimumSize.Width)
                {                
                  // The rest of the row is filled with the widest unplaced note that fits,
                  // starting a new column at the row's top. That column is then filled downward to
                  // the row height.
                  NoteControl WidthNoteControl = FindNoteByWidth(NotesList, SortedNotesList, RestWidth - x);
                  if (WidthNoteControl != null)
                  {
                    WidthNoteControl.Location = new Point(x, FindY);
                    SortedNotesList.Add(WidthNoteControl);
                    Notes.Save(Notes.NoteFromNoteControl(WidthNoteControl), this, false);
                    FindY = FindY + WidthNoteControl.Height + 2;
                    NoteHeight = WidthNoteControl.Height;
                    while (MaxHeight - NoteHeight >= Consts.NoteMinimumSize.Height)
                    {
                      NoteControl WidthHeightNoteControl = FindNoteByHeightAndWidth(NotesList, SortedNotesList, MaxHeight - NoteHeight, RestWidth - x);
                      if (WidthHeightNoteControl != null)
                      {
                        WidthHeightNoteControl.Location = new Point(x, FindY);
                        SortedNotesList.Add(WidthHeightNoteControl);
                        Notes.Save(Notes.NoteFromNoteControl(WidthHeightNoteControl), this, false);
                        FindY = FindY + WidthHeightNoteControl.Height + 2;
                        NoteHeight = NoteHeight + WidthHeightNoteControl.Height;
                      }
                      else
                        break;
                    }

                    x = WidthNoteControl.Right + 2;
                  }
                  else
                    break;
                }

                // Starts a new row below the tallest note of the current one.
                x = this.DisplayRectangle.X + 1;
                y = y + MaxHeight + 2;
                MaxHeight = 0;
              }
            }
          }          
        }

        this.ResumeLayout();
        // Saves above use false as their last argument. The whole pane and the Excel windows are
        // then refreshed once here.
        AddinModule.CurrentInstance.RefreshAllNotes(true, this);
        WinAPI.RefreshAllNotesExcelWindows();
      }
    }

    internal void CallOnDragDrop(DragEventArgs drgevent)
    {
      // Lets other controls forward drag events into this pane's handlers.
      this.OnDragDrop(drgevent);
    }

    internal void CallOnDragOver(DragEventArgs drgevent)
    {
      this.OnDragOver(drgevent);
    }
    
    /// <summary>
    /// Изменяет состояния кнопок (вкл/откл) на контекстном меню по свойствам LatestMenuShownControl
    /// </summary>
    public void ChangeNoteMenuButtonsState()
    {
      CheckFromChangeState = true;
      if (LatestMenuShownControl != null)
      {
        // For each application, the check state, the icon and the text color follow whether that
        // flag is set in the note's Applications.
        if ((LatestMenuShownControl.Applications & OfficeApplications.Excel) == OfficeApplications.Excel)
        {
          cbmExcel.Checked = true;
          cbmExcel.ImageIndex = Consts.ExcelImageIndex;
          cbmExcel.Appearance.ForeColor = Consts.ContextMenuDefaultTextColor;
        }
        else
        {
          cbmExcel.Checked = false;
          cbmExcel.ImageIndex = Consts.ExcelDisabledImageIndex;
          cbmExcel.Appearance.ForeColor = Consts.ContextMenuDisabledTextColor;
        }
        if ((LatestMenuShownControl.Applications & OfficeApplications.Word) == OfficeApplications.Word)
        {
          cbmWord.Checked = true;
          cbmWord.ImageIndex = Consts.WordImageIndex;
          cbmWord.Appearance.ForeColor = Consts.ContextMenuDefaultTextColor;
        }
        else
        {
          cbmWord.Checked = false;
          cbmWord.ImageIndex = Consts.WordDisabledImageIndex;
          cbmWord.Appearance.ForeColor = Consts.ContextMenuDisabledTextColor;
        }
        if ((LatestMenuShownControl.Applications & OfficeApplications.Outlook) == OfficeApplications.Outlook)
        {
          cbmOutlook.Checked = true;
          cbmOutlook.ImageIndex = Consts.OutlookImageIndex;
          cbmOutlook.Appearance.ForeColor = Consts.ContextMenuDefaultTextColor;
        }
        else
        {
          cbmOutlook.Checked = false;
          cbmOutlook.ImageIndex = Consts.OutlookDisabledImageIndex;
          cbmOutlook.Appearance.ForeColor = Consts.ContextMenuDisabledTextColor;
        }
        if ((LatestMenuShownControl.Applications & OfficeApplications.PowerPoint) == OfficeApplications.PowerPoint)
        {
          cbmPowerPoint.Checked = true;
          cbmPowerPoint.ImageIndex = Consts.PowerPointImageIndex;
          cbmPowerPoint.Appearance.ForeColor = Consts.ContextMenuDefaultTextColor;
        }
        else
        {
          cbmPowerPoint.Checked = false;
          cbmPowerPoint.ImageIndex = Consts.PowerPointDisabledImageIndex;
          cbmPowerPoint.Appearance.ForeColor = Consts.ContextMenuDisabledTextColor;
        }

        // Edit is offered only for a note without a link that is not already open in the editor.
        if (LatestMenuShownControl.Link == LinkType.None && EditingNote != LatestMenuShownControl)
          bmEdit.Enabled = true;
        else
          bmEdit.Enabled = false;

        // Convert to text is shown only for a linked note.
        if (LatestMenuShownControl.Link == LinkType.None)
          bmConvertToText.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        else
          bmConvertToText.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
        
        // Bring to Front and Send to Back are disabled when the note already has the front or back
        // Position. Send to Back is also disabled for the note that is being edited.
        if (LatestMenuShownControl.Position == Notes.GetFrontPosition(LatestMenuShownControl))
          bmBringToFront.Enabled = false;
        else
          bmBringToFront.Enabled = true;

        if (LatestMenuShownControl.Position == Notes.GetBackgroundPosition(LatestMenuShownControl))
          bmBringToBackground.Enabled = false;
        else if (mEditor != null && mEditor.Visible && EditingNote != null)
        {
          if (EditingNote == LatestMenuShownControl)
            bmBringToBackground.Enabled = false;
          else
            bmBringToBackground.Enabled = true;
        }
        else
          bmBringToBackground.Enabled = true;
      }

      CheckFromChangeState = false;
    }

    private void ChangePaneMenuButtonsState()
    {
      // Paste needs non-empty clipboard text. Clear and Unpin need at least one note, although
      // Unpin is also hidden through its Visibility setting.
      if (Clipboard.GetText() != null && Clipboard.GetText() != string.Empty)
        bmPaste.Enabled = true;
      else
        bmPaste.Enabled = false;
      if (IsNotesExists())
      {
        bmClearAll.Enabled = true;
        bmUnpinAll.Enabled = true;
      }
      else
      {
        bmClearAll.Enabled = false;
        bmUnpinAll.Enabled = false;
      }

    }

    /// <summary>
    /// Saves and settles the note with FromButtons false, so text that is only whitespace also
    /// removes the note.
    /// </summary>
    public void CompliteEditNote(NoteControl EdNote)
    {
      CompliteEditNote(EdNote, false);
    }

    /// <summary>
    /// Saves the note and then decides its fate. Null text always removes it. Text that is only
    /// whitespace removes it only when FromButtons is false. If the note is no longer pinned to
    /// this application, its control is dropped here and the shared editor and pin bar are closed.
    /// </summary>
    public void CompliteEditNote(NoteControl EdNote, bool FromButtons)
    {
      if (EdNote != null)
      {
        Note Nt = Notes.NoteFromNoteControl(EdNote);
        Notes.Save(Nt, this);
        // The && binds tighter than ||, so the test reads: Text is null, or (Text is blank and
        // FromButtons is false). The note has already been saved by this point, so RemoveNote then
        // takes it out of the store again.
        if (EdNote.Text == null || EdNote.Text.Trim() == string.Empty && !FromButtons)
          RemoveNote(EdNote);
        else
        {
          if (!Notes.IsNotePinnned(Nt))
          {
            if (this.mEditor != null && this.mEditor.Visible)
            { 
                // The editor is cleared as StopEditNote leaves it; the typed text is not kept.
                mEditor.RaiseEditorEvents = false;
                mEditor.EditedNote = null;
                mEditor.Clear();
                mEditor.ClearUndo();
                mEditor.Visible = false;
                EditComplite = false;
                mHostsForm.EditedNote = null;
                EditingNote = null;
            }
            EdNote.Dispose();
            EdNote = null;
            this.Invalidate();
          }
        }
      }
    }

    /// <summary>
    /// Counts only NoteControl children; shadows, the editor and the bar dock controls are not
    /// counted.
    /// </summary>
    private int GetNotesCount()
    {
      int i = 0;
      foreach (Control ctrl in this.Controls)
        if (ctrl is NoteControl)
          ++i;
      return i;
    }

    /// <summary>
    /// Scales a size given at 96 DPI to the screen's horizontal DPI. At 144 DPI, 150 becomes 225;
    /// at 120 DPI, 150 gives 187.5, which Convert.ToInt32 rounds to the even 188.
    /// </summary>
    internal int GetSizeFromDpiInt(float BaseSize)
    {
      Graphics g = this.CreateGraphics();
      float ControlHeight;
      ControlHeight = BaseSize * (g.DpiX / 96);
      g.Dispose();
      g = null;
      return Convert.ToInt32(ControlHeight);
    }

    private NoteControl FindNoteByHeight(List<NoteControl> NotesList,
      List<NoteControl> SortedNotesList, int LostHeight)
    {
      NoteControl ntcontrol = null;
      List<NoteControl> SelectedNotesList = new List<NoteControl>();
      foreach (NoteControl nt in NotesList)
        if (!SortedNotesList.Contains(nt) && nt.Height <= LostHeight)
          SelectedNotesList.Add(nt);
      if (SelectedNotesList.Count > 0)
      {
          SelectedNotesList.Sort((NoteControl Ctrl1, NoteControl Ctrl2) =>
              { return Ctrl2.Height.CompareTo(Ctrl1.Height); });
        return SelectedNotesList[0];
      }
      else
        return ntcontrol;
    }
    
    /// <summary>
    /// Returns the tallest note that is not yet in SortedNotesList and fits within both limits, or
    /// null if none does. The sort is not stable, so the pick among notes of equal height is
    /// unspecified.
    /// </summary>
    private NoteControl FindNoteByHeightAndWidth(List<NoteControl> NotesList,
      List<NoteControl> SortedNotesList, int LostHeight, int LostWidth)
    {
      NoteControl ntcontrol = null;
      List<NoteControl> SelectedNotesList = new List<NoteControl>();
      foreach (NoteControl nt in NotesList)
        if (
            (!SortedNotesList.Contains(nt)) && 
            (nt.Height <= LostHeight) && 
            (nt.Width <= LostWidth)
           )
          SelectedNotesList.Add(nt);
      if (SelectedNotesList.Count > 0)
      {
        SelectedNotesList.Sort((NoteControl Ctrl1, NoteControl Ctrl2) =>
            { return Ctrl2.Height.CompareTo(Ctrl1.Height); });
        return SelectedNotesList[0];
      }
      else
        return ntcontrol;
    }
      
    /// <summary>
    /// Returns the widest unplaced note no wider than LostWidth, or null if none fits.
    /// </summary>
    private NoteControl FindNoteByWidth(List<NoteControl> NotesList,
      List<NoteControl> SortedNotesList, int LostWidth)
    {
      NoteControl ntcontrol = null;
      List<NoteControl> SelectedNotesList = new List<NoteControl>();
      foreach (NoteControl nt in NotesList)
        if (!SortedNotesList.Contains(nt) && nt.Width <= LostWidth)
          SelectedNotesList.Add(nt);
      if (SelectedNotesList.Count > 0)
      {
        SelectedNotesList.Sort((NoteControl Ctrl1, NoteControl Ctrl2) =>
            { return Ctrl2.Width.CompareTo(Ctrl1.Width); });
        return SelectedNotesList[0];
      }
      else
        return ntcontrol;
    }

    /// <summary>
    /// Stops at the first NoteControl found.
    /// </summary>
    private bool IsNotesExists()
    {      
      foreach (Control ctrl in this.Controls)
        if (ctrl is NoteControl)        
          return true;
      return false;
    }
    #endregion

    #region EventHandlers

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      this.Cursor = System.Windows.Forms.Cursors.Default;
      string s = string.Empty;
      LinkType Link = LinkType.None;
      string LinkText = string.Empty;

      bool IsOutlookItemDrag = false;
      // An Outlook item drag is recognized when the "Object Descriptor" stream contains the string
      // "outlook". In that case, the selection text of the active Outlook explorer is used in
      // place of the dragged data.
      if (drgevent.Data.GetDataPresent("Object Descriptor"))
      {
        MemoryStream strm = drgevent.Data.GetData("Object Descriptor") as MemoryStream;
        IsOutlookItemDrag = SimpleNotes.MemoryStreamContainsString(strm, "outlook");
      }


      bool IsOutlookSelectedText = false;

      if (IsOutlookItemDrag)
      {
        s = SimpleNotes.GetActiveOutlookExplorerSelectionText();
        if (s != null && s.Trim() != string.Empty)
          IsOutlookSelectedText = true;
      }

      if (!IsOutlookSelectedText)
      {
        // File drops become one path per line; otherwise plain string data is used.
        if (drgevent.Data.GetDataPresent(DataFormats.FileDrop))
        {
          string[] FilesList = (string[])drgevent.Data.GetData(DataFormats.FileDrop);
          foreach (string FilePath in FilesList)
          {
            if (s != null && s != string.Empty)
              s = s + Environment.NewLine;
            s = s + FilePath; 
          } 
        }
        else if (drgevent.Data.GetDataPresent(DataFormats.StringFormat))
         s = drgevent.Data.GetData(DataFormats.StringFormat).ToString();
      }
                      
      // Dropped text that matches the note last dragged from this pane is taken as a move of that
      // note. It is placed at the drop point less the offset where it was grabbed, with x clamped
      // to 1. It is saved only if its location changed and its text is not blank.
      if (LatestDraggedControl != null && s == LatestDraggedControl.Text)
      {                  
        Point PanePoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));                        
        int LocX = PanePoint.X - LatestDraggedControl.clickOffsetX;
        int LocY = PanePoint.Y - LatestDraggedControl.clickOffsetY;
        if (LocX <= 0)
          LocX = 1;
        Point NoteLocation = new Point(LocX, LocY);
        if (LatestDraggedControl.Location != NoteLocation)
        {
          LatestDraggedControl.Location = NoteLocation;
          if (s != null && s.Trim() != string.Empty)
            CompliteEditNote(LatestDraggedControl);
        }
        LatestDraggedControl = null;
      }
      else
      {
        if (s != null && s.Trim() != string.Empty)
        {
          // For a new drop, AddNote opens the editor, the dropped text is put into it, and
          // StopEditNote commits it.
          NoteControl ntcontrol = AddNote(this.PointToClient(new Point(drgevent.X, drgevent.Y)));
          if (EditingNote != null && this.mEditor != null && this.mEditor.Visible)
              this.mEditor.Text = s;               
          if (Link != LinkType.None)
          {
            ntcontrol.Link = Link;
            ntcontrol.LinkText = LinkText;
          }

          drgevent.Effect = DragDropEffects.Copy;
          this.StopEditNote();
        }        
      }

      base.OnDragDrop(drgevent);
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
      // Only string or file-drop data is accepted; any other format shows the no-drop cursor.
      if (drgevent.Data.GetDataPresent(DataFormats.StringFormat) ||
                    drgevent.Data.GetDataPresent(DataFormats.FileDrop))
        drgevent.Effect = DragDropEffects.All;
      else
        drgevent.Effect = DragDropEffects.None;

      base.OnDragOver(drgevent);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      if (mEditor != null && mEditor.Visible && EditingNote != null)
      {
        // A left click while an empty new note (ID -1) is open leaves the editor open and marks
        // DoAdd, so the double-click that may follow moves that note instead of adding another.
        // Any other click commits the open edit.
        if (e.Button == MouseButtons.Left && EditingNote.ID == -1)
        {
          if (mEditor.Text == null || mEditor.Text.Trim() == string.Empty)
          {
            DoAdd = false;
            return;
          }            
        }
        EditingNote.StopEditNote(true);
      }
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      if (mEditor != null && mEditor.Visible && EditingNote != null)
      {
        if (e.Button == MouseButtons.Left && EditingNote.ID == -1)
        {
          // The empty new note is moved to the double-click point, centered like AddNote, in place
          // of creating a second note.
          if (mEditor.Text == null || mEditor.Text.Trim() == string.Empty)
          {
            int x = e.X - EditingNote.Width / 2;
            if (x <= 0)
              x = 1;
            EditingNote.Location = new Point(x, e.Y);
            DoAdd = false;
          }
          else
            EditingNote.StopEditNote(true);
        }
        else
          EditingNote.StopEditNote(true);
      }

      if (e.Button == MouseButtons.Left && DoAdd == true)
          AddNote(new Point(e.X, e.Y));
      
      DoAdd = true;

      base.OnMouseDoubleClick(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      // Only a plain right click, with no modifier keys, opens the pane menu. Its item states are
      // refreshed first, and the point is kept for Add and Paste.
      if (e.Button == MouseButtons.Right && Control.ModifierKeys == Keys.None)
      {
        ChangePaneMenuButtonsState();
        LatestMenuPoint = new System.Drawing.Point(e.X, e.Y);
        this.mnuPane.ShowPopup(this.PointToScreen(LatestMenuPoint));
      }
      base.OnMouseUp(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      SkinSingleton Skin = SimpleNotes.Skin;
      if (Skin.NotesControlBackgroundImage != null)
      {
        // The skin image is anchored to the bottom-right corner. For example, a 64x64 image in a
        // 245x237 pane is drawn at (181,173).
        Point StartPoint = new Point(this.Width, this.Height);
        StartPoint.Offset(-Skin.NotesControlBackgroundImage.Size.Width, -Skin.NotesControlBackgroundImage.Size.Height);
        e.Graphics.DrawImage(SimpleNotes.Skin.NotesControlBackgroundImage, StartPoint);
      }

      // The hint is centered in DisplayRectangle and drawn only while the pane holds no notes.
      if (!IsNotesExists())
      {        
        e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        SolidBrush hintBrush = new SolidBrush(Color.FromArgb(160, 160, 160));
        StringFormat sf = new StringFormat();
        sf.LineAlignment = StringAlignment.Center;
        sf.Alignment = StringAlignment.Center;
        Font f = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
        e.Graphics.DrawString("Double click or drag data here to add a new note", f,
            hintBrush, this.DisplayRectangle, sf);
       
        if (hintBrush != null)
        {
          hintBrush.Dispose();
          hintBrush = null;
        }
        sf.Dispose();
        
        f.Dispose();
      }
    }

    /// <summary>
    /// Only the controls are disposed; the Notes store is not touched. They are gathered into a
    /// list first, because disposing a control removes it from Controls during the enumeration.
    /// </summary>
    internal void RemoveAllNoteControls()
    {
      this.SuspendLayout();     
      List<NoteControl> NotesList = new List<NoteControl>();
      foreach (Control ctrl in this.Controls)
        if (ctrl is NoteControl)        
            NotesList.Add(ctrl as NoteControl);
      
      foreach (NoteControl nt in NotesList)
        if (nt != null)
          nt.Dispose();
      NotesList.Clear();                          
      this.ResumeLayout();      
      this.Invalidate();
    }
    
    /// <summary>
    /// Rebuilds every note control from the freshly loaded store. Only pinned notes with non-empty
    /// text are shown. Stored locations are offset by the scroll origin, and stored sizes are
    /// scaled from 96 DPI.
    /// </summary>
    internal void RefreshAllNotes()
    {            
      this.VScrollBar.Value = 0;
      this.SuspendLayout();
      RemoveAllNoteControls();
      Notes.Load();
      
      for (int i = Notes.Items.Count, j = 0; j < i; j++)
      {
        Note nt = Notes.Items[j];
        if (nt.Text != null && nt.Text != string.Empty && Notes.IsNotePinnned(nt))
        { 
          Point pnt = new Point(nt.Location.X + this.DisplayRectangle.X, nt.Location.Y + this.DisplayRectangle.Y);
          NoteControl ntcontrol = AddNoteByRefresh(pnt);
          ntcontrol.ID = nt.ID;
          ntcontrol.Skin = nt.Skin;
          ntcontrol.Created = nt.Created;
          ntcontrol.Text = nt.Text;
          ntcontrol.Applications = nt.Applications;
          ntcontrol.Size = new System.Drawing.Size(GetSizeFromDpiInt(nt.NoteSize.Width), GetSizeFromDpiInt(nt.NoteSize.Height));
          // Runs after Size is set, so the shadow width follows the new note size.
          ntcontrol.SetShadowStandardWidth();
          ntcontrol.Position = nt.Position;
          ntcontrol.Link = nt.Link;
          ntcontrol.LinkText = nt.LinkText;
        }
      }     
      
      this.SortNotesByPositions();      
      this.ResumeLayout();
    }

    /// <summary>
    /// Brings one note's control in line with the store. An unpinned note is removed, an existing
    /// control with the same ID is updated, and otherwise a new control is added. The z-order is
    /// then re-sorted.
    /// </summary>
    internal void RefreshOneNote(Note RefreshedNote)
    {
      if (RefreshedNote == null)
        return;
      if (!Notes.IsNotePinnned(RefreshedNote))
      {
        RemoveOneNote(RefreshedNote);
        return;
      }
      NoteControl Candidate = null;
      // If several controls share the ID, the last one in child order is updated.
      foreach (Control ctrl in this.Controls)
        if (ctrl is NoteControl && (ctrl as NoteControl).ID == RefreshedNote.ID)
          Candidate = ctrl as NoteControl;

      if (Candidate != null)
      {
        Candidate.SuspendLayout();
        Candidate.Skin = RefreshedNote.Skin;
        Candidate.Created = RefreshedNote.Created;
        Candidate.Text = RefreshedNote.Text;
        Candidate.Size = new System.Drawing.Size(GetSizeFromDpiInt(RefreshedNote.NoteSize.Width), 
          GetSizeFromDpiInt(RefreshedNote.NoteSize.Height));
        Candidate.SetShadowStandardWidth();
        Candidate.Location = new Point(RefreshedNote.Location.X + this.DisplayRectangle.X, RefreshedNote.Location.Y + this.DisplayRectangle.Y);
        Candidate.Applications = RefreshedNote.Applications;
        Candidate.Position = RefreshedNote.Position;
        Candidate.Link = RefreshedNote.Link;
        Candidate.LinkText = RefreshedNote.LinkText;
        Candidate.ResumeLayout();
        Candidate.Invalidate();
      }
      else
      {
        Point pnt = new Point(RefreshedNote.Location.X + this.DisplayRectangle.X, RefreshedNote.Location.Y + this.DisplayRectangle.Y);
        NoteControl ntcontrol = AddNoteByRefresh(pnt);
        ntcontrol.SuspendLayout();
        ntcontrol.ID = RefreshedNote.ID;
        ntcontrol.Skin = RefreshedNote.Skin;
        ntcontrol.Created = RefreshedNote.Created;
        ntcontrol.Text = RefreshedNote.Text;
        ntcontrol.Size = new System.Drawing.Size(GetSizeFromDpiInt(RefreshedNote.NoteSize.Width), GetSizeFromDpiInt(RefreshedNote.NoteSize.Height));
        ntcontrol.SetShadowStandardWidth();
        ntcontrol.Applications = RefreshedNote.Applications;
        ntcontrol.Position = RefreshedNote.Position;
        ntcontrol.Link = RefreshedNote.Link;
        ntcontrol.LinkText = RefreshedNote.LinkText;
        ntcontrol.ResumeLayout();
      }
      this.SuspendLayout();
      this.SortNotesByPositions();
      this.ResumeLayout();
    }

    internal void RemoveOneNote(Note RemovedNote)
    {
      if (RemovedNote == null)
          return;
      this.RemoveOneNote(RemovedNote.ID);
    }

    /// <summary>
    /// Disposes the control with this ID but leaves the store as it is. When it was the last note,
    /// a repaint is forced so the hint reappears.
    /// </summary>
    internal void RemoveOneNote(int RemovedNoteID)
    {
      NoteControl Candidate = null;
      foreach (Control ctrl in this.Controls)
        if (ctrl is NoteControl && (ctrl as NoteControl).ID == RemovedNoteID)
          Candidate = ctrl as NoteControl;

      if (Candidate != null)
      {
          Candidate.Dispose();
          if (!IsNotesExists())
              this.Invalidate();
      }
    }

    /// <summary>
    /// Unlike RemoveOneNote, this also deletes the note from the Notes store.
    /// </summary>
    public void RemoveNote(NoteControl EdNote)
    {
      if (EdNote != null)
      {
        Notes.Remove(Notes.NoteFromNoteControl(EdNote), this);
        EdNote.Dispose();
        EdNote = null;
        if (!IsNotesExists())
          this.Invalidate();
      }
    }

    public void StopEditNote()
    {
        if (this.EditingNote != null)
            EditingNote.StopEditNote(true);        
    }

    /// <summary>
    /// Rebuilds the z-order from each note's Position, giving the highest Position the lowest child
    /// index, nearest the front. Two children per note are assumed, the note and its shadow. For
    /// example, 3 notes among 11 children start at index 11-6-1=4, then 6 and 8.
    /// </summary>
    public void SortNotesByPositions()
    {
      List<NoteControl> NotesList = new List<NoteControl>();
      foreach (Control ctrl in this.Controls)
        if (ctrl is NoteControl)        
            NotesList.Add(ctrl as NoteControl);
      NotesList.Sort((NoteControl Ctrl1, NoteControl Ctrl2) =>
          { return Ctrl2.Position.CompareTo(Ctrl1.Position); });

      int i = this.Controls.Count - (NotesList.Count * 2) - 1;
      foreach (NoteControl nt in NotesList)
      {
          this.Controls.SetChildIndex(nt, i);
          this.Controls.SetChildIndex(nt.ShadowControl, i);
          i = i + 2;
      }
    }

    private void bmAddNote_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      this.AddNote(LatestMenuPoint);
    }
    
    private void bmPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // Creates a note at the menu point, fills the editor with the trimmed clipboard text, and
      // commits it.
      if (Clipboard.GetText() != null && Clipboard.GetText() != string.Empty)
      {
          AddNote(LatestMenuPoint);
          if (EditingNote != null && this.mEditor != null && this.mEditor.Visible)
              mEditor.Text = Clipboard.GetText().Trim();
          StopEditNote();
      }
    }
    
    private void bmClearAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (MessageBox.Show("Are you sure you want to delete all notes?", "Note and Do for Microsoft Office", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        this.SuspendLayout();
        List<NoteControl> NotesList = new List<NoteControl>();
        foreach (Control ctrl in this.Controls)
          if (ctrl is NoteControl)
            NotesList.Add(ctrl as NoteControl);
        // Each note is removed from the store with the false argument. A single refresh of all
        // views follows once the controls are gone.
        foreach (NoteControl nt in NotesList)
          Notes.Remove(Notes.NoteFromNoteControl(nt), this, false);
        RemoveAllNoteControls();
        NotesList.Clear();
        this.Invalidate();
        this.ResumeLayout();
        AddinModule.CurrentInstance.RefreshAllNotes(true, this);
        WinAPI.RefreshAllNotesExcelWindows();
      }

    }
    
    private void bmUnpinAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (MessageBox.Show("Are you sure you want to unpin all notes from this application?", "Note and Do for Microsoft Office", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        this.SuspendLayout();
        List<NoteControl> NotesList = new List<NoteControl>();
        foreach (Control ctrl in this.Controls)
          if (ctrl is NoteControl)
            NotesList.Add(ctrl as NoteControl);
        foreach (NoteControl nt in NotesList)
        {
          // Toggles the flag of the first host application found, checking in the order Excel,
          // Word, Outlook, PowerPoint. Each note is saved and then all controls are cleared.
          if (AddinModule.CurrentInstance.ExcelApp != null)
            nt.applications = nt.Applications ^ OfficeApplications.Excel;
          else if (AddinModule.CurrentInstance.WordApp != null)
            nt.applications = nt.Applications ^ OfficeApplications.Word;
          else if (AddinModule.CurrentInstance.OutlookApp != null)
            nt.applications = nt.Applications ^ OfficeApplications.Outlook;
          else if (AddinModule.CurrentInstance.PowerPointApp != null)
            nt.applications = nt.Applications ^ OfficeApplications.PowerPoint;
          Notes.Save(Notes.NoteFromNoteControl(nt), this);
        }
        RemoveAllNoteControls();
        NotesList.Clear();
        this.Invalidate();
        this.ResumeLayout();
      }
    }
    
    private void bmEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
      {
        if (LatestMenuShownControl.Link == LinkType.None)
        {
          try
          {
            // An unlinked note is brought to the front and saved before editing. Any exception in
            // this step is swallowed, so editing still starts.
            int pos = Notes.GetFrontPosition(LatestMenuShownControl);
            if (pos != LatestMenuShownControl.Position)
            {
              LatestMenuShownControl.Position = Notes.GetFrontPosition(LatestMenuShownControl);
              this.Controls.SetChildIndex(LatestMenuShownControl, 0);
              this.Controls.SetChildIndex(LatestMenuShownControl.ShadowControl, 0);
              CompliteEditNote(LatestMenuShownControl);
            }
          }
          catch {; }
          
          // A different note that is still open in the editor is committed first, because the
          // editor is shared.
          if (EditingNote != null && EditingNote != LatestMenuShownControl &&
              this.mEditor != null && this.mEditor.Visible && EditingNote != null)            
                EditingNote.StopEditNote(true);

          LatestMenuShownControl.StartEditNote();
        }
      }
    }
    
    private void bmRemove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
        RemoveNote(LatestMenuShownControl);
    }
   
    private void bmBringToFront_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
      {
        // Saved only when the note has text, then the note and its shadow are moved to child index
        // 0.
        LatestMenuShownControl.Position = Notes.GetFrontPosition(LatestMenuShownControl);
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);

        this.Controls.SetChildIndex(LatestMenuShownControl, 0);
        this.Controls.SetChildIndex(LatestMenuShownControl.ShadowControl, 0);
        LatestMenuShownControl.Invalidate();
       }
    }

    private void bmBringToBackground_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
      {
        LatestMenuShownControl.Position = Notes.GetBackgroundPosition(LatestMenuShownControl);
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);

        // Moves the note and then its shadow to the last child index, putting the pair at the
        // back.
        this.Controls.SetChildIndex(LatestMenuShownControl, this.Controls.Count - 1);
        this.Controls.SetChildIndex(LatestMenuShownControl.ShadowControl, this.Controls.Count - 1);
        LatestMenuShownControl.Invalidate();
      }
    }
    
    private void bmExcel_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (CheckFromChangeState)
        return;
      if (LatestMenuShownControl != null)
      {
        // Checking sets the Excel flag. Unchecking XORs it; since the box showed it as set, this
        // clears it. CompliteEditNote may then drop the control if the note is no longer pinned
        // here, and the menu is resynced.
        if (cbmExcel.Checked)
          LatestMenuShownControl.Applications |= OfficeApplications.Excel;
        else
          LatestMenuShownControl.Applications ^= OfficeApplications.Excel;
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);
      }
      ChangeNoteMenuButtonsState();
    }

    private void bmWord_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (CheckFromChangeState)
        return;
      if (LatestMenuShownControl != null)
      {
        // Same as the Excel handler, for the Word flag.
        if (cbmWord.Checked)
          LatestMenuShownControl.Applications |= OfficeApplications.Word;
        else
          LatestMenuShownControl.Applications ^= OfficeApplications.Word;
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);
      }
      ChangeNoteMenuButtonsState();
    }

    private void bmOutlook_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (CheckFromChangeState)
        return;
      if (LatestMenuShownControl != null)
      {
        // Same as the Excel handler, for the Outlook flag.
        if (cbmOutlook.Checked)
          LatestMenuShownControl.Applications |= OfficeApplications.Outlook;
        else
          LatestMenuShownControl.Applications ^= OfficeApplications.Outlook;
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);
      }
      ChangeNoteMenuButtonsState();
    }

    private void bmPowerPoint_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (CheckFromChangeState)
        return;
      if (LatestMenuShownControl != null)
      {
        // Same as the Excel handler, for the PowerPoint flag.
        if (cbmPowerPoint.Checked)
          LatestMenuShownControl.Applications |= OfficeApplications.PowerPoint;
        else
          LatestMenuShownControl.Applications ^= OfficeApplications.PowerPoint;
        if (LatestMenuShownControl.Text != string.Empty)
            CompliteEditNote(LatestMenuShownControl);
      }
      ChangeNoteMenuButtonsState();
    }

    private void bmAutosize_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
      {
        // The new size is saved only when the note has text.
        LatestMenuShownControl.SetAutoSize(true);
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);
      }
    }

    private void bmRegularize_ItemClick(object sender, ItemClickEventArgs e)
    {
        AutoRegularizeNotes();
    }

    private void bmConvertToText_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
      {
        // The converted note is repainted and, when it has text, saved.
        LatestMenuShownControl.ConvertToText();
        LatestMenuShownControl.Invalidate();
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);
      }
    }
    
    private void bmYellow_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
      {
        // Each color item sets the note's skin and saves it only when the text is not empty.
        LatestMenuShownControl.Skin = NoteSkinType.Yellow;
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);
      }
    }

    private void bmBlue_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
      {
        LatestMenuShownControl.Skin = NoteSkinType.Blue;
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);
      }
    }

    private void bmGreen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
      {
        LatestMenuShownControl.Skin = NoteSkinType.Green;
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);
      }
    }
    private void bmMagenta_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      if (LatestMenuShownControl != null)
      {
        LatestMenuShownControl.Skin = NoteSkinType.Magenta;
        if (LatestMenuShownControl.Text != string.Empty)
          CompliteEditNote(LatestMenuShownControl);
      }
    }

    private void bmHelp_ItemClick(object sender, ItemClickEventArgs e)
    {
      adxHtmlHelp.ShowHelp(Path.Combine(adxUtils.GetAppDirectory(), Path.GetFileName("help.chm")), "/first-start.html");
    }

    private void bmAbout_ItemClick(object sender, ItemClickEventArgs e)
    {
      Utils.ShowAboutForm(BarItemVisibility.Always);
    }

    private void mnuNote_CloseUp(object sender, EventArgs e)
    {
      // Clears the flag when the note menu closes.
      MenuNotesShown = false;
    }    
    #endregion
  }


}
