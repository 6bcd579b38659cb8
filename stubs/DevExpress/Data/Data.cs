// Stand-in for DevExpress.Data (selection event, unbound column type) on plain WinForms.
using System;

namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Object }

    public class SelectionChangedEventArgs : EventArgs { }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
