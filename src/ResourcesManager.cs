using System.Drawing;
using System.IO;

namespace ObroVik.AddIns.ofSimpleNotes
{
    /// <summary>
    /// Parts of a note skin bitmap (nine slices, size grip, shadow) and the close glyph of the
    /// buttons bitmap.
    /// </summary>
    internal enum SkinParts
    {
        TopLeft, TopRight, Top, BottomLeft, BottomRight, Bottom, Left, Right, Center, SizeButton, CloseButton, ShadowLeft, ShadowRight,
    }

    /// <summary>
    /// Loads and frees the note skin bitmaps (resources/Notes/&lt;NoteSkinType&gt;.png, 48x65) and the
    /// buttons bitmap (resources/Notes/Buttons.png: per host a 16x16 glyph, unpressed then pressed,
    /// and the close glyph), and gives the source rectangles of their parts in bitmap pixels.
    /// </summary>
    internal static class ResourcesManager
    {
        private static readonly Image[] _skins = new Image[5];

        private static readonly Rectangle[] _parts =
        {
            new Rectangle(0, 0, 8, 8), new Rectangle(40, 0, 8, 8), new Rectangle(8, 0, 32, 8),
            new Rectangle(0, 40, 8, 8), new Rectangle(40, 40, 8, 8), new Rectangle(8, 40, 32, 8),
            new Rectangle(0, 8, 8, 32), new Rectangle(40, 8, 8, 32), new Rectangle(8, 8, 32, 32),
            new Rectangle(0, 48, 10, 10), new Rectangle(128, 3, 10, 10),
            new Rectangle(0, 58, 18, 7), new Rectangle(18, 58, 30, 7),
        };

        internal static Image ButtonsBmp { get; private set; }

        internal static void Initialize()
        {
            Dispose();
            for (int i = 0; i < _skins.Length; i++)
                _skins[i] = LoadEmbeddedBitmap(((NoteSkinType)i).ToString());
            ButtonsBmp = LoadEmbeddedBitmap("Buttons");
        }

        internal static void Dispose()
        {
            for (int i = 0; i < _skins.Length; i++)
            {
                if (_skins[i] != null) _skins[i].Dispose();
                _skins[i] = null;
            }
            if (ButtonsBmp != null) ButtonsBmp.Dispose();
            ButtonsBmp = null;
        }

        internal static Image GetSkinBmp(NoteSkinType skin)
        {
            return _skins[(int)skin];
        }

        internal static Rectangle GetSkinPart(SkinParts part)
        {
            return _parts[(int)part];
        }

        internal static Rectangle GetButtonPart(ButtonsHost host, bool pressed)
        {
            return new Rectangle((int)host * 32 + (pressed ? 16 : 0), 0, 16, 16);
        }

        private static Image LoadEmbeddedBitmap(string name)
        {
            // The bitmap reads from the stream for its whole life, so the stream stays open.
            Stream stream = typeof(ResourcesManager).Assembly.GetManifestResourceStream("ObroVik.AddIns.ofSimpleNotes.resources.Notes." + name + ".png");
            return new Bitmap(stream);
        }
    }
}
