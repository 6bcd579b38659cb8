/*
 * Loads one skin's images from embedded resources and wraps three of them in skin objects for the
 * add button, filter box and tab control. The style picks the resource folder for most images,
 * while the filter box image and the unchecked check box image always come from the Default
 * folder. The value holds GDI+ images, and ReleaseResources disposes them. Because this is a
 * struct, copies hold the same image references, so releasing through any copy disposes the images
 * every copy uses.
 */
using System.Drawing;
using System.Collections.Generic;

namespace ObroVik.AddIns.ofSimpleNotes.Skins
{
    public struct SkinSingleton
    {
        private Image _addButtonSkinImage;
        private Image _filterBoxSkinImage;
        private Image _tabControlSkinImage;

        /// <summary>
        /// Loads an embedded bitmap from this application's assembly
        /// </summary>
        /// <param name="embeddedBitmapPath">Full path of bitmap embedded into this application</param>
        /// <returns>Loaded bitmap</returns>
        private static Image LoadEmbeddedBitmap(string embeddedBitmapPath)
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.IO.Stream imageStream = assembly.GetManifestResourceStream(embeddedBitmapPath);
            return new System.Drawing.Bitmap(imageStream);
        }

        /// <summary>
        /// The call to this() zero-initializes every field and auto-property first, which a struct
        /// constructor needs before it can call an instance method such as LoadSkinImages.
        /// </summary>
        public SkinSingleton(SkinStyle skinStyle)
            : this()
        {
            LoadSkinImages(skinStyle);

            this.AddButton = new AddButtonSkin(_addButtonSkinImage);
            this.FilterBox = new FilterBoxDefaultSkin(_filterBoxSkinImage);
            this.TabControl = new TabControlSkin(_tabControlSkinImage);
        }

        /// <summary>
        /// For a style other than Default and NewYear, only the filter and unchecked images load;
        /// every other image, including the add button and tab control images, stays null.
        /// </summary>
        private void LoadSkinImages(SkinStyle skinStyle)
        {
            _addButtonSkinImage = null;
            _filterBoxSkinImage = null;
            _tabControlSkinImage = null;

            switch (skinStyle)
            {
                case SkinStyle.Default:
                    _addButtonSkinImage = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.sn_add_skin.png");
                    _tabControlSkinImage = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.sn_black_skin.png");
                    ToDoListCheckBoxChecked = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.check.png");
                    AboutButton = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.about_btn.png");
                    AboutButtonHighlighted = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.about_btn_over.png");
                    HelpButton = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.help_btn.png");
                    HelpButtonHighlighted = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.help_btn_over.png");
                    MailButton = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.mail_btn.png");
                    MailButtonHighlighted = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.mail_btn_over.png");
                    // The Default skin draws no background images, so both are null; only NewYear
                    // sets them.
                    NotesControlBackgroundImage = null;
                    ToDoListBackgroundImage = null;
                    break;
                case SkinStyle.NewYear:
                    _addButtonSkinImage = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.sn_add_skin_ny.png");
                    _tabControlSkinImage = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.sn_black_skin_ny.png");
                    ToDoListCheckBoxChecked = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.check_ny.png");
                    AboutButton = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.about_btn_ny.png");
                    AboutButtonHighlighted = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.about_btn_over_ny.png");
                    HelpButton = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.help_btn_ny.png");
                    HelpButtonHighlighted = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.help_btn_over_ny.png");
                    MailButton = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.mail_btn_ny.png");
                    MailButtonHighlighted = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.mail_btn_over_ny.png");
                    NotesControlBackgroundImage = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.christmastree_2_ny.png");
                    ToDoListBackgroundImage = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.NewYear.snowman.png");
                    break;
            }

            // Loaded after the switch, so every style shares these two images.
            _filterBoxSkinImage = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.sn_filter_skin.png");
            ToDoListCheckBoxUncheked = LoadEmbeddedBitmap("ObroVik.AddIns.ofSimpleNotes.resources.Default.uncheck.png");
        }

        public Image AboutButton { get; private set; }
        public Image AboutButtonHighlighted { get; private set; }

        public AddButtonSkin AddButton { get; private set; }

        public FilterBoxDefaultSkin FilterBox { get; private set; }

        public Image HelpButton { get; private set; }
        public Image HelpButtonHighlighted { get; private set; }

        public Image MailButton { get; private set; }
        public Image MailButtonHighlighted { get; private set; }

        public Image NotesControlBackgroundImage { get; private set; }

        public TabControlSkin TabControl { get; private set; }

        public Image ToDoListBackgroundImage { get; private set; }

        public Image ToDoListCheckBoxChecked { get; private set; }

        public Image ToDoListCheckBoxUncheked { get; private set; }

        /// <summary>
        /// Disposes all thirteen images, including the three handed to the skin objects, and skips
        /// null entries. The properties still return the disposed images afterwards, so nothing
        /// should draw with this skin after the call.
        /// </summary>
        public void ReleaseResources()
        {
            List<Image> skinImages = new List<Image> { _addButtonSkinImage, _filterBoxSkinImage, _tabControlSkinImage, AboutButton, AboutButtonHighlighted, HelpButton, HelpButtonHighlighted, MailButton, MailButtonHighlighted, NotesControlBackgroundImage, ToDoListBackgroundImage, ToDoListCheckBoxChecked, ToDoListCheckBoxUncheked };
            foreach (Image skinImage in skinImages)
            {
                if (skinImage != null)
                    skinImage.Dispose();
            }
        }

    }
}
