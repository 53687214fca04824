/*
 * Multi-binding converter that turns a flag, two numbers bound as strings and a mode text into a
 * warning brush. Red or yellow appears only in DSW3 mode with the flag set, when the first number
 * is close to or below the second. A wrong count or any unparseable input gives the dark brush.
 */
using System;
using System.Globalization;

using Avalonia;
using Avalonia.Controls.Converters;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;

using Avalonia.Media;

namespace PU.Converters
{
    public class BoolToWarnColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// The brushes are parsed once per converter instance and reused on every call.
        /// </summary>
        IBrush yellowWarn = Brush.Parse("Yellow");
        IBrush blackWarn = Brush.Parse("#262626");
        IBrush redWarn = Brush.Parse("OrangeRed");


        public object? Convert(System.Collections.Generic.IList<object?> values, Type? targetType, object? parameter, CultureInfo? culture)
        {
            if ((values.Count == 4) )
            {
                // values[1] and values[2] must themselves be strings parsed in the current
                // culture; a boxed double fails the as-cast and the result is black.
                if ((bool.TryParse(values[0]?.ToString(), out bool useAcp))&& 
                        (double.TryParse((values[1] as string), out double dPtoNum)) && 
                        (double.TryParse((values[2] as string), out double dToAcp)))
                {
                    // With the flag set under DSW3, red shows when dToAcp + 0.5 exceeds dPtoNum.
                    // E.g. dToAcp 10 gives red at 10.4, yellow at 10.5 and black at 11.
                    return (values[3]?.ToString()?.ToUpper() == "DSW3") ? 
                        (useAcp && ((dToAcp +1.0f) > dPtoNum)) ?  
                        (((dToAcp +0.5f) > dPtoNum)) ?  
                        redWarn :  yellowWarn : blackWarn : blackWarn;
                }
            }
            return blackWarn;
        }
    }

}
