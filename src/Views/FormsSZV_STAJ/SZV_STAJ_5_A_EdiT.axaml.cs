/*
 * Builds, entirely in code, a small Avalonia dialog with two date pickers and a check box, styled
 * by window-level brush resources and a long list of selector styles. The constructor calls
 * InitializeComponent, which sets the window properties, fills Resources, adds Styles and then
 * assigns the tree built by CreateLayout. CreateLayout lays out a header, a scrolling card holding
 * the fields, and a footer with two command buttons. CreateLabel and CreateDatePicker build the
 * repeated field controls. Values and commands reach the controls only through bindings to names
 * on the DataContext, so the window keeps no data of its own.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsSZV_STAJ;

public partial class SZV_STAJ_5_Edit : Window
{
    /// <summary>
    /// All setup happens in InitializeComponent; once the constructor returns, the window has its
    /// resources, styles and content and can be shown.
    /// </summary>
    public SZV_STAJ_5_Edit(string title)
    {
        InitializeComponent();
    }

    /// <summary>
    /// Sets the window-wide properties first, then installs resources and styles, and only then
    /// assigns Content, so each control finds the brushes and styles when it is first attached.
    /// Width is fixed at 480, while SizeToContent.Height lets the height follow the content up to
    /// MaxHeight 800; past that, the star row of the root grid shrinks and its ScrollViewer
    /// scrolls. The icon is loaded through AssetLoader from the PU assembly's embedded resources,
    /// so that asset must exist there.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "Сведения об уплаченных взносах";
        Width = 480;
        Background = ParseBrush("#F1F5F9");
        FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
        FontSize = 14;
        Foreground = ParseBrush("#0F172A");
        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        SizeToContent = SizeToContent.Height;
        MaxHeight = 800;

        AddResources();
        AddStyles();
        Content = CreateLayout();
    }

    /// <summary>
    /// Shorthand used throughout for brushes from text; the calls in this file pass either hex
    /// forms or color names such as Transparent and White.
    /// </summary>
    private static IBrush ParseBrush(string color) => Brush.Parse(color);

    /// <summary>
    /// Wraps Avalonia's Style so each style here can be written as one selector plus a list of
    /// property/value pairs. Values are boxed as object, so each value's runtime type must match
    /// its property; that is why size literals are written as 13d and similar doubles, since the
    /// layout and font properties are double-typed.
    /// </summary>
    private static Style CreateStyle(Func<Selector, Selector> selector,
        params (AvaloniaProperty Property, object Value)[] setters)
    {
        // The Style constructor passes the selector function an empty starting selector, onto
        // which each lambda chains its type, class, name and template steps.
        var style = new Style(selector);
        // An empty setters array yields a style that matches controls but changes nothing.
        foreach (var (property, value) in setters)
        {
            style.Setters.Add(new Setter(property, value));
        }
        return style;
    }

    /// <summary>
    /// Overrides named theme brushes for this window only: a template that looks a key up
    /// dynamically from inside the window reaches Window.Resources before any application-level
    /// resources. Only keys that the active theme actually references have a visible effect.
    /// </summary>
    private void AddResources()
    {
        // Each entry pairs a resource key with a 32-bit ARGB value; the top byte is alpha, and
        // every entry here starts with FF, so all of these brushes are fully opaque. The hover and
        // pressed keys sit beside their base keys, so each state of a control gets its own brush.
        var brushes = new (string Key, uint Color)[]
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

        // Resources.Add throws if a key is already present, so each key may appear only once in
        // the table above, and this method may run only once per window.
        foreach (var (key, color) in brushes)
        {
            // Color.FromUInt32 reads the value as 0xAARRGGBB, and each key gets its own
            // SolidColorBrush instance.
            Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }
    }

    /// <summary>
    /// Adds window-level styles keyed by control type and often by a style class, so any control in
    /// the tree that carries the class picks up the look. When two matching styles set the same
    /// property at equal priority, the one added later wins, so the order of these calls matters
    /// wherever styles overlap. A local value set on a control in code still beats all of them.
    /// </summary>
    private void AddStyles()
    {
        // The card surface: a white rounded panel whose two-layer shadow is parsed from text. Each
        // layer is written as offset-x, offset-y, blur, spread and an ARGB color. The bottom
        // margin of 16 separates stacked cards.
        Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
            (Border.BackgroundProperty, ParseBrush("#FFFFFF")),
            (Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (Border.BorderThicknessProperty, new Thickness(1)),
            (Border.CornerRadiusProperty, new CornerRadius(16)),
            (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
            (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
            (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

        // A one-pixel rule; Height is the only size set, so the width comes from the parent's
        // alignment.
        Styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
            (Layoutable.HeightProperty, 1d),
            (Border.BackgroundProperty, ParseBrush("#E2E8F0"))));

        // Title text never wraps: NoWrap together with CharacterEllipsis cuts long text with an
        // ellipsis at the available width instead of letting the block grow taller.
        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
            (TextBlock.FontSizeProperty, 20d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
            (TextBlock.FontSizeProperty, 15d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

        // Field captions. This style sets NoWrap, but CreateLayout sets TextWrapping directly on
        // one label, and that local value takes precedence over the style.
        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

        // Class(":disabled") matches the pseudo-class that Avalonia sets while the element is
        // disabled, not a class added in code, so the dimming follows IsEnabled automatically.
        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        // Unlike the other small text styles, hints wrap and sit 4 px below the control above
        // them.
        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
            (TextBlock.FontSizeProperty, 12d),
            (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
            (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

        // Base look for text boxes tagged input; the focus, disabled, readonly and viewer styles
        // below add to it or override it.
        Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d),
            (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

        // Template() steps into the TextBox's control template and targets the border part by
        // name, because the focused border color is drawn there; setting BorderBrush on the
        // TextBox alone would not change the focused look. If a template has no part with this
        // name, the style simply matches nothing.
        Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BorderBrushProperty, ParseBrush("#0052FF")),
            (Border.BorderThicknessProperty, new Thickness(1))));

        Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
            (Visual.OpacityProperty, 0.6)));

        Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
            (TextBox.TextWrappingProperty, TextWrapping.Wrap),
            (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

        // Read-only boxes need the background set twice: here on the TextBox and, in the next
        // style, on the template's border element.
        Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
            (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC"))));

        Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BackgroundProperty, ParseBrush("#F8FAFC"))));

        // Applies to every ComboBox in the window, with no class needed.
        Styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
            (Layoutable.MinHeightProperty, 32d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d),
            (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));

        Styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
            (Visual.OpacityProperty, 0.6)));

        Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
            (Layoutable.MinHeightProperty, 32d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d)));

        Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        // Only height, corner radius and font size are set window-wide; the pickers built by
        // CreateDatePicker add their own border and background locally and carry further styles of
        // their own.
        Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
            (Layoutable.MinHeightProperty, 32d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.FontSizeProperty, 14d)));

        Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        Styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d)));

        Styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d)));

        Styles.Add(CreateStyle(x => x.OfType<TabItem>(),
            (TemplatedControl.FontSizeProperty, 14d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
            (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));

        // Primary colors are set on the Button itself, while the hover and pressed styles below
        // target the template's PART_ContentPresenter by name to recolor the surface in those
        // states.
        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
            (TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            (TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

        // TextBlock.ForegroundProperty is an inherited text property, so setting it on the
        // presenter also recolors the button's text content.
        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
            (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));

        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
            (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));

        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
            (TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.FontSizeProperty, 13d),
            (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
            (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
            (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

        // A fixed 32×32 square with no padding; the next style sizes a PathIcon inside to 12×12,
        // which leaves 20 px of slack in each direction.
        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
            (Layoutable.WidthProperty, 32d),
            (Layoutable.HeightProperty, 32d),
            (TemplatedControl.PaddingProperty, new Thickness(0))));

        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
            (Layoutable.WidthProperty, 12d),
            (Layoutable.HeightProperty, 12d),
            (TemplatedControl.ForegroundProperty, ParseBrush("#334155"))));

        // Dims any disabled button, including one whose bound command reports that it cannot
        // execute, since Avalonia disables the button in that case.
        Styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        Styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
            (TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
            (TemplatedControl.FontSizeProperty, 12d)));

        // Must stay after the secondary style: both match a button with the classes secondary and
        // danger, both set Foreground, and the later one wins.
        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
            (TemplatedControl.ForegroundProperty, ParseBrush("#DC2626"))));

        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
            (ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
            (TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));

        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
            (ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
            (TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));

        // Child() limits this to buttons that are direct children of a StackPanel with the actions
        // class; buttons nested deeper are not affected.
        Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
            (Layoutable.HeightProperty, 40d),
            (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

        // Added after the rule above, so a panel that has both the actions and compact classes
        // gets 36 px buttons instead of 40.
        Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
            (Layoutable.HeightProperty, 36d)));

        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("colhead"),
            (TextBlock.FontSizeProperty, 12d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("rowhead"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            (Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

        // Reaches any NumericUpDown at any depth inside a Grid with the matrix class and
        // right-aligns its digits.
        Styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
            (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

        Styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
            (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
            (DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6"))));
        // NthChild(2, 0) matches positions 2n: n=1 gives the 2nd row and n=2 the 4th, while n=0
        // gives position 0, which no row has. The result is that every second row gets the tinted
        // background.
        Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0), (DataGridRow.BackgroundProperty, ParseBrush("#F8FAFC"))));

        Styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
            (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
            (TemplatedControl.FontSizeProperty, 12d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (Layoutable.MinHeightProperty, 38d),
            (TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));

        Styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
            (Layoutable.MinHeightProperty, 36d)));

        // Hover and selection paint the template's BackgroundRectangle; Opacity is forced to 1 so
        // that the fill shows at full strength.
        Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            (Shape.FillProperty, ParseBrush("#F1F5F9")),
            (Visual.OpacityProperty, 1d)));

        Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            (Shape.FillProperty, ParseBrush("#E6EEFF")),
            (Visual.OpacityProperty, 1d)));

        Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));

        Styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
            (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

        // Any TextBlock at any depth under a DataGrid matches, so this style can override text
        // sizes and colors inherited from the cell or header controls above it.
        Styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

        Styles.Add(CreateStyle(x => x.OfType<Label>().Class("field"),
            (TemplatedControl.PaddingProperty, new Thickness(0)),
            (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));

        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("error"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("req"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

        // The font family string lists fallbacks in order, and the first one installed on the
        // system is used.
        Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
            (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.FontWeightProperty, FontWeight.Normal)));

        // Viewer boxes look like plain text: the background is transparent on the TextBox, and the
        // next style also clears the template border's background and sets its thickness to 0.
        Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
            (TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.PaddingProperty, new Thickness(4))));

        Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BackgroundProperty, ParseBrush("Transparent")),
            (Border.BorderThicknessProperty, new Thickness(0))));

        Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list"),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
            (TemplatedControl.PaddingProperty, new Thickness(6))));

        // These item styles match ListBoxItems at any depth under a ListBox with the list class;
        // as with buttons, the hover and selection backgrounds target the item template's
        // PART_ContentPresenter.
        Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
            (TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d)));

        Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9"))));

        Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

        Styles.Add(CreateStyle(x => x.OfType<ProgressBar>(),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
            (TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));

        Styles.Add(CreateStyle(x => x.OfType<ToggleSwitch>(),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d)));

        // A corner radius of 20 on a 40×40 box is half the side length, which turns the rectangle
        // into a circle.
        Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
            (Layoutable.WidthProperty, 40d),
            (Layoutable.HeightProperty, 40d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
            (TemplatedControl.FontSizeProperty, 18d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

        Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar"),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
            (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

        Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));

        // Applies to every Label; the field class defined above adds padding and margin on top of
        // this.
        Styles.Add(CreateStyle(x => x.OfType<Label>(),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));

        Styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));
    }

    /// <summary>
    /// Builds the content as a three-row grid: header (Auto), scrolling body (*) and footer (Auto).
    /// Because the window height is sized to content, the star row gets whatever height is left
    /// after the header and footer. The ScrollViewer only starts scrolling once MaxHeight is
    /// reached. The returned tree keeps no references back into the window; all data flow goes
    /// through bindings.
    /// </summary>
    private Control CreateLayout()
    {
        var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

        // The 28 px side margin matches the body's side margin and the footer's side padding, so
        // the header, the card and the buttons line up.
        var header = new TextBlock
        {
            Margin = new Thickness(28, 20, 28, 14),
            Text = "Сведения об уплаченных взносах"
        };
        header.Classes.Add("h1");
        Grid.SetRow(header, 0);
        root.Children.Add(header);

        // Two columns: 150 px for captions and the rest for inputs. There are three fixed 44 px
        // rows, so the fields area is 132 px tall. With a window 480 wide, the input column gets
        // 480 − 2×28 body margin − 2×24 card padding − 2×1 card border − 150 = 224 px, less any
        // vertical scrollbar.
        var fields = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("150,*"),
            RowDefinitions = new RowDefinitions("44,44,44")
        };

        // CreateLabel only sets the row, so every caption lands in column 0.
        var periodFromLabel = CreateLabel("Пенсионные взносы за период с", 0);
        // This caption is long for a 150 px column. A local TextWrapping value outranks the label
        // style's NoWrap, so the text breaks onto a second line within the 44 px row instead of
        // being cut with an ellipsis.
        periodFromLabel.TextWrapping = TextWrapping.Wrap;
        fields.Children.Add(periodFromLabel);
        // The second argument is a binding path on the DataContext and is passed through
        // unchanged.
        fields.Children.Add(CreateDatePicker(0, "DNPO_DateFromMaskedEditBox"));

        fields.Children.Add(CreateLabel("по", 1));
        fields.Children.Add(CreateDatePicker(1, "DNPO_DateToMaskedEditBox"));

        fields.Children.Add(CreateLabel("Уплачены", 2));
        // The check box caption is fixed text; it does not change with the checked state.
        var paidCheckBox = new CheckBox
        {
            Content = "Нет",
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(paidCheckBox, 1);
        Grid.SetRow(paidCheckBox, 2);
        // IsChecked binds two-way by default in Avalonia, so a click writes back to DNPO_1_Fee on
        // the DataContext. IsThreeState stays at its default of false, so the user can only toggle
        // between checked and unchecked.
        paidCheckBox.Bind(ToggleButton.IsCheckedProperty, new Binding("DNPO_1_Fee"));
        fields.Children.Add(paidCheckBox);

        // Spacing 8 has no visible effect while the panel holds only the fields grid; it only
        // separates children added after it.
        var cardContent = new StackPanel { Spacing = 8 };
        cardContent.Children.Add(fields);

        // The card class supplies the white panel, border, shadow, 24/20 padding and 16 px bottom
        // margin from AddStyles.
        var card = new Border { Child = cardContent };
        card.Classes.Add("card");

        // The 4 px bottom margin plus the card's 16 px bottom margin gives 20 px between the card
        // and the footer.
        var body = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
        body.Children.Add(card);

        // Horizontal scrolling is disabled, so the body is measured against the viewport width and
        // cannot grow wider than the window. The vertical bar appears only when the content
        // exceeds the row's height.
        var scrollViewer = new ScrollViewer
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Content = body
        };
        Grid.SetRow(scrollViewer, 1);
        root.Children.Add(scrollViewer);

        var saveButton = new Button
        {
            Content = "Сохранить",
            MinWidth = 120,
            VerticalAlignment = VerticalAlignment.Center
        };
        saveButton.Classes.Add("primary");
        // The command comes from saveBtn on the DataContext; while its CanExecute returns false
        // the button is disabled and dimmed by the Button :disabled style.
        saveButton.Bind(Button.CommandProperty, new Binding("saveBtn"));

        // The close button starts hidden, and a hidden element takes no layout space; its command
        // binding is still set up, so showing it only needs IsVisible to change.
        var closeButton = new Button
        {
            Content = "Закрыть",
            IsVisible = false,
            MinWidth = 120,
            VerticalAlignment = VerticalAlignment.Center
        };
        closeButton.Classes.Add("secondary");
        closeButton.Bind(Button.CommandProperty, new Binding("closeBtn"));

        var buttons = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 10
        };
        // Column 1 of the *,Auto footer grid sizes to the buttons, while the star column takes the
        // remaining width, which pushes the buttons to the right edge.
        Grid.SetColumn(buttons, 1);
        buttons.Children.Add(saveButton);
        buttons.Children.Add(closeButton);

        var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        footerGrid.Children.Add(buttons);

        // The border thickness of 0,1,0,0 draws only a top line, which separates the footer from
        // the scrolling body.
        var footer = new Border
        {
            Background = ParseBrush("#FFFFFF"),
            BorderBrush = ParseBrush("#E2E8F0"),
            BorderThickness = new Thickness(0, 1, 0, 0),
            Padding = new Thickness(28, 14, 28, 14),
            Child = footerGrid
        };
        Grid.SetRow(footer, 2);
        root.Children.Add(footer);

        return root;
    }

    /// <summary>
    /// Captions share the label style and vertical centering; the column stays at its default of 0,
    /// the caption column of the fields grid.
    /// </summary>
    private static TextBlock CreateLabel(string text, int row)
    {
        var label = new TextBlock
        {
            Text = text,
            VerticalAlignment = VerticalAlignment.Center
        };
        label.Classes.Add("label");
        Grid.SetRow(label, row);
        return label;
    }

    /// <summary>
    /// Builds one date picker in column 1 of the given row and binds SelectedDate to the named
    /// property on the DataContext. Each picker has its own Styles collection, so the rules added
    /// here apply only to this picker and its template. They also sit closer to the control than
    /// the window-level styles, so they win over those for the same properties.
    /// </summary>
    private static CalendarDatePicker CreateDatePicker(int row, string selectedDatePath)
    {
        // The watermark is shown while no date is selected.
        var picker = new CalendarDatePicker
        {
            Background = ParseBrush("Transparent"),
            BorderBrush = ParseBrush("#E2E8F0"),
            BorderThickness = new Thickness(1),
            HorizontalAlignment = HorizontalAlignment.Left,
            HorizontalContentAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            VerticalContentAlignment = VerticalAlignment.Center,
            Watermark = "дд.мм.гггг"
        };
        Grid.SetColumn(picker, 1);
        Grid.SetRow(picker, row);
        // SelectedDate binds two-way by default, so a picked date writes back to the source
        // property, and a null source value leaves the picker empty.
        picker.Bind(CalendarDatePicker.SelectedDateProperty, new Binding(selectedDatePath));

        // The constructor argument is the base URI for resolving relative sources; here Source is
        // absolute and points into the Citrus.Avalonia assembly. The included styles are loaded
        // into this picker's own scope, once for each picker created.
        picker.Styles.Add(new StyleInclude(new Uri("avares://PU/"))
        {
            Source = new Uri("avares://Citrus.Avalonia/Citrus.xaml")
        });

        // This rule and the ones after it are added after the include, so they win wherever they
        // set the same properties as the included styles. Each starts from the button named
        // PART_Button in the picker's template, and Child() steps to its direct Grid child.
        picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>(),
            (Layoutable.MarginProperty, new Thickness(2)),
            (Layoutable.MinWidthProperty, 25d),
            (Layoutable.MinHeightProperty, 30d)));

        // The 25×30 minimum gives the calendar button a floor size even when its content is small.
        picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button"),
            (Layoutable.MinWidthProperty, 25d),
            (Layoutable.MinHeightProperty, 30d)));

        picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<TextBlock>(),
            (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

        // Descendant() reaches Borders named Background at any depth under that grid.
        picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Border>().Name("Background"),
            (Border.BackgroundProperty, ParseBrush("White"))));

        // This rule is not anchored to PART_Button: it matches any Border named Background
        // anywhere inside the picker, so it can reach more elements than the rule above.
        picker.Styles.Add(CreateStyle(x => x.OfType<Border>().Name("Background"),
            (Border.BorderThicknessProperty, new Thickness(14))));

        // Every Rectangle at any depth inside the button's grid is filled with the accent color.
        picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Rectangle>(),
            (Shape.FillProperty, ParseBrush("#0052FF"))));

        return picker;
    }
}
