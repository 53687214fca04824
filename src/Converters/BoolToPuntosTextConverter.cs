/*
 * Multi-binding converter that picks one of two bound values. It returns the fourth value when the
 * first value parses as true and the fifth reads DSW3 in any case; otherwise it returns the second
 * value.
 */
using System;
using System.Globalization;

using Avalonia;
using Avalonia.Controls.Converters;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;

namespace PU.Converters
{
    public class BoolToPuntosTextConverter : IMultiValueConverter
    {
        public object? Convert(System.Collections.Generic.IList<object?> values, Type? targetType, object? parameter, CultureInfo? culture)
        {
            // Null is returned when there are not exactly five values, when the first or second is
            // null, or when the first does not parse as a bool.
            if ((values.Count == 5) && (values[0] != null) && (values[1] != null))
            {
                if (bool.TryParse(values[0]?.ToString(), out bool useAcp))
                {
                    if (useAcp && (values[4]?.ToString()?.ToUpper() == "DSW3"))
                    {
                        return values[3];
                    }
                    else
                    {
                        return values[1];
                    }
                }
            }
            return null;
        }
    }

}
