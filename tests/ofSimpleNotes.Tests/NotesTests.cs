using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraBars;
using ObroVik.AddIns.ofSimpleNotes;
using ObroVik.AddIns.ofSimpleNotes.Domain;
using ObroVik.MSO;
using Xunit;
using static ObroVik.MSO.ADXOfficeHostApp;

namespace ofSimpleNotes.Tests
{
    // What the Notes tab does, driven through the pane a started host shows.
    public class NotesTests
    {
        /// <summary>
        /// Reads notes.xml from disk on every call, so assertions check what was persisted rather
        /// than what the pane holds in memory.
        /// </summary>
        static List<XElement> Stored() { return XDocument.Load(Path.Combine(Office.Dir, "notes.xml")).Root.Elements("note").ToList(); }
        /// <summary>
        /// Single throws when no note or more than one note has this text, so every lookup also
        /// asserts the text is unique in the file.
        /// </summary>
        static XElement Stored(string text) { return Stored().Single(n => n.Value == text); }

        /// <summary>
        /// Stands in for a right-click menu: records which note the menu was shown over (null for
        /// the pane menu) before clicking, then pumps messages so the item's effects have run
        /// before the caller asserts.
        /// </summary>
        static void Menu(NotesGroupControl nc, string item, NoteControl note = null)
        {
            nc.LatestMenuShownControl = note;
            if (note != null) nc.ChangeNoteMenuButtonsState();
            Office.Field<BarItem>(nc, item).PerformClick();
            Office.Pump();
        }

        /// <summary>
        /// Calls the editor's key handler directly, with no focus or message loop involved.
        /// </summary>
        static void Key(NotesGroupControl nc, Keys key) { Office.Call(nc.mEditor, "OnKeyDown", new KeyEventArgs(key)); }

        static NoteControl Add(NotesGroupControl nc, string text, int x = 80, int y = 40)
        {
            // A double-click on empty pane space at (x, y) opens the editor for a new note there.
            Office.Call(nc, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, x, y, 0));
            nc.mEditor.Text = text;
            // Read before Return, because Return commits and ends the edit.
            NoteControl n = nc.EditingNote;
            Key(nc, Keys.Return);
            return n;
        }

        static void Drop(NotesGroupControl nc, IDataObject data)
        {
            // DragEventArgs carries screen coordinates, so the fixed pane point (100, 30) is
            // converted first. A key state of 1 is the left mouse button.
            Point p = nc.PointToScreen(new Point(100, 30));
            nc.CallOnDragDrop(new DragEventArgs(data, 1, p.X, p.Y, DragDropEffects.All, DragDropEffects.Copy));
            Office.Pump();
        }

        [Fact]
        public void AddNote_ByDoubleClickAndMenu_StoredInNotesXml() => Office.Run(ohaWord, o =>
        {
            NotesGroupControl nc = o.NotesControl();
            Add(nc, "Buy milk");
            Assert.False(nc.mEditor.Visible);
            // A note added with no pins chosen is stored with all four hosts set.
            Assert.Equal(((int)(OfficeApplications.Excel | OfficeApplications.Word | OfficeApplications.Outlook | OfficeApplications.PowerPoint)).ToString(), Stored("Buy milk").Attribute("applications").Value);
            Menu(nc, "bmAddNote");
            Assert.True(nc.mEditor.Visible);
            nc.mEditor.Text = "Call Ann";
            Key(nc, Keys.Return);
            // Sorted, because the file order of the two notes is not asserted.
            Assert.Equal(new[] { "Buy milk", "Call Ann" }, Stored().Select(n => n.Value).OrderBy(s => s));
            Assert.Equal(2, o.NoteControls().Count);
        });

        [Fact]
        public void PasteNote_FromClipboard() => Office.Run(ohaWord, o =>
        {
            // The surrounding spaces are there to show that pasted text is trimmed.
            Clipboard.SetText("  pasted text  ");
            Menu(o.NotesControl(), "bmPaste");
            Assert.Equal("pasted text", o.NoteControls().Single().Text);
            Assert.Single(Stored(), n => n.Value == "pasted text");
        });

        [Fact]
        public void DropNote_TextAndFilesMakeNotes() => Office.Run(ohaWord, o =>
        {
            NotesGroupControl nc = o.NotesControl();
            Drop(nc, new DataObject(DataFormats.StringFormat, "dropped"));
            DataObject files = new DataObject();
            files.SetData(DataFormats.FileDrop, new[] { "/tmp/a.txt", "/tmp/b.txt" });
            Drop(nc, files);
            // Marked as an Outlook item while the host is Word, so the plain string payload
            // becomes the note text.
            DataObject outlookItem = new DataObject(DataFormats.StringFormat, "no Outlook running");
            outlookItem.SetData("Object Descriptor", new MemoryStream(Encoding.Unicode.GetBytes("Microsoft Outlook item")));
            Drop(nc, outlookItem);
            Assert.NotNull(Stored("dropped"));
            Assert.NotNull(Stored("no Outlook running"));
            // A file drop makes one note, with the paths joined by new lines.
            Assert.NotNull(Stored("/tmp/a.txt" + Environment.NewLine + "/tmp/b.txt"));
        });

        [Fact]
        public void DropNote_OutlookItemsTakeTheExplorerSelection() => Office.Run(ohaOutlook, o =>
        {
            // In Outlook the string payload is ignored and the note is built from the explorer
            // selection, which gives four lines.
            DataObject data = new DataObject(DataFormats.StringFormat, "ignored");
            data.SetData("Object Descriptor", new MemoryStream(Encoding.Unicode.GetBytes("Microsoft Outlook item")));
            Drop(o.NotesControl(), data);
            string text = o.NoteControls().Single().Text;
            Assert.StartsWith("Quarterly report", text);
            Assert.Equal(4, text.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Length);
        });

        [Fact]
        public void EditNote_EnterOrLeavingPaneCommitsEscDiscardsShiftEnterBreaksEmptiedIsDeleted() => Office.Run(ohaExcel, o =>
        {
            NotesGroupControl nc = o.NotesControl();
            NoteControl n = Add(nc, "first");
            Menu(nc, "bmEdit", n);
            Assert.Same(n, nc.EditingNote);
            nc.mEditor.Text = "changed";
            Key(nc, Keys.Escape);
            Assert.Equal("first", n.Text);
            Assert.NotNull(Stored("first"));
            // Points 2 pixels inside the text rectangle; a left click there starts editing this
            // note.
            Office.Call(n, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, n.TextRectangle.X + 2, n.TextRectangle.Y + 2, 0));
            Assert.Same(n, nc.EditingNote);
            nc.mEditor.Text = "two";
            // The caret is put at the end, so Shift+Return adds a line break there and editing
            // continues.
            nc.mEditor.SelectionStart = 3;
            Key(nc, Keys.Return | Keys.Shift);
            Assert.Same(n, nc.EditingNote);
            // Typed at the caret, after the line break.
            nc.mEditor.SelectedText = "lines";
            Key(nc, Keys.Return);
            Assert.Equal("two" + Environment.NewLine + "lines", n.Text);
            Menu(nc, "bmEdit", n);
            // Whitespace-only text on commit deletes the note from the pane and from the file.
            nc.mEditor.Text = "  ";
            Key(nc, Keys.Return);
            Assert.Empty(o.NoteControls());
            Assert.Empty(Stored());
            Menu(nc, "bmAddNote");
            nc.mEditor.Text = "left";
            // Moving focus to the host window commits the open edit, just as Return does.
            Office.All<RichTextBox>(o.Windows[0]).First().Focus();
            Office.Pump();
            Assert.False(nc.mEditor.Visible);
            Assert.NotNull(Stored("left"));
        });

        [Fact]
        public void MoveNote_ByDraggingInsidePane_SavesNewPlace() => Office.Run(ohaWord, o =>
        {
            NotesGroupControl nc = o.NotesControl();
            NoteControl n = Add(nc, "move me");
            // With a dragged control set, the drop moves that note instead of making a new one, so
            // one note remains, stored at the drop point (100, 30).
            nc.LatestDraggedControl = n;
            Drop(nc, new DataObject(DataFormats.StringFormat, "move me"));
            Assert.Single(o.NoteControls());
            Assert.Equal("100", Stored("move me").Attribute("x").Value);
            Assert.Equal("30", Stored("move me").Attribute("y").Value);
        });

        [Fact]
        public void ResizeNote_WithGripAndAutosize_SizeIsSaved() => Office.Run(ohaWord, o =>
        {
            NotesGroupControl nc = o.NotesControl();
            NoteControl n = Add(nc, "a rather long note text that wraps over several lines of the note");
            Size before = n.Size;
            Rectangle grip = n.SizeRectangle;
            // Presses in the middle of the resize grip and releases 150 right and 200 down; the
            // note grows by exactly that.
            Point at = new Point(grip.X + grip.Width / 2, grip.Y + grip.Height / 2);
            Office.Call(n, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
            Office.Call(n, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X + 150, at.Y + 200, 0));
            Assert.Equal(before + new Size(150, 200), n.Size);
            Assert.Equal(n.Height.ToString(), Stored(n.Text).Attribute("h").Value);
            Menu(nc, "bmAutosize", n);
            // Autosize shrinks the note back below the dragged height, and the saved h follows the
            // new height.
            Assert.True(n.Height < before.Height + 200, n.Size.ToString());
            Assert.Equal(n.Height.ToString(), Stored(n.Text).Attribute("h").Value);
        });

        [Fact]
        public void DeleteNote_CloseGlyphMenuAndDeleteAll() => Office.Run(ohaWord, o =>
        {
            NotesGroupControl nc = o.NotesControl();
            NoteControl a = Add(nc, "a"), b = Add(nc, "b", 80, 200);
            Add(nc, "c", 80, 350); Add(nc, "d", 200, 350);
            Rectangle close = a.CloseButtonRectangle;
            // The close glyph is hit at its centre, with a press followed by a click as a real
            // click delivers.
            MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, close.X + close.Width / 2, close.Y + close.Height / 2, 0);
            Office.Call(a, "OnMouseDown", at);
            Office.Call(a, "OnMouseClick", at);
            Menu(nc, "bmRemove", b);
            Assert.Equal(new[] { "c", "d" }, Stored().Select(n => n.Value).OrderBy(s => s));
            Assert.Equal(2, o.NoteControls().Count);
            // Clear all asks first; a Yes answer removes every note from the pane and the file.
            Assert.NotEmpty(Office.Answering(DialogResult.Yes, () => Menu(nc, "bmClearAll")));
            Assert.Empty(Stored());
            Assert.Empty(o.NoteControls());
        });

        [Fact]
        public void CategoryColour_IsSavedWithNote() => Office.Run(ohaWord, o =>
        {
            NoteControl n = Add(o.NotesControl(), "blue");
            Menu(o.NotesControl(), "bmBlue", n);
            Assert.Equal(NoteSkinType.Blue, n.Skin);
            Assert.Equal(((int)NoteSkinType.Blue).ToString(), Stored("blue").Attribute("skin").Value);
        });

        [Fact]
        public void PinUnpin_NoteLeavesThisHostAndShowsInThoseItIsPinnedTo()
        {
            Office.Run(() =>
            {
                using (Office o = new Office(ohaWord))
                {
                    NotesGroupControl nc = o.NotesControl();
                    Office.Call(nc, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 80, 40, 0));
                    // A new note shows the hosts bar, where pins are toggled while editing.
                    Assert.True(nc.mHostsForm.Visible);
                    nc.mEditor.Text = "for excel only";
                    // Unpinning Outlook during the edit is saved on commit: all hosts except
                    // Outlook.
                    Office.Call(Office.Field<Control>(nc.mHostsForm, "OutlookButton"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                    NoteControl n = nc.EditingNote;
                    Key(nc, Keys.Return);
                    Assert.Equal(((int)(OfficeApplications.Excel | OfficeApplications.Word | OfficeApplications.PowerPoint)).ToString(), Stored("for excel only").Attribute("applications").Value);
                    // Unpinning another host leaves the note in this pane.
                    Menu(o.NotesControl(), "cbmPowerPoint", n);
                    Assert.Single(o.NoteControls());
                    Menu(nc, "bmEdit", n);
                    // Unpinning the current host asks first; after Yes the note leaves this pane
                    // and the bar hides.
                    Assert.NotEmpty(Office.Answering(DialogResult.Yes, () => Office.Call(Office.Field<Control>(nc.mHostsForm, "WordButton"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0))));
                    Assert.False(nc.mHostsForm.Visible);
                    Assert.Empty(o.NoteControls());
                    Assert.Equal(((int)OfficeApplications.Excel).ToString(), Stored("for excel only").Attribute("applications").Value);
                }
                // Fresh hosts read the same notes.xml; only the hosts still pinned show the note.
                using (Office o = new Office(ohaExcel))
                    Assert.Equal("for excel only", o.NoteControls().Single().Text);
                using (Office o = new Office(ohaOutlook))
                    Assert.Empty(o.NoteControls());
            });
        }

        [Fact]
        public void PinBarCloseOrUnpin_WhileWrappedTextIsEdited_NextEditStarts() => Office.Run(ohaWord, o =>
        {
            NotesGroupControl nc = o.NotesControl();
            NoteControl a = Add(nc, "Word and Excel"), b = Add(nc, "Control note", 80, 200);
            void EditAndWrap(NoteControl n)
            {
                Office.Call(n, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, n.TextRectangle.X + 2, n.TextRectangle.Y + 2, 0));
                Assert.Equal(n.Text, nc.mEditor.Text);
                nc.mEditor.Text += " typed and typed on, so that it wraps onto another line";
                nc.mEditor.SelectionStart = nc.mEditor.TextLength;
            }
            EditAndWrap(a);
            nc.mHostsForm.ResizeBaseRectangles(); // the close box is placed when the bar paints
            Rectangle close = Office.Field<Rectangle>(nc.mHostsForm, "CloseButtonRectangle");
            // Closing the bar during an edit of wrapped text; afterwards the original text is gone
            // from the file.
            Office.Call(nc.mHostsForm, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, close.X + close.Width / 2, close.Y + close.Height / 2, 0));
            Assert.DoesNotContain(Stored(), x => x.Value == "Word and Excel");
            EditAndWrap(b);
            Assert.NotEmpty(Office.Answering(DialogResult.Yes, () => Office.Call(Office.Field<Control>(nc.mHostsForm, "WordButton"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0))));
            // The exact old text is still stored, so the text typed before unpinning was not
            // saved.
            Assert.NotNull(Stored("Control note"));
            // After both ways out, a double-click still starts a fresh edit with an empty editor.
            Office.Call(nc, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 80, 40, 0));
            Assert.True(nc.mHostsForm.Visible);
            Assert.Equal("", nc.mEditor.Text);
        });

        [Fact]
        public void BringToFrontAndSendToBack_ChangeStackAndSavedPosition() => Office.Run(ohaWord, o =>
        {
            NotesGroupControl nc = o.NotesControl();
            NoteControl a = Add(nc, "a"), b = Add(nc, "b");
            Menu(nc, "bmBringToFront", a);
            // A higher Position is further front. In WinForms a lower child index is drawn on top.
            Assert.True(a.Position > b.Position);
            Assert.True(nc.Controls.GetChildIndex(a) < nc.Controls.GetChildIndex(b));
            Menu(nc, "bmBringToBackground", a);
            Assert.True(a.Position < b.Position);
            Assert.Equal(a.Position.ToString(), Stored("a").Attribute("position").Value);
            // A reload rebuilds the controls and stacks them from the saved positions.
            nc.RefreshAllNotes();
            List<NoteControl> now = o.NoteControls();
            Assert.True(nc.Controls.GetChildIndex(now.Single(x => x.Text == "b")) < nc.Controls.GetChildIndex(now.Single(x => x.Text == "a")));
        });

        [Fact]
        public void AutoArrange_AsksThenPacksNotesFromTopLeft() => Office.Run(ohaWord, o =>
        {
            NotesGroupControl nc = o.NotesControl();
            Add(nc, "a", 150, 300); Add(nc, "b", 200, 500);
            // Cancel leaves the layout untouched; only OK packs the notes toward the top left.
            Assert.NotEmpty(Office.Answering(DialogResult.Cancel, () => Menu(nc, "bmRegularize")));
            Assert.Equal("500", Stored("b").Attribute("y").Value);
            Assert.NotEmpty(Office.Answering(DialogResult.OK, () => Menu(nc, "bmRegularize")));
            Assert.All(Stored(), n => Assert.True(int.Parse(n.Attribute("y").Value) < 300, n.ToString()));
        });

        [Fact]
        public void LinkNote_ClickOpensOutlookItems_ConvertToTextDropsTheLink() => Office.Run(ohaOutlook, o =>
        {
            // Two Outlook item ids joined by ";;". A click opens one window per item.
            Notes.Save(new Note { ID = 7, Text = "mails", Location = new Point(5, 5), NoteSize = new Size(120, 80), Applications = OfficeApplications.Outlook,
                Link = LinkType.OutlookItem, LinkText = "00000000A1B2C3D40001;;00000000A1B2C3D40003" });
            o.NotesControl().RefreshAllNotes();
            Office.Pump();
            NoteControl n = o.NoteControls().Single();
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, n.TextRectangle.X + 2, n.TextRectangle.Y + 2, 0);
            Office.Call(n, "OnMouseClick", click);
            Assert.Equal(new[] { "Order toner", "Quarterly report" }, Application.OpenForms.Cast<Form>().Where(f => f.TopLevel && !(f is ADXHostWindow)).Select(f => f.Text).OrderBy(t => t));
            Menu(o.NotesControl(), "bmConvertToText", n);
            // Converting to text resets link to 0 and empties linktext, so the next click edits
            // instead of opening.
            Assert.Equal(new[] { "0", "" }, new[] { Stored("mails").Attribute("link").Value, Stored("mails").Attribute("linktext").Value });
            Office.Call(n, "OnMouseClick", click);
            Assert.Same(n, o.NotesControl().EditingNote);
        });

        [Fact]
        public void LinkNote_OutlookLinkClickedOutsideOutlook_OpensNothing() => Office.Run(ohaWord, o =>
        {
            NoteControl n = Add(o.NotesControl(), "mail");
            n.Link = LinkType.OutlookItem;
            n.LinkText = "00000000A1B2C3D40001";
            // Outlook links do nothing outside the Outlook host.
            Office.Call(n, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, n.TextRectangle.X + 2, n.TextRectangle.Y + 2, 0));
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.TopLevel && !(f is ADXHostWindow));
        });
    }
}
