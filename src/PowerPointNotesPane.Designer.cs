using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.ofSimpleNotes {

  partial class PowerPointNotesPane {

    private IContainer components;
    private Widgets.MainControl _mainControl;

    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(PowerPointNotesPane));
      this.SuspendLayout();
      // 
      // PowerPointNotesPane
      // 
      this.AutoScaleMode = AutoScaleMode.None;
      this.ClientSize = new Size(305, 300);
      this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
      this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Location = new Point(0, 0);
      this.Name = "PowerPointNotesPane";
      this.Text = "Simple Notes for Microsoft® Office®";
      this.ADXBeforeTaskPaneShow += new ObroVik.PP.ADXBeforeTaskPaneShowEventHandler(this.ShowingEventHandler);
      this.ADXAfterTaskPaneShow += new ObroVik.PP.ADXAfterTaskPaneShowEventHandler(this.ShowEventHandler);
      this.ADXAfterTaskPaneHide += new ObroVik.PP.ADXAfterTaskPaneHideEventHandler(this.HideEventHandler);
      this.ADXLeave += new ObroVik.PP.ADXLeaveEventHandler(this.PowerPointNotesPane_ADXLeave);
      this.ADXCloseButtonClick += new ObroVik.PP.ADXCloseButtonClickEventHandler(this.PowerPointNotesPane_ADXCloseButtonClick);
      this.ADXSplitterMove += new ObroVik.PP.ADXPowerPointTaskPane.ADXSplitterMoveEventHandler(this.PowerPointNotesPane_ADXSplitterMove);
      this.ADXDragOverMinimized += new ObroVik.PP.ADXPowerPointTaskPane.DragOverMinimized_EventHandler(this.PowerPointNotesPane_ADXDragOverMinimized);
      this.ResumeLayout(false);
    }
  }
}
