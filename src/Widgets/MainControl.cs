/*
 * Hosts two tab panes, a notes pane and a to-do list viewer, under painted tabs, plus three tool
 * buttons. The constructor first builds the designer buttons. It then places both panes at the
 * shared TabContentLocation and shows only the active one. A single left click on a painted tab
 * area sets ActiveTabType, which resizes and shows the matching pane and raises ActiveTabChanged.
 * Painting and tab hit-testing both go through MainControlPainter. Mouse moves force repaints so
 * tab hover highlighting follows the cursor. Each tool button swaps to a highlighted image on
 * hover and opens the about form, the help file or a support mail.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ObroVik.AddIns.Common.XL;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
  using static SimpleNotes;

  public class MainControl : UserControl
  {
    /// <summary>
    /// Set once in the static constructor and shared by both panes, so they overlap exactly and
    /// only visibility tells them apart.
    /// </summary>
    public static readonly Point TabContentLocation;
    /// <summary>
    /// Starts as Note, so the notes pane is the one shown after construction.
    /// </summary>
    private MainControlTabType _activeTabType = MainControlTabType.Note;

    private UserControl _notesControlContainer;
    private NotesGroupControl _notesControl;

    private ToDoListViewer _todoViewer;

    private IContainer components;

    private PictureEdit _pictureEditAbout;
    private PictureEdit _pictureEditHelp;
    private PictureEdit _pictureEditMail;

    public MainControl()
    {
      // Must run first, because InitializeToolButtons uses the picture edits created here.
      InitializeComponent();

      BackColor = MainControlSettings.BackgroundColor;

      // The control paints its whole surface itself, double-buffered, and repaints on every
      // resize.
      SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);

      SuspendLayout();

      InitializeNoteTabContent();
      InitializeToDoTabContent();
      // Only the default tab's content is shown until the tab changes.
      RefreshTabVisibility();

      InitializeToolButtons();

      ResumeLayout();
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MainControlTabType ActiveTabType
    {
      get { return _activeTabType; }
      set
      {
        // Setting the current tab again does nothing: no refresh and no ActiveTabChanged.
        if (_activeTabType != value)
        {
          _activeTabType = value;

          RefreshTabVisibility();

          OnActiveTabChanged();
        }
      }
    }

    /// <summary>
    /// Delegates to the to-do viewer, which exists only once the constructor has run.
    /// </summary>
    public bool CompletedTasksHidden
    {
      get { return _todoViewer.CompletedTasksHidden; }
      set { _todoViewer.CompletedTasksHidden = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public NotesGroupControl NotesControl
    {
      get { return _notesControl; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToDoListViewer ToDoListViewer
    {
      get { return _todoViewer; }
    }

    private void InitializeNoteTabContent()
    {
      _notesControlContainer = new UserControl();
      _notesControl = new NotesGroupControl();

      // Computed from the current Bounds, which at this point is the 289x425 size set in
      // InitializeComponent.
      Size notesControlContainerSize = TabContentSize;

      _notesControlContainer.BackColor = MainControlSettings.PaneBackgroundColor;
      _notesControlContainer.Location = TabContentLocation;
      _notesControlContainer.Parent = this;
      _notesControlContainer.Size = notesControlContainerSize;
      _notesControlContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

      // Only the container is sized here; the notes control sits inside it with its own size.
      _notesControl.Parent = _notesControlContainer;
    }

    private void InitializeToDoTabContent()
    {
      _todoViewer = new ToDoListViewer();
      _todoViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _todoViewer.Location = TabContentLocation;
      _todoViewer.Parent = this;

      _todoViewer.Size = TabContentSize;
    }

    /// <summary>
    /// Width removes the panel and content offsets on both sides. Height runs from
    /// TabContentLocation.Y, which already includes one TabContentVerticalOffset, to the bottom,
    /// minus one more. For example, with a width of 289, a panel offset of 5 and a content offset
    /// of 3, the width is 289 − 10 − 6 = 273.
    /// </summary>
    private Size TabContentSize
    {
      get
      {
        return new Size(Bounds.Width - 2 * MainControlSettings.PanelHorizontalOffset - 2 * MainControlSettings.TabContentHorizontalOffset,
          Bounds.Height - TabContentLocation.Y - MainControlSettings.TabContentVerticalOffset);
      }
    }

    /// <summary>
    /// Lays the buttons out right to left: Mail's right edge sits
    /// LastToolButtonHorizontalRightOffset from the control's edge, and Help and About each follow
    /// one gap further left. This replaces the designer locations.
    /// </summary>
    private void InitializeToolButtons()
    {
      _pictureEditAbout.BackColor = MainControlSettings.BackgroundColor;
      _pictureEditHelp.BackColor = MainControlSettings.BackgroundColor;
      _pictureEditMail.BackColor = MainControlSettings.BackgroundColor;
      _pictureEditAbout.EditValue = Skin.AboutButton;
      _pictureEditHelp.EditValue = Skin.HelpButton;
      _pictureEditMail.EditValue = Skin.MailButton;
      _pictureEditMail.Location = new Point(Bounds.Width - MainControlSettings.LastToolButtonHorizontalRightOffset - _pictureEditMail.Size.Width, MainControlSettings.ToolButtonsVerticalOffset);
      _pictureEditHelp.Location = new Point(_pictureEditMail.Location.X - MainControlSettings.HorizontalOffsetBetweenToolButtons - _pictureEditHelp.Size.Width, MainControlSettings.ToolButtonsVerticalOffset);
      _pictureEditAbout.Location = new Point(_pictureEditHelp.Location.X - MainControlSettings.HorizontalOffsetBetweenToolButtons - _pictureEditAbout.Size.Width, MainControlSettings.ToolButtonsVerticalOffset);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      // Non-left and multi-clicks return here, so base MouseClick handlers only see single left
      // clicks.
      if (e.Button != MouseButtons.Left || e.Clicks != 1)
      {
        return;
      }

      // A short-lived painter over the full bounds is built only for hit-testing; its Graphics is
      // disposed before the areas are tested.
      Rectangle displayRectangle = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
      MainControlPainter painter;
      using (Graphics graphics = CreateGraphics())
        painter = new MainControlPainter(graphics, displayRectangle, ActiveTabType == MainControlTabType.Note, ActiveTabType == MainControlTabType.ToDo);

      if (painter.FirstTabArea.Contains(e.Location) || painter.SecondTabArea.Contains(e.Location))
      {
        // first tab has been clicked:
        if (painter.FirstTabArea.Contains(e.Location))
        {
          ActiveTabType = MainControlTabType.Note;
        }
        // second tab has been clicked:
        else
        {
          ActiveTabType = MainControlTabType.ToDo;
        }
      }

      base.OnMouseClick(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Every move repaints so OnPaint can recompute which tab is under the cursor.
      Invalidate();
      base.OnMouseMove(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      MainControlPainter painter = new MainControlPainter(e.Graphics, DisplayRectangle, ActiveTabType == MainControlTabType.Note, ActiveTabType == MainControlTabType.ToDo);

      painter.DrawBackgroundAndPanel();

      // Reads the live cursor position rather than an event location, because OnPaint also runs
      // for invalidations that are not mouse moves.
      Point location = PointToClient(MousePosition);

      bool firstTabHighLighted = painter.FirstTabArea.Contains(location);
      painter.DrawFirstTab(firstTabHighLighted);

      bool secondTabHighLighted = painter.SecondTabArea.Contains(location);
      painter.DrawSecondTab(secondTabHighLighted);
    }

    private void RefreshTabVisibility()
    {
      Cursor = Cursors.WaitCursor;

      // Both panes are hidden first, so at most one is visible afterwards; a tab type matching
      // neither case leaves both hidden.
      _notesControlContainer.Visible = false;
      _todoViewer.Visible = false;

      // Under Mono a hidden anchored control does not follow the resizes made while it was hidden,
      // so the content shown takes the tab-content area at the current size.
      switch (_activeTabType)
      {
        case MainControlTabType.Note:
          _notesControlContainer.Size = TabContentSize;
          _notesControlContainer.Visible = true;
          break;
        case MainControlTabType.ToDo:
          _todoViewer.Size = TabContentSize;
          _todoViewer.Visible = true;
          break;
      }

      // Repaints the tabs so the newly active one is drawn as selected.
      Invalidate();

      Cursor = Cursors.Default;
    }

    public event EventHandler<EventArgs> ActiveTabChanged;

    protected void OnActiveTabChanged()
    {
      // Copied to a local first, so a handler removed between the null check and the call cannot
      // cause a null invocation.
      EventHandler<EventArgs> handler = ActiveTabChanged;

      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    private void PictureEditAboutClickEventHandler(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      Utils.ShowAboutForm(BarItemVisibility.Always);
      Cursor = Cursors.Default;
    }

    private void PictureEditAboutMouseEnterEventHandler(object sender, EventArgs e)
    {
      _pictureEditAbout.Image = Skin.AboutButtonHighlighted;
    }

    private void PictureEditAboutMouseLeaveEventHandler(object sender, EventArgs e)
    {
      _pictureEditAbout.Image = Skin.AboutButton;
    }

    private void PictureEditHelpClickEventHandler(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;

      // On first start, help opens at the first-start page instead of its default page.
      if (RegistryHelper.FirstStart)
      {
        adxHtmlHelp.ShowHelp(Path.Combine(adxUtils.GetAppDirectory(), Path.GetFileName("help.chm")), "/first-start.html");
      }
      else
      {
        adxHtmlHelp.ShowHelp(Path.Combine(adxUtils.GetAppDirectory(), Path.GetFileName("help.chm")));
      }

      Cursor = Cursors.Default;
    }

    private void PictureEditHelpMouseEnterEventHandler(object sender, EventArgs e)
    {
      _pictureEditHelp.Image = Skin.HelpButtonHighlighted;
    }

    private void PictureEditHelpMouseLeaveEventHandler(object sender, EventArgs e)
    {
      _pictureEditHelp.Image = Skin.HelpButton;
    }

    private void PictureEditMailClickEventHandler(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      // Hands the generated support mail to the shell to open.
      WinAPI.ShellOpen(Utils.GenerateSupportMail());
      Cursor = Cursors.Default;
    }

    private void PictureEditMailMouseEnterEventHandler(object sender, EventArgs e)
    {
      _pictureEditMail.Image = Skin.MailButtonHighlighted;
    }

    private void PictureEditMailMouseLeaveEventHandler(object sender, EventArgs e)
    {
      _pictureEditMail.Image = Skin.MailButton;
    }

    protected override void Dispose(bool disposing)
    {
      // Only the components container is disposed here; base.Dispose handles the child controls.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the three borderless, non-focusable 18x18 buttons anchored top-right, each with a
    /// title-and-text tooltip and click, enter and leave handlers. It also sets the 289x425 default
    /// size that the constructor's pane sizing starts from.
    /// </summary>
    private void InitializeComponent()
    {
      this._pictureEditAbout = new PictureEdit();
      this._pictureEditHelp = new PictureEdit();
      this._pictureEditMail = new PictureEdit();

      ((ISupportInitialize)(this._pictureEditAbout.Properties)).BeginInit();
      ((ISupportInitialize)(this._pictureEditHelp.Properties)).BeginInit();
      ((ISupportInitialize)(this._pictureEditMail.Properties)).BeginInit();

      this.SuspendLayout();
      // 
      // _pictureEditAbout
      // 
      this._pictureEditAbout.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._pictureEditAbout.Location = new Point(185, 6);
      this._pictureEditAbout.Name = "_pictureEditAbout";
      this._pictureEditAbout.Properties.AllowFocused = false;
      this._pictureEditAbout.Properties.Appearance.BackColor = Color.Transparent;
      this._pictureEditAbout.Properties.Appearance.Options.UseBackColor = true;
      this._pictureEditAbout.Properties.BorderStyle = BorderStyles.NoBorder;
      this._pictureEditAbout.Size = new Size(18, 18);
      SuperToolTip superToolTip1 = new SuperToolTip();
      ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
      ToolTipItem toolTipItem1 = new ToolTipItem();
      toolTipTitleItem1.Text = "About";
      toolTipItem1.LeftIndent = 6;
      toolTipItem1.Text = "See the add-in version details";
      superToolTip1.Items.Add(toolTipTitleItem1);
      superToolTip1.Items.Add(toolTipItem1);
      this._pictureEditAbout.SuperTip = superToolTip1;
      this._pictureEditAbout.TabIndex = 1;
      this._pictureEditAbout.Click += new EventHandler(PictureEditAboutClickEventHandler);
      this._pictureEditAbout.MouseEnter += new EventHandler(PictureEditAboutMouseEnterEventHandler);
      this._pictureEditAbout.MouseLeave += new EventHandler(PictureEditAboutMouseLeaveEventHandler);
      // 
      // _pictureEditHelp
      // 
      this._pictureEditHelp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._pictureEditHelp.Location = new Point(211, 6);
      this._pictureEditHelp.Name = "_pictureEditHelp";
      this._pictureEditHelp.Properties.AllowFocused = false;
      this._pictureEditHelp.Properties.Appearance.BackColor = Color.Transparent;
      this._pictureEditHelp.Properties.Appearance.Options.UseBackColor = true;
      this._pictureEditHelp.Properties.BorderStyle = BorderStyles.NoBorder;
      this._pictureEditHelp.Size = new Size(18, 18);
      SuperToolTip superToolTip2 = new SuperToolTip();
      ToolTipTitleItem toolTipTitleItem2 = new ToolTipTitleItem();
      ToolTipItem toolTipItem2 = new ToolTipItem();
      toolTipTitleItem2.Text = "Help";
      toolTipItem2.LeftIndent = 6;
      toolTipItem2.Text = "Open help file";
      superToolTip2.Items.Add(toolTipTitleItem2);
      superToolTip2.Items.Add(toolTipItem2);
      this._pictureEditHelp.SuperTip = superToolTip2;
      this._pictureEditHelp.TabIndex = 2;
      this._pictureEditHelp.Click += new EventHandler(PictureEditHelpClickEventHandler);
      this._pictureEditHelp.MouseEnter += new EventHandler(PictureEditHelpMouseEnterEventHandler);
      this._pictureEditHelp.MouseLeave += new EventHandler(PictureEditHelpMouseLeaveEventHandler);
      // 
      // _pictureEditMail
      // 
      this._pictureEditMail.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._pictureEditMail.Location = new Point(252, 6);
      this._pictureEditMail.Name = "_pictureEditMail";
      this._pictureEditMail.Properties.AllowFocused = false;
      this._pictureEditMail.Properties.Appearance.BackColor = Color.Transparent;
      this._pictureEditMail.Properties.Appearance.Options.UseBackColor = true;
      this._pictureEditMail.Properties.BorderStyle = BorderStyles.NoBorder;
      this._pictureEditMail.Size = new Size(18, 18);
      SuperToolTip superToolTip3 = new SuperToolTip();
      ToolTipTitleItem toolTipTitleItem3 = new ToolTipTitleItem();
      ToolTipItem toolTipItem3 = new ToolTipItem();
      toolTipTitleItem3.Text = "Support";
      toolTipItem3.LeftIndent = 6;
      toolTipItem3.Text = "Write an email to support";
      superToolTip3.Items.Add(toolTipTitleItem3);
      superToolTip3.Items.Add(toolTipItem3);
      this._pictureEditMail.SuperTip = superToolTip3;
      this._pictureEditMail.TabIndex = 3;
      this._pictureEditMail.Click += new EventHandler(PictureEditMailClickEventHandler);
      this._pictureEditMail.MouseEnter += new EventHandler(PictureEditMailMouseEnterEventHandler);
      this._pictureEditMail.MouseLeave += new EventHandler(PictureEditMailMouseLeaveEventHandler);
      // 
      // MainControl
      // 
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.Controls.Add(this._pictureEditMail);
      this.Controls.Add(this._pictureEditHelp);
      this.Controls.Add(this._pictureEditAbout);
      this.Name = "MainControl";
      this.Size = new Size(289, 425);

      ((ISupportInitialize)(this._pictureEditAbout.Properties)).EndInit();
      ((ISupportInitialize)(this._pictureEditHelp.Properties)).EndInit();
      ((ISupportInitialize)(this._pictureEditMail.Properties)).EndInit();

      this.ResumeLayout(false);
    }

    static MainControl()
    {
      // Both offsets are applied on each axis: panel plus tab content horizontally, and panel top
      // plus tab content vertically.
      TabContentLocation = new Point(MainControlSettings.PanelHorizontalOffset + MainControlSettings.TabContentHorizontalOffset, MainControlSettings.PanelTopVerticalOffset + MainControlSettings.TabContentVerticalOffset);
    }
  }
}
