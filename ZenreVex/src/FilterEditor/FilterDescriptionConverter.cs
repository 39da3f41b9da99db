using System;
using System.Globalization;
using Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// A filter to the view of its description, with its name.
    /// </summary>
    public class FilterDescriptionConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as Filter)?.GetDescriptionView(true);
        }
    }
}
