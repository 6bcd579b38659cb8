/*
 * Shows a narrow bar above the note being edited, with one toggle button per Office application
 * and a close box at its right end. Setting EditedNote places the bar just above that note, makes
 * it as wide as the note and copies the note's application flags into the buttons.
 * GetCheckedApplications reads the buttons back as flags. Mouse input on the bar drives the note:
 * a left press on the close box removes it through its group, a left press elsewhere starts a drag
 * and brings the note and its shadow forward, and a right click opens the group's note menu. Every
 * size passes through GetSizeFromDpiInt, which scales by the control's horizontal DPI.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace ObroVik.AddIns.ofSimpleNotes
{
    public class EditHostsForm : UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Copied from the note each time a non-null note is set. Clearing EditedNote leaves the
        /// old value here. The close box, the bring-forward step and the context menu all act
        /// through it.
        /// </summary>
        public NotesGroupControl ParentGroup;
        private bool isMouseOnForm;
        /// <summary>
        /// Kept current by OnMouseEnter and OnMouseLeave. The setter only stores the value and has
        /// no other side effect.
        /// </summary>
        public bool IsMouseOnForm
        {
            get { return isMouseOnForm; }
            set
            {
                if (isMouseOnForm != value)
                {
                    isMouseOnForm = value;
                }
            }
        }

        /// <summary>
        /// Recomputed from the current size on every paint, and the mouse handlers test against the
        /// last painted value. Before the first paint it is the empty default rectangle, so
        /// Contains returns false for every point.
        /// </summary>
        Rectangle CloseButtonRectangle;

        NoteControl editedNote;
        /// <summary>
        /// The previous note is invalidated only when a different note takes its place.
        /// SetDefaultSize runs before the bar is positioned so that Height is final. With a note at
        /// (40,100) and a 24-pixel bar at 96 DPI, the bar lands at (40,76), with its bottom edge on
        /// the note's top edge. Setting null hides the bar.
        /// </summary>
        public NoteControl EditedNote
        {
            get { return editedNote; }
            set
            {
                if (((!object.ReferenceEquals(value, editedNote))) && (!object.Equals(editedNote, null)))
                {
                    editedNote.Invalidate();
                }
                editedNote = value;
                if (!object.Equals(editedNote, null))
                {
                    ParentGroup = editedNote.ParentGroup;
                    SetButtonsState();
                    SetDefaultSize();
                    this.Location = new Point(editedNote.Location.X, editedNote.Location.Y - this.Height);
                }
                else
                {
                    if (this.Visible) this.Visible = false;
                }
            }
        }

        private OffToggleButton ExcelButton;
        private OffToggleButton WordButton;
        private OffToggleButton OutlookButton;
        private OffToggleButton PowerPointButton;
        private ToolTip ButtonsToolTip;
        /// <summary>
        /// True only while SetButtonsState writes the Pressed values. It is lowered again before
        /// the tooltips are refreshed.
        /// </summary>
        public bool ParentSetsButtonsState;

        /// <summary>
        /// The tooltip and the buttons are created without the components container, so they are
        /// disposed here one by one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (!object.Equals(ExcelButton, null))
            {
                ExcelButton.Dispose();
            }
            if (!object.Equals(WordButton, null))
            {
                WordButton.Dispose();
            }
            if (!object.Equals(OutlookButton, null))
            {
                OutlookButton.Dispose();
            }
            if (!object.Equals(PowerPointButton, null))
            {
                PowerPointButton.Dispose();
            }
            if (!object.Equals(ButtonsToolTip, null))
            {
                ButtonsToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Uses DpiX for every value, widths and heights alike, and creates and disposes a Graphics
        /// on each call. Example: 24 at 120 DPI gives 30, and 16 at 144 DPI gives 24.
        /// </summary>
        internal int GetSizeFromDpiInt(float BaseSize)
        {
            Graphics g = this.CreateGraphics();
            float newSize = BaseSize * (g.DpiX / 96);
            g.Dispose();
            g = null;
            return Convert.ToInt32(newSize);
        }

        /// <summary>
        /// MinimumSize is cleared first so an earlier minimum cannot block the new size. The note's
        /// width is already in pixels and is used as it is. Only the 24-unit height is scaled, and
        /// without a note the default note width is used instead.
        /// </summary>
        public void SetDefaultSize()
        {
            this.MinimumSize = new System.Drawing.Size(0, 0);
            if (!object.Equals(EditedNote, null))
            {
                this.Size = new Size(EditedNote.Width, GetSizeFromDpiInt(24));
            }
            else
            {
                this.Size = new Size(GetSizeFromDpiInt(Consts.NoteDefaultSize.Width), GetSizeFromDpiInt(24));
            }
        }

        /// <summary>
        /// The verb follows each button's state, so a pressed Word button reads "Click here to
        /// unpin this note from Word" and an unpressed one "Click here to pin this note to Word".
        /// </summary>
        public void SetToolTips()
        {
            ButtonsToolTip.SetToolTip(ExcelButton, string.Format("Click here to {0} {1}", ExcelButton.Pressed ? "unpin this note from" : "pin this note to", "Excel"));
            ButtonsToolTip.SetToolTip(WordButton, string.Format("Click here to {0} {1}", WordButton.Pressed ? "unpin this note from" : "pin this note to", "Word"));
            ButtonsToolTip.SetToolTip(OutlookButton, string.Format("Click here to {0} {1}", OutlookButton.Pressed ? "unpin this note from" : "pin this note to", "Outlook"));
            ButtonsToolTip.SetToolTip(PowerPointButton, string.Format("Click here to {0} {1}", PowerPointButton.Pressed ? "unpin this note from" : "pin this note to", "PowerPoint"));
        }

        /// <summary>
        /// All four buttons are cleared first, so any flag the note lacks leaves its button up.
        /// Each flag is then tested by masking. For Applications = Excel | Outlook, only the Excel
        /// and Outlook buttons end up pressed. The tooltips are refreshed last so their wording
        /// matches the new states.
        /// </summary>
        public void SetButtonsState()
        {
            ParentSetsButtonsState = true;
            ExcelButton.Pressed = false;
            WordButton.Pressed = false;
            OutlookButton.Pressed = false;
            PowerPointButton.Pressed = false;
            if (!object.Equals(EditedNote, null))
            {
                if ((EditedNote.Applications & OfficeApplications.Excel) == OfficeApplications.Excel)
                {
                    ExcelButton.Pressed = true;
                }
                if ((EditedNote.Applications & OfficeApplications.Word) == OfficeApplications.Word)
                {
                    WordButton.Pressed = true;
                }
                if ((EditedNote.Applications & OfficeApplications.Outlook) == OfficeApplications.Outlook)
                {
                    OutlookButton.Pressed = true;
                }
                if ((EditedNote.Applications & OfficeApplications.PowerPoint) == OfficeApplications.PowerPoint)
                {
                    PowerPointButton.Pressed = true;
                }
            }
            ParentSetsButtonsState = false;
            SetToolTips();
        }

        /// <summary>
        /// Each button is 16x24 units before DPI scaling. A name outside the four cases creates
        /// nothing.
        /// </summary>
        private void CreateOfficeButton(string ButtonName, Point ButtonLocation)
        {
            switch (ButtonName)
            {
                case "Excel":
                    ExcelButton = new OffToggleButton();
                    ExcelButton.Size = new Size(GetSizeFromDpiInt(16), GetSizeFromDpiInt(24));
                    ExcelButton.Location = ButtonLocation;
                    ExcelButton.ButtonHost = ButtonsHost.Excel;
                    break;

                case "Word":
                    WordButton = new OffToggleButton();
                    WordButton.Size = new Size(GetSizeFromDpiInt(16), GetSizeFromDpiInt(24));
                    WordButton.Location = ButtonLocation;
                    WordButton.ButtonHost = ButtonsHost.Word;
                    break;

                case "Outlook":
                    OutlookButton = new OffToggleButton();
                    OutlookButton.Size = new Size(GetSizeFromDpiInt(16), GetSizeFromDpiInt(24));
                    OutlookButton.Location = ButtonLocation;
                    OutlookButton.ButtonHost = ButtonsHost.Outlook;
                    break;

                case "PowerPoint":
                    PowerPointButton = new OffToggleButton();
                    PowerPointButton.Size = new Size(GetSizeFromDpiInt(16), GetSizeFromDpiInt(24));
                    PowerPointButton.Location = ButtonLocation;
                    PowerPointButton.ButtonHost = ButtonsHost.PowerPoint;
                    break;
            }
        }

        /// <summary>
        /// Whichever host is found first, in the order Excel, Word, Outlook, PowerPoint, gets the
        /// leftmost button. Each later button is placed from the Right edge of the one created just
        /// before it, so the order of calls matters. At 96 DPI the X positions are 5, 26, 47 and
        /// 68. When none of the four host objects is set, no buttons are created.
        /// </summary>
        private void CreateOfficeButtons()
        {
            if (!object.Equals(AddinModule.CurrentInstance.ExcelApp, null))
            {
                CreateOfficeButton("Excel", new Point(GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("Word", new Point(ExcelButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("Outlook", new Point(WordButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("PowerPoint", new Point(OutlookButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
            }
            else if (!object.Equals(AddinModule.CurrentInstance.WordApp, null))
            {
                CreateOfficeButton("Word", new Point(GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("Excel", new Point(WordButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("Outlook", new Point(ExcelButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("PowerPoint", new Point(OutlookButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
            }
            else if (!object.Equals(AddinModule.CurrentInstance.OutlookApp, null))
            {
                CreateOfficeButton("Outlook", new Point(GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("Excel", new Point(OutlookButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("Word", new Point(ExcelButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("PowerPoint", new Point(WordButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
            }
            else if (!object.Equals(AddinModule.CurrentInstance.PowerPointApp, null))
            {
                CreateOfficeButton("PowerPoint", new Point(GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("Excel", new Point(PowerPointButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("Word", new Point(ExcelButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
                CreateOfficeButton("Outlook", new Point(WordButton.Right + GetSizeFromDpiInt(Consts.ButtonsIndent), 0));
            }
        }
        public EditHostsForm()
        {
            SuspendLayout();

            DoubleBuffered = true;
            // UserPaint together with the double-buffer styles makes OnPaint draw into an
            // off-screen buffer, and AllPaintingInWmPaint skips the separate background erase.
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.DoubleBuffer | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            // Clicking the bar therefore does not take focus away from the note or the editor.
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
            UpdateStyles();

            SuspendLayout();
            Name = "EditHostsForm";

            AutoSize = false;

            ButtonsToolTip = new ToolTip();

            // This must come before Controls.Add, SetDefaultSize and SetButtonsState, because all
            // of them use the button fields.
            CreateOfficeButtons();

            Controls.Add(ExcelButton);
            Controls.Add(WordButton);
            Controls.Add(OutlookButton);
            Controls.Add(PowerPointButton);

            SetDefaultSize();

            SetButtonsState();

            BackColor = System.Drawing.Color.FromArgb(253, 233, 138);

            // One resume for each of the two suspends above.
            ResumeLayout(false);
            ResumeLayout();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            IsMouseOnForm = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            IsMouseOnForm = false;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// The value starts with Excel set so the final XOR can clear it, which leaves exactly the
        /// flags of the pressed buttons. If only Word is pressed: Excel, then Excel | Word, then
        /// Excel is XORed away, leaving Word. If Excel is pressed, the OR changes nothing and the
        /// XOR is skipped.
        /// </summary>
        internal OfficeApplications GetCheckedApplications()
        {
            OfficeApplications CheckedApplications = OfficeApplications.Excel;
            if (ExcelButton.Pressed)
            {
                CheckedApplications |= OfficeApplications.Excel;
            }
            if (WordButton.Pressed)
            {
                CheckedApplications |= OfficeApplications.Word;
            }
            if (PowerPointButton.Pressed)
            {
                CheckedApplications |= OfficeApplications.PowerPoint;
            }
            if (OutlookButton.Pressed)
            {
                CheckedApplications |= OfficeApplications.Outlook;
            }
            if (!ExcelButton.Pressed)
            {
                CheckedApplications ^= OfficeApplications.Excel;
            }
            return CheckedApplications;
        }

        /// <summary>
        /// A 16x16 box whose left edge is 18 units from the right edge, so it sits 2 units in from
        /// that edge, centered vertically and shifted down by 1. On a 150x24 bar at 96 DPI it
        /// starts at (132,5).
        /// </summary>
        public void ResizeBaseRectangles()
        {
            CloseButtonRectangle = new Rectangle(this.DisplayRectangle.Width - GetSizeFromDpiInt(18),
                                                 (this.DisplayRectangle.Height - GetSizeFromDpiInt(16)) / 2 + 1,
                                                 GetSizeFromDpiInt(16),
                                                 GetSizeFromDpiInt(16));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ResizeBaseRectangles();

            // The source rectangle of the close-box glyph inside the skin bitmap, in that bitmap's
            // pixels.
            Rectangle closeButtonPress = ResourcesManager.GetSkinPart(SkinParts.CloseButton);

            // The glyph is scaled by DPI and centered inside the close box, so its size does not
            // have to match the 16-unit box.
            Rectangle closePartRectangle = new Rectangle(CloseButtonRectangle.X + (CloseButtonRectangle.Width - GetSizeFromDpiInt(closeButtonPress.Width)) / 2,
                                                         CloseButtonRectangle.Y + (CloseButtonRectangle.Height - GetSizeFromDpiInt(closeButtonPress.Height)) / 2,
                                                         GetSizeFromDpiInt(closeButtonPress.Width),
                                                         GetSizeFromDpiInt(closeButtonPress.Height));

            e.Graphics.DrawImage(ResourcesManager.ButtonsBmp, closePartRectangle, closeButtonPress, GraphicsUnit.Pixel);
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!object.Equals(EditedNote, null) && (e.Button == MouseButtons.Left))
            {
                // A click on the close box removes the note; anywhere else starts a drag. The
                // click offset is stored first so the note moves relative to the grab point; the
                // bar sits Height above the note, so its offset from the note's top is e.Y - Height.
                if (CloseButtonRectangle.Contains(new Point(e.X, e.Y)))
                {
                    ParentGroup.RemoveNote(EditedNote);
                    // The note is gone, so it is not brought to the front below.
                    base.OnMouseDown(e);
                    return;
                }
                else
                {
                    EditedNote.clickOffsetX = e.X;
                    EditedNote.clickOffsetY = e.Y - Height;
                    EditedNote.DragNote(e.X, e.Y);
                }
            }
            // The catch swallows any exception from this block, including the case where no note
            // is being edited and EditedNote is null.
            try
            {
                // The note is brought forward unless it is the note being edited and the editor is
                // visible. Its Position is set to the front value, then the note and after it the
                // shadow are moved to child index 0, so the shadow ends at index 0 and the note at
                // index 1.
                if ((object.Equals(ParentGroup.EditingNote, null)) || ((!object.ReferenceEquals(ParentGroup.EditingNote, EditedNote)) || (object.Equals(ParentGroup.mEditor, null)) || (!ParentGroup.mEditor.Visible)))
                {
                    EditedNote.Position = ObroVik.AddIns.ofSimpleNotes.Notes.GetFrontPosition(EditedNote);
                    ParentGroup.Controls.SetChildIndex(EditedNote, 0);
                    ParentGroup.Controls.SetChildIndex(EditedNote.ShadowControl, 0);
                    EditedNote.ShadowControl.InvalidateEx();
                }
            }
            catch { }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;
            // The hand cursor marks the close box, and the move cursor everywhere else signals
            // that a press starts a drag.
            if (CloseButtonRectangle.Contains(new Point(e.X, e.Y)))
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.SizeAll;
            }
            base.OnMouseMove(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The close box is anchored to the right edge, so any width change moves it and the
            // bar must be repainted.
            Invalidate();
            base.OnSizeChanged(e);
        }


        protected override void OnMouseUp(MouseEventArgs e)
        {

            // Only a right click with no modifier keys held opens the menu. The note is recorded
            // as the menu's target before the menu buttons are updated and the popup is shown at
            // the click's screen position.
            if ((e.Button == MouseButtons.Right) && (Control.ModifierKeys == Keys.None))
            {
                ParentGroup.LatestMenuShownControl = EditedNote;
                ParentGroup.ChangeNoteMenuButtonsState();
                ParentGroup.mnuNote.ShowPopup(this.PointToScreen(new Point(e.X, e.Y)));
            }
            base.OnMouseUp(e);
        }
    }
}
