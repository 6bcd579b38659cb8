using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ObroVik.AddIns.ofSimpleNotes
{
	/// <summary>
	/// Transparent control that paints the shadow below a note.
	/// </summary>
	public class ShadowControl : UserControl
	{
        public NoteControl ParentNoteControl;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Windows paints siblings beneath first, so the note's surroundings show through.
                cp.ExStyle |= 0x20; // turn on WS_EX_TRANSPARENT
                return cp;
            }
        }
        public ShadowControl()
        {
            // To support transparent backColor
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // With Opaque set, no background is erased; only the skin pieces are drawn.
            SetStyle(ControlStyles.Opaque, true);
            // Don't allow the control to paint its background
            SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
            // To avoid ugly focus rect
            SetStyle(ControlStyles.Selectable, false);
            UpdateStyles();
        }
        /// <summary>
        /// Does invalidation on parent control to refresh background image
        /// </summary>
        internal void InvalidateEx()
        {
            // Filter if not parented [Otherwise, an exception will be thrown!]
            if (Parent == null)
            {
                return;
            }
            // Get region to invalidate using current location and parent's
            // client rectangle
            Rectangle rc = new Rectangle(Location, Size);
            // Invalidate the region
            Parent.Invalidate(rc, false);
        }
        protected override void OnLocationChanged(EventArgs e)
        {
            // Invalidate before moving to avoid "ghosting"
            InvalidateEx();
            base.OnLocationChanged(e);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // Invalidate before resizing to avoid "ghosting"
            InvalidateEx();
            base.OnSizeChanged(e);
        }

        public void SetStandardWidth()
        {
            // ParentNoteControl must be set before this call.
            this.Width = this.ParentNoteControl.Width;
            this.InvalidateEx();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Get part an image from source

			Rectangle srcRect = ResourcesManager.GetSkinPart(SkinParts.ShadowRight);

            Rectangle destRect;

            // The right piece keeps its skin size and sits in the bottom-right corner. With a
            // 30x10 piece in a 200 px wide strip it starts at x 170 and y Height - 10.
            destRect = new Rectangle(this.DisplayRectangle.Width - srcRect.Width, this.DisplayRectangle.Height - srcRect.Height, srcRect.Width, srcRect.Height);
            e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(this.ParentNoteControl.Skin), destRect, srcRect, GraphicsUnit.Pixel);

	        srcRect = ResourcesManager.GetSkinPart(SkinParts.ShadowLeft);
			// destRect still holds the right piece here, so the left piece stretches over whatever
			// width remains. A 200 px strip with a 30 px right piece gives a left piece from x 0
			// to 170.
			destRect = new Rectangle(0, this.DisplayRectangle.Height - srcRect.Height, this.DisplayRectangle.Width - destRect.Width, srcRect.Height);
			if (ResourcesManager.GetSkinBmp(this.ParentNoteControl.Skin) != null)
			{
				e.Graphics.DrawImage(ResourcesManager.GetSkinBmp(this.ParentNoteControl.Skin), destRect, srcRect, GraphicsUnit.Pixel);
			}

			base.OnPaint (e);
        }
    }
}
