// Stand-in for DevExpress.LookAndFeel: keeps the skin name it is given; no skinning is done.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public string SkinName { get; set; }
        public void SetSkinStyle(string skinName) => SkinName = skinName;
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
        // The application-wide look and feel, as in the real component.
        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }
}
