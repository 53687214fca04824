using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.VisualTree;

namespace PU.Services
{
    // Custom Date Picker 
    public class MaskedCalendarDatePicker : CalendarDatePicker
    {
        // Private member
        // TemplatePart
        TextBox _textBox;

        /// <summary>
        /// Accepts digits only and inserts the dots of a DD.MM.YYYY mask. For example, typing "3"
        /// after "12" gives "12.3".
        /// </summary>
        private void OnTextBoxTextInput(object sender, TextInputEventArgs e)
        {
            if (_textBox == null)
            {
                return;
            }

            // Вводить можно только цифры 0-9
            if (!Char.IsDigit(e.Text[0]))
            {
                e.Handled = true;
            }
            else
            {
                // The dot position depends on the total text length, not the caret position, so it
                // assumes typing at the end.
                int length = _textBox.Text?.Length ?? 0;
                // После ввода 2-го символа "DD" вставляем в маску введенный символ "DD." + далее введенный символ например "123"
                if (length == 2 || length == 5)
                {
                    _textBox.Text = _textBox.Text + "." + e.Text;
                    // The text was replaced, so the caret is moved back to the end for the next
                    // digit.
                    _textBox.CaretIndex = _textBox.Text.Length;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Blocks further keys once the text reaches 10 characters, the length of DD.MM.YYYY; Back
        /// and Delete still work.
        /// </summary>
        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (_textBox == null)
            {
                return;
            }

            // запрет ввода выше 10 символов "26.11.2219" -> "26.11.221" нельзя нажать ввод "9"
            if (_textBox.Text?.Length >= 10 &&
                e.Key != Key.Back &&
                e.Key != Key.Delete)
            {
                e.Handled = true;
            }
        }
    }
}
