// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView on plain WinForms: the visible rows of the data source (column filters
// and CustomRowFilter applied; a row handle is the index among them), their heights, painting, focus and selection,
// the in-place editor, hit testing, keyboard and mouse handling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : BaseView
    {
        internal const int InvalidRowHandle = int.MinValue;
        const TextFormatFlags TextFlags = TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping;
        GridControl grid;
        List<object> items = new List<object>();          // the visible rows; the index is the row handle
        readonly List<object> selected = new List<object>();
        int focused = InvalidRowHandle, anchor, updateLevel, scrollY, contentHeight, pendingVisible = InvalidRowHandle;
        int[] tops = new int[0], heights = new int[0], previews = new int[0], colX = new int[0], colW = new int[0];
        List<GridColumn> cols = new List<GridColumn>();
        bool layoutValid, deferredClick, scrollBarPending;
        GridHitInfo downHit;
        Point downPoint;
        object downRow, editRow;
        GridColumn focusedColumn, editColumn;
        BaseEdit editor;
        GridViewInfo viewInfo;

        public GridView() { Columns = new GridColumnCollection(this); }

        public string Name { get; set; }
        public GridColumnCollection Columns { get; }
        /// <summary>
        /// FocusRectStyle and HorzScrollVisibility are stored but never read in this stub.
        /// DevExpress uses them to draw the cell focus rectangle and to show the horizontal scroll
        /// bar.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }
        public int RowHeight { get; set; } = -1;
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsHint OptionsHint { get; } = new GridOptionsHint();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public event RowCellClickEventHandler RowCellClick;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowObjectCustomDrawEventHandler CustomDrawRowPreview;
        public event CustomDrawEventHandler CustomDrawEmptyForeground;
        public event GridMenuEventHandler ShowGridMenu;
        public event RowHeightEventHandler CalcRowHeight, MeasurePreviewHeight;
        public event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler HiddenEditor, ShownEditor, RowCountChanged;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event RowFilterEventHandler CustomRowFilter;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown, MouseMove;

        public GridControl GridControl { get => grid; set { grid = value; RefreshData(); } }

        // ---- rows ----
        public int RowCount => items.Count;
        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < items.Count;
        /// <summary>
        /// Same as IsDataRow here, because the stub builds no group rows. In DevExpress,
        /// IsValidRowHandle also returns true for the negative handles of group rows.
        /// </summary>
        public bool IsValidRowHandle(int rowHandle) => IsDataRow(rowHandle);
        public object GetRow(int rowHandle) => IsDataRow(rowHandle) ? items[rowHandle] : null;

        public int GetRowHandle(int listSourceIndex)
        {
            IList list = grid?.DataSource as IList;
            return list != null && listSourceIndex >= 0 && listSourceIndex < list.Count ? HandleOf(list[listSourceIndex]) : InvalidRowHandle;
        }

        int HandleOf(object row)
        {
            for (int h = 0; h < items.Count; h++) if (items[h] == row) return h;
            return InvalidRowHandle;
        }

        public void BeginDataUpdate() => updateLevel++;
        public void EndDataUpdate() { if (updateLevel > 0 && --updateLevel > 0) return; RefreshData(); }
        internal void OnListChanged() { if (updateLevel == 0) RefreshData(); }

        // Re-reads the list and filters it; the focused row stays on its object, or on the same handle when that row is gone.
        internal void RefreshData()
        {
            object oldFocus = GetRow(focused);
            int oldCount = items.Count;
            items = new List<object>();
            IList list = grid?.DataSource as IList;
            for (int i = 0; list != null && i < list.Count; i++)
            {
                bool visible = true;
                foreach (GridColumn c in Columns) if (c.FilterInfo != null && !c.FilterInfo.Fit(list[i])) visible = false;
                var e = new RowFilterEventArgs(i, visible);
                CustomRowFilter?.Invoke(this, e);
                if (e.Handled ? e.Visible : visible) items.Add(list[i]);
            }
            selected.RemoveAll(o => HandleOf(o) < 0);
            int h = HandleOf(oldFocus);
            focused = h >= 0 ? h : items.Count == 0 ? InvalidRowHandle : Math.Min(Math.Max(focused, 0), items.Count - 1);
            if (selected.Count == 0 && focused >= 0) selected.Add(items[focused]);
            anchor = focused;
            if (items.Count != oldCount) RowCountChanged?.Invoke(this, EventArgs.Empty);
            LayoutChanged();
        }

        static PropertyDescriptor Property(object row, GridColumn c) =>
            row == null || string.IsNullOrEmpty(c.FieldName) ? null : TypeDescriptor.GetProperties(row)[c.FieldName];

        object GetValue(int h, GridColumn c)
        {
            if (c.UnboundType == UnboundColumnType.Bound) return Property(items[h], c)?.GetValue(items[h]);
            var e = new CustomColumnDataEventArgs(h, c);
            CustomUnboundColumnData?.Invoke(this, e);
            return e.Value;
        }

        // ---- focus and selection ----
        public int FocusedRowHandle { get => focused; set => FocusRow(value, Keys.None); }
        public GridColumn FocusedColumn => focusedColumn ?? VisibleColumns().Find(c => c.OptionsColumn.AllowFocus);
        public int SelectedRowsCount => GetSelectedRows().Length;

        public int[] GetSelectedRows()
        {
            var result = new List<int>();
            for (int h = 0; h < items.Count; h++) if (selected.Contains(items[h])) result.Add(h);
            return result.ToArray();
        }

        public void SelectRow(int rowHandle)
        {
            if (!IsDataRow(rowHandle) || selected.Contains(items[rowHandle])) return;
            selected.Add(items[rowHandle]);
            OnSelectionChanged();
        }

        public void ClearSelection() { selected.Clear(); OnSelectionChanged(); }

        void OnSelectionChanged() { SelectionChanged?.Invoke(this, new SelectionChangedEventArgs()); grid?.Invalidate(); }

        // Ctrl toggles and Shift extends the selection when MultiSelect is on; otherwise the focused row alone is selected.
        void FocusRow(int h, Keys modifiers)
        {
            CloseEditor();
            if (!IsDataRow(h)) return;
            bool multi = OptionsSelection.MultiSelect;
            if (multi && (modifiers & Keys.Control) != 0) { if (!selected.Remove(items[h])) selected.Add(items[h]); }
            else if (multi && (modifiers & Keys.Shift) != 0 && IsDataRow(anchor))
            {
                selected.Clear();
                for (int i = Math.Min(anchor, h); i <= Math.Max(anchor, h); i++) selected.Add(items[i]);
            }
            else { selected.Clear(); selected.Add(items[h]); anchor = h; }
            focused = pendingVisible = h;
            OnSelectionChanged();
            LayoutChanged();
        }

        // ---- in-place editor ----
        public BaseEdit ActiveEditor => editor;

        /// <summary>
        /// The editor opens on Enter, on F2 or on a click on the focused cell, and
        /// OptionsBehavior.EditorShowMode is never read. In DevExpress, that setting decides which
        /// action opens the in-place editor.
        /// </summary>
        public void ShowEditor()
        {
            GridColumn col = FocusedColumn;
            if (editor != null || grid == null || !IsDataRow(focused) || col?.ColumnEdit == null || !col.OptionsColumn.AllowEdit || col.OptionsColumn.ReadOnly) return;
            BaseEdit ed = col.ColumnEdit.CreateEditor();
            if (ed == null) return;
            AppearanceObject a = CellAppearance(focused);
            if (ed is TextEdit te)
            {
                te.Properties.BorderStyle = BorderStyles.NoBorder;
                te.Properties.Appearance.Font = a.Font;
                te.Properties.Appearance.ForeColor = a.ForeColor;
                te.Properties.Appearance.BackColor = a.BackColor;
            }
            ed.EditValue = GetValue(focused, col) ?? "";
            editor = ed; editRow = items[focused]; editColumn = col;
            pendingVisible = focused;
            EnsureLayout();
            PlaceEditor();
            ed.PreviewKeyDown += (s, e) => { if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape) e.IsInputKey = true; };
            ed.KeyDown += EditorKeyDown;
            ed.LostFocus += (s, e) =>
            {
                if (editor == ed && grid.IsHandleCreated)
                    grid.BeginInvoke(new Action(() => { if (editor == ed && !ed.ContainsFocus) CloseEditor(); }));
            };
            grid.Controls.Add(ed);
            ed.Focus();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        // Keys typed in the editor go to ProcessGridKey first; then Enter posts the value and Esc drops it.
        void EditorKeyDown(object sender, KeyEventArgs e)
        {
            grid.RaiseProcessGridKey(e);
            if (!e.Handled && e.Modifiers == Keys.None && (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape))
            {
                e.Handled = true;
                HideEditor(e.KeyCode == Keys.Return);
            }
            if (e.Handled) e.SuppressKeyPress = true;
        }

        public void CloseEditor() => HideEditor(true);

        void HideEditor(bool post)
        {
            BaseEdit ed = editor;
            if (ed == null) return;
            editor = null;
            PropertyDescriptor p = Property(editRow, editColumn);
            // The edited value is written straight into the row's property. Unlike DevExpress, no
            // ValidatingEditor or CellValueChanged event is raised, and CustomUnboundColumnData is
            // never asked to store the value of an unbound column.
            if (post && p != null && !p.IsReadOnly) p.SetValue(editRow, ed.EditValue);
            bool hadFocus = ed.ContainsFocus;
            grid.Controls.Remove(ed);
            if (grid.IsHandleCreated) grid.BeginInvoke(new Action(ed.Dispose)); else ed.Dispose();
            if (hadFocus) grid.Focus();
            if (post) OnListChanged(); else LayoutChanged();
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        void PlaceEditor()
        {
            if (editor == null) return;
            int h = HandleOf(editRow), i = cols.IndexOf(editColumn);
            if (h < 0 || i < 0) { editor.Bounds = Rectangle.Empty; return; }
            Rectangle cell = new Rectangle(colX[i], RowTop(h), colW[i], heights[h]);
            int offset = CenterOffset(CellAppearance(h), editor.Text, cell);
            editor.Bounds = new Rectangle(cell.X + 2, cell.Y + 2 + offset, cell.Width - 4, cell.Height - 4 - offset);
        }

        // ---- layout ----
        public void LayoutChanged() { layoutValid = false; grid?.Invalidate(); }
        public void InvalidateRows() => grid?.Invalidate();

        internal Rectangle ClientBounds
        {
            get
            {
                if (grid == null) return Rectangle.Empty;
                Rectangle r = grid.ClientRectangle;
                if (VertScrollVisibility != ScrollVisibility.Never) r.Width -= grid.ScrollBar.Width;
                r.Inflate(-1, -1);
                return r;
            }
        }

        List<GridColumn> VisibleColumns()
        {
            List<GridColumn> list = Columns.FindAll(c => c.Visible);
            list.Sort((x, y) => x.VisibleIndex.CompareTo(y.VisibleIndex));
            return list;
        }

        int RowTop(int h) => ClientBounds.Y + tops[h] - scrollY;
        Rectangle RowRect(int h) { Rectangle cb = ClientBounds; return new Rectangle(cb.X, cb.Y + tops[h] - scrollY, cb.Width, heights[h]); }

        static Size MeasureText(string s, Font font, int width) =>
            TextRenderer.MeasureText(s.Length == 0 ? " " : s, font, new Size(Math.Max(1, width - 4), 0), TextFlags);

        // Space above text that is centred vertically in a cell (4 px of padding around the text).
        static int CenterOffset(AppearanceObject a, string text, Rectangle cell) =>
            a.TextOptions.VAlignment == VertAlignment.Center ? Math.Max(0, (cell.Height - 4 - MeasureText(text, a.Font, cell.Width).Height) / 2) : 0;

        // Fixed-width columns keep their Width, the others share the rest; then each row's height comes from its text
        // (RowAutoHeight), CalcRowHeight and, with ShowPreview, MeasurePreviewHeight.
        void EnsureLayout()
        {
            if (layoutValid || grid == null) return;
            layoutValid = true;
            Rectangle cb = ClientBounds;
            cols = VisibleColumns();
            colX = new int[cols.Count]; colW = new int[cols.Count];
            int fixedWidth = 0, flexWidth = 0;
            foreach (GridColumn c in cols) if (c.OptionsColumn.FixedWidth) fixedWidth += c.Width; else flexWidth += c.Width;
            for (int i = 0, x = cb.X; i < cols.Count; x += colW[i++])
            {
                colX[i] = x;
                colW[i] = cols[i].OptionsColumn.FixedWidth || flexWidth == 0 ? cols[i].Width
                    : Math.Max(cols[i].MinWidth, (cb.Width - fixedWidth) * cols[i].Width / flexWidth);
            }
            int n = items.Count, y = 0;
            tops = new int[n]; heights = new int[n]; previews = new int[n];
            Font font = Appearance.Row.Font ?? grid.Font;
            for (int h = 0; h < n; h++)
            {
                int natural = RowHeight > 0 ? RowHeight : font.Height + 6;
                for (int i = 0; i < cols.Count && OptionsView.RowAutoHeight; i++)
                    if (cols[i].UnboundType == UnboundColumnType.Bound && GetValue(h, cols[i]) is string s)
                        natural = Math.Max(natural, MeasureText(s, font, colW[i]).Height + 6);
                var e = new RowHeightEventArgs(h, natural);
                CalcRowHeight?.Invoke(this, e);
                tops[h] = y; heights[h] = e.RowHeight;
                if (OptionsView.ShowPreview)
                {
                    var p = new RowHeightEventArgs(h, 0);
                    MeasurePreviewHeight?.Invoke(this, p);
                    previews[h] = p.RowHeight;
                }
                y += heights[h] + previews[h];
            }
            if (IsDataRow(pendingVisible))
            {
                int top = tops[pendingVisible], bottom = top + heights[pendingVisible] + previews[pendingVisible];
                if (bottom - scrollY > cb.Height) scrollY = bottom - cb.Height;
                if (top < scrollY) scrollY = top;
            }
            pendingVisible = InvalidRowHandle;
            scrollY = Math.Max(0, Math.Min(scrollY, y - cb.Height));
            contentHeight = y;
            scrollBarPending = true;
            SyncScrollBar();
            PlaceEditor();
        }

        // Mono loses the release of a pressed mouse button when a scroll bar changes meanwhile, so that waits for the release.
        void SyncScrollBar()
        {
            if (!scrollBarPending || Control.MouseButtons != MouseButtons.None) return;
            scrollBarPending = false;
            VScrollBar sb = grid.ScrollBar;
            int height = ClientBounds.Height;
            sb.Visible = VertScrollVisibility != ScrollVisibility.Never;
            if (sb.Enabled != contentHeight > height) sb.Enabled = contentHeight > height;
            if (sb.LargeChange != Math.Max(1, height)) sb.LargeChange = Math.Max(1, height);
            if (sb.Maximum != Math.Max(0, contentHeight - 1)) sb.Maximum = Math.Max(0, contentHeight - 1);
            if (sb.Value != Math.Min(scrollY, sb.Maximum)) sb.Value = Math.Min(scrollY, sb.Maximum);
        }

        internal void OnScroll()
        {
            scrollY = grid.ScrollBar.Value;
            EnsureLayout();
            PlaceEditor();
            grid.Invalidate();
        }

        internal void ScrollBy(int dy) { scrollY += dy; LayoutChanged(); }

        public GridViewInfo GetViewInfo() { EnsureLayout(); return viewInfo ?? (viewInfo = new GridViewInfo(this)); }

        // Row infos exist for the rows on screen; Bounds covers the cells, without the preview below them.
        internal GridRowInfo RowInfo(int h)
        {
            EnsureLayout();
            if (!IsDataRow(h)) return null;
            Rectangle r = RowRect(h);
            return r.IntersectsWith(ClientBounds) ? new GridRowInfo(r) : null;
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            EnsureLayout();
            var hi = new GridHitInfo();
            if (!ClientBounds.Contains(pt)) return hi;
            hi.HitTest = GridHitTest.EmptyRow;
            for (int h = 0; h < items.Count; h++)
            {
                Rectangle r = RowRect(h);
                if (pt.Y < r.Top || pt.Y >= r.Bottom + previews[h]) continue;
                hi.RowHandle = h;
                hi.HitTest = pt.Y < r.Bottom ? GridHitTest.RowCell : GridHitTest.RowPreview;
                for (int i = 0; i < cols.Count && hi.HitTest == GridHitTest.RowCell; i++)
                    if (pt.X >= colX[i] && pt.X < colX[i] + colW[i]) hi.Column = cols[i];
                break;
            }
            return hi;
        }

        // ---- painting ----
        AppearanceObject CellAppearance(int h)
        {
            var a = new AppearanceObject();
            Merge(a, Appearance.Row);
            if (selected.Contains(items[h])) Merge(a, Appearance.SelectedRow);
            if (h == focused) { a.ForeColor = SystemColors.HighlightText; Merge(a, Appearance.FocusedRow); }
            if (a.Font == null) a.Font = grid.Font;
            if (!a.Options.UseForeColor) a.ForeColor = grid.ForeColor;
            return a;
        }

        static void Merge(AppearanceObject to, AppearanceObject from)
        {
            if (from.Options.UseBackColor) to.BackColor = from.BackColor;
            if (from.Options.UseForeColor) to.ForeColor = from.ForeColor;
            if (from.Options.UseFont && from.Font != null) to.Font = from.Font;
            if (from.Options.UseTextOptions) { to.TextOptions.VAlignment = from.TextOptions.VAlignment; to.Options.UseTextOptions = true; }
        }

        // Each cell goes through CustomDrawCell, then is drawn by default (back colour, picture or text); then the row's
        // preview through CustomDrawRowPreview; an empty view through CustomDrawEmptyForeground.
        internal void Draw(Graphics g)
        {
            EnsureLayout();
            Rectangle cb = ClientBounds;
            GraphicsState state = g.Save();
            g.IntersectClip(cb);
            for (int h = 0; h < items.Count; h++)
            {
                Rectangle r = RowRect(h);
                if (r.Bottom + previews[h] < cb.Top || r.Top > cb.Bottom) continue;
                for (int i = 0; i < cols.Count; i++) DrawCell(g, h, cols[i], new Rectangle(colX[i], r.Y, colW[i], r.Height));
                if (OptionsView.ShowHorzLines) g.DrawLine(SystemPens.ControlLight, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
                if (previews[h] > 0) CustomDrawRowPreview?.Invoke(this, new RowObjectCustomDrawEventArgs(g, new Rectangle(r.X, r.Bottom, r.Width, previews[h])));
            }
            if (items.Count == 0) CustomDrawEmptyForeground?.Invoke(this, new CustomDrawEventArgs(g, cb));
            g.Restore(state);
        }

        void DrawCell(Graphics g, int h, GridColumn col, Rectangle cell)
        {
            AppearanceObject a = CellAppearance(h);
            var e = new RowCellCustomDrawEventArgs(g, cell, h, col, a);
            CustomDrawCell?.Invoke(this, e);
            if (e.Handled) return;
            if (a.Options.UseBackColor && !a.BackColor.IsEmpty) using (var b = new SolidBrush(a.BackColor)) g.FillRectangle(b, cell);
            if (OptionsView.ShowVertLines) g.DrawLine(SystemPens.ControlLight, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom);
            object value = GetValue(h, col);
            if (value is Image img)
            {
                GraphicsState s = g.Save();
                g.IntersectClip(cell);
                g.DrawImage(img, cell.X + (cell.Width - img.Width) / 2, cell.Y + (cell.Height - img.Height) / 2, img.Width, img.Height);
                g.Restore(s);
            }
            else if (value != null)
            {
                string text = value.ToString();
                int offset = CenterOffset(a, text, cell);
                Rectangle r = new Rectangle(cell.X + 2, cell.Y + 2 + offset, cell.Width - 4, cell.Height - 4 - offset);
                if (a.Font.Strikeout) DrawStruckText(g, text, a.Font, r, a.ForeColor);
                else TextRenderer.DrawText(g, text, a.Font, r, a.ForeColor, TextFlags);
            }
        }

        // libgdiplus draws no strikeout, so struck-out text is wrapped and drawn here line by line, each line crossed out.
        static void DrawStruckText(Graphics g, string text, Font font, Rectangle r, Color color)
        {
            const TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping;
            var lines = new List<string>();
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string longer = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && TextRenderer.MeasureText(longer, font, Size.Empty, flags).Width > r.Width) { lines.Add(line); line = word; }
                    else line = longer;
                }
                lines.Add(line);
            }
            using (var pen = new Pen(color))
                for (int i = 0, y = r.Y; i < lines.Count; i++)
                {
                    Size size = TextRenderer.MeasureText(lines[i].Length == 0 ? " " : lines[i], font, Size.Empty, flags);
                    if (i > 0 && y + size.Height > r.Bottom + 2) break;
                    TextRenderer.DrawText(g, lines[i], font, new Point(r.X, y), color, flags);
                    if (lines[i].Length > 0) g.DrawLine(pen, r.X + 2, y + size.Height / 2, r.X + size.Width - 2, y + size.Height / 2);
                    y += size.Height;
                }
        }

        // ---- input from the grid control ----
        internal void DoKeyDown(KeyEventArgs e)
        {
            int h = Math.Max(focused, 0), page = Math.Max(1, ClientBounds.Height / Math.Max(RowHeight, 16));
            // Only vertical movement, Home/End, Enter/F2 and Ctrl+A are handled here. Left, Right
            // and Tab never change the focused column, which in DevExpress they move between
            // cells.
            switch (e.KeyCode)
            {
                case Keys.Up: h--; break;
                case Keys.Down: h++; break;
                case Keys.PageUp: h -= page; break;
                case Keys.PageDown: h += page; break;
                case Keys.Home: h = 0; break;
                case Keys.End: h = items.Count - 1; break;
                case Keys.Return: case Keys.F2: ShowEditor(); e.SuppressKeyPress = true; return;
                case Keys.A:
                    if (!e.Control || !OptionsSelection.MultiSelect) return;
                    selected.Clear(); selected.AddRange(items); OnSelectionChanged(); LayoutChanged();
                    e.Handled = true;
                    return;
                default: return;
            }
            if (items.Count == 0) return;
            FocusRow(Math.Min(Math.Max(h, 0), items.Count - 1), e.Shift ? Keys.Shift : Keys.None);
            e.Handled = true;
        }

        internal void DoKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);

        // MouseDown gets DXMouseEventArgs; when a handler marks it handled the click does nothing more. A plain press on a
        // row of a multiple selection keeps the selection until the button is released, so the rows can be dragged.
        internal void DoMouseDown(MouseEventArgs me)
        {
            var e = new DXMouseEventArgs(me);
            MouseDown?.Invoke(this, e);
            downHit = null;
            if (e.Handled) return;
            GridHitInfo hi = CalcHitInfo(me.Location);
            downHit = hi; downPoint = me.Location; deferredClick = false;
            if (hi.HitTest != GridHitTest.RowCell) return;
            downRow = items[hi.RowHandle];
            if (hi.Column != null && hi.Column.OptionsColumn.AllowFocus) focusedColumn = hi.Column;
            Keys modifiers = Control.ModifierKeys;
            if (selected.Contains(downRow) && modifiers == Keys.None && (me.Button == MouseButtons.Right || SelectedRowsCount > 1))
            {
                CloseEditor();
                focused = HandleOf(downRow);
                deferredClick = me.Button == MouseButtons.Left;
                LayoutChanged();
            }
            else FocusRow(hi.RowHandle, modifiers);
        }

        // A right click shows the grid menu; a left click on a cell raises RowCellClick and opens the editor on the focused column.
        internal void DoMouseUp(MouseEventArgs e)
        {
            SyncScrollBar();
            GridHitInfo down = downHit;
            downHit = null;
            if (down == null) return;
            if (e.Button == MouseButtons.Right)
            {
                GridHitInfo hi = CalcHitInfo(e.Location);
                ShowGridMenu?.Invoke(this, new GridMenuEventArgs(hi.InRow ? GridMenuType.Row : GridMenuType.User, hi, e.Location));
                return;
            }
            Size drag = SystemInformation.DragSize;
            int h = HandleOf(downRow);
            if (e.Button != MouseButtons.Left || down.HitTest != GridHitTest.RowCell || h < 0
                || Math.Abs(e.X - downPoint.X) > drag.Width || Math.Abs(e.Y - downPoint.Y) > drag.Height) return;
            if (deferredClick) FocusRow(h, Keys.None);
            RowCellClick?.Invoke(this, new RowCellClickEventArgs(down.Column));
            if (Control.ModifierKeys == Keys.None && down.Column == FocusedColumn && HandleOf(downRow) == focused) ShowEditor();
        }

        internal void DoMouseMove(MouseEventArgs e)
        {
            MouseMove?.Invoke(this, new DXMouseEventArgs(e));
            if (Control.MouseButtons == MouseButtons.None) downHit = null;
        }
    }
}
