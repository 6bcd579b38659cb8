namespace ObroVik.AddIns.ofSimpleNotes.Properties {
    /// <summary>
    /// Strongly typed access to the images in Properties/Resources.resx.
    /// </summary>
    internal static class Resources {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("ObroVik.AddIns.ofSimpleNotes.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap AddTask {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AddTask"))); }
        }

        internal static System.Drawing.Bitmap Edit {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Edit"))); }
        }

        internal static System.Drawing.Bitmap Delete {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Delete"))); }
        }

        internal static System.Drawing.Bitmap MagentaStyle {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MagentaStyle"))); }
        }

        internal static System.Drawing.Bitmap YellowStyle {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("YellowStyle"))); }
        }

        internal static System.Drawing.Bitmap GreenStyle {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GreenStyle"))); }
        }

        internal static System.Drawing.Bitmap BlueStyle {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BlueStyle"))); }
        }

        internal static System.Drawing.Bitmap ArrowExpand {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ArrowExpand"))); }
        }

        internal static System.Drawing.Bitmap AbountBackgroundImage {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AbountBackgroundImage"))); }
        }
    }
}
