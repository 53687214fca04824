/*
 * Builds this editing window entirely in code. InitializeComponent sets the window-wide
 * properties, adds theme brush overrides, adds class-based styles, builds the control tree, and
 * finally attaches and completes a NameScope. Nearly every control value is bound by path to the
 * window's DataContext. Data therefore flows from the view model into a header line, two info
 * cards, a table and command buttons, and user edits flow back through the same bindings. The two
 * halves connect only through class strings: styles select on them, and BuildLayout or the Make*
 * helpers attach them to controls.
 */
using System;
using System.Collections;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsEFS.Dnp;

public partial class EFS_DNP_Edit : Window
{
    /// <summary>
    /// Resources and styles are added before Content so the new controls find them as soon as they
    /// join the window's tree. Every nameScope.Register call runs inside BuildLayout, before
    /// Complete, because a completed NameScope refuses further registrations.
    /// </summary>
    private void InitializeComponent()
    {
        var nameScope = new NameScope();

        Title = "ДНП";
        Width = 980;
        Height = 700;
        Background = ParseBrush("#F1F5F9");
        FontFamily = FontFamily.Parse("avares://Avalonia.Fonts.Inter/Assets#Inter");
        FontSize = 14;
        Foreground = ParseBrush("#0F172A");
        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
        WindowStartupLocation = WindowStartupLocation.CenterScreen;

        AddResources();
        AddStyles();
        Content = BuildLayout(nameScope);

        NameScope.SetNameScope(this, nameScope);
        nameScope.Complete();
    }

    /// <summary>
    /// Brush.Parse accepts hex strings such as "#RRGGBB" or "#AARRGGBB". A malformed string makes
    /// it throw, which aborts window construction.
    /// </summary>
    private static IBrush ParseBrush(string color) => Brush.Parse(color);

    /// <summary>
    /// Color.FromUInt32 reads the value as ARGB, so the top byte is alpha. For example, 0xFF0052FF
    /// gives A=FF (opaque), R=00, G=52, B=FF.
    /// </summary>
    private void AddBrush(string key, uint color)
    {
        // Resources.Add rejects a key that is already present, so each key may appear only once in
        // AddResources.
        Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
    }

    /// <summary>
    /// The keys are resource names that the theme's control templates look up. Entries in this
    /// window's Resources take precedence for controls inside it, so checked, hover, focus and
    /// pressed states get new colours without replacing any template. A key the theme never looks
    /// up simply has no effect.
    /// </summary>
    private void AddResources()
    {
        // Checked fill and stroke share one colour, then step to two lower-valued, darker colours
        // for pointer-over and pressed. The radio-button keys below repeat the same three values.
        AddBrush("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
        AddBrush("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
        AddBrush("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
        AddBrush("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
        AddBrush("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
        AddBrush("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
        // Unchecked boxes only get a stroke colour, with a second shade on hover.
        AddBrush("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
        AddBrush("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
        AddBrush("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
        AddBrush("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
        AddBrush("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
        AddBrush("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
        AddBrush("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
        AddBrush("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
        AddBrush("RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
        AddBrush("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
        // On focus, the text box border uses the same colour as the checked check boxes and radio
        // buttons.
        AddBrush("TextControlBorderBrush", 0xFFE2E8F0);
        AddBrush("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
        AddBrush("TextControlBorderBrushFocused", 0xFF0052FF);
        AddBrush("TextControlBackground", 0xFFFFFFFF);
        AddBrush("TextControlBackgroundPointerOver", 0xFFFFFFFF);
        AddBrush("TextControlBackgroundFocused", 0xFFFFFFFF);
        // The disabled background is the same colour as the window Background set in
        // InitializeComponent.
        AddBrush("TextControlBackgroundDisabled", 0xFFF1F5F9);
        AddBrush("TextControlBorderBrushDisabled", 0xFFE2E8F0);
        AddBrush("TextControlPlaceholderForeground", 0xFF64748B);
        AddBrush("ComboBoxBorderBrush", 0xFFE2E8F0);
        AddBrush("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
        AddBrush("ComboBoxBackground", 0xFFFFFFFF);
        AddBrush("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
        // Selected tab headers and their underline share the accent colour; unselected headers use
        // a muted colour that darkens on hover.
        AddBrush("TabItemHeaderForegroundSelected", 0xFF0052FF);
        AddBrush("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
        AddBrush("TabItemHeaderForegroundUnselected", 0xFF64748B);
        AddBrush("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
        // Scroll bar thumbs use the border shade, with the darker hover shade used elsewhere.
        AddBrush("ScrollBarThumbFill", 0xFFCBD5E1);
        AddBrush("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
    }

    /// <summary>
    /// Wraps one selector and any number of setters into a Style and appends it to the window's
    /// Styles. The selector is passed as a function so callers can chain OfType, Class, Template,
    /// Descendant and so on. Append order matters: when two styles set the same property on the
    /// same control, the one added later wins.
    /// </summary>
    private void AddStyle(Func<Selector, Selector> selector, params Setter[] setters)
    {
        var style = new Style(selector);
        foreach (var setter in setters)
            style.Setters.Add(setter);
        Styles.Add(style);
    }

    /// <summary>
    /// Class(":name") targets a pseudo-class such as :focus, :disabled, :pointerover or :pressed
    /// that the control toggles itself. Class("name") targets a class added to Classes in
    /// BuildLayout. Template() reaches into a control's template, so the part name that follows
    /// must match the theme's template, otherwise the style matches nothing.
    /// </summary>
    private void AddStyles()
    {
        // Card: white rounded panel with a bottom margin of 16 that separates stacked cards.
        // BoxShadows.Parse takes comma-separated shadows, each given as offset-x, offset-y, blur,
        // spread and colour; here that makes two faint layers.
        AddStyle(x => x.OfType<Border>().Class("card"),
            new Setter(Border.BackgroundProperty, ParseBrush("#FFFFFF")),
            new Setter(Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
            new Setter(Border.BorderThicknessProperty, new Thickness(1)),
            new Setter(Border.CornerRadiusProperty, new CornerRadius(16)),
            new Setter(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
            new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
            new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

        // Divider: a Border only 1 pixel high, filled, so it acts as a horizontal rule.
        AddStyle(x => x.OfType<Border>().Class("divider"),
            new Setter(Layoutable.HeightProperty, 1d),
            new Setter(Border.BackgroundProperty, ParseBrush("#E2E8F0")));

        // NoWrap together with CharacterEllipsis cuts a long heading with an ellipsis instead of
        // widening the layout. The title, label, subtle and colhead styles use the same pair.
        AddStyle(x => x.OfType<TextBlock>().Class("h1"),
            new Setter(TextBlock.FontSizeProperty, 20d),
            new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(x => x.OfType<TextBlock>().Class("title"),
            new Setter(TextBlock.FontSizeProperty, 15d),
            new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        // Labels are vertically centred so they line up with the 36-high inputs beside them in a
        // grid row.
        AddStyle(x => x.OfType<TextBlock>().Class("label"),
            new Setter(TextBlock.FontSizeProperty, 13d),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        // Halves label opacity when :disabled is set. It adds only Opacity, so size and colour
        // still come from the label style above.
        AddStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
            new Setter(Visual.OpacityProperty, 0.5));

        AddStyle(x => x.OfType<TextBlock>().Class("subtle"),
            new Setter(TextBlock.FontSizeProperty, 13d),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        // Hints are the only small-text style that wraps, and they sit 4 below the control they
        // describe.
        AddStyle(x => x.OfType<TextBlock>().Class("hint"),
            new Setter(TextBlock.FontSizeProperty, 12d),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            new Setter(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
            new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

        // Input text boxes share the 36 minimum height and 8 corner radius used below for combo
        // boxes, spin boxes and date pickers.
        AddStyle(x => x.OfType<TextBox>().Class("input"),
            new Setter(Layoutable.MinHeightProperty, 36d),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            new Setter(TemplatedControl.FontSizeProperty, 14d),
            new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        // The focus colour goes on the template's PART_BorderElement rather than on
        // TextBox.BorderBrush, because the theme's focus state styles that inner border. Thickness
        // stays at 1 so focusing does not shift the layout.
        AddStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
            new Setter(Border.BorderBrushProperty, ParseBrush("#0052FF")),
            new Setter(Border.BorderThicknessProperty, new Thickness(1)));

        AddStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
            new Setter(Visual.OpacityProperty, 0.6));

        // Multiline boxes wrap text and align it to the top, overriding the centred alignment from
        // the input style because this style is added later.
        AddStyle(x => x.OfType<TextBox>().Class("multiline"),
            new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
            new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

        // Read-only boxes set the background on both the control and its inner template border.
        // This keeps the read-only shade even where the template paints that border itself.
        AddStyle(x => x.OfType<TextBox>().Class("readonly"),
            new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));

        AddStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
            new Setter(Border.BackgroundProperty, ParseBrush("#F8FAFC")));

        // This style has no class filter, so it applies to every ComboBox in the window, including
        // the type selector built in BuildLayout.
        AddStyle(x => x.OfType<ComboBox>(),
            new Setter(Layoutable.MinHeightProperty, 36d),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            new Setter(TemplatedControl.FontSizeProperty, 14d),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));

        AddStyle(x => x.OfType<ComboBox>().Class(":disabled"),
            new Setter(Visual.OpacityProperty, 0.6));

        // Also unfiltered: every NumericUpDown in the window, including the year and count spins,
        // gets these values.
        AddStyle(x => x.OfType<NumericUpDown>(),
            new Setter(Layoutable.MinHeightProperty, 36d),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            new Setter(TemplatedControl.FontSizeProperty, 14d));

        AddStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
            new Setter(Visual.OpacityProperty, 0.5));

        // Date pickers get a fixed width of 170, so they do not stretch to fill their column.
        AddStyle(x => x.OfType<CalendarDatePicker>(),
            new Setter(Layoutable.WidthProperty, 170d),
            new Setter(Layoutable.MinHeightProperty, 36d),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            new Setter(TemplatedControl.FontSizeProperty, 14d));

        AddStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
            new Setter(Visual.OpacityProperty, 0.5));

        // Check boxes use 13 and radio buttons 14, so radio labels read at body size.
        AddStyle(x => x.OfType<CheckBox>(),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            new Setter(TemplatedControl.FontSizeProperty, 13d),
            new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

        AddStyle(x => x.OfType<RadioButton>(),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            new Setter(TemplatedControl.FontSizeProperty, 14d),
            new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

        // Tab headers get a minimum height of 40 and a 4 gap to the next header.
        AddStyle(x => x.OfType<TabItem>(),
            new Setter(TemplatedControl.FontSizeProperty, 14d),
            new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            new Setter(Layoutable.MinHeightProperty, 40d),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
            new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));

        // Primary button: filled accent colour with white text, height 40, no border.
        AddStyle(x => x.OfType<Button>().Class("primary"),
            new Setter(Layoutable.HeightProperty, 40d),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        // Hover and pressed colours go on the template's PART_ContentPresenter, because the
        // theme's own state styles paint that presenter and would otherwise hide the Background
        // set above. TextBlock.ForegroundProperty is the inherited text foreground, so the caption
        // stays white.
        AddStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

        AddStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

        // Secondary button: white with a thin border, height 36, smaller text.
        AddStyle(x => x.OfType<Button>().Class("secondary"),
            new Setter(Layoutable.HeightProperty, 36d),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            new Setter(TemplatedControl.FontSizeProperty, 13d),
            new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        // Secondary hover and pressed states follow the same presenter-level pattern as the
        // primary ones, with the border colour changed as well.
        AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
            new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

        AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
            new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

        // Icon button: a 36 square with no padding, so the glyph sits centred.
        AddStyle(x => x.OfType<Button>().Class("icon"),
            new Setter(Layoutable.WidthProperty, 36d),
            new Setter(Layoutable.HeightProperty, 36d),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(0)));

        // Any PathIcon nested at any depth inside an icon button is shrunk to 12 by 12 and tinted.
        AddStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
            new Setter(Layoutable.WidthProperty, 12d),
            new Setter(Layoutable.HeightProperty, 12d),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#334155")));

        // Every button, whatever its classes, drops to half opacity when disabled, for example
        // when a bound command cannot execute.
        AddStyle(x => x.OfType<Button>().Class(":disabled"),
            new Setter(Visual.OpacityProperty, 0.5));

        // Tooltips use a dark background with white text, the inverse of the window colours.
        AddStyle(x => x.OfType<ToolTip>(),
            new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
            new Setter(TemplatedControl.FontSizeProperty, 12d));

        // Matches only buttons that carry both secondary and danger. It is added after the
        // secondary style, so its red Foreground wins over the dark one.
        AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#DC2626")));

        // Danger hover and pressed repaint the presenter in red tints, again after the plain
        // secondary states so these take precedence.
        AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
            new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

        AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
            new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

        // Child() matches only direct children of an actions panel. Those buttons stretch to the
        // panel's width and share height 40 whatever their own class says.
        AddStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
            new Setter(Layoutable.HeightProperty, 40d),
            new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

        // An actions panel that also carries compact lowers its buttons to 36. It is added after
        // the previous style so it overrides the 40.
        AddStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
            new Setter(Layoutable.HeightProperty, 36d));

        // Column headings are centred both ways and cut with an ellipsis rather than wrapped.
        AddStyle(x => x.OfType<TextBlock>().Class("colhead"),
            new Setter(TextBlock.FontSizeProperty, 12d),
            new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
            new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        // Row headings wrap and get 14 of horizontal margin on each side.
        AddStyle(x => x.OfType<TextBlock>().Class("rowhead"),
            new Setter(TextBlock.FontSizeProperty, 13d),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            new Setter(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
            new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

        // Spin boxes anywhere inside a matrix grid get small side margins and right-aligned
        // numbers.
        AddStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
            new Setter(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
            new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            new Setter(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

        // Data grids show only horizontal grid lines, on a white background with no outer border.
        AddStyle(x => x.OfType<DataGrid>(),
            new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            new Setter(DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
            new Setter(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
            new Setter(DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6")));
        // NthChild(2, 0) matches positions 2n, counting from 1: the 2nd, 4th, 6th rows and so on.
        // This shades every other row.
        AddStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
            new Setter(DataGridRow.BackgroundProperty, ParseBrush("#F8FAFC")));

        // Column headers use the same muted small semibold text as colhead, on the light stripe
        // colour.
        AddStyle(x => x.OfType<DataGridColumnHeader>(),
            new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
            new Setter(TemplatedControl.FontSizeProperty, 12d),
            new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            new Setter(Layoutable.MinHeightProperty, 38d),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));

        AddStyle(x => x.OfType<DataGridRow>(),
            new Setter(Layoutable.MinHeightProperty, 36d));

        // The hover fill goes on the row template's BackgroundRectangle. Opacity is forced to 1 so
        // the fill shows at full strength whatever the theme sets for that part.
        AddStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            new Setter(Shape.FillProperty, ParseBrush("#F1F5F9")),
            new Setter(Visual.OpacityProperty, 1d));

        // Selected rows get their own fill at full opacity on the same rectangle.
        AddStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            new Setter(Shape.FillProperty, ParseBrush("#E6EEFF")),
            new Setter(Visual.OpacityProperty, 1d));

        // Selected rows keep dark text instead of whatever foreground the theme gives selection.
        AddStyle(x => x.OfType<DataGridRow>().Class(":selected"),
            new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));

        // Cell borders use the same colour as the horizontal grid lines, so both read as one line.
        AddStyle(x => x.OfType<DataGridCell>(),
            new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

        // All text inside any data grid, cells and headers included, is set to 13 and dark.
        AddStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
            new Setter(TextBlock.FontSizeProperty, 13d),
            new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));
    }

    /// <summary>
    /// Creates a TextBlock with one style class, which connects it to the text styles from
    /// AddStyles.
    /// </summary>
    private static TextBlock MakeTextBlock(string text, string className)
    {
        var textBlock = new TextBlock { Text = text };
        textBlock.Classes.Add(className);
        return textBlock;
    }

    /// <summary>
    /// Places a spin box at a grid cell and binds its Value to valuePath on the DataContext.
    /// Minimum 0 keeps entries from going below zero. Row and column take effect only once the
    /// caller adds the spin to a Grid.
    /// </summary>
    private static NumericUpDown MakeSpin(int row, int column, string valuePath)
    {
        var spin = new NumericUpDown
        {
            VerticalAlignment = VerticalAlignment.Center,
            Minimum = 0
        };
        Grid.SetRow(spin, row);
        Grid.SetColumn(spin, column);
        spin.Bind(NumericUpDown.ValueProperty, new Binding(valuePath));
        return spin;
    }

    /// <summary>
    /// Every column made here gets the same star weight of 0.3, so the visible ones split the
    /// leftover width equally; the weight only matters relative to the other star columns. A
    /// minWidth of 0 or less leaves the column's default minimum as it is.
    /// </summary>
    private static DataGridTextColumn MakeTextColumn(string path, string header, double minWidth)
    {
        var column = new DataGridTextColumn
        {
            Width = new DataGridLength(0.3, DataGridLengthUnitType.Star),
            Binding = new Binding(path),
            Header = header
        };
        if (minWidth > 0)
            column.MinWidth = minWidth;
        return column;
    }

    /// <summary>
    /// Creates a button and registers it by name in the shared scope so it can be found after
    /// Complete. Names must be unique within the scope. It then adds every class given, for example
    /// "secondary" and "danger" for a red outlined button.
    /// </summary>
    private static Button MakeCommandButton(NameScope nameScope, string name, string commandPath, string content, params string[] classes)
    {
        var button = new Button { Name = name };
        nameScope.Register(name, button);
        foreach (var className in classes)
            button.Classes.Add(className);
        // Command is bound by path on the DataContext. When the command cannot execute, the button
        // disables and the :disabled style halves its opacity.
        button.Bind(Button.CommandProperty, new Binding(commandPath));
        button.Content = content;
        return button;
    }

    /// <summary>
    /// Lays out four stacked rows: the bound header line, two side-by-side cards, the table with
    /// its action buttons, and a footer. Only the third row is star-sized, so it absorbs any change
    /// in window height.
    /// </summary>
    private Grid BuildLayout(NameScope nameScope)
    {
        var root = new Grid { RowDefinitions = new RowDefinitions("Auto,Auto,*,Auto") };

        // Заголовок со страхователем
        var insurer = new TextBlock
        {
            Margin = new Thickness(28, 18, 28, 14),
            FontSize = 18,
            FontWeight = FontWeight.SemiBold,
            Foreground = ParseBrush("#0F172A")
        };
        // The header text comes from InsurerText and wraps, so a long value grows the Auto row
        // instead of being cut.
        Grid.SetRow(insurer, 0);
        insurer.Bind(TextBlock.TextProperty, new Binding("InsurerText"));
        insurer.TextWrapping = TextWrapping.Wrap;
        root.Children.Add(insurer);

        // Сведения и особые условия труда
        var topGrid = new Grid
        {
            Margin = new Thickness(28, 0, 28, 0),
            ColumnDefinitions = new ColumnDefinitions("390,16,*")
        };
        // Columns 390,16,* give a fixed 390 info card, a 16-wide empty gap and a conditions card
        // that takes the rest. At the default width of 980 minus 56 of margin, that is 924 - 406 =
        // 518 for the conditions card.
        Grid.SetRow(topGrid, 1);
        root.Children.Add(topGrid);

        var infoCard = new Border();
        Grid.SetColumn(infoCard, 0);
        // The card class supplies the white panel, padding, shadow and 16 bottom margin.
        infoCard.Classes.Add("card");
        topGrid.Children.Add(infoCard);

        var infoPanel = new StackPanel { Spacing = 14 };
        infoCard.Child = infoPanel;
        infoPanel.Children.Add(MakeTextBlock("Сведения", "title"));

        var infoGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("140,*"),
            RowDefinitions = new RowDefinitions("44,44,44")
        };
        // infoGrid has a 140-wide label column and three fixed 44-high rows. A child given no row
        // or column defaults to cell 0,0, which is where the first label lands.
        infoPanel.Children.Add(infoGrid);

        infoGrid.Children.Add(MakeTextBlock("Тип сведений", "label"));

        // The item order gives meaning to the bound TypeInfo index: 0 is the blank item, 1
        // "Исходная", 2 "Корректирующая", 3 "Отменяющая". Inserting or reordering items changes
        // what every stored index means.
        var typeInfo = new ComboBox { VerticalAlignment = VerticalAlignment.Center };
        Grid.SetColumn(typeInfo, 1);
        typeInfo.Bind(SelectingItemsControl.SelectedIndexProperty, new Binding("TypeInfo"));
        // Items is used through IList so that ComboBoxItem instances can be added directly.
        var typeItems = (IList)typeInfo.Items;
        typeItems.Add(new ComboBoxItem());
        typeItems.Add(new ComboBoxItem { Content = "Исходная" });
        typeItems.Add(new ComboBoxItem { Content = "Корректирующая" });
        typeItems.Add(new ComboBoxItem { Content = "Отменяющая" });
        infoGrid.Children.Add(typeInfo);

        var yearLabel = MakeTextBlock("Календарный год", "label");
        Grid.SetRow(yearLabel, 1);
        infoGrid.Children.Add(yearLabel);

        var year = new NumericUpDown
        {
            Width = 140,
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            Minimum = 2020
        };
        // Minimum 2020 stops the bound Year from going below 2020 through this control.
        Grid.SetRow(year, 1);
        Grid.SetColumn(year, 1);
        year.Bind(NumericUpDown.ValueProperty, new Binding("Year"));
        infoGrid.Children.Add(year);

        // The row-2 label has its visibility bound to the view model, so it can be hidden, and
        // text set directly.
        var yearKorLabel = new TextBlock();
        Grid.SetRow(yearKorLabel, 2);
        yearKorLabel.Classes.Add("label");
        yearKorLabel.Bind(Visual.IsVisibleProperty, new Binding("YearKorrVisText"));
        yearKorLabel.Text = "Год корр./отм.";
        infoGrid.Children.Add(yearKorLabel);

        var yearKor = new NumericUpDown
        {
            Width = 140,
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center
        };
        // The correction-year spin sits in the same row as its label. Its visibility and value are
        // both bound, with the same 2020 minimum as Year.
        Grid.SetRow(yearKor, 2);
        Grid.SetColumn(yearKor, 1);
        yearKor.Bind(Visual.IsVisibleProperty, new Binding("YearKorrVis"));
        yearKor.Minimum = 2020;
        yearKor.Bind(NumericUpDown.ValueProperty, new Binding("YearKor"));
        infoGrid.Children.Add(yearKor);

        // The conditions card fills the star column of topGrid.
        var conditionsCard = new Border();
        Grid.SetColumn(conditionsCard, 2);
        conditionsCard.Classes.Add("card");
        topGrid.Children.Add(conditionsCard);

        var conditionsPanel = new StackPanel { Spacing = 14 };
        conditionsCard.Child = conditionsPanel;
        conditionsPanel.Children.Add(MakeTextBlock("Особые условия труда", "title"));

        var conditionsGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,16,140"),
            RowDefinitions = new RowDefinitions("Auto,Auto")
        };
        // Labels sit in the star column and wrap; the spins sit in the fixed 140 column 2 after a
        // 16 gap. The Auto rows grow with each wrapped label.
        conditionsPanel.Children.Add(conditionsGrid);

        var allLabel = MakeTextBlock("Общее количество рабочих мест в особых условиях труда по штату", "label");
        allLabel.Margin = new Thickness(0, 4, 0, 4);
        allLabel.TextWrapping = TextWrapping.Wrap;
        conditionsGrid.Children.Add(allLabel);

        // FormatString "0.00" shows two decimals, so 5 displays as 5.00. faktSpin keeps the
        // default format.
        var allSpin = MakeSpin(0, 2, "allSpin");
        allSpin.FormatString = "0.00";
        conditionsGrid.Children.Add(allSpin);

        var faktLabel = MakeTextBlock("Количество фактически работающих в особых условиях труда", "label");
        Grid.SetRow(faktLabel, 1);
        // The extra top margin on the second label, together with faktSpin's top margin of 14,
        // spaces the second row apart from the first.
        faktLabel.Margin = new Thickness(0, 18, 0, 4);
        faktLabel.TextWrapping = TextWrapping.Wrap;
        conditionsGrid.Children.Add(faktLabel);

        var faktSpin = MakeSpin(1, 2, "faktSpin");
        faktSpin.Margin = new Thickness(0, 14, 0, 0);
        conditionsGrid.Children.Add(faktSpin);

        // Профессии и должности
        var listGrid = new Grid
        {
            Margin = new Thickness(28, 0, 28, 20),
            ColumnDefinitions = new ColumnDefinitions("*,16,150")
        };
        // listGrid occupies the star-sized root row: table card in the star column, a 16 gap, and
        // a 150-wide action column.
        Grid.SetRow(listGrid, 2);
        root.Children.Add(listGrid);

        var listCard = new Border
        {
            Margin = new Thickness(0),
            Padding = new Thickness(0)
        };
        // Local Margin and Padding of 0 take priority over the card style's 24/20 padding and 16
        // bottom margin. The table therefore runs close to the card edges, and the card lines up
        // with the action column.
        listCard.Classes.Add("card");
        listGrid.Children.Add(listCard);

        // The title docks to the top; the DockPanel's last child, the table, fills the rest.
        var listDock = new DockPanel();
        listCard.Child = listDock;

        var listTitle = MakeTextBlock("Профессии и должности", "title");
        listTitle.Margin = new Thickness(20, 16, 20, 12);
        DockPanel.SetDock(listTitle, Dock.Top);
        listDock.Children.Add(listTitle);

        // The grid is registered under "DataGrid1", then renamed and registered under "Table1".
        // Both names in the scope point to this one instance, and its Name ends up as "Table1".
        var table = new DataGrid { Name = "DataGrid1" };
        nameScope.Register("DataGrid1", table);
        table.Name = "Table1";
        nameScope.Register("Table1", table);
        // A fixed height of 240 with top alignment keeps the grid from stretching with the star
        // row. Because AutoGenerateColumns is false, only the columns added below appear.
        table.Height = 240;
        table.Margin = new Thickness(12, 0, 12, 12);
        table.VerticalAlignment = VerticalAlignment.Top;
        table.AutoGenerateColumns = false;
        // Double-tapping anywhere on the grid calls PointerPressedHandler on this window.
        table.DoubleTapped += PointerPressedHandler;
        // Rows come from the EFS_DNP collection on the DataContext.
        table.Bind(DataGrid.ItemsSourceProperty, new Binding("EFS_DNP"));

        // Selection is bound by index to EFS_DNP_Index and by item to SelectedFile. The item
        // binding is explicitly two-way, so a row the user picks is written back to SelectedFile.
        table.Bind(DataGrid.SelectedIndexProperty, new Binding("EFS_DNP_Index"));
        table.Bind(DataGrid.SelectedItemProperty, new Binding("SelectedFile") { Mode = BindingMode.TwoWay });
        listDock.Children.Add(table);

        // This narrow column has an empty cell template, so its cells are empty.
        table.Columns.Add(new DataGridTemplateColumn { Width = new DataGridLength(30), CellTemplate = new FuncDataTemplate<object>((_, _) => null) });
        // Fixed 40-wide column that shows each item's RowNumber.
        table.Columns.Add(new DataGridTextColumn
        {
            Width = new DataGridLength(40),
            Binding = new Binding("RowNumber"),
            Header = "#"
        });
        // The ID column stays bound but is hidden, so it takes no width.
        var idColumn = MakeTextColumn("ID", "ID", 0);
        idColumn.IsVisible = false;
        table.Columns.Add(idColumn);
        // Star columns with minimum widths. The minimums add up to 160+210+135+135+155+135 = 930.
        // At the default window size the grid's share is about 980-56-166-24-70 = 664, so there
        // the minimums, not the star weights, decide column widths.
        table.Columns.Add(MakeTextColumn("Department", "Подразделение", 160));
        table.Columns.Add(MakeTextColumn("Profession", "Профессия / должность", 210));
        table.Columns.Add(MakeTextColumn("StaffCountShtat", "Кол-во штат", 135));
        table.Columns.Add(MakeTextColumn("StaffCountFakt", "Кол-во факт", 135));
        table.Columns.Add(MakeTextColumn("VidRabotFakt", "Характер работ", 155));
        table.Columns.Add(MakeTextColumn("DocsName", "Документы", 135));

        // The actions class triggers the direct-child button style, so these buttons stretch to
        // 150 and stand 40 high, stacked 8 apart.
        var actions = new StackPanel { VerticalAlignment = VerticalAlignment.Top };
        Grid.SetColumn(actions, 2);
        actions.Classes.Add("actions");
        actions.Spacing = 8;
        listGrid.Children.Add(actions);

        // The buttons bind to the Add_Btn, Edit_Btn and Del_Btn commands; the delete button gets
        // the danger class for red text.
        actions.Children.Add(MakeCommandButton(nameScope, "EFS_Edit_Add", "Add_Btn", "Добавить", "primary"));
        actions.Children.Add(MakeCommandButton(nameScope, "EFS_Edit_Edit", "Edit_Btn", "Изменить", "secondary"));
        actions.Children.Add(MakeCommandButton(nameScope, "EFS_Edit_Del", "Del_Btn", "Удалить", "secondary", "danger"));

        // Нижняя панель
        var footer = new Border
        {
            Padding = new Thickness(28, 14, 28, 14),
            Background = ParseBrush("#FFFFFF"),
            BorderBrush = ParseBrush("#E2E8F0"),
            BorderThickness = new Thickness(0, 1, 0, 0)
        };
        // The footer takes the last Auto row and has a top border only, separating it from the
        // content above.
        Grid.SetRow(footer, 3);
        root.Children.Add(footer);

        var footerPanel = new StackPanel
        {
            HorizontalAlignment = HorizontalAlignment.Right,
            Orientation = Orientation.Horizontal,
            Spacing = 10
        };
        // Buttons are laid out horizontally and pushed to the right edge.
        footer.Child = footerPanel;

        // The close button is created hidden, and this method binds no command to it.
        var closeButton = new Button { Height = 40 };
        closeButton.Classes.Add("secondary");
        closeButton.Content = "Закрыть";
        closeButton.IsVisible = false;
        footerPanel.Children.Add(closeButton);

        var saveButton = new Button { MinWidth = 120 };
        saveButton.Classes.Add("primary");
        // Save is bound to the SaveBtn command and gets the primary look with a minimum width of
        // 120.
        saveButton.Bind(Button.CommandProperty, new Binding("SaveBtn"));
        saveButton.Content = "Сохранить";
        footerPanel.Children.Add(saveButton);

        // The caller assigns this grid as the window Content before the name scope is attached and
        // completed.
        return root;
    }
}
