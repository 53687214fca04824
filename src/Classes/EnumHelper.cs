/*
 * Turns enum members into display labels by reading each member's DisplayAttribute name. When a
 * member has no such name, the text that was passed in is returned instead. GetItemsFromEnum pairs
 * each member's label from GetEnumDescriptionByName with its integer value.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace PU.Classes
{
    public class EnumHelper
    {
        public static IEnumerable<KeyValuePair<string, string>> GetItemsFromEnum<T>(T selectedValue = default) where T : struct
        {
            // Key is the label and Value is the member's Int32 value as text, so a member worth 3
            // gives Value "3".
            return typeof(T).GetEnumNames().Select(name => new
            {
                name,
                enumValue = System.Convert.ToInt32((T)System.Enum.Parse(typeof(T), name, true))
            }).Select(a => new KeyValuePair<string, string>(GetEnumDescriptionByName(a.name, typeof(T)), a.enumValue.ToString()));
        }

        public static string GetEnumDescriptionByValue(string value, System.Type enumType)
        {
            // The string is converted to an int and mapped to a member name with Enum.GetName, and
            // then that field's DisplayAttribute is read.
            DisplayAttribute attribute = enumType.GetField(System.Enum.GetName(enumType, System.Convert.ToInt32(value)))
              .GetCustomAttributes(typeof(DisplayAttribute), false)
              .OfType<DisplayAttribute>()
              .FirstOrDefault();
            if (attribute != null)
            {
                return attribute.Name;
            }
            // Without a Display name the numeric text comes back unchanged, so "2" stays "2".
            return value;
        }

        public static string GetEnumDescriptionByName(string value, System.Type enumType)
        {
            DisplayAttribute attribute = enumType.GetField(value)
              .GetCustomAttributes(typeof(DisplayAttribute), false)
              .OfType<DisplayAttribute>()
              .FirstOrDefault();
            if (attribute != null)
            {
                return attribute.Name;
            }
            // Without a Display name the member name itself is the label.
            return value;
        }
    }
}
