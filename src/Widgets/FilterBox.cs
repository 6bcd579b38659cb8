using System;
using DevExpress.XtraEditors;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
    /// <summary>
    /// Text box of the task filter. Raises FilterConditionChanged on every text change and turns
    /// red (IsRedAppearance) when told that nothing matches.
    /// </summary>
    public class FilterBox : TextEdit
    {
        public FilterBox()
        {
            TakeDefaultAppearance();
        }

        public event EventHandler<EventArgs> FilterConditionChanged;

        public bool IsRedAppearance { get; private set; }

        public string FilterCondition
        {
            get { return Text.Trim(); }
        }

        public bool IsFilterConditionEmpty
        {
            get { return FilterCondition.Length == 0; }
        }

        public void TakeDefaultAppearance()
        {
            IsRedAppearance = false;
            Properties.Appearance.BackColor = SimpleNotes.FilterBoxSettings.DefaultBackgroundColor;
        }

        public void TakeRedAppearance()
        {
            IsRedAppearance = true;
            Properties.Appearance.BackColor = SimpleNotes.FilterBoxSettings.RedBackgroungColor;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The typed text is dark; the grey of the designer is the hint's colour.
            Properties.Appearance.ForeColor = Text.Length == 0 ? SimpleNotes.FilterBoxSettings.NullFilterTextHintColor : SimpleNotes.FilterBoxSettings.FilterTextColor;
            EventHandler<EventArgs> handler = FilterConditionChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
