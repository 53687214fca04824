/*
 * Builds the whole window for copying "Стаж" records from an earlier period in C# code.
 * InitializeLayout sets the window's size and look, then registers brushes under theme resource
 * keys, then adds the class-based styles, and finally assigns the visual tree built by
 * CreateContent. Resources and styles both live on the window, so they reach every control placed
 * in it. CreateContent stacks a heading, a scrolling column of three cards and a footer with one
 * button. Small helpers (Place, CreateCard, CreateFieldLabel, CreateFieldComboBox) put controls
 * into grid cells and fill combo boxes for the card builders.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using System;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class CopyStaj : Window
    {
        /// <summary>
        /// Runs in a fixed order: window properties, then AddThemeResources, then AddStyles, then
        /// Content. Meant to run once, because a second call would add the same resource keys to
        /// the window's dictionary again.
        /// </summary>
        private void InitializeLayout()
        {
            Title = "Копирование записей о Стаже за предыдущий период";
            // Brush.Parse reads "#RRGGBB" text; a six-digit value carries no alpha and is fully
            // opaque.
            Background = Brush.Parse("#F1F5F9");
            // Inter is loaded from the assets inside the Avalonia.Fonts.Inter assembly, not from
            // installed system fonts.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14d;
            Foreground = Brush.Parse("#0F172A");
            // The icon is opened as a stream from the application's own packaged assets when this
            // line runs, so the window needs that resource to be bundled with the app.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Width stays fixed while SizeToContent.Height lets the height follow the content.
            // MaxHeight caps it at 800, past which the star row in CreateContent gets less room
            // than the cards need and its ScrollViewer starts scrolling.
            Width = 680d;
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800d;

            // The resource keys use the theme's own names, so controls inside this window find
            // these brushes before the application-level theme values when they look the keys up.
            AddThemeResources();
            AddStyles();
            Content = CreateContent();
        }

        /// <summary>
        /// SolidColorBrush(uint) reads the value as ARGB, so the top byte is alpha: every value
        /// passed in AddThemeResources starts with 0xFF and is fully opaque. Resources.Add rejects
        /// a key that is already present, so each key may appear only once.
        /// </summary>
        private void AddBrush(string key, uint color)
        {
            Resources.Add(key, new SolidColorBrush(color));
        }

        /// <summary>
        /// Each key replaces the theme brush of the same name for this window only. For a checked
        /// check box, the Fill and Stroke of each state share one value, and rest, pointer-over and
        /// pressed each get their own. The unchecked outline has only a rest value and a
        /// pointer-over value.
        /// </summary>
        private void AddThemeResources()
        {
            AddBrush("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            AddBrush("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            AddBrush("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            AddBrush("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            // Radio button keys follow the same split as the check box keys above, with the outer
            // ellipse's stroke and fill kept equal in each checked state. The two kinds of toggle
            // therefore react identically; the radio buttons in CreateSourceCard use these.
            AddBrush("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            AddBrush("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            AddBrush("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            AddBrush("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            AddBrush("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            AddBrush("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            AddBrush("RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            AddBrush("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            // The text input background keeps one value for rest, pointer-over and focused, so
            // focus shows only as a change of border. The disabled state gets its own background
            // and border pair.
            AddBrush("TextControlBorderBrush", 0xFFE2E8F0);
            AddBrush("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush("TextControlBorderBrushFocused", 0xFF0052FF);
            AddBrush("TextControlBackground", 0xFFFFFFFF);
            AddBrush("TextControlBackgroundPointerOver", 0xFFFFFFFF);
            AddBrush("TextControlBackgroundFocused", 0xFFFFFFFF);
            AddBrush("TextControlBackgroundDisabled", 0xFFF1F5F9);
            AddBrush("TextControlBorderBrushDisabled", 0xFFE2E8F0);
            AddBrush("TextControlPlaceholderForeground", 0xFF64748B);
            // Combo box border and background reuse the text input values for rest and
            // pointer-over, so the combo boxes in CreatePeriodCard share one outline with text
            // boxes.
            AddBrush("ComboBoxBorderBrush", 0xFFE2E8F0);
            AddBrush("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush("ComboBoxBackground", 0xFFFFFFFF);
            AddBrush("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            // The selected tab header's text and its underline pipe share one value. Unselected
            // header text changes only on pointer-over.
            AddBrush("TabItemHeaderForegroundSelected", 0xFF0052FF);
            AddBrush("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            AddBrush("TabItemHeaderForegroundUnselected", 0xFF64748B);
            AddBrush("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            // The thumb keys restyle the scroll bar of the ScrollViewer that CreateContent wraps
            // around the cards.
            AddBrush("ScrollBarThumbFill", 0xFFCBD5E1);
            AddBrush("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
            // Toggle switch keys give the On fill three states (rest, pointer-over, pressed) and
            // the Off stroke and knob two states each.
            AddBrush("ToggleSwitchFillOn", 0xFF0052FF);
            AddBrush("ToggleSwitchFillOnPointerOver", 0xFF0043D6);
            AddBrush("ToggleSwitchFillOnPressed", 0xFF0037B3);
            AddBrush("ToggleSwitchStrokeOff", 0xFFCBD5E1);
            AddBrush("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
            AddBrush("ToggleSwitchKnobFillOff", 0xFF64748B);
            AddBrush("ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
        }

        /// <summary>
        /// Keeps each setter list in AddStyles to one short call per property. The value is typed
        /// as object, so the compiler does not catch a value of the wrong type for the property.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value)
        {
            return new Setter(property, value);
        }

        /// <summary>
        /// Avalonia's Style constructor builds the selector by calling the given function with no
        /// prior selector, so callers write chains such as x =&gt;
        /// x.OfType&lt;Border&gt;().Class("card"). Setters keep the order they are passed in.
        /// </summary>
        private static Style CreateStyle(Func<Selector, Selector> selector, params SetterBase[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        /// <summary>
        /// Every style goes into this window's Styles. Avalonia has no selector specificity: when
        /// two matching styles set the same property, the one added later wins, so the order of
        /// these calls matters. For example, the "danger" foreground below is added after the
        /// "secondary" one and so overrides it on a button that has both classes. A value set
        /// locally on a control in the builders below still beats any style.
        /// </summary>
        private void AddStyles()
        {
            // A "card" is a filled rounded panel with a 1-pixel outline, two stacked shadows and a
            // 16-pixel bottom margin. That margin spaces the cards in the column built by
            // CreateContent; CreateCard and CreateSourceCard apply this class.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1d)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16d)),
                Set(Decorator.PaddingProperty, new Thickness(24d, 20d, 24d, 20d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 0d, 0d, 16d)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            // A height of 1 plus a background fill makes a Border with class "divider" draw as a
            // horizontal rule across its available width.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, Brush.Parse("#E2E8F0"))));

            // The window heading in CreateContent uses "h1". NoWrap with CharacterEllipsis cuts an
            // over-long heading short with an ellipsis instead of wrapping it.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // "title" truncates the same way. Callers that need wrapping, such as the heading in
            // CreateSourceCard, set TextWrapping locally, and that local value outranks this
            // style.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // CreateFieldLabel uses "label". Because the text cannot wrap, a label wider than the
            // fixed 235-pixel first column of the card grids is trimmed with an ellipsis.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // Class(":disabled") matches the pseudo-class, so this needs both the "label" class
            // and the disabled state. Only labels fade, not other TextBlocks; the later
            // ":disabled" styles follow the same pattern.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // "hint" is the only TextBlock class here that wraps, and it adds a 4-pixel top margin
            // to sit under the field it describes.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0d, 4d, 0d, 0d)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Sets the box's own properties for "input" text boxes. The padding of 7 above and
            // below plus the font size keep one line within the 36-pixel MinHeight.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 7d, 10d, 7d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Template() steps into the TextBox's control template to the border named
            // PART_BorderElement. That border, not the TextBox itself, draws the outline, so the
            // focused border colour has to be set there to show.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1d))));

            // A disabled "input" fades to 0.6, slightly less faded than labels and pickers, which
            // use 0.5.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            // With top alignment, the first line of a multi-line box starts at the top edge
            // instead of floating in the middle of a tall box.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // The "readonly" tint is set on the TextBox here and again on its template border
            // below. The template's border paints the fill, and the theme's state styles can
            // assign that border's background directly.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            // Matches every ComboBox in the window, including those from CreateFieldComboBox and
            // the two in the year row. A MinHeight of 32 fits inside the 44-pixel rows of
            // CreatePeriodCard.
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 0d, 10d, 0d))));

            Styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            // NumericUpDown shares the combo box outline, corner and font size so that mixed input
            // rows line up.
            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // The date picker gets only height, corner and font size; its colours stay with the
            // theme and the resource overrides.
            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // Check boxes use 13-pixel text and radio buttons 14-pixel text. The radio buttons in
            // CreateSourceCard therefore read at the window's base font size.
            Styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            Styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            // Tab headers are semibold, with a 4-pixel right margin that separates adjacent
            // headers.
            Styles.Add(CreateStyle(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14d, 0d, 14d, 0d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 0d, 4d, 0d))));

            // The "Начать" button in the footer uses "primary". A BorderThickness of 0 leaves only
            // the fill visible, and the content alignments centre the text within MinWidth.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16d, 6d, 16d, 6d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Pointer-over and pressed colours go on the template's PART_ContentPresenter, because
            // that presenter paints the button surface in those states.
            // TextBlock.ForegroundProperty is the same property the presenter exposes as
            // Foreground, so the text colour stays as at rest.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));

            // "secondary" is an outlined button: it has a 1-pixel border, and its padding and font
            // size are smaller than those of "primary".
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 6d, 12d, 6d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // The hover and pressed states change both fill and border on the presenter, matching
            // how the primary states are applied above.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            // "icon" buttons are fixed 32-pixel squares with no padding, so their glyph centres in
            // the full area.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0d))));

            // Descendant() matches a PathIcon at any depth inside an "icon" button and shrinks it
            // to 12 pixels within the 32-pixel button.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#334155"))));

            // Applies to every Button whatever its classes. Because it is added after the class
            // styles, a disabled primary or secondary button also fades.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // Tooltips get a filled rounded box with 12-pixel text and no border.
            Styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 6d, 10d, 6d)),
                Set(TemplatedControl.FontSizeProperty, 12d)));

            // Matches only buttons carrying both "secondary" and "danger". Being added after the
            // "secondary" style, its foreground wins over that style's foreground.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626"))));

            // The danger hover and pressed styles repeat the presenter targeting used for
            // "secondary", with their own fill, border and text colours.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));

            // Child() matches only direct children, so a button nested deeper inside an "actions"
            // panel keeps its own height.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            // Added after the "actions" style, so on a panel with both classes this 36-pixel
            // height replaces the 40-pixel one.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d)));

            // Column headers ("colhead") centre in both directions and are trimmed with an
            // ellipsis rather than wrapped.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Row headers ("rowhead") wrap and take 14-pixel side margins, unlike the column
            // headers above.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14d, 0d, 14d, 0d)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Inside a Grid with class "matrix", every NumericUpDown at any depth right-aligns its
            // number and keeps 4 pixels from its neighbours.
            Styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4d, 0d, 4d, 0d)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            // DataGrids show only horizontal grid lines, with every row starting from the same
            // background that the next style overrides on alternate rows.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6"))));
            // NthChild(2, 0) matches positions 2n (the 2nd, 4th, 6th row and so on). Counting
            // starts at 1, so the first row keeps the plain RowBackground and every second row
            // gets the tint.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                Set(DataGridRow.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            // Column headers get a 38-pixel MinHeight and 12-pixel side padding, 2 pixels above
            // the 36-pixel row minimum set next.
            Styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 0d, 12d, 0d))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d)));

            // The row's hover fill is set on the template rectangle named BackgroundRectangle.
            // Opacity is forced to 1 so the fill shows at full strength whatever opacity the theme
            // gives that rectangle.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d)));

            // The selected state also targets BackgroundRectangle with full opacity. The style
            // after it keeps selected row text at the normal text colour.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d)));

            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));

            // Cell borders reuse the horizontal grid line colour, and the 8-pixel side padding
            // keeps cell text off the column edges.
            Styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d))));

            // Matches every TextBlock inside any DataGrid, so cell text and any header text built
            // from TextBlocks become 13-pixel text.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            // "field" labels drop the default padding and add an 8-pixel top margin so that they
            // stack above their inputs.
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 8d, 0d, 0d)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))));

            // "value" text truncates like "label" but uses the main text colour, so a value reads
            // darker than its label.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // "error" text is semibold and truncated to one line; a long message is cut with an
            // ellipsis.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // "req" marks use the same colour and weight as "error" but have no trimming.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

            // The font family string is a fallback list: the first family found on the machine is
            // used, ending with the generic monospace family.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal)));

            // A "viewer" text box clears its own background, and the style below clears the
            // template border's fill and thickness, so the text looks like plain page content.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4d))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Brush.Parse("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0d))));

            // "list" ListBoxes get a rounded 1-pixel outline with 6-pixel inner padding around the
            // items.
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6d))));

            // Items in a "list" have rounded corners of 8, smaller than the list's 12, so they sit
            // inside the outline.
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 9d, 12d, 9d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            // Item hover and selection paint the item template's PART_ContentPresenter, matching
            // the approach used for buttons.
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9"))));

            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            // Progress bars use the same main accent value as the primary button for the filled
            // part.
            Styles.Add(CreateStyle(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4d))));

            // Toggle switch label text is 13 pixels; the switch colours come from the resource
            // keys in AddThemeResources.
            Styles.Add(CreateStyle(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            // A radius of 20 on a 40-by-40 button is half its side, which makes a "round" button a
            // circle.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20d)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

            // A thickness of (0, 0, 0, 1) draws only a bottom edge under a "bar" menu.
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d))));

            // Menu items at any depth inside a "bar" menu, including nested ones, get 13-pixel
            // text.
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));

            // The generic Label style is added after "field", so if these values are changed they
            // will override the ones set for "field" labels; the two currently set the same
            // values.
            Styles.Add(CreateStyle(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))));

            // Disabled labels fade to 0.5, like disabled "label" TextBlocks.
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // "value" and "title" text fade to 0.5 when disabled, matching the other disabled
            // text.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Sets the Grid attached row, column and span, then returns the same control so that a
        /// call can sit inside Children.Add. Column 0 and span 1 are written explicitly, which
        /// replaces any earlier values on the control.
        /// </summary>
        private static T Place<T>(T control, int row, int column = 0, int columnSpan = 1) where T : Control
        {
            Grid.SetRow(control, row);
            Grid.SetColumn(control, column);
            Grid.SetColumnSpan(control, columnSpan);
            return control;
        }

        /// <summary>
        /// Builds the tree that InitializeLayout assigns as Content, with a heading, the cards and
        /// the footer placed by row.
        /// </summary>
        private Control CreateContent()
        {
            // "Auto,*,Auto" sizes the heading and footer to their content and gives the card area
            // the remaining height. Only that middle row shrinks when the window reaches
            // MaxHeight.
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

            // The 28-pixel side margin matches the cards' margin and the footer's padding, so all
            // three left edges line up.
            root.Children.Add(Place(new TextBlock
            {
                Classes = { "h1" },
                Margin = new Thickness(28d, 20d, 28d, 14d),
                Text = "Копирование записей о стаже"
            }, 0));

            // Card order here is the order on screen. Each card's 16-pixel bottom margin from the
            // "card" style provides the gaps between them.
            var cards = new StackPanel { Margin = new Thickness(28d, 0d, 28d, 4d) };
            cards.Children.Add(CreatePeriodCard());
            cards.Children.Add(CreateSourceCard());
            cards.Children.Add(CreateNoteCard());

            // Disabling horizontal scrolling makes the ScrollViewer measure the cards at its own
            // width, so wrapping text wraps instead of widening. Vertical Auto shows a bar only
            // when row 1 is squeezed.
            root.Children.Add(Place(new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = cards
            }, 1));

            // The button panel is placed in column 1 of footerGrid. The horizontal panel keeps any
            // further buttons in one row, 10 pixels apart.
            var buttons = Place(new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10d }, 0, 1);
            buttons.Children.Add(new Button
            {
                Classes = { "primary" },
                Content = "Начать",
                MinWidth = 120d,
                VerticalAlignment = VerticalAlignment.Center
            });

            // The star column takes all leftover width, which pushes the Auto column holding the
            // buttons to the right edge.
            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footerGrid.Children.Add(buttons);

            // A top-only border thickness draws a single line that separates the footer from the
            // scrolling cards above it.
            root.Children.Add(Place(new Border
            {
                Background = Brush.Parse("#FFFFFF"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(0d, 1d, 0d, 0d),
                Padding = new Thickness(28d, 14d, 28d, 14d),
                Child = footerGrid
            }, 2));

            return root;
        }

        /// <summary>
        /// Wraps one control in a StackPanel with 8-pixel spacing inside a "card" Border. With one
        /// child the spacing has no effect until more children are added to the panel.
        /// </summary>
        private static Border CreateCard(Control content)
        {
            var panel = new StackPanel { Spacing = 8d };
            panel.Children.Add(content);
            return new Border { Classes = { "card" }, Child = panel };
        }

        /// <summary>
        /// Places a fixed 180-pixel combo box in column 1 of the given row and fills it with one
        /// ComboBoxItem per string. The items are already ComboBoxItem objects, so the ComboBox
        /// uses them directly as its containers. No selection is set. With no strings, as for row 3
        /// of CreatePeriodCard, the box is left empty.
        /// </summary>
        private static ComboBox CreateFieldComboBox(int row, params string[] items)
        {
            var combo = Place(new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 180d
            }, row, 1);
            var list = new AvaloniaList<object>();
            foreach (var item in items)
                list.Add(new ComboBoxItem { Content = item });
            combo.ItemsSource = list;
            return combo;
        }

        /// <summary>
        /// Puts a "label" TextBlock in column 0 of the given row, next to the control that
        /// CreateFieldComboBox places in column 1.
        /// </summary>
        private static TextBlock CreateFieldLabel(int row, string text)
        {
            return Place(new TextBlock
            {
                Classes = { "label" },
                Text = text,
                VerticalAlignment = VerticalAlignment.Center
            }, row);
        }

        /// <summary>
        /// Fixed rows of 44 pixels give four evenly spaced lines (176 pixels in total). The fixed
        /// 235-pixel first column matches the other cards' grids, so their left columns align.
        /// </summary>
        private Control CreatePeriodCard()
        {
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("235,*"),
                RowDefinitions = new RowDefinitions("44,44,44,44")
            };

            grid.Children.Add(CreateFieldLabel(0, "Границы расчета"));
            // Two entries are offered and neither is selected at first.
            grid.Children.Add(CreateFieldComboBox(0, "Текущая запись", "Другой вариант"));

            grid.Children.Add(CreateFieldLabel(1, "Тип сведений"));
            // A single "..." entry is offered, again with no selection.
            grid.Children.Add(CreateFieldComboBox(1, "..."));

            grid.Children.Add(CreateFieldLabel(2, "Календарный год"));
            // Row 2 puts two combo boxes and a caption side by side in column 1 instead of using a
            // single control from CreateFieldComboBox.
            var yearPanel = Place(new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10d,
                VerticalAlignment = VerticalAlignment.Center
            }, 2, 1);
            // Both combo boxes in this row are created empty, with fixed widths of 90 and 100
            // pixels.
            yearPanel.Children.Add(new ComboBox { VerticalAlignment = VerticalAlignment.Center, Width = 90d });
            // The local Foreground outranks the "label" style's colour, so this caption uses the
            // main text colour while keeping the label's size and trimming.
            yearPanel.Children.Add(new TextBlock
            {
                Classes = { "label" },
                Foreground = Brush.Parse("#0F172A"),
                Text = "Отчетный период (до)",
                VerticalAlignment = VerticalAlignment.Center
            });
            yearPanel.Children.Add(new ComboBox { VerticalAlignment = VerticalAlignment.Center, Width = 100d });
            grid.Children.Add(yearPanel);

            grid.Children.Add(CreateFieldLabel(3, "Корректирующий Отчетный период"));
            // No item strings are passed, so this combo box starts empty.
            grid.Children.Add(CreateFieldComboBox(3));

            return CreateCard(grid);
        }

        /// <summary>
        /// Builds its own "card" Border rather than calling CreateCard, because the heading and the
        /// grid go into one StackPanel. This gives the same structure CreateCard would with two
        /// children.
        /// </summary>
        private Control CreateSourceCard()
        {
            var panel = new StackPanel { Spacing = 8d };
            // The local TextWrapping of Wrap outranks the "title" style's NoWrap, so the long
            // heading breaks into lines inside the card's width.
            panel.Children.Add(new TextBlock
            {
                Classes = { "title" },
                Foreground = Brush.Parse("#0052FF"),
                Text = "Формы ИндСведений с которых будет производиться копирование Стажа",
                TextWrapping = TextWrapping.Wrap
            });

            // Auto rows size to each radio button, unlike the fixed 44-pixel rows of the period
            // card.
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("235,*"),
                RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto")
            };
            // The three radio buttons share this grid as their parent and set no GroupName, so
            // Avalonia treats them as one group: checking one unchecks the others. The first
            // starts checked. A span of 2 lets each radio button use the full width past the
            // 235-pixel column.
            grid.Children.Add(Place(new RadioButton
            {
                Content = "с предыдущего календарного года до выбранного Отчетного периода",
                HorizontalAlignment = HorizontalAlignment.Left,
                IsChecked = true,
                VerticalAlignment = VerticalAlignment.Center
            }, 0, 0, 2));
            grid.Children.Add(Place(new RadioButton
            {
                Content = "с предыдущего Отчетного периода",
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            }, 1, 0, 2));
            grid.Children.Add(Place(new RadioButton
            {
                Content = "с корректирующего Отчетного периода",
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            }, 2, 0, 2));
            // The "title" style already makes this text semibold, so the local FontWeight repeats
            // it. The underline and 4-pixel top margin set the line apart from the radio buttons
            // above.
            grid.Children.Add(Place(new TextBlock
            {
                Classes = { "title" },
                FontWeight = FontWeight.SemiBold,
                Foreground = Brush.Parse("#0052FF"),
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0d, 4d, 0d, 0d),
                Text = "Пример",
                TextDecorations = TextDecorations.Underline,
                VerticalAlignment = VerticalAlignment.Center
            }, 3, 0, 2));
            panel.Children.Add(grid);

            return new Border { Classes = { "card" }, Child = panel };
        }

        /// <summary>
        /// A one-row grid with the shared column layout holds a single note that spans both
        /// columns.
        /// </summary>
        private Control CreateNoteCard()
        {
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("235,*"),
                RowDefinitions = new RowDefinitions("Auto")
            };
            // The local FontSize of 12 and Wrap outrank the "label" style's 13 and NoWrap, so the
            // long note wraps at the card's width. That works only because the outer ScrollViewer
            // disables horizontal scrolling.
            grid.Children.Add(Place(new TextBlock
            {
                Classes = { "label" },
                FontSize = 12d,
                Foreground = Brush.Parse("#0F172A"),
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0d, 0d, 0d, 4d),
                Text = "Сведения о Стаже за предыдущий Отчетный период, будут копироваться только в существующие Формы ИндСведений и при условии отсутствия в этих формах записей о Стаже",
                TextAlignment = TextAlignment.Left,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            }, 0, 0, 2));

            // The note grid goes through CreateCard, so it gets the same spacing panel and "card"
            // styling as the period card.
            return CreateCard(grid);
        }
    }
}
