using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class TextCellContentViewLogical
    {
        /// <summary>
        /// The cell's text in its font, coloured by the stat it depends on at once and again when
        /// new hands change that stat (see OnColorDependancyFilterDataChanged).
        /// </summary>
        public TextCellContentViewLogical(TextCellContent textCellContent, StatisticsViewData data, StatisticsViewContext context)
        {
            _textCellContent = textCellContent;
            Data = data;
            Context = context;
            Text = textCellContent.Text;
            FontOptions = (textCellContent.FontOptions ?? FontOptions.Default).Clone();
            HorizontalAlignment = textCellContent.HorizontalAlignment;
            VerticalAlignment = textCellContent.VerticalAlignment;
            Opacity = 1;
            OnColorDependancyFilterDataChanged();
            FilterStatChangedSubscription.Subscribe(this, data.Player, textCellContent.ColorRangesDependancyId, OnColorDependancyFilterDataChanged);
        }
    }
}
