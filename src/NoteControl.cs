/*
 * Draws a sticky note inside a NotesGroupControl and keeps a separate ShadowControl strip under
 * the note, matching its position, width and visibility. A left press is sorted by where it lands.
 * On the size grip it starts a resize, previewed as a dashed frame on screen and applied and saved
 * on release. On the close button, the click removes the note. Anywhere else it starts a
 * drag-and-drop at the first mouse move, and a press on the text that leaves the note where it was
 * is treated as a click. A click on the text either opens the group's shared editor over the note
 * or opens the note's file or Outlook link. ResizeBaseRectangles recomputes the button and text
 * rectangles from the current size and DPI, and OnPaint calls it first, so the hit tests use the
 * layout of the last paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

namespace ObroVik.AddIns.ofSimpleNotes
{
    /// <summary>
    /// The note's interaction state is held in the flags _isSizing, _isDragging,
    /// _isCloseButtonClicked and _textRectangleClicked. OnMouseDown sets them, and the move, up and
    /// click handlers read them and clear them.
    /// </summary>
    public class NoteControl : UserControl
    {
        #region Constructors

        private IContainer components;
        internal int ID = -1;

        public NoteControl(NotesGroupControl parentGroup)
        {
            // Layout is suspended while styles, fonts and the initial size are set, so it runs
            // once at ResumeLayout.
            SuspendLayout();

            DoubleBuffered = true;
            // With user painting, painting only in WM_PAINT and double buffering, OnPaint draws
            // the whole note off-screen with no separate background erase. With Selectable turned
            // off, a click does not give the note focus.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer |
                     ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, false);
            UpdateStyles();
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = false;

            // The same StringFormat is used to measure text in GetAutoSizeForText and to draw it
            // in OnPaint, so measured and painted text wrap alike. EllipsisWord cuts text that
            // overflows at a word boundary and adds an ellipsis.
            _sFormat = new StringFormat();
            _sFormat.LineAlignment = StringAlignment.Near;
            _sFormat.Alignment = StringAlignment.Near;
            _sFormat.Trimming = StringTrimming.EllipsisWord;

            // ParentGroup must be set before InitializeComponent, because setting Size there can
            // raise OnSizeChanged, which reads ParentGroup.mEditor.
            ParentGroup = parentGroup;
            // This goes through the property setter. applications starts as None, and the new
            // value is neither None nor missing any flag, so the unpin test finds no running
            // application left out and no prompt appears.
            Applications = OfficeApplications.Excel | OfficeApplications.Word | OfficeApplications.Outlook | OfficeApplications.PowerPoint;

            InitializeComponent();

            ResumeLayout();

            Created = DateTime.Now;
            Link = LinkType.None;
            LinkText = "";

            // The shadow is a sibling in the group, not a child of the note, so it can be drawn
            // just below the note's bottom edge. Its minimum and maximum heights are equal, which
            // fixes it at 7 pixels tall. This needs a non-null parentGroup.
            ShadowControl = new ShadowControl();
            ShadowControl.ParentNoteControl = this;
            ShadowControl.MinimumSize = new Size(0, 7);
            ShadowControl.MaximumSize = new Size(0, 7);
            ShadowControl.Location = new Point(Location.X, Bottom);
            ShadowControl.SetStandardWidth();
            ParentGroup.Controls.Add(ShadowControl);
        }

        #endregion //Constructors

        #region Properties

        internal OfficeApplications applications = OfficeApplications.None;

        /// <summary>
        /// The note's Office application flags. Setting the same value does nothing. Setting None
        /// asks the user to confirm deletion. A value that drops the flag of any application the
        /// add-in holds a reference to asks to confirm unpinning. A No answer to either leaves the
        /// value unchanged. Example: with only Word held, going from Excel|Word to Excel prompts,
        /// but going to Word does not.
        /// </summary>
        internal OfficeApplications Applications
        {
            get { return applications; }
            set
            {
                if (applications != value)
                {
                    bool Allow = true;
                    if (value == OfficeApplications.None)
                    {
                        if (MessageBox.Show("Are you sure you want to delete this note?", "Note and Do for Microsoft Office", 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            Allow = false;
                        }
                    }
                    else
                    {
                        // This condition has no braces; the message box test below is its whole
                        // body. So the unpin prompt appears only when some held application's flag
                        // is absent from the new value.
                        if (((AddinModule.CurrentInstance.ExcelApp != null) && ((value & OfficeApplications.Excel) != OfficeApplications.Excel)) || ((AddinModule.CurrentInstance.WordApp != null) && ((value & OfficeApplications.Word) != OfficeApplications.Word))
                            || ((AddinModule.CurrentInstance.PowerPointApp != null) && ((value & OfficeApplications.PowerPoint) != OfficeApplications.PowerPoint)) || ((AddinModule.CurrentInstance.OutlookApp != null) && ((value & OfficeApplications.Outlook) != OfficeApplications.Outlook)))
                        if (MessageBox.Show("Are you sure you want to unpin this note from the current application?", "Note and Do for Microsoft Office",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                Allow = false;
                            }
                    }
                    if (Allow)
                    {
                        applications = value;
                        Invalidate();
                    }
                }
            }
        }


        /// <summary>
        /// Hit-test and layout rectangles, in client coordinates. ResizeBaseRectangles fills them
        /// from the current DisplayRectangle and DPI, and they stay empty until it first runs.
        /// </summary>
        Rectangle _closeButtonRectangle;

        internal Rectangle CloseButtonRectangle
        {
            get { return _closeButtonRectangle; }
            set { _closeButtonRectangle = value; }
        }

        /// <summary>
        /// The cursor built from the note's bitmap for dragging. The note owns it: DragNote
        /// disposes the old one before making a new one, and Dispose frees the last.
        /// </summary>
        private Cursor _controlDraggedCursor = null;
        internal DateTime Created;

        Rectangle _headRectangle;

        internal Rectangle HeadRectangle
        {
            get { return _headRectangle; }
            set { _headRectangle = value; }
        }

        /// <summary>
        /// Width and height at the start of a resize press, the base from which DrawResizePreview
        /// and OnMouseUp add the mouse movement.
        /// </summary>
        int _firstSizeHeight;
        int _firstSizeWidth;

        /// <summary>
        /// An underlined copy of Font, created in InitializeComponent and used only to paint the
        /// text of linked notes.
        /// </summary>
        private Font _fontLink;

        bool _isCloseButtonClicked;
        private bool _isDragging;

        private bool _isMouseOver;

        /// <summary>
        /// Controls whether OnPaint draws the size and close buttons. It repaints only when the
        /// value actually changes.
        /// </summary>
        internal bool IsMouseOver
        {
            get { return _isMouseOver; }
            set
            {
                if (_isMouseOver != value)
                {
                    _isMouseOver = value;
                    Invalidate();
                }
            }
        }

        private bool _isSizing;

        internal LinkType Link;
        internal string LinkText;
        internal NotesGroupControl ParentGroup;

        Rectangle _printTextRectangle;

        internal Rectangle PrintTextRectangle
        {
            get { return _printTextRectangle; }
            set { _printTextRectangle = value; }
        }

        /// <summary>
        /// Compared with Notes.GetFrontPosition on a press, to decide whether the note must be
        /// moved to the front of the group.
        /// </summary>
        internal int Position;

        StringFormat _sFormat;

        internal ShadowControl ShadowControl;

        Rectangle _sizeRectangle;

        internal Rectangle SizeRectangle
        {
            get { return _sizeRectangle; }
            set { _sizeRectangle = value; }
        }

        /// <summary>
        /// Selects which skin bitmap OnPaint takes every border, centre and size button piece from.
        /// </summary>
        public NoteSkinType skin = NoteSkinType.Yellow;

        public NoteSkinType Skin
        {
            get { return skin; }
            set
            {
                if (skin != value)
                {
                    skin = value;
                    Invalidate();
                }
            }
        }

        Rectangle _textRectangle;

        internal Rectangle TextRectangle
        {
            get { return _textRectangle; }
            set { _textRectangle = value; }
        }

        /// <summary>
        /// Recorded on a press in the text area, together with the note's location at that moment.
        /// After the drag loop, DragNote treats an unchanged location as a click rather than a
        /// move.
        /// </summary>
        private bool _textRectangleClicked = false;
        private Point _textRectangleClickedLocation;

        /// <summary>
        /// The last preview frame drawn, in screen coordinates; Empty means no frame is on screen.
        /// Reversible frames invert the pixels, so drawing the same rectangle a second time erases
        /// it.
        /// </summary>
        internal Rectangle PreviousPreviewRect = Rectangle.Empty;

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Packs the note text both as plain text and as an HTML fragment, so a drop target that
        /// takes either format receives it.
        /// </summary>
        private DataObject CreateDataFormats(string str)
        {
            DataObject o = new DataObject();
            o.SetData(str);
            o.SetData(DataFormats.Html, Utils.ConvertToHtmlFragment(str));
            return o;
        }

        internal void ConvertToText()
        {
            Link = LinkType.None;
            LinkText = string.Empty;
        }

        /// <summary>
        /// Measures the size the note needs for the given text, in pixels. The width starts from
        /// the widest word group plus 2. It is raised to the default note width less the space
        /// taken by the chrome, then capped 20 scaled pixels short of the group's right edge. The
        /// height is then measured by wrapping the text at that width, with a period appended.
        /// Afterwards the chrome and the default-size minimums are added.
        /// </summary>
        internal Size GetAutoSizeForText(string TextForSize)
        {
            Graphics g = CreateGraphics();
            int Height = 0;
            int Width = 0;
            int CurrMaxWordLength;
            int MaxNoteSize;
            if (g != null)
            {
                CurrMaxWordLength = GetMaxWordLength(TextForSize + ".", g, Font);
                // Width is still 0 here, so this always sets it to the measured width plus 2.
                if (CurrMaxWordLength >= Width)
                {
                    Width = CurrMaxWordLength + 2;
                }
                // The chrome is the control width minus the PrintTextRectangle width. Example:
                // with a default width of 200, a control 200 wide and a print rectangle 180 wide,
                // the text width becomes at least 200 - 20 = 180.
                if (Width < this.GetSizeFromDpiInt(Consts.NoteDefaultSize.Width) - (this.Width - PrintTextRectangle.Width))
                {
                    Width = this.GetSizeFromDpiInt(Consts.NoteDefaultSize.Width) - (this.Width - PrintTextRectangle.Width);
                }
                // Keeps the note from growing past the group's right edge, leaving a 20 pixel
                // margin scaled for DPI.
                MaxNoteSize = ParentGroup.Size.Width - this.Left - this.GetSizeFromDpiInt(20f);
                if (Width >= MaxNoteSize)
                {
                    Width = MaxNoteSize;
                }
                Height = Convert.ToInt32(g.MeasureString(TextForSize + ".", Font, Width, _sFormat).Height) + 5;
            }
            // The Graphics object is disposed once measuring is done, before the height and width
            // sums below.
            if (g != null)
            {
                g.Dispose();
            }
            g = null;
            // Adds the close-button band at the top and the size-grip band at the bottom to the
            // text height.
            int AHeight = Height + CloseButtonRectangle.Height + SizeRectangle.Height;
            
            // The chrome width is added back only once the layout rectangles exist. Before the
            // first ResizeBaseRectangles, only the text width and the default minimum apply.
            if (PrintTextRectangle.IsEmpty == false)
            {
                Width += (this.Width - PrintTextRectangle.Width);
            }
            if (AHeight < this.GetSizeFromDpiInt(Consts.NoteDefaultSize.Height))
            {
                AHeight = this.GetSizeFromDpiInt(Consts.NoteDefaultSize.Height);
            }
            if (Width < this.GetSizeFromDpiInt(Consts.NoteDefaultSize.Width))
            {
                Width = this.GetSizeFromDpiInt(Consts.NoteDefaultSize.Width);
            }
            return new Size(Width, AHeight);
        }

        /// <summary>
        /// Returns a new note-sized bitmap holding only a semi-transparent 2 pixel black outline;
        /// the note's content is not drawn into it. The caller owns the bitmap.
        /// </summary>
        internal Bitmap GetControlBitmap()
        {
            Bitmap bmp = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bmp);
            Pen p = new Pen(Color.FromArgb(100, Color.Black), 2);
            g.DrawRectangle(p, new Rectangle(1, 1, bmp.Width - 2, bmp.Height - 2));
            if (p != null)
            {
                p.Dispose();
            }
            p = null;
            if (g != null)
            {
                g.Dispose();
            }
            g = null;
            return bmp;
        }

        /// <summary>
        /// Estimates the widest line the text should allow. It splits the text on spaces and,
        /// starting at each word, measures a window of up to "it" words joined by spaces. The
        /// result is the widest measurement rounded, plus 1, plus 1 again. Null returns 0. Example:
        /// 20 words give it = 20 / 8 + 1 = 3, so three-word windows are measured, and shorter ones
        /// near the end.
        /// </summary>
        internal static int GetMaxWordLength(string CurrString, Graphics g, Font CurrFont)
        {
            if (CurrString == null)
            {
                return 0;
            }
            int Result = 0;
            SizeF ss;
            string[] tw = CurrString.Split(new char[] { ' ' });
            // The window grows with the word count: 1 to 7 words measure single words, 8 to 15
            // measure pairs, and 16 to 23 measure triples.
            int it = tw.Length / 8 + 1;
            string curstr = string.Empty;
            for (int i = 0; i < tw.Length; i++)
            {
                curstr = string.Empty;
                for (int j = 0; j < it; j++)
                {
                    if (i + j >= tw.Length)
                    {
                        break;
                    }
                    curstr += curstr == string.Empty ? "" : " ";
                    curstr += tw[i + j];
                }
                ss = g.MeasureString(curstr, CurrFont);
                if (ss.Width > Result)
                {
                    Result = Convert.ToInt32(ss.Width) + 1;
                }
            }
            return Result + 1;
        }
        /// <summary>
        /// Scales a size given at 96 DPI by the horizontal DPI of this control's Graphics, rounding
        /// to the nearest integer. Example: 20 at 144 DPI gives 30. Each call creates and disposes
        /// its own Graphics object.
        /// </summary>
        internal int GetSizeFromDpiInt(float BaseSize)
        {
            Graphics ss;
            ss = CreateGraphics();
            float ResSize = BaseSize * (ss.DpiX / 96f);
            ss.Dispose();
            ss = null;
            return Convert.ToInt32(ResSize);
        }

        public void DragNote(int OffsetX, int OffsetY)
        {
            // Cleared as the drag starts: under Mono the drag loop still delivers mouse moves
            // here, and OnMouseMove must not start a second drag from them.
            _isDragging = false;
            // Recorded in the group before the drag begins, so the drop side can find which note
            // is being moved.
            ParentGroup.LatestDraggedControl = this;
            if (_controlDraggedCursor != null)
            {
                _controlDraggedCursor.Dispose();
            }
            _controlDraggedCursor = null;
            // The cursor's hotspot is the press offset, so the outline stays in the same place
            // under the pointer as the note it stands for.
            Bitmap bmp = GetControlBitmap();
            if (bmp != null)
            {
                _controlDraggedCursor = WinAPI.CreateCursor(bmp, OffsetX, OffsetY);
                bmp.Dispose();
                bmp = null;
            }
            // DoDragDrop runs a modal loop and returns only after the drop or cancel. The code
            // below runs after the drag has finished.
            DragDropEffects dde = DoDragDrop(CreateDataFormats(Text), DragDropEffects.Move);
            Cursor = Cursors.Default;
            if ((dde & DragDropEffects.Move) == DragDropEffects.Move)
            {
                Control LatestMoved = ParentGroup.LatestDraggedControl;
            }
            _isDragging = false;
            // A press on the text that left the note in the same place counts as a click. An
            // unlinked note is brought to the front and opened for editing; a linked note opens
            // its link.
            if (_textRectangleClicked && (_textRectangleClickedLocation == this.Location))
            {
                if (Link == LinkType.None)
                {
                    // Exceptions from reordering are swallowed, so editing still starts.
                    try
                    {
                        int pos = Notes.GetFrontPosition(this);
                        if (pos != Position)
                        {
                            Position = Notes.GetFrontPosition(this);
                            // Both are moved to index 0, the front: first the note, then its
                            // shadow. The shadow ends at index 0 and the note at index 1.
                            ParentGroup.Controls.SetChildIndex(this, 0);
                            ParentGroup.Controls.SetChildIndex(ShadowControl, 0);
                        }
                    }
                    catch
                    {
                    }
                    StartEditNote();
                }
                else
                {
                    OpenLink();
                }
            }

        }

        internal void DrawReversibleRectangle(Rectangle Rect)
        {

            // Draws in screen coordinates directly on the screen, not on this control. Calling it
            // again with the same rectangle restores the pixels.
            ControlPaint.DrawReversibleFrame(Rect, Color.FromArgb(100, Color.Black), FrameStyle.Dashed);
        }

        /// <summary>
        /// Draws the dashed resize frame. The new size is the start size plus the mouse movement
        /// since the press, held at least at Consts.NoteMinimumSize, and anchored at the note's
        /// top-left corner on screen. Example: start 200x150, pressed at (190,140), mouse now at
        /// (230,120) gives 240x130. The frame is redrawn only when the size changes, erasing the
        /// old one first.
        /// </summary>
        internal void DrawResizePreview(MouseEventArgs e)
        {
            Size NewSize;
            Point nTopLeft = ParentGroup.PointToScreen(this.Location);
            NewSize = new Size((_firstSizeWidth + e.X - clickOffsetX), (_firstSizeHeight + e.Y - clickOffsetY));
            if (NewSize.Width < Consts.NoteMinimumSize.Width)
            {
                NewSize = new Size(Consts.NoteMinimumSize.Width, NewSize.Height);
            }
            if (NewSize.Height < Consts.NoteMinimumSize.Height)
            {
                NewSize = new Size(NewSize.Width, Consts.NoteMinimumSize.Height);
            }
            Rectangle NewRect = new Rectangle(nTopLeft.X, nTopLeft.Y, NewSize.Width, NewSize.Height);
            if ((NewRect.Width != PreviousPreviewRect.Width) || (NewRect.Height != PreviousPreviewRect.Height))
            {
                if (PreviousPreviewRect.IsEmpty == false)
                {
                    DrawReversibleRectangle(PreviousPreviewRect);
                }
                DrawReversibleRectangle(NewRect);
            }
            // Stored even when nothing was redrawn, so it always holds the frame that is currently
            // on screen.
            PreviousPreviewRect = NewRect;
        }

        /// <summary>
        /// Repaints every ShadowControl in the group whose bounds overlap this note's bounds. Those
        /// shadows are separate controls, and repainting the note does not cover them.
        /// </summary>
        internal void InvalidateShadowsIntersections()
        {
            Rectangle r_i, r_j;
            r_i = new Rectangle(Location.X, Location.Y, Width, Height);
            if (ParentGroup != null)
            {
                foreach (Control i in ParentGroup.Controls)
                {
                    if (i is ShadowControl)
                    {
                        r_j = new Rectangle(i.Location.X, i.Location.Y, i.Width, i.Height);
                        if (r_i.IntersectsWith(r_j))
                        {
                            (i as ShadowControl).InvalidateEx();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The press point in client coordinates. It is the hotspot of the drag cursor and the
        /// origin from which the resize delta is measured.
        /// </summary>
        internal int clickOffsetX, clickOffsetY;

        #endregion //Methods

        #region Events

// ReSharper disable InconsistentNaming

        public void StartEditNote() 
        {
            // Recomputes the layout first, so TextRectangle is current before the editor is
            // attached to this note. Nothing happens while the editor is already visible, so only
            // one note is edited at a time.
            ResizeBaseRectangles();
            if ((ParentGroup != null) && (ParentGroup.mEditor != null) && (ParentGroup.mEditor.Visible == false))
            {
                ParentGroup.mEditor.Visible = false;
                ParentGroup.EditingNote = this;
                ParentGroup.EditComplite = false;
                ParentGroup.mEditor.EditedNote = this;
                ParentGroup.mEditor.Visible = true;
                // The editor and, below, the pin bar are moved to index 0 of the parent's
                // controls, so they sit above every note.
                this.Parent.Controls.SetChildIndex(ParentGroup.mEditor, 0);
                // The pin bar is made on first use: its constructor creates its window, which needs
                // the group's window to exist to become its child.
                if (ParentGroup.mHostsForm == null) ParentGroup.Controls.Add(ParentGroup.mHostsForm = new EditHostsForm());
                ParentGroup.mHostsForm.EditedNote = this;
                ParentGroup.mHostsForm.Visible = true;
                this.Parent.Controls.SetChildIndex(ParentGroup.mHostsForm, 0);
                // Gives the editor keyboard focus; the note itself is not selectable.
                ParentGroup.mEditor.Focus();
                Invalidate();
            }
        }

        /// <summary>
        /// Ends editing. When asked to, the editor text is copied into the note. The editor and pin
        /// bar are then detached and the editor cleared and hidden, and the group is told through
        /// CompliteEditNote. mHostsForm must already exist, which StartEditNote ensures.
        /// </summary>
        public void StopEditNote(bool SaveChanges)
        {
            // Hides the hover buttons; OnMouseLeave keeps them shown while this note is the one
            // being edited.
            IsMouseOver = false;
            ParentGroup.EditComplite = true; 
            if (SaveChanges)
            { 
                Text = (ParentGroup.mEditor as NotesEditControl).Text;
            }
            // Editor events are switched off before the Clear, ClearUndo and hide steps that
            // follow.
            ParentGroup.mEditor.RaiseEditorEvents = false;
            ParentGroup.mEditor.EditedNote = null;
            ParentGroup.mEditor.Clear();
            ParentGroup.mEditor.ClearUndo();
            ParentGroup.mEditor.Visible = false;
            ParentGroup.mHostsForm.EditedNote = null;
            ParentGroup.EditComplite = false;
            ParentGroup.EditingNote = null;
            ParentGroup.CompliteEditNote(this);
        }

                              

        /// <summary>
        /// The null check covers a note that has been disposed, since Dispose sets ShadowControl to
        /// null.
        /// </summary>
        public void SetShadowStandardWidth()
        {
            if (ShadowControl != null)
            {
                ShadowControl.SetStandardWidth();
            }
        }

        internal void SetAutoSize()
        {
            SetAutoSize(false);
        }

        internal void SetAutoSize(bool MustDo)
        {
            
            // Setting Size raises OnSizeChanged, which resizes and moves the shadow and, during
            // editing, resizes the editor.
            Size = GetAutoSizeForText(Text);
            Invalidate();
            
        }

        #region UseControlMethodsEvents

        /// <summary>
        /// Shows the note-shaped cursor only while a move is allowed and the pointer is inside the
        /// group's client area. Outside it, or for any other effect, the default drag cursors are
        /// used.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
        {
            if ((gfbevent.Effect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                Point nPoint = ParentGroup.PointToClient(Control.MousePosition);
                if (ParentGroup.ClientRectangle.Contains(nPoint))
                {
                    gfbevent.UseDefaultCursors = false;
                    Cursor.Current = this._controlDraggedCursor;
                    return;
                }
                gfbevent.UseDefaultCursors = true;
                return;
            }
            gfbevent.UseDefaultCursors = true;
        }

        /// <summary>
        /// Each repaint of the note also repaints its own shadow and every shadow it overlaps,
        /// before the base handler runs.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            if (ShadowControl != null)
            {
                ShadowControl.Invalidate();
                ShadowControl.InvalidateEx();
            }
            InvalidateShadowsIntersections();
            base.OnInvalidated(e);    
        }

        /// <summary>
        /// Acts on the region recorded in OnMouseDown. A close-button press removes the note. A
        /// text-area click edits or opens the link, except while a resize is in progress.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_isCloseButtonClicked)
                {
                    ParentGroup.RemoveNote(this);
                }
                else if (!_isSizing)
                {
                    if (TextRectangle.Contains(new Point(e.X, e.Y)))
                    {
                        if (Link == LinkType.None)
                        {
                            StartEditNote();
                        }
                        else
                        {
                            OpenLink();
                        }
                    }
                }
            }
            base.OnMouseClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Cleared on every press, so only a press that lands in the text area counts as a text
            // click in DragNote.
            _textRectangleClicked = false;
            // Only single left presses are classified; a double-click press skips all of this.
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                _isCloseButtonClicked = false;
                clickOffsetX = e.X;
                clickOffsetY = e.Y;
                // Regions are tested in order of priority: size grip, close button, print text
                // area, then the rest of the note, which starts a move.
                if (SizeRectangle.Contains(new Point(e.X, e.Y)))
                {
                    _firstSizeWidth = Width;
                    _firstSizeHeight = Height;
                    _isSizing = true;
                }
                else
                {
                    if (CloseButtonRectangle.Contains(new Point(e.X, e.Y)))
                    {
                        _isCloseButtonClicked = true;
                    }
                    else if (PrintTextRectangle.Contains(new Point(e.X, e.Y)))
                    {
                        // A press on the text of another note first commits that note's edit with
                        // its changes saved.
                        if ((ParentGroup.EditingNote != null) && (ParentGroup.EditingNote != this) && 
                            (ParentGroup.mEditor != null) && (ParentGroup.mEditor.Visible) && (ParentGroup.EditingNote != null))
                        {
                            ParentGroup.EditingNote.StopEditNote(true);
                        }
                        _textRectangleClicked = true;
                        _textRectangleClickedLocation = Location;
                        Cursor = Cursors.SizeAll;
                        _isDragging = true;
                    }
                    else
                    {
                        _isDragging = true;
                    }
                }
                try
                {
                    // The note is brought to the front unless it is the note being edited with the
                    // editor showing. Reordering exceptions are ignored. For presses outside the
                    // text area, the group is also told through CompliteEditNote.
                    if ((ParentGroup.EditingNote == null) || (ParentGroup.EditingNote != this) || (ParentGroup.mEditor == null) || (ParentGroup.mEditor.Visible == false))
                    {
                        int pos = Notes.GetFrontPosition(this);
                        if (pos != Position)
                        {
                            int oldPos = Position;
                            Position = Notes.GetFrontPosition(this);
                            if (oldPos != Position)
                            {
                                ParentGroup.Controls.SetChildIndex(this, 0);
                                ParentGroup.Controls.SetChildIndex(ShadowControl, 0);
                                if (!_textRectangleClicked)
                                {
                                    ParentGroup.CompliteEditNote(this);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            IsMouseOver = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            Cursor = Cursors.Default;
            // Requires mEditor to be non-null. The note being edited keeps its hover buttons after
            // the pointer leaves.
            if (ParentGroup.mEditor.EditedNote != this)
            {
                IsMouseOver = false;
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Cursor priority: close button gives a hand; the text of a linked note gives a hand;
            // other text gives an I-beam; the size grip or an active resize gives the diagonal
            // arrow; anything else gives the move arrows.
            if (CloseButtonRectangle.Contains(new Point(e.X, e.Y)) && !_isSizing)
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                if (PrintTextRectangle.Contains(new Point(e.X, e.Y)) && Link != LinkType.None && !_isSizing && !_isDragging)
                {
                    this.Cursor = Cursors.Hand;
                }
                else
                {
                    if (PrintTextRectangle.Contains(new Point(e.X, e.Y)) && !_isSizing && !_isDragging)
                    {
                        Cursor = Cursors.IBeam;
                    }
                    else if (SizeRectangle.Contains(new Point(e.X, e.Y)) || _isSizing)
                    {
                        Cursor = Cursors.SizeNWSE;
                    }
                    else
                    {
                        Cursor = Cursors.SizeAll;
                    }
                }
            }
            // The first move after a press starts the drag; DragNote clears the flag.
            if (_isDragging)
            {
                DragNote(clickOffsetX, clickOffsetY);
            }
            if (_isSizing)
            {
                DrawResizePreview(e);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends a resize: erases the last preview frame, applies the size from the same
            // start-plus-delta formula, repaints and saves the note. The control's MinimumSize
            // bounds the size that is applied.
            if (_isSizing)
            {
                _isSizing = false;
                if (PreviousPreviewRect.IsEmpty == false)
                {
                    DrawReversibleRectangle(PreviousPreviewRect);
                }
                PreviousPreviewRect = Rectangle.Empty;
                Size = new Size((_firstSizeWidth + e.X - clickOffsetX), (_firstSizeHeight + e.Y - clickOffsetY));
                Invalidate();
                Notes.Save(Notes.NoteFromNoteControl(this), ParentGroup);
            }
            if (_isDragging)
            {
                _isDragging = false;
            }

            // A right-button release with no modifier keys opens the note menu at the pointer and
            // records this note as the menu's target.
            if ((e.Button == MouseButtons.Right)&&(Control.ModifierKeys == Keys.None))
            {
                ParentGroup.LatestMenuShownControl = this;
                ParentGroup.ChangeNoteMenuButtonsState();
                ParentGroup.MenuNotesShown = true;
                this.ParentGroup.mnuNote.ShowPopup(this.PointToScreen(new Point(e.X,e.Y)));
            }

            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Layout is recomputed on every paint, so the hit-test rectangles always match the
            // size last painted.
            ResizeBaseRectangles();

            // Draw the background 

            Rectangle sp = ResourcesManager.GetSkinPart(SkinParts.TopLeft);
            // The skin is drawn in nine pieces. The four corners keep their source size, the top,
            // bottom, left and right edges are stretched between the corners, and the centre fills
            // what remains.
            Rectangle rd = new Rectangle(0, 0, sp.Width, sp.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), rd, sp, GraphicsUnit.Pixel);

            sp = ResourcesManager.GetSkinPart(SkinParts.TopRight);
            Rectangle topRightRect = new Rectangle(DisplayRectangle.Width - sp.Width, 0, sp.Width, sp.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), topRightRect, sp, GraphicsUnit.Pixel);

            sp = ResourcesManager.GetSkinPart(SkinParts.Top);
            Rectangle topRect = new Rectangle(rd.Width, 0, this.DisplayRectangle.Width - rd.Width - topRightRect.Width, sp.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), topRect, sp, GraphicsUnit.Pixel);

            sp = ResourcesManager.GetSkinPart(SkinParts.BottomLeft);
            Rectangle bottomLeftRect = new Rectangle(0, this.DisplayRectangle.Height - sp.Height, sp.Width, sp.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), bottomLeftRect, sp, GraphicsUnit.Pixel);

            sp = ResourcesManager.GetSkinPart(SkinParts.BottomRight);
            Rectangle bottomRightRect = new Rectangle(DisplayRectangle.Width - sp.Width, this.DisplayRectangle.Height - sp.Height, sp.Width, sp.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), bottomRightRect, sp, GraphicsUnit.Pixel);


            sp = ResourcesManager.GetSkinPart(SkinParts.Bottom);
            Rectangle bottomRect = new Rectangle(bottomLeftRect.Width, this.DisplayRectangle.Height - sp.Height, this.DisplayRectangle.Width - bottomLeftRect.Width - bottomRightRect.Width, sp.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), bottomRect, sp, GraphicsUnit.Pixel);

            sp = ResourcesManager.GetSkinPart(SkinParts.Left);
            Rectangle leftRect = new Rectangle(0, rd.Height, sp.Width, this.DisplayRectangle.Height - rd.Height - bottomLeftRect.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), leftRect, sp, GraphicsUnit.Pixel);

            sp = ResourcesManager.GetSkinPart(SkinParts.Right);
            Rectangle rightRect = new Rectangle(DisplayRectangle.Width - sp.Width, topRightRect.Height, sp.Width, DisplayRectangle.Height - topRightRect.Height - bottomRightRect.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), rightRect, sp, GraphicsUnit.Pixel);

            sp = ResourcesManager.GetSkinPart(SkinParts.Center);
            Rectangle centreRect = new Rectangle(leftRect.Width, topRect.Height, this.DisplayRectangle.Width - leftRect.Width - rightRect.Width, DisplayRectangle.Height - topRect.Height - bottomRect.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), centreRect, sp, GraphicsUnit.Pixel);

            if (_isMouseOver)
            {
                sp = ResourcesManager.GetSkinPart(SkinParts.SizeButton);
                // The size button is centred across the grip, 3 scaled pixels below its top, and
                // comes from the skin bitmap. The close button below is centred in its rectangle
                // and comes from ButtonsBmp.
                Rectangle dRect = new Rectangle(SizeRectangle.X + (SizeRectangle.Width - GetSizeFromDpiInt(sp.Width)) / 2, SizeRectangle.Y + this.GetSizeFromDpiInt(3), this.GetSizeFromDpiInt(sp.Width), this.GetSizeFromDpiInt(sp.Height));
                e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(Skin), dRect, sp, GraphicsUnit.Pixel);

                sp = ResourcesManager.GetSkinPart(SkinParts.CloseButton);
                dRect = new Rectangle(CloseButtonRectangle.X + (CloseButtonRectangle.Width - GetSizeFromDpiInt(sp.Width)) / 2, CloseButtonRectangle.Y + (CloseButtonRectangle.Height - GetSizeFromDpiInt(sp.Height)) / 2, this.GetSizeFromDpiInt(sp.Width), this.GetSizeFromDpiInt(sp.Height));
                e.Graphics.DrawImage(ResourcesManager.ButtonsBmp, dRect, sp, GraphicsUnit.Pixel);
            }
            // Text uses ClearType grid fitting, is clipped to PrintTextRectangle and wraps with
            // the shared _sFormat. Linked notes use the underlined font.
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            SolidBrush b = new SolidBrush(this.ForeColor);
            if (Link == LinkType.None)
            {
                e.Graphics.DrawString(this.Text, Font, b, PrintTextRectangle, _sFormat);
            }
            else
            {
                e.Graphics.DrawString(this.Text, _fontLink, b, PrintTextRectangle, _sFormat);
            }
            if (b != null)
            {
                b.Dispose();
                b = null;
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            // While this note is being edited, the editor follows it at the TextRectangle offset,
            // and the pin bar sits directly above the note's top edge.
            if (ParentGroup.EditingNote != null)
            {
                if ((ParentGroup.EditingNote == this) && (ParentGroup.mEditor != null) && (ParentGroup.mEditor.Visible))
                {
                    ParentGroup.mEditor.Location = new Point(Location.X + TextRectangle.X, Location.Y + TextRectangle.Y);
                    ParentGroup.mHostsForm.Location = new Point(Location.X, Location.Y - ParentGroup.mHostsForm.Height);
                }
            }
            if (ShadowControl != null)
            {
                // The shadow stays attached to the note's bottom edge.
                ShadowControl.Location = new Point(Location.X, Bottom);
            }
            base.OnLocationChanged(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (ShadowControl != null)
            {
                ShadowControl.SetStandardWidth();
                ShadowControl.Location = new Point(Location.X, Bottom);
            }
            // Requires mEditor to be non-null. The editor is resized to the new text area only
            // when it is showing for this note.
            if (ParentGroup.mEditor.Visible && (ParentGroup.mEditor.EditedNote == this))
            {
                ResizeBaseRectangles();
                ParentGroup.mEditor.SetStandardSize();
            }
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// The shadow is shown and hidden together with its note.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (ShadowControl != null)
            {
                ShadowControl.Visible = Visible;
            }
            base.OnVisibleChanged(e);
        }

        #endregion //UseControlMethodsEvents
        #endregion //Events

        #region LinksFunctions

        /// <summary>
        /// Opens the note's link. A FilePath link holds paths separated by '?'; the folder of the
        /// first path is opened with every path selected. An OutlookItem link holds entry IDs
        /// separated by ';'. Split always returns at least one element, even for an empty LinkText.
        /// </summary>
        internal void OpenLink()
        {
            if (Link == LinkType.None)
            {
                return;
            }
            if (Link == LinkType.FilePath)
            {
                string[] items = LinkText.Split(new char[] { '?' });
                if (items.Length > 0)
                {
                    WinAPI.OpenFolderAndSelectFiles(Path.GetDirectoryName(items[0]), items);
                }
            }
            else if (Link == LinkType.OutlookItem)
            {
                string[] items = LinkText.Split(new char[] { ';' });
                if (items.Length > 0)
                {
                    OpenOutlookItems(items);
                }
            }
        }

        /// <summary>
        /// Shows each Outlook item by its entry ID. It uses the MAPI namespace of the Outlook
        /// instance the add-in holds. If there is none, it attaches to a running Outlook, or else
        /// starts one. Each non-empty ID is looked up and its Display method is called with false.
        /// Every COM object obtained here is released in a finally block.
        /// </summary>
        private void OpenOutlookItems(string[] ids)
        {
            if (ids.Length == 0)
            {
                return;
            } 
            Microsoft.Office.Interop.Outlook.Application app = null;
            Microsoft.Office.Interop.Outlook.NameSpace ns = null;
            try
            {
                if (AddinModule.CurrentInstance.OutlookApp != null)
                {
                    ns = (Microsoft.Office.Interop.Outlook.NameSpace) AddinModule.CurrentInstance.OutlookApp.GetNamespace("MAPI");
                }
                else
                {
                    // With no registered Outlook, ot is null and no application is created, so
                    // nothing opens. Mono, which has no COM activation, throws instead; ot stays null.
                    Type ot = null;
                    try { ot = Type.GetTypeFromProgID("Outlook.Application", false); } catch (NotImplementedException) { }

                    if (ot != null)
                    {
                        try
                        {
                            // GetActiveObject throws when no Outlook is running; the empty catch
                            // leaves app null, so the next step tries to create one.
                            app = Marshal.GetActiveObject("Outlook.Application") as Microsoft.Office.Interop.Outlook.Application;
                        }

                        catch
                        {
                        }
                    }
                    try
                    {
                        if (app == null)
                        {
                            app = Activator.CreateInstance(ot) as Microsoft.Office.Interop.Outlook.Application;
                        } 
                    }
                    catch
                    {            
                    }
                    if (app != null)
                    {
                        ns = ((Microsoft.Office.Interop.Outlook._Application) app).GetNamespace("MAPI");
                    }
                }
                if (ns != null)
                {
                    object item;
                    // Null and empty IDs, such as the empty piece left by a trailing ';', are
                    // skipped.
                    foreach (string itemid in ids)
                    {
                        if (itemid != null && itemid != string.Empty)
                        {
                            item = null;
                            try
                            {
                                item = ((Microsoft.Office.Interop.Outlook._NameSpace) ns).GetItemFromID(itemid, null);
                                if (item != null)
                                {
                                    // Display is called late-bound through reflection, so any item
                                    // type that has a Display method works. An exception from one
                                    // item is not caught here and ends the loop, but that item and
                                    // the namespace are still released.
                                    item.GetType().InvokeMember("Display", BindingFlags.InvokeMethod, null, item, new object[] {false});
                                }
                            }
                            finally
                            {
                                if (item != null)
                                {
                                    SimpleNotes.ReleaseComObject(item);
                                }
                            }
                        }
                    }
                }
             }
            finally
            {
                if (ns != null)
                {
                    SimpleNotes.ReleaseComObject(ns);
                }
                ns = null;
                if (app != null)
                {
                    SimpleNotes.ReleaseComObject(app);
                }
                app = null;
            }
        }

        #endregion //LinksFunctions

        #region ResizeFunctions

        /// <summary>
        /// Lays out the note. The close button is a square in the top-right corner and the size
        /// grip a square in the bottom-right. The text area lies between their bands, starting 5
        /// scaled pixels from the left and 10 pixels narrower than the display area. The print area
        /// is indented further by PrintTextRectangleIndent. Example at 96 DPI with a 200x150 note
        /// and buttons of 20 and 16: the text area is (5,20,190,114).
        /// </summary>
        internal void ResizeBaseRectangles()
        {
            CloseButtonRectangle = new Rectangle(this.DisplayRectangle.X + this.DisplayRectangle.Width - this.GetSizeFromDpiInt(Consts.CloseButtonSize), 0, this.GetSizeFromDpiInt(Consts.CloseButtonSize), this.GetSizeFromDpiInt(Consts.CloseButtonSize));
            SizeRectangle = new Rectangle(this.DisplayRectangle.X + this.DisplayRectangle.Width - this.GetSizeFromDpiInt(Consts.SizeButtonSize), this.DisplayRectangle.Y + this.DisplayRectangle.Height - this.GetSizeFromDpiInt(Consts.SizeButtonSize), this.GetSizeFromDpiInt(Consts.SizeButtonSize), this.GetSizeFromDpiInt(Consts.SizeButtonSize));
            TextRectangle = new Rectangle(this.DisplayRectangle.X + this.GetSizeFromDpiInt(5), this.DisplayRectangle.Y + CloseButtonRectangle.Height, DisplayRectangle.Width - 10, DisplayRectangle.Height - CloseButtonRectangle.Height - SizeRectangle.Height);
            PrintTextRectangle = new Rectangle(TextRectangle.X + Consts.PrintTextRectangleIndent, TextRectangle.Y, TextRectangle.Width - Consts.PrintTextRectangleIndent, TextRectangle.Height);
        }

        #endregion //ResizeFunctions

        #region Designer generated code
        /// <summary>
        /// Sets the note's font, text colour and DPI-scaled default and minimum sizes. The
        /// underlined link font is derived from Font here, so it must follow the Font assignment.
        /// </summary>
        void InitializeComponent()
        {
            this.Font = new Font("Segoe UI", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            _fontLink = new Font(Font, FontStyle.Underline);
            this.ForeColor = Consts.NoteTextColor;
            this.Name = "NoteControl";
            this.Size = new Size(this.GetSizeFromDpiInt(Consts.NoteDefaultSize.Width), this.GetSizeFromDpiInt(Consts.NoteDefaultSize.Height));
            this.MinimumSize = new Size(this.GetSizeFromDpiInt(Consts.NoteMinimumSize.Width), this.GetSizeFromDpiInt(Consts.NoteMinimumSize.Height));
        }
        #endregion Designer generated code

        /// <summary>
        /// Frees the fonts, the drag cursor, the shadow and the StringFormat. ShadowControl and the
        /// font and cursor fields are set to null, so later calls skip them. ParentGroup and
        /// mHostsForm are read even when disposing is false, so both must still be set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            
            if (disposing && (this._fontLink != null)) {
                this._fontLink.Dispose();
            }
            ((this)._fontLink) = null;

            if (disposing && (this._controlDraggedCursor != null)) {
                this._controlDraggedCursor.Dispose();
            }
            ((this)._controlDraggedCursor) = null;
               
            if (((this.ShadowControl != null) && disposing)) 
            {
                this.ShadowControl.Dispose();
            }
            this.ShadowControl = null;
            // Disposing the note being edited hides and clears the editor, as StopEditNote does, so
            // it does not remain over a removed note.
            if (this == this.ParentGroup.EditingNote)  {
                this.ParentGroup.EditComplite = true;
                this.ParentGroup.mHostsForm.EditedNote = null;
                if ((this.ParentGroup.mEditor != null) && (this.ParentGroup.mEditor.Visible))
                {
                    this.ParentGroup.mEditor.RaiseEditorEvents = false;
                    this.ParentGroup.mEditor.EditedNote = null;
                    this.ParentGroup.mEditor.Clear();
                    this.ParentGroup.mEditor.ClearUndo();
                    this.ParentGroup.mEditor.Visible = false;
                }
            } 
            // _sFormat is disposed but not set to null. It must not be used for measuring or
            // painting after this.
            if (disposing && (this._sFormat != null)) {
                this._sFormat.Dispose();
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
