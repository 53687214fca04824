/*
 * Multi-binding converter that reads only the third bound value: a Vtaped4Model becomes its
 * trimmed FechaTexto and PtoTexto on two lines, and anything else becomes an empty string.
 */
using System;
using System.Globalization;

using Avalonia;
using Avalonia.Controls.Converters;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;

namespace PU.Converters
{
    public class BoolToPtoFechaTextConverter : IMultiValueConverter
    {
        public object? Convert(System.Collections.Generic.IList<object?> values, Type? targetType, object? parameter, CultureInfo? culture)
        {
            if (values[2] is PU.Models.Vtaped4Model p)
            {
                // A null text counts as empty, so a model without a point text still gives the
                // date plus a newline.
                return (p.FechaTexto ?? "").Trim() + "\n" + (p.PtoTexto ?? "").Trim();
            }
            else
            {
                return "";
            }
        }
    }

}
