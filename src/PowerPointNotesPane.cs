/*
 * Is the PowerPoint task pane that hosts the notes and to-do views. When no PowerPoint application
 * is present, as in the designer, the constructor returns before any setup. Otherwise it sets up
 * the DPI-scaled size constants and starts the pane at the minimum size. The main control and its
 * sub-controls are null until the first visible show builds them, and the note methods pass their
 * calls on to NotesControl.
 */
using ObroVik.AddIns.ofSimpleNotes.Widgets;
using Microsoft.Office.Interop.PowerPoint;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.ofSimpleNotes {
  public partial class PowerPointNotesPane : ObroVik.PP.ADXPowerPointTaskPane {
    
    private bool _firstStart = true;

    public PowerPointNotesPane() {
      if (AddinModule.CurrentInstance.PowerPointApp == null) {
        // Designer, do nothing
        return;
      }

      InitializeComponent();
      // Replaces the caption set in InitializeComponent.
      this.Text = "Note&Do for Microsoft Office";

      // _firstStart is an instance field, so each new pane runs the DPI setup once in its own
      // constructor.
      if (_firstStart == true) {
        using (Graphics graphics = CreateGraphics())
          Consts.InitialzieSizeConstantsAccordingWithDpi(graphics);
        _firstStart = false;
      }

      // Must come after the DPI setup, because that setup fills these constants.
      this.Size = new Size(Consts.PaneMinimumWidth, Consts.PaneMinimumHeight);
    }    

    #region Exposed Fields and Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MainControl MainControl {
      get { return _mainControl; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public NotesGroupControl NotesControl {
      get { return (_mainControl != null) ? _mainControl.NotesControl : null; }
    }    

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToDoListViewer ToDoViewer {
      get { return (_mainControl != null) ? _mainControl.ToDoListViewer : null; }
    }

    #endregion    
    
    #region Exposed Methods

    /// <summary>
    /// NotesControl is null until the main control exists, so callers must only use these methods
    /// after the pane has been shown visibly.
    /// </summary>
    internal void RefreshOneNote(Domain.Note RefreshedNote) {
      NotesControl.RefreshOneNote(RefreshedNote);
    }
    /// <summary>
    /// Removes the note by its ID, through the overload below.
    /// </summary>
    internal void RemoveOneNote(Domain.Note RemovedNote) {
      RemoveOneNote(RemovedNote.ID);
    }
    internal void RemoveOneNote(int RemovedNoteID) {
      NotesControl.RemoveOneNote(RemovedNoteID);
    }
    internal void RefreshAllNotes() {
      NotesControl.RefreshAllNotes();
    }

    #endregion

  }
}
