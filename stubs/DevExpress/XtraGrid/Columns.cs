// Stand-in for DevExpress.XtraGrid.Columns (grid columns and their criteria filters) on plain WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit = true, AllowFocus = true, AllowIncrementalSearch = true, AllowMove = true, AllowShowHide = true,
            AllowSize = true, FixedWidth, ReadOnly, ShowCaption = true, ShowInCustomizationForm = true;
    }

    // One criterion "Field LIKE 'pattern'" (% and _ wildcards, case-insensitive) or "Field = value", evaluated on the row object.
    public class ColumnFilterInfo
    {
        public ColumnFilterInfo(string filterString) { FilterString = filterString ?? ""; }
        public string FilterString { get; }

        /// <summary>
        /// Any other criterion, or a field the row lacks, keeps the row here; DevExpress parses its
        /// whole criteria language instead.
        /// </summary>
        internal bool Fit(object row)
        {
            Match m = Regex.Match(FilterString, @"^\s*\[?(\w+)\]?\s+(LIKE|=)\s+(.*?)\s*$", RegexOptions.IgnoreCase);
            PropertyDescriptor p = m.Success ? TypeDescriptor.GetProperties(row)[m.Groups[1].Value] : null;
            if (p == null) return true;
            string value = Convert.ToString(p.GetValue(row)) ?? "", literal = m.Groups[3].Value;
            if (literal.Length >= 2 && literal[0] == '\'' && literal[literal.Length - 1] == '\'')
                literal = literal.Substring(1, literal.Length - 2).Replace("''", "'");
            if (m.Groups[2].Value == "=") return string.Equals(value, literal, StringComparison.OrdinalIgnoreCase);
            string pattern = "^" + Regex.Escape(literal).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
    }

    public class GridColumn
    {
        ColumnFilterInfo filterInfo;
        internal GridView View;
        public RepositoryItem ColumnEdit { get; set; }
        public string FieldName { get; set; } = "";
        public int MinWidth { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public UnboundColumnType UnboundType { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public ColumnFilterInfo FilterInfo { get => filterInfo; set { filterInfo = value; View?.RefreshData(); } }
        public void ClearFilter() => FilterInfo = null;
    }

    public class GridColumnCollection : List<GridColumn>
    {
        readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }
        public new void AddRange(IEnumerable<GridColumn> columns)
        {
            foreach (GridColumn c in columns) c.View = view;
            base.AddRange(columns);
            view.RefreshData();
        }
    }
}
