/*
 * A custom-drawn toggle button that paints one of two sprite regions from a shared bitmap, chosen
 * by its pressed state and ButtonHost and scaled to the screen DPI. Clicking flips Pressed. When
 * the button sits directly on an EditHostsForm, the setter pushes the checked applications into
 * the form's edited note, completes that edit and asks the form to refresh every button. Enter and
 * Escape end the current note edit through the form's parent group.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.ofSimpleNotes
{
    public class OffToggleButton : UserControl
    {
        /// <summary>
        /// Selects which button image ResourcesManager cuts from the sprite bitmap in OnPaint.
        /// </summary>
        internal ButtonsHost ButtonHost;

        /// <summary>
        /// Подсвечена кнопкаили нет
        /// </summary>
        private bool pressed = false;
        /// <summary>
        /// Any change updates the form's tooltips and repaints; setting the same value again does
        /// nothing, so no note update runs.
        /// </summary>
        public bool Pressed
        {
            get { return pressed; }
            set
            {
                if (pressed != value)
                {
                    pressed = value;
                  /*Если кнопка не из группы кнопок, а одна*/ 
                    if(Parent != null && Parent is EditHostsForm)
                    {
                        ((EditHostsForm)Parent).SetToolTips();
                    }
                    Invalidate();

                    if (Parent != null && Parent is EditHostsForm)
                    {

                        // While the form itself is setting button states, the change stops here,
                        // so the form's own refresh does not write back into the note or complete
                        // the edit again.
                        if (((EditHostsForm)Parent).ParentSetsButtonsState) return;
                        if (((EditHostsForm)Parent).EditedNote != null)
                        {
                            ((EditHostsForm)Parent).EditedNote.Applications = ((EditHostsForm)Parent).GetCheckedApplications();
                            ((EditHostsForm)Parent).ParentGroup.CompliteEditNote(((EditHostsForm)Parent).EditedNote, true);

                            ((EditHostsForm)Parent).SetButtonsState();
                        }
                        
                    }
                }
            }
        }

        private bool isMouseOver = false;
        /// <summary>
        /// Copied into the form's IsMouseOnForm on every change, so the form knows whether the
        /// pointer is over this button.
        /// </summary>
        private bool IsMouseOver
        {
            get { return isMouseOver; }
            set
            {
                if (isMouseOver != value)
                {
                    isMouseOver = value;
 // Если кнопка на форме
                    if (this.Parent != null && this.Parent is EditHostsForm)
                    {
                        ((EditHostsForm)this.Parent).IsMouseOnForm = isMouseOver;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Scales a size given at 96 DPI to the control's horizontal DPI: 16 at 144 DPI gives 24,
        /// and 15 at 120 DPI gives 18.75, which Convert.ToInt32 rounds to 19.
        /// </summary>
        internal int GetSizeFromDpiInt(float BaseSize)
        {
            //for UI
            Graphics myGraph = this.CreateGraphics();
            float a = BaseSize * (myGraph.DpiX/96f);
            myGraph.Dispose();
            myGraph = null;
            return System.Convert.ToInt32(a);
        }

        public OffToggleButton()
            : base()
        {

            this.SuspendLayout();

            DoubleBuffered = true;
            // With user painting and double buffering, all drawing goes through OnPaint into a
            // buffer, which avoids flicker on repaint.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer |
                     ControlStyles.OptimizedDoubleBuffer, true);
            // With Selectable off, the control cannot receive focus.
            SetStyle(ControlStyles.Selectable, false);
            UpdateStyles();

            this.ResumeLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            SolidBrush myBrush = null;
            myBrush = new SolidBrush(Color.FromArgb(253, 233, 138));
            
            e.Graphics.FillRectangle(myBrush, DisplayRectangle);
            myBrush.Dispose();

            // The region is centred after DPI scaling: a 40-pixel-wide control and a 16-pixel
            // region at 96 DPI put the image at x = 12.
            Rectangle r = ResourcesManager.GetButtonPart(this.ButtonHost, Pressed);
            Rectangle rect1 = new Rectangle(DisplayRectangle.X + (DisplayRectangle.Width - GetSizeFromDpiInt(r.Width)) / 2,
                DisplayRectangle.Y + (DisplayRectangle.Height - GetSizeFromDpiInt(r.Height)) / 2,
                GetSizeFromDpiInt(r.Width), GetSizeFromDpiInt(r.Height));
            e.Graphics.DrawImage(ResourcesManager.ButtonsBmp, rect1, r, GraphicsUnit.Pixel);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            IsMouseOver = true;
            this.Cursor = Cursors.Arrow;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            IsMouseOver = false;
            this.Cursor = Cursors.Default;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Goes through the Pressed setter, so one click can update and complete the edited
            // note.
            Pressed = !Pressed;
            base.OnMouseDown(mevent);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

              // Modifiers equal to Control means Control alone. Ctrl+Enter returns here, so it is
              // neither marked handled nor passed to the base handler.
              if (e.Modifiers == Keys.Control)
                  return;

              // The parent is cast to EditHostsForm. Enter ends the current edit with true and
              // Escape with false; both skip the call when no note is being edited and both mark
              // the key handled.
              if (((EditHostsForm)this.Parent).ParentGroup != null && ((EditHostsForm)this.Parent).ParentGroup.EditingNote != null)
              {
                  ((EditHostsForm)this.Parent).ParentGroup.EditingNote.StopEditNote(true);
              }
              
              e.Handled = true;
                 
            }
            else if (e.KeyCode == Keys.Escape)
            {
                if (((EditHostsForm)this.Parent).ParentGroup != null && ((EditHostsForm)this.Parent).ParentGroup.EditingNote != null)
                {
                    ((EditHostsForm)this.Parent).ParentGroup.EditingNote.StopEditNote(false);
                }
                
                
                e.Handled = true;
            }
base.OnKeyDown(e);
        }
    }
}
