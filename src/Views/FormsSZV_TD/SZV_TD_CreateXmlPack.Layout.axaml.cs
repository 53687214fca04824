/*
 * Builds the SZV-TD "write to XML file" window in code instead of markup. InitializeComponent sets
 * window-level properties, then registers brushes under theme resource keys, then adds a style
 * sheet of class-based styles, then assembles the visual tree. Controls opt into styles by adding
 * class names such as "card", "label", "input", "primary" and "secondary". The tree is a three-row
 * grid: a title, a scrolling card holding the output folder, the territorial office code and a
 * remember-path check box, and a footer with the view and save buttons. Inputs and buttons reach
 * the rest of the program only through name-based bindings on the DataContext.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsSZV_TD;

public partial class SZV_TD_CreateXmlPack : Window
{
    /// <summary>
    /// Sets window properties first, then fills Resources and Styles on the window, and only then
    /// builds Content. The resources and styles live on the window itself, so they are in scope for
    /// every control that BuildContent attaches beneath it.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "Запись в XML-файл формы СЗВ-ТД";
        Width = 700;
        Background = BrushOf("#F1F5F9");
        FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
        FontSize = 14;
        Foreground = BrushOf("#0F172A");
        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        SizeToContent = SizeToContent.Height;
        MaxHeight = 800;

        AddThemeBrushes();
        AddStyles();
        Content = BuildContent();
    }

    /// <summary>
    /// Brush.Parse accepts "#RRGGBB", "#AARRGGBB" and named colors such as "Transparent", all of
    /// which appear below. A malformed string throws at window construction, not at render time.
    /// </summary>
    private static IBrush BrushOf(string color) => Brush.Parse(color);

    /// <summary>
    /// Starts a selector chain from nothing, so Of&lt;Border&gt;().Class("card") is the code form
    /// of the XAML selector "Border.card". The null receiver is how the Selectors extension methods
    /// begin a new chain.
    /// </summary>
    private static Selector Of<T>() where T : StyledElement => ((Selector)null).OfType<T>();

    /// <summary>
    /// Wraps the value in a SolidColorBrush under a resource key on this window. The argb value is
    /// read as 0xAARRGGBB, so 0xFF0052FF is fully opaque (alpha FF) with red 00, green 52 and blue
    /// FF.
    /// </summary>
    private void AddBrush(string key, uint argb)
    {
        // Resources.Add behaves like a dictionary Add and rejects a key that is already present.
        // AddThemeBrushes therefore works only once per window instance, and each key in it must
        // be unique.
        Resources.Add(key, new SolidColorBrush(Color.FromUInt32(argb)));
    }

    /// <summary>
    /// Turns each (property, value) pair into a Setter on one Style and appends that style to the
    /// window's Styles in call order. Each value must suit its property's type, so widths are
    /// written as doubles (36d) and not ints, or the setter fails when applied.
    /// </summary>
    private void AddStyle(Selector selector, params (AvaloniaProperty Property, object Value)[] setters)
    {
        var style = new Style { Selector = selector };
        foreach (var (property, value) in setters)
            style.Setters.Add(new Setter(property, value));
        // Styles are kept in the order they are added. Where two matching styles set the same
        // property, the later one wins, so a specific variant such as "secondary danger" is added
        // after its base class.
        Styles.Add(style);
    }

    /// <summary>
    /// Overrides brushes that control templates look up by resource key. A key takes effect only if
    /// the template in use asks for exactly that name. A misspelled or unused key is stored without
    /// error but changes nothing on screen.
    /// </summary>
    private void AddThemeBrushes()
    {
        // Checked, hover and pressed states step down the same blue (0052FF, 0043D6, 0037B3). The
        // primary button styles use the same three steps, so accents match across controls.
        AddBrush("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
        AddBrush("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
        AddBrush("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
        AddBrush("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
        AddBrush("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
        AddBrush("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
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
        // Text fields get a light grey border at rest, a darker one on hover and the accent blue
        // on focus. All three states keep a white fill, and the disabled state switches to the
        // window's grey background.
        AddBrush("TextControlBorderBrush", 0xFFE2E8F0);
        AddBrush("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
        AddBrush("TextControlBorderBrushFocused", 0xFF0052FF);
        AddBrush("TextControlBackground", 0xFFFFFFFF);
        AddBrush("TextControlBackgroundPointerOver", 0xFFFFFFFF);
        AddBrush("TextControlBackgroundFocused", 0xFFFFFFFF);
        AddBrush("TextControlBackgroundDisabled", 0xFFF1F5F9);
        AddBrush("TextControlBorderBrushDisabled", 0xFFE2E8F0);
        AddBrush("TextControlPlaceholderForeground", 0xFF64748B);
        AddBrush("ComboBoxBorderBrush", 0xFFE2E8F0);
        AddBrush("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
        AddBrush("ComboBoxBackground", 0xFFFFFFFF);
        AddBrush("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
        AddBrush("TabItemHeaderForegroundSelected", 0xFF0052FF);
        AddBrush("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
        AddBrush("TabItemHeaderForegroundUnselected", 0xFF64748B);
        AddBrush("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
        AddBrush("ScrollBarThumbFill", 0xFFCBD5E1);
        AddBrush("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
        AddBrush("ToggleSwitchFillOn", 0xFF0052FF);
        AddBrush("ToggleSwitchFillOnPointerOver", 0xFF0043D6);
        AddBrush("ToggleSwitchFillOnPressed", 0xFF0037B3);
        AddBrush("ToggleSwitchStrokeOff", 0xFFCBD5E1);
        AddBrush("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
        AddBrush("ToggleSwitchKnobFillOff", 0xFF64748B);
        AddBrush("ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
    }

    /// <summary>
    /// Every style is keyed on a control type, optionally narrowed by a class, a pseudo-class or a
    /// named template part. A control picks a style up only by carrying the matching class, for
    /// example header.Classes.Add("h1").
    /// </summary>
    private void AddStyles()
    {
        // The card gives each section a white rounded panel with a 16-pixel bottom margin, so
        // stacked cards stay apart. Its two box shadows use #AARRGGBB colors whose leading byte
        // keeps them faint.
        AddStyle(Of<Border>().Class("card"),
            (Border.BackgroundProperty, BrushOf("#FFFFFF")),
            (Border.BorderBrushProperty, BrushOf("#E2E8F0")),
            (Border.BorderThicknessProperty, new Thickness(1)),
            (Border.CornerRadiusProperty, new CornerRadius(16)),
            (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
            (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
            (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

        AddStyle(Of<Border>().Class("divider"),
            (Layoutable.HeightProperty, 1d),
            (Border.BackgroundProperty, BrushOf("#E2E8F0")));

        AddStyle(Of<TextBlock>().Class("h1"),
            (TextBlock.FontSizeProperty, 20d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, BrushOf("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("title"),
            (TextBlock.FontSizeProperty, 15d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, BrushOf("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

        AddStyle(Of<TextBlock>().Class("label"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, BrushOf("#64748B")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

        // A class name that starts with ':' is matched as a pseudo-class, so this rule applies
        // only while a "label" TextBlock is disabled. It dims the label to half opacity.
        AddStyle(Of<TextBlock>().Class("label").Class(":disabled"),
            (Visual.OpacityProperty, 0.5));

        AddStyle(Of<TextBlock>().Class("subtle"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, BrushOf("#64748B")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("hint"),
            (TextBlock.FontSizeProperty, 12d),
            (TextBlock.ForegroundProperty, BrushOf("#64748B")),
            (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
            (TextBlock.TextWrappingProperty, TextWrapping.Wrap));

        AddStyle(Of<TextBox>().Class("input"),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d),
            (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        // Targets the Border named PART_BorderElement inside the TextBox template, only while the
        // box has focus. If a template has no part with that name, the rule matches nothing and
        // focus shows no blue border.
        AddStyle(Of<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BorderBrushProperty, BrushOf("#0052FF")),
            (Border.BorderThicknessProperty, new Thickness(1)));

        AddStyle(Of<TextBox>().Class("input").Class(":disabled"),
            (Visual.OpacityProperty, 0.6));

        AddStyle(Of<TextBox>().Class("multiline"),
            (TextBox.TextWrappingProperty, TextWrapping.Wrap),
            (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

        // Read-only boxes need two rules. One sets the control's Background, and one reaches into
        // the template border whose own background would otherwise cover it.
        AddStyle(Of<TextBox>().Class("readonly"),
            (TemplatedControl.BackgroundProperty, BrushOf("#F8FAFC")));

        AddStyle(Of<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BackgroundProperty, BrushOf("#F8FAFC")));

        // Combo boxes, numeric inputs and date pickers are styled by type alone, with no class.
        // They share the 8-pixel corner and 14-point text of the "input" text boxes, so every
        // control of these types in the window picks this up.
        AddStyle(Of<ComboBox>(),
            (Layoutable.MinHeightProperty, 32d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d),
            (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));

        AddStyle(Of<ComboBox>().Class(":disabled"),
            (Visual.OpacityProperty, 0.6));

        AddStyle(Of<NumericUpDown>(),
            (Layoutable.MinHeightProperty, 32d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d));

        AddStyle(Of<NumericUpDown>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5));

        AddStyle(Of<CalendarDatePicker>(),
            (Layoutable.MinHeightProperty, 32d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.FontSizeProperty, 14d));

        AddStyle(Of<CalendarDatePicker>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5));

        AddStyle(Of<CheckBox>(),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d));

        AddStyle(Of<RadioButton>(),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d));

        AddStyle(Of<TabItem>(),
            (TemplatedControl.FontSizeProperty, 14d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
            (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));

        // The primary button's resting look is set on the Button. Its hover and pressed looks are
        // set on the template part PART_ContentPresenter. Those rules hold only while the
        // pseudo-class is active, and after that the presenter falls back to the Button's own
        // brushes.
        AddStyle(Of<Button>().Class("primary"),
            (TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            (TemplatedControl.BackgroundProperty, BrushOf("#0052FF")),
            (TemplatedControl.ForegroundProperty, BrushOf("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        // Foreground is also set on the presenter through TextBlock.ForegroundProperty, so text
        // inside the button stays white while hovered.
        AddStyle(Of<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, BrushOf("#0043D6")),
            (TextBlock.ForegroundProperty, BrushOf("#FFFFFF")));

        AddStyle(Of<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, BrushOf("#0037B3")),
            (TextBlock.ForegroundProperty, BrushOf("#FFFFFF")));

        AddStyle(Of<Button>().Class("secondary"),
            (TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            (TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.FontSizeProperty, 13d),
            (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        AddStyle(Of<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, BrushOf("#F1F5F9")),
            (ContentPresenter.BorderBrushProperty, BrushOf("#CBD5E1")),
            (TextBlock.ForegroundProperty, BrushOf("#0F172A")));

        AddStyle(Of<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, BrushOf("#E2E8F0")),
            (ContentPresenter.BorderBrushProperty, BrushOf("#CBD5E1")),
            (TextBlock.ForegroundProperty, BrushOf("#0F172A")));

        AddStyle(Of<Button>().Class("icon"),
            (Layoutable.WidthProperty, 32d),
            (Layoutable.HeightProperty, 32d),
            (TemplatedControl.PaddingProperty, new Thickness(0)));

        AddStyle(Of<Button>().Class("icon").Descendant().OfType<PathIcon>(),
            (Layoutable.WidthProperty, 12d),
            (Layoutable.HeightProperty, 12d),
            (TemplatedControl.ForegroundProperty, BrushOf("#334155")));

        // Every disabled Button is dimmed to half opacity, whatever other class it carries, for
        // example when its bound command cannot execute.
        AddStyle(Of<Button>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5));

        AddStyle(Of<ToolTip>(),
            (TemplatedControl.BackgroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.ForegroundProperty, BrushOf("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
            (TemplatedControl.FontSizeProperty, 12d));

        // Declared after the plain "secondary" rules, so for a button with both classes its red
        // foreground wins over the secondary dark text.
        AddStyle(Of<Button>().Class("secondary").Class("danger"),
            (TemplatedControl.ForegroundProperty, BrushOf("#DC2626")));

        AddStyle(Of<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, BrushOf("#FEF2F2")),
            (ContentPresenter.BorderBrushProperty, BrushOf("#FECACA")),
            (TextBlock.ForegroundProperty, BrushOf("#B91C1C")));

        AddStyle(Of<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, BrushOf("#FEE2E2")),
            (ContentPresenter.BorderBrushProperty, BrushOf("#FCA5A5")),
            (TextBlock.ForegroundProperty, BrushOf("#B91C1C")));

        // Styles only direct children, through Child(), of a StackPanel with class "actions". They
        // stretch to the panel width at 40 pixels high, and a panel that also has "compact" cuts
        // them to 36.
        AddStyle(Of<StackPanel>().Class("actions").Child().OfType<Button>(),
            (Layoutable.HeightProperty, 40d),
            (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

        AddStyle(Of<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
            (Layoutable.HeightProperty, 36d));

        AddStyle(Of<TextBlock>().Class("colhead"),
            (TextBlock.FontSizeProperty, 12d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, BrushOf("#64748B")),
            (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("rowhead"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, BrushOf("#0F172A")),
            (Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.Wrap));

        // Descendant() reaches NumericUpDown controls at any depth inside a Grid with class
        // "matrix". It right-aligns their numbers and adds 4 pixels on each side.
        AddStyle(Of<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
            (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

        AddStyle(Of<DataGrid>(),
            (TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (DataGrid.RowBackgroundProperty, BrushOf("#FFFFFF")),
            (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
            (DataGrid.HorizontalGridLinesBrushProperty, BrushOf("#EEF2F6")));

        // NthChild(2, 0) matches rows at positions 2n, that is the 2nd, 4th, 6th and so on. Only
        // every other row gets the pale fill, giving striped rows.
        AddStyle(Of<DataGridRow>().NthChild(2, 0),
            (DataGridRow.BackgroundProperty, BrushOf("#F8FAFC")));


        AddStyle(Of<DataGridColumnHeader>(),
            (TemplatedControl.BackgroundProperty, BrushOf("#F8FAFC")),
            (TemplatedControl.ForegroundProperty, BrushOf("#64748B")),
            (TemplatedControl.FontSizeProperty, 12d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (Layoutable.MinHeightProperty, 38d),
            (TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));

        AddStyle(Of<DataGridRow>(),
            (Layoutable.MinHeightProperty, 36d));

        // Row hover and selection recolor the template rectangle named BackgroundRectangle and
        // force its Opacity to 1, so the chosen fill shows at full strength.
        AddStyle(Of<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            (Shape.FillProperty, BrushOf("#F1F5F9")),
            (Visual.OpacityProperty, 1d));

        AddStyle(Of<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            (Shape.FillProperty, BrushOf("#E6EEFF")),
            (Visual.OpacityProperty, 1d));

        AddStyle(Of<DataGridRow>().Class(":selected"),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")));

        AddStyle(Of<DataGridCell>(),
            (TemplatedControl.BorderBrushProperty, BrushOf("#EEF2F6")),
            (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

        AddStyle(Of<DataGrid>().Descendant().OfType<TextBlock>(),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, BrushOf("#0F172A")));

        AddStyle(Of<Label>().Class("field"),
            (TemplatedControl.PaddingProperty, new Thickness(0)),
            (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.ForegroundProperty, BrushOf("#64748B")));

        AddStyle(Of<TextBlock>().Class("value"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, BrushOf("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("error"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, BrushOf("#DC2626")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("req"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, BrushOf("#DC2626")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap));

        // The font family string is a comma-separated fallback list, so the first listed font
        // installed on the machine is used, ending in the generic monospace.
        AddStyle(Of<TextBox>().Class("code"),
            (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.FontWeightProperty, FontWeight.Normal));

        AddStyle(Of<TextBox>().Class("viewer"),
            (TemplatedControl.BackgroundProperty, BrushOf("Transparent")),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.PaddingProperty, new Thickness(4)));

        // Clears both the background and the border thickness of the template border, so a
        // "viewer" box reads as plain text on its parent surface.
        AddStyle(Of<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BackgroundProperty, BrushOf("Transparent")),
            (Border.BorderThicknessProperty, new Thickness(0)));

        AddStyle(Of<ListBox>().Class("list"),
            (TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
            (TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
            (TemplatedControl.PaddingProperty, new Thickness(6)));

        AddStyle(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
            (TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d));

        // Hover and selection in "list" list boxes recolor each item's content presenter. The
        // selected fill E6EEFF is the same one used for selected DataGrid rows.
        AddStyle(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, BrushOf("#F1F5F9")));

        AddStyle(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, BrushOf("#E6EEFF")),
            (TextBlock.ForegroundProperty, BrushOf("#0F172A")));

        AddStyle(Of<ProgressBar>(),
            (TemplatedControl.ForegroundProperty, BrushOf("#0052FF")),
            (TemplatedControl.BackgroundProperty, BrushOf("#E2E8F0")),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));

        AddStyle(Of<ToggleSwitch>(),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d));

        // Width 40 with CornerRadius 20, half the side, turns the button into a circle.
        AddStyle(Of<Button>().Class("round"),
            (Layoutable.WidthProperty, 40d),
            (Layoutable.HeightProperty, 40d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
            (TemplatedControl.FontSizeProperty, 18d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold));

        AddStyle(Of<Menu>().Class("bar"),
            (TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
            (TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
            (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

        AddStyle(Of<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.ForegroundProperty, BrushOf("#0F172A")));

        AddStyle(Of<Label>(),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.ForegroundProperty, BrushOf("#64748B")));

        AddStyle(Of<Label>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5));

        AddStyle(Of<TextBlock>().Class("value").Class(":disabled"),
            (Visual.OpacityProperty, 0.5));

        AddStyle(Of<TextBlock>().Class("title").Class(":disabled"),
            (Visual.OpacityProperty, 0.5));
    }

    /// <summary>
    /// Lays out three rows, Auto,*,Auto: the header and footer take their natural height and the
    /// scrolling body gets whatever is left. The 28-pixel left and right insets on the header, body
    /// and footer keep their contents on one vertical edge.
    /// </summary>
    private Control BuildContent()
    {
        var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

        var header = new TextBlock
        {
            Margin = new Thickness(28, 20, 28, 14),
            Text = "Запись СЗВ-ТД в XML-файл"
        };
        header.Classes.Add("h1");
        Grid.SetRow(header, 0);
        root.Children.Add(header);

        // Horizontal scrolling is disabled, so the body is measured against the window width
        // rather than an unbounded width. Vertical scrolling appears only once MaxHeight stops the
        // window from growing.
        var scroll = new ScrollViewer
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Content = BuildBody()
        };
        Grid.SetRow(scroll, 1);
        root.Children.Add(scroll);

        var footer = BuildFooter();
        Grid.SetRow(footer, 2);
        root.Children.Add(footer);

        return root;
    }

    /// <summary>
    /// Builds a two-column form grid inside a single card. The fixed 270-pixel column holds the
    /// labels and the star column holds the inputs. Each row is a fixed 44 pixels, so the three
    /// rows take 132 pixels whatever the inputs measure.
    /// </summary>
    private Control BuildBody()
    {
        // Labels are never given a column, so they stay in column 0. Only the inputs call
        // Grid.SetColumn(..., 1).
        var fields = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("270,*"),
            RowDefinitions = new RowDefinitions("44,44,44")
        };

        var pathLabel = new TextBlock
        {
            Text = "Местоположение выгружаемых файлов",
            VerticalAlignment = VerticalAlignment.Center
        };
        pathLabel.Classes.Add("label");
        Grid.SetRow(pathLabel, 0);
        fields.Children.Add(pathLabel);

        // Worked width: 700 minus 56 of body margin, 2 of card border and 48 of card padding
        // leaves 594, and after the 270 label column 324 remain. The text box (280), spacing (10)
        // and icon button (32) need 322, so widening the box by more than 2 pixels pushes the
        // button past the column.
        var pathPanel = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 10,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(pathPanel, 1);
        Grid.SetRow(pathPanel, 0);

        var pathBox = new TextBox
        {
            VerticalAlignment = VerticalAlignment.Center,
            Width = 280
        };
        pathBox.Classes.Add("input");
        // TextBox.Text binds two-way by default, so typing updates pathBrowser and a change to
        // pathBrowser refreshes the box. The name is resolved at runtime against the DataContext,
        // so renaming that property breaks the binding without a compile error.
        pathBox.Bind(TextBox.TextProperty, new Binding("pathBrowser"));
        pathPanel.Children.Add(pathBox);

        // The icon button shows only a PathIcon built from inline geometry. The "icon" style sizes
        // the button to 32 by 32 and the glyph inside it to 12 by 12.
        var browseButton = new Button
        {
            VerticalAlignment = VerticalAlignment.Center,
            Content = new PathIcon
            {
                Data = Geometry.Parse("M1,7 A1.6,1.6 0 1 0 4.2,7 A1.6,1.6 0 1 0 1,7 Z M5.4,7 A1.6,1.6 0 1 0 8.6,7 A1.6,1.6 0 1 0 5.4,7 Z M9.8,7 A1.6,1.6 0 1 0 13,7 A1.6,1.6 0 1 0 9.8,7 Z")
            }
        };
        // With no text on the button, the tooltip is its only visible caption.
        ToolTip.SetTip(browseButton, "Выбрать");
        browseButton.Classes.Add("secondary");
        browseButton.Classes.Add("icon");
        // Clicking runs whatever command OpenPath holds. The button is disabled while that command
        // reports it cannot execute, and the disabled Button style then dims it.
        browseButton.Bind(Button.CommandProperty, new Binding("OpenPath"));
        pathPanel.Children.Add(browseButton);

        fields.Children.Add(pathPanel);

        var codeLabel = new TextBlock
        {
            Text = "Код территориального органа ПФР",
            VerticalAlignment = VerticalAlignment.Center
        };
        codeLabel.Classes.Add("label");
        Grid.SetRow(codeLabel, 1);
        fields.Children.Add(codeLabel);

        // Left alignment keeps the code box at its fixed 120-pixel width instead of stretching
        // across the star column.
        var codeBox = new TextBox
        {
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            Width = 120
        };
        codeBox.Classes.Add("input");
        // Bound two-way to codeTOPFRTextBox. This window applies no format or length check to the
        // code, so any such rule must sit behind the binding.
        codeBox.Bind(TextBox.TextProperty, new Binding("codeTOPFRTextBox"));
        Grid.SetColumn(codeBox, 1);
        Grid.SetRow(codeBox, 1);
        fields.Children.Add(codeBox);

        var savePathCheck = new CheckBox
        {
            Content = "Запомнить путь",
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center
        };
        // IsChecked also binds two-way by default, so toggling writes isSavePath back. This window
        // only offers the choice and does not save the path itself.
        savePathCheck.Bind(ToggleButton.IsCheckedProperty, new Binding("isSavePath"));
        Grid.SetColumn(savePathCheck, 1);
        Grid.SetRow(savePathCheck, 2);
        fields.Children.Add(savePathCheck);

        // The card wraps the grid in an 8-pixel-spaced StackPanel, so more sections can be stacked
        // inside the same card.
        var cardContent = new StackPanel { Spacing = 8 };
        cardContent.Children.Add(fields);

        var card = new Border { Child = cardContent };
        card.Classes.Add("card");

        // The bottom margin of 4 together with the card's own 16-pixel bottom margin sets the gap
        // above the footer.
        var body = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
        body.Children.Add(card);
        return body;
    }

    /// <summary>
    /// Right-aligns the two action buttons in a white strip with only a top border line, which
    /// separates them from the scrolling body.
    /// </summary>
    private Control BuildFooter()
    {
        var buttons = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 10
        };
        // Putting the button panel in the Auto column of a "*,Auto" grid lets the empty star
        // column take the spare width, which pushes the buttons to the right edge.
        Grid.SetColumn(buttons, 1);

        var showXmlButton = new Button
        {
            MinWidth = 120,
            VerticalAlignment = VerticalAlignment.Center,
            Content = new TextBlock
            {
                TextTrimming = TextTrimming.CharacterEllipsis,
                Text = "Просмотр XML-файла"
            }
        };
        showXmlButton.Classes.Add("secondary");
        showXmlButton.Bind(Button.CommandProperty, new Binding("ShowXML"));
        // Visibility follows ShowXMLVisible. While it is false the view button takes no layout
        // space, and the save button alone stays at the right edge.
        showXmlButton.Bind(Visual.IsVisibleProperty, new Binding("ShowXMLVisible"));
        buttons.Children.Add(showXmlButton);

        // Padding set here is a local value, and local values outrank style setters. The 6,4
        // padding therefore replaces the 16,6 padding from the "primary" style, while the style
        // still supplies its colors, corners and weight.
        var saveButton = new Button
        {
            Content = "Сохранить",
            HorizontalContentAlignment = HorizontalAlignment.Center,
            MinWidth = 120,
            Padding = new Thickness(6, 4, 6, 4),
            VerticalAlignment = VerticalAlignment.Center
        };
        saveButton.Classes.Add("primary");
        // CreateXML is the command that does the actual writing. This window only forwards the
        // click to it through the DataContext.
        saveButton.Bind(Button.CommandProperty, new Binding("CreateXML"));
        buttons.Children.Add(saveButton);

        var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        footerGrid.Children.Add(buttons);

        // The footer sits in the root grid's last Auto row, outside the ScrollViewer, so it stays
        // visible while the body scrolls.
        return new Border
        {
            Background = BrushOf("#FFFFFF"),
            BorderBrush = BrushOf("#E2E8F0"),
            BorderThickness = new Thickness(0, 1, 0, 0),
            Padding = new Thickness(28, 14, 28, 14),
            Child = footerGrid
        };
    }
}
