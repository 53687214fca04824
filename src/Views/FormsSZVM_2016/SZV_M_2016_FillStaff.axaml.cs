/*
 * Builds the staff-selection window for the СЗВ-М form entirely in code. BuildLayout sets the
 * window properties, AddResources overrides theme brush keys, AddStyles registers a window-wide
 * style sheet, and BuildContent assembles the visual tree. The content is a grid holding a
 * heading, a DataGrid of staff rows, a staff count and a save button. Every data value comes in
 * through bindings resolved against the window's DataContext, so the view holds no data of its
 * own. Paint, Set, Rule and TextColumn are small factories that keep the many style and column
 * definitions short.
 */
using System.Data;
using System;
using System.Linq;
using System.Reactive;
using ReactiveUI;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using Avalonia.Threading;
using System.Reactive.Subjects;
using PU.Models;

namespace PU.Views.FormsSZVM_2016
{
    public partial class SZV_M_2016_FillStaff : Window
    {
        /// <summary>
        /// Resources and styles are added before Content is assigned, so the controls built in
        /// BuildContent join a window that already carries its brush overrides and style rules. The
        /// window has a fixed 824×394 size and CanResize is off. The 250-pixel grid card, the
        /// heading, the count line and the button row must therefore fit that height: extra content
        /// is cut off, because the window will not grow to make room.
        /// </summary>
        private void BuildLayout()
        {
            Title = "Заполнение платежных поручений СЗВ-М";
            Width = 824;
            Height = 394;
            // This is the same slate tone that AddResources gives to
            // TextControlBackgroundDisabled, so disabled text boxes blend into the window
            // background.
            Background = Paint("#F1F5F9");
            CanResize = false;
            // The part after "#" names the font family inside the Avalonia.Fonts.Inter embedded assets.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Paint("#0F172A");
            // AssetLoader.Open throws when the avares resource is not found in the PU assembly, so
            // renaming or removing the icon breaks window construction rather than just leaving
            // the icon out.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            AddResources();
            AddStyles();
            Content = BuildContent();
        }

        /// <summary>
        /// Accepts any string Brush.Parse understands, such as "#RRGGBB", "#AARRGGBB" or a named
        /// colour like "Transparent"; an unparseable string throws while the styles are being
        /// built, not later at render time.
        /// </summary>
        private static IBrush Paint(string color) => Brush.Parse(color);

        /// <summary>
        /// Returns SetterBase so that Rule can take a params array of setters. The value must
        /// already have the property's type, which is why the call sites write double literals such
        /// as 20d and 1d.
        /// </summary>
        private static SetterBase Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Wraps the selector delegate in a Style and adds the setters in the order given. A setter
        /// listed later for the same property in one rule therefore replaces an earlier one.
        /// </summary>
        private static Style Rule(Func<Selector, Selector> selector, params SetterBase[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        /// <summary>
        /// Each key names a theme resource used inside the standard control templates. Resource
        /// lookup walks up from a control through its window before reaching application resources,
        /// so these brushes replace the theme colours for controls in this window only. The brushes
        /// form one accent family: a base blue, a darker hover tone and a darkest pressed tone,
        /// plus neutral slate strokes.
        /// </summary>
        private void AddResources()
        {
            // Colours are stored as 32-bit ARGB literals paired with their resource key. Because
            // every value starts with FF, every brush is fully opaque.
            var colors = new (string Key, uint Argb)[]
            {
                ("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF),
                ("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF),
                ("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6),
                ("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6),
                ("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3),
                ("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3),
                ("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1),
                ("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8),
                ("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF),
                ("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF),
                ("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6),
                ("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6),
                ("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3),
                ("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3),
                ("RadioButtonOuterEllipseStroke", 0xFFCBD5E1),
                ("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8),
                ("TextControlBorderBrush", 0xFFE2E8F0),
                ("TextControlBorderBrushPointerOver", 0xFFCBD5E1),
                ("TextControlBorderBrushFocused", 0xFF0052FF),
                ("TextControlBackground", 0xFFFFFFFF),
                ("TextControlBackgroundPointerOver", 0xFFFFFFFF),
                ("TextControlBackgroundFocused", 0xFFFFFFFF),
                ("TextControlBackgroundDisabled", 0xFFF1F5F9),
                ("TextControlBorderBrushDisabled", 0xFFE2E8F0),
                ("TextControlPlaceholderForeground", 0xFF64748B),
                ("ComboBoxBorderBrush", 0xFFE2E8F0),
                ("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1),
                ("ComboBoxBackground", 0xFFFFFFFF),
                ("ComboBoxBackgroundPointerOver", 0xFFFFFFFF),
                ("TabItemHeaderForegroundSelected", 0xFF0052FF),
                ("TabItemHeaderSelectedPipeFill", 0xFF0052FF),
                ("TabItemHeaderForegroundUnselected", 0xFF64748B),
                ("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A),
                ("ScrollBarThumbFill", 0xFFCBD5E1),
                ("ScrollBarThumbFillPointerOver", 0xFF94A3B8),
                ("ToggleSwitchFillOn", 0xFF0052FF),
                ("ToggleSwitchFillOnPointerOver", 0xFF0043D6),
                ("ToggleSwitchFillOnPressed", 0xFF0037B3),
                ("ToggleSwitchStrokeOff", 0xFFCBD5E1),
                ("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8),
                ("ToggleSwitchKnobFillOff", 0xFF64748B),
                ("ToggleSwitchKnobFillOffPointerOver", 0xFF334155),
            };

            // Color.FromUInt32 reads the value as AARRGGBB; for example, 0xFF0043D6 gives alpha
            // 255, red 0x00, green 0x43 and blue 0xD6. A new SolidColorBrush is made for each
            // entry. Keys must be unique, because Add on the dictionary throws for a key that is
            // already present, which also means this method cannot run twice on the same window.
            foreach (var (key, argb) in colors)
                Resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(argb) });
        }

        /// <summary>
        /// Rules are appended in order, and when two rules match a control with equal weight, the
        /// one added later wins. Local values set directly on a control in BuildContent take
        /// priority over every setter here. Most rules are keyed by a style class, so they only
        /// affect controls that add that class to Classes.
        /// </summary>
        private void AddStyles()
        {
            // BuildContent sets Margin 5 and Padding 0 directly on its card, so for that border
            // only the background, border, corner radius and shadow from this rule show through.
            // The shadow string uses #AARRGGBB colours with small alpha values, which keeps both
            // layers faint.
            Styles.Add(Rule(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, Paint("#FFFFFF")),
                Set(Border.BorderBrushProperty, Paint("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            Styles.Add(Rule(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, Paint("#E2E8F0"))));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // A selector class beginning with a colon matches a pseudo-class, so this rule and the
            // other ":disabled" rules apply only while the control is not effectively enabled.
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            Styles.Add(Rule(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Template() steps into the TextBox's control template and targets its
            // PART_BorderElement border. The focus colour has to be set on that inner part,
            // because that part is where the border is drawn.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Paint("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1))));

            Styles.Add(Rule(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            Styles.Add(Rule(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // Read-only styling needs this rule and the next one. This rule sets the TextBox
            // Background property; the next one also paints the template's inner border, so the
            // lighter fill shows even where the template draws its own background.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Paint("#F8FAFC"))));

            Styles.Add(Rule(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Paint("#F8FAFC"))));

            // With no class in the selector, this rule styles every ComboBox in the window, not
            // only those that add a particular class.
            Styles.Add(Rule(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));

            Styles.Add(Rule(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            Styles.Add(Rule(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(Rule(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(Rule(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(Rule(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(Rule(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            Styles.Add(Rule(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(Rule(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));

            // The primary button sets Background on the Button itself. The hover and pressed rules
            // below then recolour the template's content presenter, because that presenter is the
            // part whose background changes between states.
            Styles.Add(Rule(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Paint("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Foreground is set on the presenter as well, so the text stays white while hovered
            // instead of taking a template state colour.
            Styles.Add(Rule(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#0043D6")),
                Set(TextBlock.ForegroundProperty, Paint("#FFFFFF"))));

            Styles.Add(Rule(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#0037B3")),
                Set(TextBlock.ForegroundProperty, Paint("#FFFFFF"))));

            // The secondary button follows the same pattern as primary: its base values are set on
            // the Button, and its hover and pressed colours are set on PART_ContentPresenter.
            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))));

            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))));

            Styles.Add(Rule(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0))));

            // Descendant() matches a PathIcon at any depth inside an "icon" button. It shrinks the
            // glyph to 12×12 inside the 32×32 button set by the previous rule.
            Styles.Add(Rule(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, Paint("#334155"))));

            // This rule matches any disabled Button, whatever its classes. That includes the save
            // button when its bound command cannot execute, which then shows at half opacity.
            Styles.Add(Rule(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(Rule(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12d)));

            // The selector requires both "secondary" and "danger". It is added after the plain
            // secondary rule, so its red Foreground replaces the slate one for buttons carrying
            // both classes.
            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Paint("#DC2626"))));

            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#FECACA")),
                Set(TextBlock.ForegroundProperty, Paint("#B91C1C"))));

            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Paint("#B91C1C"))));

            // Child() matches only buttons that are direct children of an "actions" panel; buttons
            // nested deeper keep their own height.
            Styles.Add(Rule(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            // Adding "compact" as well lowers that child-button height from 40 to 36. This works
            // because this rule is added after the plain "actions" rule.
            Styles.Add(Rule(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Descendant() reaches NumericUpDown controls at any depth inside a Grid with the
            // "matrix" class, and right-aligns their digits.
            Styles.Add(Rule(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            Styles.Add(Rule(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, Paint("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Paint("#EEF2F6"))));
            // NthChild(2, 0) selects positions 2n: the 2nd, 4th, 6th row and so on. Those rows get
            // the light tint while odd rows keep the white RowBackground, which gives the table
            // alternating stripes.
            Styles.Add(Rule(x => x.OfType<DataGridRow>().NthChild(2, 0),
                Set(DataGridRow.BackgroundProperty, Paint("#F8FAFC"))));

            Styles.Add(Rule(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Paint("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Paint("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));

            Styles.Add(Rule(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d)));

            // Hover and selection colours go on the row template's BackgroundRectangle, and
            // Opacity is forced to 1 so the fill shows at full strength.
            Styles.Add(Rule(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Paint("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d)));

            Styles.Add(Rule(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Paint("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d)));

            // Selected rows keep dark text on the pale blue selection fill defined just above.
            Styles.Add(Rule(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A"))));

            Styles.Add(Rule(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Paint("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

            // This rule matches any TextBlock in the DataGrid's visual subtree, which covers the
            // cell text of the text columns in BuildContent. It sets their size and colour without
            // needing a per-column style.
            Styles.Add(Rule(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))));

            Styles.Add(Rule(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Paint("#64748B"))));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

            // The font family string is a fallback list; the first family installed on the machine
            // is the one used.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal)));

            // The "viewer" class needs both this rule and the next: this one clears the TextBox
            // background and the next one removes the inner template border, so the text appears
            // to sit directly on its container.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, Paint("Transparent")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4))));

            Styles.Add(Rule(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Paint("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0))));

            Styles.Add(Rule(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6))));

            Styles.Add(Rule(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            // Hover and selection colours for "list" items are set on each ListBoxItem's template
            // presenter, in the same way as the button states.
            Styles.Add(Rule(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#F1F5F9"))));

            Styles.Add(Rule(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))));

            Styles.Add(Rule(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));

            Styles.Add(Rule(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            Styles.Add(Rule(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

            Styles.Add(Rule(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

            Styles.Add(Rule(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A"))));

            // This plain Label rule comes after the "field" rule and sets the same font size and
            // foreground, so the later rule does not change how "field" labels look.
            Styles.Add(Rule(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Paint("#64748B"))));

            Styles.Add(Rule(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Every text column built here is read-only, and its cells bind to the named property of
        /// each row item. For example, TextColumn("SNILS", "СНИЛС", DataGridLength.Auto) shows each
        /// row's SNILS value under the header СНИЛС, sized to its content.
        /// </summary>
        private static DataGridTextColumn TextColumn(string path, string header, DataGridLength width) =>
            new DataGridTextColumn { Binding = new Binding(path), Header = header, IsReadOnly = true, Width = width };

        /// <summary>
        /// Builds a single-column grid with six Auto rows. Each row takes the height of its
        /// content, so the window's fixed height is shared out by the children's own sizes and
        /// margins.
        /// </summary>
        private Control BuildContent()
        {
            var root = new Grid { Margin = new Thickness(12) };
            // Only rows 0, 2, 4 and 5 receive children. Rows 1 and 3 have no content, so as Auto
            // rows they collapse to zero height.
            for (int row = 0; row < 6; row++)
                root.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

            // The heading has no Grid.SetRow call, so it lands in row 0. Its local FontSize 16 and
            // Wrap replace the 15 and NoWrap from the "title" style, so a long heading wraps
            // instead of being cut off with an ellipsis.
            root.Children.Add(new TextBlock
            {
                Classes = { "title" },
                FontSize = 16,
                Margin = new Thickness(5),
                Text = "Укажите сотрудников, которых необходимо добавить в форму СЗВ-М",
                TextWrapping = TextWrapping.Wrap
            });

            // The grid itself must allow editing so that the check-box column can change values.
            // Each text column opts out through its own IsReadOnly flag, which leaves CheckIT as
            // the only editable cell.
            var staffGrid = new DataGrid
            {
                AutoGenerateColumns = false,
                IsReadOnly = false,
                Margin = new Thickness(6)
            };
            // The rows come from the DataContext's Grid property. If there is no DataContext or no
            // such property, the grid simply shows no rows.
            staffGrid.Bind(DataGrid.ItemsSourceProperty, new Binding("Grid"));
            staffGrid.Bind(DataGrid.SelectedIndexProperty, new Binding("Index"));
            // SelectedItem is bound TwoWay on purpose, so that a click in the grid writes the
            // current row back to SelectedItems, while the view model can also set the selection.
            staffGrid.Bind(DataGrid.SelectedItemProperty, new Binding("SelectedItems") { Mode = BindingMode.TwoWay });

            // This column has no header; it binds each row's CheckIT value to a check box that the
            // user can toggle.
            staffGrid.Columns.Add(new DataGridCheckBoxColumn { Binding = new Binding("CheckIT"), IsReadOnly = false });
            var idColumn = TextColumn("ID", "ID", DataGridLength.Auto);
            // The ID column stays bound but hidden, so the row identifier is kept in the column
            // set without taking up visible width.
            idColumn.IsVisible = false;
            staffGrid.Columns.Add(idColumn);
            staffGrid.Columns.Add(TextColumn("FIO", "Фамилия Имя Отчество", DataGridLength.Auto));
            staffGrid.Columns.Add(TextColumn("SNILS", "СНИЛС", DataGridLength.Auto));
            staffGrid.Columns.Add(TextColumn("INN", "ИНН", DataGridLength.Auto));
            staffGrid.Columns.Add(TextColumn("TabelNumber", "Табел.№", DataGridLength.Auto));
            staffGrid.Columns.Add(TextColumn("Sex", "Пол", DataGridLength.Auto));
            // The last column is star-sized, so it takes whatever width remains after the
            // auto-sized columns and stretches the table to the card's edges.
            staffGrid.Columns.Add(TextColumn("Dismissed", "Уволен", new DataGridLength(1, DataGridLengthUnitType.Star)));

            // The fixed Height of 250 caps the table's size, so longer staff lists scroll inside
            // the DataGrid instead of pushing the rows below it. The local Margin and Padding
            // replace the 16-pixel bottom margin and the 24/20 padding from the card style.
            var card = new Border
            {
                Classes = { "card" },
                Height = 250,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                Child = staffGrid
            };
            Grid.SetRow(card, 2);
            root.Children.Add(card);

            var staffCount = new TextBlock
            {
                Classes = { "value" },
                VerticalAlignment = VerticalAlignment.Center
            };
            // Text binds to the DataContext's staffALLcnt value, so the count shown is whatever
            // the view model reports; nothing here counts the grid rows.
            staffCount.Bind(TextBlock.TextProperty, new Binding("staffALLcnt"));

            var countLine = new StackPanel { Orientation = Orientation.Horizontal };
            countLine.Children.Add(new TextBlock
            {
                Classes = { "label" },
                Text = "Количество сотрудников: ",
                VerticalAlignment = VerticalAlignment.Center
            });
            countLine.Children.Add(staffCount);

            var countPanel = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(5),
                Orientation = Orientation.Horizontal
            };
            countPanel.Children.Add(countLine);
            // Row 4 puts the count directly under the card, because the empty row 3 has no height.
            Grid.SetRow(countPanel, 4);
            root.Children.Add(countPanel);

            var saveButton = new Button
            {
                Classes = { "primary" },
                Content = new TextBlock { Text = "Сохранить", TextTrimming = TextTrimming.CharacterEllipsis }
            };
            // The save button runs the SaveBtn command from the DataContext. When that command
            // reports it cannot execute, the button is disabled and the general disabled-button
            // rule fades it.
            saveButton.Bind(Button.CommandProperty, new Binding("SaveBtn"));

            // The close button is created hidden, with no command or click handler attached here,
            // so on a freshly built window only the save button is visible in the panel.
            var closeButton = new Button
            {
                Classes = { "secondary" },
                IsVisible = false,
                Content = new TextBlock { Text = "Закрыть", TextTrimming = TextTrimming.CharacterEllipsis }
            };

            // The panel is right-aligned, so the buttons sit at the lower right; the top margin
            // separates them from the count line above.
            var buttonPanel = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 10, 10, 0),
                Orientation = Orientation.Horizontal
            };
            buttonPanel.Children.Add(saveButton);
            buttonPanel.Children.Add(closeButton);
            Grid.SetRow(buttonPanel, 5);
            root.Children.Add(buttonPanel);

            // The returned grid becomes the window's entire Content in BuildLayout.
            return root;
        }
    }
}
