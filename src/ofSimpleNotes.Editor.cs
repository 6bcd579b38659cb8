/*
 * Provides an in-place rich-text editor laid over a NoteControl. Assigning EditedNote copies the
 * note's font and colour, places the editor over the note's TextRectangle and loads its text.
 * RaiseEditorEvents is switched off during that load so the key and resize logic do not react to
 * it. While the user edits, each text change grows the note to fit, never below the size it had
 * when editing began. Enter and Escape end the edit through StopEditNote, drag and drop go to the
 * parent group, and a plain right-click shows the note menu.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace ObroVik.AddIns.ofSimpleNotes
{
    public class NotesEditControl : RichTextBox
    {
        private StringFormat _sFormat;
        private NoteControl _editedNote;
        private Size _firstEditorSize;
        private int _selectionLastPosition;
        /// <summary>
        /// Public so other code can suppress the OnKeyDown and OnTextChanged handling while it
        /// changes Text itself.
        /// </summary>
        public bool RaiseEditorEvents = true;
        
        public NotesEditControl()
        {
            BackColor = Color.White;
            BorderStyle = BorderStyle.None;
            ScrollBars = RichTextBoxScrollBars.None;
            AllowDrop = true;
            // Caps the number of characters the user can type or paste into the editor.
            MaxLength = 700;
                        
            _sFormat = new StringFormat();
            _sFormat.LineAlignment = StringAlignment.Center;
            _sFormat.Alignment = StringAlignment.Center;
            _sFormat.Trimming = StringTrimming.EllipsisWord;
        }
        
        public NoteControl EditedNote
        {
            get { return _editedNote; }
            // Setting null only clears the reference and leaves the editor's bounds, text and
            // formatting unchanged.
            set
            {
                _editedNote = value;
                if (_editedNote != null)
                {
                    _editedNote.IsMouseOver = true;

                    RaiseEditorEvents = false;
                    
                    if (Font != _editedNote.Font)
                        Font = _editedNote.Font;

                    if (ForeColor != _editedNote.ForeColor)
                        ForeColor = _editedNote.ForeColor;

                    // The editor goes at the note's Location plus the TextRectangle offset. For
                    // example, a note at (20,30) with a text rectangle at (5,4) sized 100x40 puts
                    // the editor at (25,34), sized 100x40. An empty rectangle keeps the previous
                    // bounds.
                    if (!_editedNote.TextRectangle.IsEmpty)
                    {
                        Location = new Point(
                            _editedNote.Location.X + _editedNote.TextRectangle.X,
                            _editedNote.Location.Y + _editedNote.TextRectangle.Y);
                        
                        Width = _editedNote.TextRectangle.Width;
                        Height = _editedNote.TextRectangle.Height;
                    }
                    
                    // The selection length comes from the parent group's mEditor text and is set
                    // before the new text is loaded; the selection formatting on the next lines
                    // applies to it.
                    SelectionLength = _editedNote.ParentGroup.mEditor.Text.Length;

                    SelectionAlignment = HorizontalAlignment.Left;
                    SelectionIndent = 5;
                    SelectionHangingIndent = 0;
                    SelectionCharOffset = 0;

                    
                    // Recorded as the lower bound that OnTextChanged never shrinks the note below.
                    _firstEditorSize = _editedNote.TextRectangle.Size;
                    
                    Text = _editedNote.Text == null ? "" : _editedNote.Text;
  
                    
                    RaiseEditorEvents = true;
                }
            }
        }
        
        /// <summary>
        /// The StringFormat is released only on an explicit Dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_sFormat != null)
            {
                if (disposing)
                    _sFormat.Dispose();
            }            
            base.Dispose(disposing);
        }

        private void InsertNewLineInNoteText()
        {
            // Any selected text is removed first and the break goes in at the selection start. For
            // example, "abcd" with "c" selected (start 2, length 1) becomes "ab" + NewLine + "d",
            // and the caret ends at 3.
            int selectionStartPrev = this.SelectionStart;
            string txt = Text;
                
            if (this.SelectionLength > 0)
                txt = txt.Remove(this.SelectionStart, this.SelectionLength);
                
            this.Text = txt.Insert(this.SelectionStart, Environment.NewLine);
            // The text box keeps the break as one character, so the caret goes one past it.
            this.SelectionStart = selectionStartPrev + 1;
            this.ScrollToCaret();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {            
            if (RaiseEditorEvents)
            {
                // Shift+Enter or Alt+Enter inserts a line break. Enter with no modifier, or with
                // any other combination such as Ctrl+Shift, commits the edit, and Escape cancels
                // it. SuppressKeyPress sets Handled and also drops the key's character message,
                // on which Mono's text box would add its own break.
                if (e.KeyCode == Keys.Return)
                {
                    if (e.Modifiers == Keys.Shift || e.Modifiers == Keys.Alt)
                    {
                        InsertNewLineInNoteText();
                    }
                    else
                    {
                        EditedNote.StopEditNote(true);
                    }

                    e.SuppressKeyPress = true;
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    EditedNote.StopEditNote(false);
                    e.Handled = true;
                }
            }
            // The base handler always runs, even after the key has been marked as handled.
            base.OnKeyDown(e);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            if (EditedNote != null)
                EditedNote.IsMouseOver = true;
            base.OnMouseEnter(e);

        }
        /// <summary>
        /// The base handler is not called, so this control raises no DragOver event and does no
        /// drop handling of its own. The parent group handles it.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (EditedNote != null)
                EditedNote.ParentGroup.CallOnDragOver(drgevent);
        }
        
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            if (EditedNote != null)
                EditedNote.ParentGroup.CallOnDragDrop(drgevent);
        }

        /// <summary>
        /// Opens the link text with Process.Start; any exception is ignored and editing goes on.
        /// </summary>
        protected override void OnLinkClicked(LinkClickedEventArgs e)
        {
            try
            {
                Process.Start(e.LinkText);
            }
            catch {}
            
            base.OnLinkClicked(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Only a right-click with no modifier keys opens the note menu. The menu appears at
            // the click point, converted to screen coordinates.
            if (e.Button == MouseButtons.Right && Control.ModifierKeys == Keys.None)
            {
                EditedNote.ParentGroup.LatestMenuShownControl = EditedNote;
                EditedNote.ParentGroup.ChangeNoteMenuButtonsState();
                
                EditedNote.ParentGroup.MenuNotesShown = true;
                
                EditedNote.ParentGroup.mnuNote.ShowPopup(PointToScreen(new Point(e.X, e.Y)));
            }
            base.OnMouseUp(e);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            
            if (RaiseEditorEvents)
            {
                // A caret jump of more than 2 since the last change, such as pasting 10 characters
                // that moves it from 5 to 15, re-applies the uniform style. Typing one character
                // moves it by 1 and skips the restyle.
                if ((SelectionStart - _selectionLastPosition) > 2)
                    SetStyleToEditor();
                
                _selectionLastPosition = SelectionStart;
                
                // Each dimension takes the larger of the starting size and the auto size. For
                // example, a start of 100x40 with an auto size of 80x60 gives 100x60.
                int height = _firstEditorSize.Height;
                int width = _firstEditorSize.Width;

                Size size = EditedNote.GetAutoSizeForText(Text);
                if (height < size.Height)
                    height = size.Height;
                
                if (width < size.Width)
                    width = size.Width;
  
                EditedNote.Size = new Size(width, height);

                // The note's rectangles are recomputed after its size changes. The editor then
                // takes the new TextRectangle size so it keeps covering the text area.
                EditedNote.ResizeBaseRectangles();
                EditedNote.Invalidate();

                Width = EditedNote.TextRectangle.Width;
                Height = EditedNote.TextRectangle.Height;
            }            
            base.OnTextChanged(e);
        }

        
        public void SetStandardSize()
        {
            if (EditedNote != null)
                Size = new Size(EditedNote.TextRectangle.Width, EditedNote.TextRectangle.Height);
        }

        /// <summary>
        /// Does nothing while the editor is hidden. It saves the caret and selection, selects all
        /// text to apply one font, colour, alignment and indent plus WinAPI.SetLineSpacing, and
        /// then restores the selection.
        /// </summary>
        public void SetStyleToEditor()
        {
            if (Visible)
            {
                int pos = SelectionStart;
                int length = SelectionLength;

                SelectAll();
                SelectionFont = Font;
                SelectionColor = ForeColor;
                SelectionAlignment = HorizontalAlignment.Left;
                SelectionBackColor = BackColor;
                SelectionBullet = false;
                SelectionIndent = 10;
                SelectionHangingIndent = 0;
                SelectionCharOffset = 0;
            	WinAPI.SetLineSpacing(this);
                SelectionStart = pos;
                SelectionLength = length;
            }
        }
    }
}
