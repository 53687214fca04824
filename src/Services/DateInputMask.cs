/*
 * Restricts typing into a CalendarDatePicker's text box to a dd.MM.yyyy mask. Setting the
 * IsEnabled attached property creates one MaskState per picker, held in a weak table. That state
 * finds the template's PART_TextBox and intercepts its text input, its Backspace, Delete and paste
 * keys, and its text changes. Each edit is reduced to at most eight digits and checked by
 * IsValidPrefix or LongestValidPrefix. Apply then writes the result back through Format and
 * Position, which add the dots and place the caret. The mask acts only while the picker's format
 * resolves to exactly dd.MM.yyyy; otherwise input reaches the picker unchanged.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Input.Platform;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Avalonia.VisualTree;
using System;
using System.Linq;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace PU.Services
{
    /// <summary>
    /// Обеспечивает в полях выбора даты ввод с клавиатуры по маске: 8 цифр формата
    /// дд.мм.гггг вводятся последовательно, точки расставляются автоматически,
    /// запрещены буквы и любые другие знаки, а заведомо неверные цепочки цифр
    /// (например, месяц 13 или день 32) не принимаются.
    /// </summary>
    public class DateInputMask : AvaloniaObject
    {
        /// <summary>Границы допустимого года.</summary>
        public const int MinYear = 1900;

        public const int MaxYear = 2099;

        /// <summary>
        /// Compared by exact string equality with the culture's short pattern or the picker's
        /// custom format, so a pattern such as "d.M.yyyy" leaves the mask inactive.
        /// </summary>
        private const string Pattern = "dd.MM.yyyy";

        /// <summary>Включает ручную маску на поле выбора даты.</summary>
        public static readonly AttachedProperty<bool> IsEnabledProperty =
            AvaloniaProperty.RegisterAttached<DateInputMask, CalendarDatePicker, bool>(
                "IsEnabled");

        /// <summary>Состояние подключённых к полям масок (ключ — поле выбора).</summary>
        private static readonly ConditionalWeakTable<CalendarDatePicker, MaskState> States =
            new ConditionalWeakTable<CalendarDatePicker, MaskState>();

        static DateInputMask()
        {
            // Registered once per type, so changing the property on any picker reaches
            // OnIsEnabledChanged.
            IsEnabledProperty.Changed.AddClassHandler<CalendarDatePicker>(OnIsEnabledChanged);
        }

        public static bool GetIsEnabled(CalendarDatePicker element)
        {
            return element.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(CalendarDatePicker element, bool value)
        {
            element.SetValue(IsEnabledProperty, value);
        }

        private static void OnIsEnabledChanged(CalendarDatePicker picker, AvaloniaPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool isEnabled && isEnabled)
            {
                // Setting true again on a picker that already has a state does not attach a second
                // set of handlers.
                if (!States.TryGetValue(picker, out _))
                {
                    States.Add(picker, new MaskState(picker));
                }
            }
            else if (States.TryGetValue(picker, out MaskState state))
            {
                // Disposing unhooks the template event and the text box handlers before the entry
                // is dropped, so a disabled picker behaves like a plain one.
                state.Dispose();
                States.Remove(picker);
            }
        }

        #region Логика ввода (без зависимости от визуального дерева)

        /// <summary>Оставляет в строке только цифры.</summary>
        internal static string Digits(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;

            var sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                // Only ASCII 0-9 pass; other Unicode digits and all separators are dropped.
                if (c >= '0' && c <= '9') sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>Расставляет точки в 8 цифрах: дд.мм.гггг.</summary>
        internal static string Format(string digits)
        {
            var sb = new StringBuilder(10);
            for (int i = 0; i < digits.Length; i++)
            {
                sb.Append(digits[i]);
                // A dot follows the second and fourth digits, so "12" becomes "12." and "1203"
                // becomes "12.03"; with exactly two digits the trailing dot is already present,
                // matching Position(2) = 3.
                if (i == 1 || i == 3) sb.Append('.');
            }

            return sb.ToString();
        }

        /// <summary>Позиция каретки в тексте после n-й цифры.</summary>
        internal static int Position(int n)
        {
            // Adds one for each dot already passed: 0→0, 1→1, 2→3, 3→4, 4→6, 8→10.
            return n + (n >= 2 ? 1 : 0) + (n >= 4 ? 1 : 0);
        }

        /// <summary>
        /// Проверяет, может ли цепочка цифр стать полной календарной датой.
        /// По мере набора проверяются день, месяц и год; признаки
        /// заведомо неверного значения: день больше 31, месяц больше 12, день
        /// сверх длины месяца. Дополнительно год ограничен диапазоном
        /// MinYear..MaxYear.
        /// </summary>
        internal static bool IsValidPrefix(string d)
        {
            int n = d.Length;
            if (n > 8) return false;
            if (n == 0) return true;

            // A day cannot start with 4–9, so "4" is rejected before a second digit is typed.
            if (d[0] > '3') return false;
            if (n == 1) return true;

            int day = (d[0] - '0') * 10 + (d[1] - '0');
            if (day < 1 || day > 31) return false;
            if (n == 2) return true;

            // The same early cut for months: a first month digit above 1 can never give 01–12.
            if (d[2] > '1') return false;
            if (n == 3) return true;

            int month = (d[2] - '0') * 10 + (d[3] - '0');
            if (month < 1 || month > 12) return false;
            // February allows 29 here because the year is not known yet; the other months use 2001
            // only as a fixed year, since their lengths never change.
            if (day > (month == 2 ? 29 : DateTime.DaysInMonth(2001, month))) return false;
            if (n == 4) return true;

            int yearDigits = n - 4;
            int yearPrefix = int.Parse(
                d.Substring(4, yearDigits),
                CultureInfo.InvariantCulture);
            // Widens a partial year to the range it could still reach: prefix "2" (scale 1000)
            // covers 2000–2999 and overlaps 1900–2099, while "18" (scale 100) covers 1800–1899 and
            // is rejected.
            int scale = yearDigits == 3 ? 10 : yearDigits == 2 ? 100 : yearDigits == 1 ? 1000 : 1;
            int yearMin = yearPrefix * scale;
            int yearMax = yearMin + scale - 1;
            if (yearMax < MinYear || yearMin > MaxYear) return false;

            if (n < 8) return true;
            // With all four year digits the real month length is used, so 29.02.2023 fails while
            // 29.02.2024 passes; the range check above has already kept the year within 1900–2099
            // for DaysInMonth.
            return day <= DateTime.DaysInMonth(yearPrefix, month);
        }

        /// <summary>Наибольший допустимый префикс вставляемой цепочки.</summary>
        internal static string LongestValidPrefix(string d)
        {
            // Digits past the eighth are dropped before the search, since no longer string can be
            // valid.
            if (d.Length > 8) d = d.Substring(0, 8);
            // Tries the longest candidate first: for "32012024" the lengths 8 down to 2 all fail
            // on day 32 and "3" is returned; if even the first digit fails the result is empty.
            for (int length = d.Length; length > 0; length--)
            {
                string prefix = d.Substring(0, length);
                if (IsValidPrefix(prefix)) return prefix;
            }

            return string.Empty;
        }

        #endregion

        #region Подключение к конкретному полю выбора

        private sealed class MaskState : IDisposable
        {
            private readonly CalendarDatePicker _picker;
            private TextBox _textBox;
            private IDisposable _textSubscription;
            private bool _updating;

            public MaskState(CalendarDatePicker picker)
            {
                _picker = picker;
                // Re-templating replaces PART_TextBox, so the handler moves the mask to the new
                // box.
                picker.TemplateApplied += OnTemplateApplied;
                // The template may already be in place when the mask is enabled.
                Attach(picker.GetVisualDescendants().OfType<TextBox>().FirstOrDefault(
                    t => t.Name == "PART_TextBox" && t.TemplatedParent == picker));
            }

            public void Dispose()
            {
                _picker.TemplateApplied -= OnTemplateApplied;
                Detach();
            }

            private void OnTemplateApplied(object sender, TemplateAppliedEventArgs e)
            {
                Attach(e.NameScope.Find<TextBox>("PART_TextBox"));
            }

            private void Attach(TextBox textBox)
            {
                // Detaching first keeps handlers from being left on a previous box when the
                // template is applied again.
                Detach();
                _textBox = textBox;
                if (textBox == null) return;

                // Tunnel handlers run before the box's own handling, so marking the event handled
                // stops the box from inserting or deleting text itself.
                textBox.AddHandler(
                    InputElement.TextInputEvent, OnTextInput, RoutingStrategies.Tunnel);
                textBox.AddHandler(
                    InputElement.KeyDownEvent, OnKeyDown, RoutingStrategies.Tunnel);
                // Catches text changes that bypass keyboard handling, such as the picker writing a
                // selected date.
                _textSubscription = textBox.GetObservable(TextBox.TextProperty).Subscribe(OnTextChanged);
            }

            private void Detach()
            {
                if (_textBox == null) return;

                _textBox.RemoveHandler(InputElement.TextInputEvent, OnTextInput);
                _textBox.RemoveHandler(InputElement.KeyDownEvent, OnKeyDown);
                _textSubscription?.Dispose();
                _textSubscription = null;
                _textBox = null;
            }

            /// <summary>
            /// Действует только для формата дд.мм.гггг; при любом другом
            /// формате или недоступном поле ввод обрабатывает сам пикер.
            /// </summary>
            private bool Active
            {
                get
                {
                    // A read-only box is left alone so the mask never writes into it.
                    if (_textBox == null || _textBox.IsReadOnly) return false;

                    switch (_picker.SelectedDateFormat)
                    {
                        case CalendarDatePickerFormat.Short:
                            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern == Pattern;
                        case CalendarDatePickerFormat.Custom:
                            return _picker.CustomDateFormatString == Pattern;
                        default:
                            return false;
                    }
                }
            }

            private void OnTextInput(object sender, TextInputEventArgs e)
            {
                if (!Active || string.IsNullOrEmpty(e.Text)) return;

                // Marked handled before filtering, so letters and other symbols are swallowed
                // rather than passed on.
                e.Handled = true;
                string digits = DateInputMask.Digits(e.Text);
                if (digits.Length > 0) Insert(digits, false);
            }

            private void OnKeyDown(object sender, KeyEventArgs e)
            {
                if (!Active) return;

                // Control or Meta counts as the command modifier, covering Ctrl+V and Cmd+V.
                bool command = (e.KeyModifiers & (KeyModifiers.Control | KeyModifiers.Meta)) != 0;
                bool shift = (e.KeyModifiers & KeyModifiers.Shift) != 0;

                switch (e.Key)
                {
                    case Key.Back:
                        e.Handled = true;
                        Delete(true);
                        break;
                    // Shift+Delete is left to the box, as are arrows, Ctrl+C and any other key not
                    // matched here.
                    case Key.Delete when !shift:
                        e.Handled = true;
                        Delete(false);
                        break;
                    case Key.V when command:
                    case Key.Insert when shift:
                        e.Handled = true;
                        Paste();
                        break;
                }
            }

            private async void Paste()
            {
                // The clipboard is reached through the top-level window, so a box not yet in a
                // window cannot paste.
                IClipboard clipboard = TopLevel.GetTopLevel(_textBox)?.Clipboard;
                if (clipboard == null) return;

                string digits = DateInputMask.Digits(await clipboard.GetTextAsync());
                // The box is checked again because the mask may have been detached while the
                // clipboard read was awaited.
                if (digits.Length > 0 && _textBox != null) Insert(digits, true);
            }

            /// <summary>
            /// Выделение в цифрах: ввод всегда пишет поверх выделенного участка
            /// или в позицию каретки, как обычное поле ввода с маской.
            /// </summary>
            private void DigitSelection(string text, out int from, out int to)
            {
                TextBox box = _textBox;
                // Selection ends are ordered because a selection made backwards has SelectionStart
                // after SelectionEnd.
                int start = Math.Min(box.SelectionStart, box.SelectionEnd);
                int end = Math.Max(box.SelectionStart, box.SelectionEnd);
                if (start == end) start = end = box.CaretIndex;

                start = Math.Max(0, Math.Min(start, text.Length));
                end = Math.Max(start, Math.Min(end, text.Length));

                // Text positions become digit indexes by counting digits before them: in "12.03.2"
                // a caret at 4 gives from = 3.
                from = DateInputMask.Digits(text.Substring(0, start)).Length;
                to = DateInputMask.Digits(text.Substring(0, end)).Length;
            }

            /// <summary>
            /// Вставляет цифры с заменой выделенного участка. Печатный символ
            /// заменяет цифру в позиции каретки, как в обычном поле ввода;
            /// при замене, которая не сложилась бы в дату, ввод игнорируется.
            /// Вставка из буфера обмена дополняет дату с этой позиции и
            /// оставляет наибольший допустимый префикс.
            /// </summary>
            private void Insert(string input, bool paste)
            {
                string text = _textBox.Text ?? string.Empty;
                string digits = DateInputMask.Digits(text);
                DigitSelection(text, out int from, out int to);

                if (paste)
                {
                    // Replaces the selected digit range with the pasted digits; the digits after
                    // the selection follow and are cut off by LongestValidPrefix if they no longer
                    // fit.
                    string joined = digits.Substring(0, from) + input + digits.Substring(to);
                    string valid = DateInputMask.LongestValidPrefix(joined);
                    // The caret goes after the pasted digits, or to the end if the tail was cut:
                    // digits "1203" plus pasted "2024" give "12032024" and caret 8, text position
                    // 10.
                    Apply(valid, Math.Min(from + input.Length, valid.Length));
                    return;
                }

                // The selection reaches the end of the digits, so any selected digits are replaced
                // and nothing follows the typed ones.
                if (to >= digits.Length)
                {
                    // Ввод в свободную часть поля: символы дополняют дату,
                    // неверный символ отбрасывается.
                    string next = digits.Substring(0, from) + input;
                    if (next.Length > 8 || !DateInputMask.IsValidPrefix(next)) return;
                    Apply(next, next.Length);
                    return;
                }

                // Ввод поверх цифр: каждая цифра заменяет цифру в позиции
                // каретки; на первой недопустимой замене ввод прекращается.
                string current = digits;
                int pos = from;
                foreach (char c in input)
                {
                    // Stops at eight digits, so overwriting near the end of the year discards
                    // extra characters.
                    if (pos >= 8) break;

                    string typed = Overwrite(current, pos, c);
                    if (typed == null) break;

                    current = typed;
                    pos++;
                }

                // Nothing is written when not even the first character could be placed, leaving
                // text and caret as they were.
                if (pos > from) Apply(current, pos);
            }

            /// <summary>
            /// Заменяет цифру в позиции pos (или дописывает её в конец). Если
            /// цепочка недопустима, а цифра первая в дне или месяце, подбирается
            /// вторая цифра этой пары; иначе возвращается null.
            /// </summary>
            private static string Overwrite(string digits, int pos, char c)
            {
                char[] chars = digits.ToCharArray();
                if (pos < chars.Length) chars[pos] = c;
                // A position past the end appends instead of replacing.
                string shifted = pos < chars.Length ? new string(chars) : digits + c;

                if (DateInputMask.IsValidPrefix(shifted)) return shifted;

                // Applies only to the first digit of day or month when its pair digit exists. For
                // example, "1501" with '3' typed at 0 gives day 35; the loop tries "3001" and
                // returns it, so the day becomes 30.
                if ((pos == 0 || pos == 2) && pos + 1 < shifted.Length)
                {
                    char[] alt = shifted.ToCharArray();
                    // The candidate is checked as a whole, so the later month and year digits must
                    // still fit.
                    for (char d = '0'; d <= '9'; d++)
                    {
                        alt[pos + 1] = d;
                        string candidate = new string(alt);
                        if (DateInputMask.IsValidPrefix(candidate)) return candidate;
                    }
                }

                return null;
            }

            private void Delete(bool backward)
            {
                string text = _textBox.Text ?? string.Empty;
                string digits = DateInputMask.Digits(text);
                DigitSelection(text, out int from, out int to);

                // With no selection, one digit before the caret (Backspace) or after it (Delete)
                // is added to the range; Backspace at the start and Delete at the end do nothing.
                if (from == to)
                {
                    if (backward)
                    {
                        if (from == 0) return;
                        from--;
                    }
                    else
                    {
                        if (to >= digits.Length) return;
                        to++;
                    }
                }

                // Only the digits before the range are kept, so digits after the caret are cleared
                // along with it, and the caret lands where the range began.
                Apply(digits.Substring(0, from), from);
            }

            /// <summary>
            /// Нормализует текст, изменённый в поле напрямую: цифры приводятся
            /// к форме дд.мм.гггг, а неверные цифры отбрасываются с конца.
            /// </summary>
            private void OnTextChanged(string text)
            {
                // Skips the mask's own writes from Apply, which would otherwise trigger another
                // normalisation.
                if (_updating || !Active) return;

                string current = text ?? string.Empty;
                string digits = DateInputMask.LongestValidPrefix(DateInputMask.Digits(current));
                // Text already in mask form is left untouched: a picker writing "05.03.2024" gives
                // digits "05032024" and formats back the same. By contrast "1.2.2024" gives
                // "122024", is cut to "12" at month digit 2, and becomes "12.".
                if (DateInputMask.Format(digits) == current) return;

                // Перезапись откладывается, чтобы не менять текст внутри
                // обработки его изменения.
                Dispatcher.UIThread.Post(() =>
                {
                    // Applied only if the text still equals what was seen, so a newer edit made
                    // before the posted call runs is not overwritten.
                    if (_textBox != null && (_textBox.Text ?? string.Empty) == current)
                    {
                        Apply(digits, digits.Length);
                    }
                }, DispatcherPriority.Normal);
            }

            private void Apply(string digits, int caretDigits)
            {
                TextBox box = _textBox;
                if (box == null) return;

                string text = DateInputMask.Format(digits);
                // The caret is clamped because Position(2) points past the dot of "12." only when
                // that dot exists; the clamp keeps the index within the text.
                int caret = Math.Min(DateInputMask.Position(caretDigits), text.Length);

                _updating = true;
                try
                {
                    box.Text = text;
                    // Setting both selection ends and the caret collapses any selection onto the
                    // new caret position.
                    box.SelectionStart = caret;
                    box.SelectionEnd = caret;
                    box.CaretIndex = caret;
                }
                finally
                {
                    // Reset in finally so a failing setter cannot leave the flag set and silence
                    // OnTextChanged for good.
                    _updating = false;
                }
            }
        }

        #endregion
    }
}
