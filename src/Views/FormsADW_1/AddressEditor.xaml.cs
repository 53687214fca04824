/*
 * Builds the address-editing window entirely in code rather than from markup. BuildLayout sets the
 * window's own properties, registers brush overrides and style rules on the window, and then
 * builds the control tree. The tree has a header, a scrollable stack of two cards (country and
 * postcode, then the address grid) and a footer holding the save button. All values reach the
 * controls through bindings that resolve against the window's DataContext. Address fields come in
 * pairs: a combo box and a text box share one grid cell, and the bound flags isUserNo and isUser
 * decide which of the two is visible.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using Avalonia.Layout;


using System.Timers;
using PU.Models;
using Avalonia.Threading;
using Avalonia.Controls.Primitives;

namespace PU.Views.FormsADW_1;
public partial class AddressEditor : Window
{
    /// <summary>
    /// Brushes and styles go into the window's own Resources and Styles before Content is assigned,
    /// so every control built by BuildContent finds them once it joins the window's tree.
    /// </summary>
    private void BuildLayout()
    {
        Title = "Редактирование адреса";
        MaxHeight = 800;
        // Height follows the content but is capped by MaxHeight 800. Past that cap the
        // ScrollViewer in the middle grid row takes the overflow, while the width stays fixed at
        // 820 and the user cannot resize the window.
        SizeToContent = SizeToContent.Height;
        Width = 820;
        Background = Hex("#F1F5F9");
        CanResize = false;
        // The Inter font is loaded from an avares resource, so the assembly that carries those
        // font assets must be referenced for this URI to resolve.
        FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
        FontSize = 14;
        Foreground = Hex("#0F172A");
        // AssetLoader.Open throws if the icon resource is not embedded under this URI, which makes
        // window construction fail instead of showing a window without an icon.
        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
        WindowStartupLocation = WindowStartupLocation.CenterScreen;

        // Brushes are registered before the style rules and before the content is built, so every
        // template that looks up these keys finds the window-level values.
        AddThemeBrushes();
        AddStyles();
        Content = BuildContent();
    }

    /// <summary>
    /// Each key is a theme resource name that control templates look up by name. Adding it to the
    /// window's Resources makes it win over application-level values for controls inside this
    /// window. Resources.Add on a key that is already present throws, so this must run only once
    /// per window.
    /// </summary>
    private void AddThemeBrushes()
    {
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
        };

        // Color.FromUInt32 reads the value as AARRGGBB. For example 0xFF0052FF has alpha FF and
        // RGB 0052FF, the same blue that Hex("#0052FF") produces in the style rules.
        foreach (var (key, color) in brushes)
            Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
    }

    /// <summary>
    /// Rules are appended in order. When two rules match the same control with equal priority, the
    /// later one wins, which is why compound variants such as "danger" and "compact" come after
    /// their base rules.
    /// </summary>
    private void AddStyles()
    {
        // The bottom margin of 16 spaces the stacked cards apart. The two shadows use #AARRGGBB
        // colours with a low alpha, so they stay faint.
        Styles.Add(Rule(Of<Border>().Class("card"),
            (Border.BackgroundProperty, Hex("#FFFFFF")),
            (Border.BorderBrushProperty, Hex("#E2E8F0")),
            (Border.BorderThicknessProperty, new Thickness(1)),
            (Border.CornerRadiusProperty, new CornerRadius(16)),
            (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
            (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
            (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

        // A height of 1 and a background fill turn a plain Border into a horizontal rule.
        Styles.Add(Rule(Of<Border>().Class("divider"),
            (Layoutable.HeightProperty, 1d),
            (Border.BackgroundProperty, Hex("#E2E8F0"))));

        Styles.Add(Rule(Of<TextBlock>().Class("h1"),
            (TextBlock.FontSizeProperty, 20d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, Hex("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        Styles.Add(Rule(Of<TextBlock>().Class("title"),
            (TextBlock.FontSizeProperty, 15d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, Hex("#0F172A")),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        Styles.Add(Rule(Of<TextBlock>().Class("label"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, Hex("#64748B")),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        // A Class name starting with ':' matches a pseudo-class, so this rule applies only while
        // the label is disabled.
        Styles.Add(Rule(Of<TextBlock>().Class("label").Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        Styles.Add(Rule(Of<TextBlock>().Class("subtle"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, Hex("#64748B")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        Styles.Add(Rule(Of<TextBlock>().Class("hint"),
            (TextBlock.FontSizeProperty, 12d),
            (TextBlock.ForegroundProperty, Hex("#64748B")),
            (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
            (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

        Styles.Add(Rule(Of<TextBox>().Class("input"),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, Hex("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d),
            (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

        // The focus colour is set on the template part PART_BorderElement instead of on the
        // TextBox itself. The template draws its border there, so a setter on the TextBox would
        // not change how the focused border looks.
        Styles.Add(Rule(Of<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BorderBrushProperty, Hex("#0052FF")),
            (Border.BorderThicknessProperty, new Thickness(1))));

        Styles.Add(Rule(Of<TextBox>().Class("input").Class(":disabled"),
            (Visual.OpacityProperty, 0.6)));

        // Top alignment makes wrapped multi-line text start at the top of the box rather than
        // float in the middle.
        Styles.Add(Rule(Of<TextBox>().Class("multiline"),
            (TextBox.TextWrappingProperty, TextWrapping.Wrap),
            (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

        Styles.Add(Rule(Of<TextBox>().Class("readonly"),
            (TemplatedControl.BackgroundProperty, Hex("#F8FAFC"))));

        // The read-only background is set on both the TextBox and its template border, because the
        // border paints its own background over the control's.
        Styles.Add(Rule(Of<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BackgroundProperty, Hex("#F8FAFC"))));

        Styles.Add(Rule(Of<ComboBox>(),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, Hex("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d),
            (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));

        Styles.Add(Rule(Of<ComboBox>().Class(":disabled"),
            (Visual.OpacityProperty, 0.6)));

        Styles.Add(Rule(Of<NumericUpDown>(),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, Hex("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d)));

        Styles.Add(Rule(Of<NumericUpDown>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        // A fixed width of 170 keeps every date picker the same size, whatever its bound value.
        Styles.Add(Rule(Of<CalendarDatePicker>(),
            (Layoutable.WidthProperty, 170d),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.FontSizeProperty, 14d)));

        Styles.Add(Rule(Of<CalendarDatePicker>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        Styles.Add(Rule(Of<CheckBox>(),
            (TemplatedControl.ForegroundProperty, Hex("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

        Styles.Add(Rule(Of<RadioButton>(),
            (TemplatedControl.ForegroundProperty, Hex("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

        Styles.Add(Rule(Of<TabItem>(),
            (TemplatedControl.FontSizeProperty, 14d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (Layoutable.MinHeightProperty, 40d),
            (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
            (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));

        Styles.Add(Rule(Of<Button>().Class("primary"),
            (Layoutable.HeightProperty, 40d),
            (TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            (TemplatedControl.BackgroundProperty, Hex("#0052FF")),
            (TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

        // Hover and pressed colours target the template's PART_ContentPresenter, because that
        // element paints the button face. A Background setter on the Button alone would not change
        // these states. The text colour is set again so it stays white.
        Styles.Add(Rule(ButtonPresenter(Of<Button>().Class("primary").Class(":pointerover")),
            (Avalonia.Controls.Presenters.ContentPresenter.BackgroundProperty, Hex("#0043D6")),
            (TextBlock.ForegroundProperty, Hex("#FFFFFF"))));

        Styles.Add(Rule(ButtonPresenter(Of<Button>().Class("primary").Class(":pressed")),
            (Avalonia.Controls.Presenters.ContentPresenter.BackgroundProperty, Hex("#0037B3")),
            (TextBlock.ForegroundProperty, Hex("#FFFFFF"))));

        Styles.Add(Rule(Of<Button>().Class("secondary"),
            (Layoutable.HeightProperty, 36d),
            (TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            (TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, Hex("#0F172A")),
            (TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.FontSizeProperty, 13d),
            (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

        Styles.Add(Rule(ButtonPresenter(Of<Button>().Class("secondary").Class(":pointerover")),
            (Avalonia.Controls.Presenters.ContentPresenter.BackgroundProperty, Hex("#F1F5F9")),
            (Avalonia.Controls.Presenters.ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
            (TextBlock.ForegroundProperty, Hex("#0F172A"))));

        Styles.Add(Rule(ButtonPresenter(Of<Button>().Class("secondary").Class(":pressed")),
            (Avalonia.Controls.Presenters.ContentPresenter.BackgroundProperty, Hex("#E2E8F0")),
            (Avalonia.Controls.Presenters.ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
            (TextBlock.ForegroundProperty, Hex("#0F172A"))));

        Styles.Add(Rule(Of<Button>().Class("icon"),
            (Layoutable.WidthProperty, 36d),
            (Layoutable.HeightProperty, 36d),
            (TemplatedControl.PaddingProperty, new Thickness(0))));

        // Only PathIcon descendants of "icon" buttons are sized, which lets the 36×36 button keep
        // a 12×12 glyph centred inside it.
        Styles.Add(Rule(Of<Button>().Class("icon").Descendant().OfType<PathIcon>(),
            (Layoutable.WidthProperty, 12d),
            (Layoutable.HeightProperty, 12d),
            (TemplatedControl.ForegroundProperty, Hex("#334155"))));

        // This rule matches every Button, not only styled ones, so any disabled button drops to
        // half opacity.
        Styles.Add(Rule(Of<Button>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5)));

        Styles.Add(Rule(Of<ToolTip>(),
            (TemplatedControl.BackgroundProperty, Hex("#0F172A")),
            (TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
            (TemplatedControl.FontSizeProperty, 12d)));

        // It comes after the "secondary" rule and uses a longer selector, so its red foreground
        // replaces the dark one for buttons that carry both classes.
        Styles.Add(Rule(Of<Button>().Class("secondary").Class("danger"),
            (TemplatedControl.ForegroundProperty, Hex("#DC2626"))));

        // The danger hover and pressed rules follow the plain secondary ones, so their red-tinted
        // presenter colours win when both sets match.
        Styles.Add(Rule(ButtonPresenter(Of<Button>().Class("secondary").Class("danger").Class(":pointerover")),
            (Avalonia.Controls.Presenters.ContentPresenter.BackgroundProperty, Hex("#FEF2F2")),
            (Avalonia.Controls.Presenters.ContentPresenter.BorderBrushProperty, Hex("#FECACA")),
            (TextBlock.ForegroundProperty, Hex("#B91C1C"))));

        Styles.Add(Rule(ButtonPresenter(Of<Button>().Class("secondary").Class("danger").Class(":pressed")),
            (Avalonia.Controls.Presenters.ContentPresenter.BackgroundProperty, Hex("#FEE2E2")),
            (Avalonia.Controls.Presenters.ContentPresenter.BorderBrushProperty, Hex("#FCA5A5")),
            (TextBlock.ForegroundProperty, Hex("#B91C1C"))));

        // Direct child buttons of an "actions" panel stretch to the panel's width at height 40.
        // The "compact" rule below overrides only the height.
        Styles.Add(Rule(Of<StackPanel>().Class("actions").Child().OfType<Button>(),
            (Layoutable.HeightProperty, 40d),
            (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

        // It is added after the general "actions" rule, so its height of 36 replaces 40 when the
        // panel also has the "compact" class.
        Styles.Add(Rule(Of<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
            (Layoutable.HeightProperty, 36d)));

        Styles.Add(Rule(Of<TextBlock>().Class("colhead"),
            (TextBlock.FontSizeProperty, 12d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, Hex("#64748B")),
            (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

        Styles.Add(Rule(Of<TextBlock>().Class("rowhead"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, Hex("#0F172A")),
            (Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

        // Right-aligned content lines up the numbers in NumericUpDown cells of a "matrix" grid,
        // and the 4-pixel side margins keep neighbouring cells from touching.
        Styles.Add(Rule(Of<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
            (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

        Styles.Add(Rule(Of<DataGrid>(),
            (TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (DataGrid.RowBackgroundProperty, Hex("#FFFFFF")),
            (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
            (DataGrid.HorizontalGridLinesBrushProperty, Hex("#EEF2F6"))));

        // NthChild(2, 0) matches positions 2n, that is the 2nd, 4th, 6th rows and so on, which
        // gives alternating row backgrounds.
        Styles.Add(Rule(Of<DataGridRow>().NthChild(2, 0),
            (TemplatedControl.BackgroundProperty, Hex("#F8FAFC"))));

        Styles.Add(Rule(Of<DataGridColumnHeader>(),
            (TemplatedControl.BackgroundProperty, Hex("#F8FAFC")),
            (TemplatedControl.ForegroundProperty, Hex("#64748B")),
            (TemplatedControl.FontSizeProperty, 12d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (Layoutable.MinHeightProperty, 38d),
            (TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));

        Styles.Add(Rule(Of<DataGridRow>(),
            (Layoutable.MinHeightProperty, 36d)));

        // Hover and selection colours go on the row template's BackgroundRectangle. Opacity is
        // forced to 1 so the fill shows at full strength.
        Styles.Add(Rule(Of<DataGridRow>().Class(":pointerover").Template().OfType<Avalonia.Controls.Shapes.Rectangle>().Name("BackgroundRectangle"),
            (Avalonia.Controls.Shapes.Shape.FillProperty, Hex("#F1F5F9")),
            (Visual.OpacityProperty, 1d)));

        Styles.Add(Rule(Of<DataGridRow>().Class(":selected").Template().OfType<Avalonia.Controls.Shapes.Rectangle>().Name("BackgroundRectangle"),
            (Avalonia.Controls.Shapes.Shape.FillProperty, Hex("#E6EEFF")),
            (Visual.OpacityProperty, 1d)));

        Styles.Add(Rule(Of<DataGridRow>().Class(":selected"),
            (TemplatedControl.ForegroundProperty, Hex("#0F172A"))));

        Styles.Add(Rule(Of<DataGridCell>(),
            (TemplatedControl.BorderBrushProperty, Hex("#EEF2F6")),
            (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

        // Every TextBlock inside a DataGrid, including cell text, gets the 13-point dark style,
        // whatever column type produced it.
        Styles.Add(Rule(Of<DataGrid>().Descendant().OfType<TextBlock>(),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, Hex("#0F172A"))));
    }

    /// <summary>
    /// The root grid's rows are Auto, * and Auto. The header and footer keep their natural height
    /// and the scroller gets the rest, so the save button stays visible while the cards scroll.
    /// </summary>
    private Control BuildContent()
    {
        var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

        var header = new TextBlock { Margin = new Thickness(28, 20, 28, 14), Text = "Редактирование адреса" };
        header.Classes.Add("h1");
        root.Children.Add(header);

        var cards = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
        cards.Children.Add(Card(BuildCountryGrid()));
        cards.Children.Add(Card(BuildAddressPanel()));

        // With horizontal scrolling disabled, the cards are measured to the window's width and do
        // not scroll sideways.
        var scroller = new ScrollViewer
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Content = cards
        };
        Grid.SetRow(scroller, 1);
        root.Children.Add(scroller);

        var save = new Button
        {
            MinWidth = 120,
            HorizontalAlignment = HorizontalAlignment.Right,
            Content = "Сохранить"
        };
        save.Classes.Add("primary");
        // The Command comes from a "savebtn" property on the DataContext. If that path does not
        // resolve, the binding leaves Command unset and clicking does nothing.
        save.Bind(Button.CommandProperty, new Binding("savebtn"));

        var footer = new Border
        {
            Padding = new Thickness(28, 14, 28, 14),
            Background = Hex("#FFFFFF"),
            BorderBrush = Hex("#E2E8F0"),
            BorderThickness = new Thickness(0, 1, 0, 0),
            Child = save
        };
        Grid.SetRow(footer, 2);
        root.Children.Add(footer);

        return root;
    }

    /// <summary>
    /// The columns are a 140-pixel label, a stretching field, a 24-pixel gap and an Auto column for
    /// the checkbox. Two rows of 44 hold the country and the postcode.
    /// </summary>
    private static Grid BuildCountryGrid()
    {
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("140,*,24,Auto"),
            RowDefinitions = new RowDefinitions("44,44")
        };

        grid.Children.Add(Caption("label", "Страна", 0, 0));

        var country = At(new ComboBox
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Center
        }, 0, 1);
        // The items and the selected country both come from the DataContext. The selected item
        // must be one of CountryItems for the combo box to show it.
        country.Bind(ItemsControl.ItemsSourceProperty, new Binding("CountryItems"));
        country.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("Country"));
        grid.Children.Add(country);

        var manualEntry = At(new CheckBox { Content = "Ручной ввод" }, 0, 3);
        // The checkbox binds ByUser, while the address fields switch their visibility on isUser
        // and isUserNo. Any link between these flags has to be kept by the DataContext.
        manualEntry.Bind(ToggleButton.IsCheckedProperty, new Binding("ByUser"));
        grid.Children.Add(manualEntry);

        grid.Children.Add(Caption("label", "Почтовый индекс", 1, 0));

        // In the mask, "0" stands for a required digit, so "000000" accepts exactly six digits.
        // The width of 140 fits that length.
        var postcode = At(new MaskedTextBox
        {
            Width = 140,
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            Mask = "000000"
        }, 1, 1);
        postcode.Classes.Add("input");
        postcode.Bind(TextBox.TextProperty, new Binding("Index"));
        grid.Children.Add(postcode);

        return grid;
    }

    /// <summary>
    /// The columns are a 140-pixel label, a 150-pixel abbreviation column, a 16-pixel gap and a
    /// stretching name column. Row 0 (28 high) holds the column headings, and rows 1 to 7 (44 each)
    /// hold one address part each.
    /// </summary>
    private static StackPanel BuildAddressPanel()
    {
        var panel = new StackPanel { Spacing = 10 };

        var title = new TextBlock { Text = "Адрес" };
        title.Classes.Add("title");
        panel.Children.Add(title);

        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("140,150,16,*"),
            RowDefinitions = new RowDefinitions("28,44,44,44,44,44,44,44")
        };

        // The Caption rule for "colhead" centres text. Setting the alignment to Left afterwards is
        // a local value, so it takes precedence over the style and lines the heading up with the
        // fields below.
        var shortHead = Caption("colhead", "Сокращение", 0, 1);
        shortHead.HorizontalAlignment = HorizontalAlignment.Left;
        grid.Children.Add(shortHead);

        var nameHead = Caption("colhead", "Название", 0, 3);
        nameHead.HorizontalAlignment = HorizontalAlignment.Left;
        grid.Children.Add(nameHead);

        grid.Children.Add(Caption("label", "Регион", 1, 0));
        // The abbreviation box is always visible. The picker and the manual box on the next two
        // lines share cell (1,3), and only the visibility bindings decide which of them the user
        // sees.
        grid.Children.Add(Input(1, 1, "Region_short"));
        grid.Children.Add(Picker(1, 3, "Region", "RegionSelected"));
        grid.Children.Add(ManualInput(1, 3, "Region1"));

        grid.Children.Add(Caption("label", "Район", 2, 0));
        grid.Children.Add(Input(2, 1, "Raion_short"));
        grid.Children.Add(Picker(2, 3, "Raion", "RaionSelected"));
        grid.Children.Add(ManualInput(2, 3, "Raion1"));

        grid.Children.Add(Caption("label", "Город / Н. П.", 3, 0));
        grid.Children.Add(Input(3, 1, "City_short"));
        grid.Children.Add(Picker(3, 3, "City", "CitySelected"));
        grid.Children.Add(ManualInput(3, 3, "City1"));

        grid.Children.Add(Caption("label", "Улица", 4, 0));
        // The street row differs from the others: column 1 holds a picker and manual-input pair
        // for the street type, not a plain abbreviation box.
        grid.Children.Add(Picker(4, 1, "TypeStreet", "TypeStreetSelected"));
        grid.Children.Add(ManualInput(4, 1, "TypeStreet1"));
        grid.Children.Add(Picker(4, 3, "Street", "StreetSelected"));
        grid.Children.Add(ManualInput(4, 3, "Street1"));

        grid.Children.Add(Caption("label", "Дом", 5, 0));
        grid.Children.Add(Input(5, 1, "Dom_short"));
        grid.Children.Add(Picker(5, 3, "NumberHouse", "NumberHouseSelected"));
        grid.Children.Add(ManualInput(5, 3, "NumberHouse1"));

        // The building-part and flat rows have plain inputs in both columns and no picker. They
        // stay editable whatever the manual-entry flags are.
        grid.Children.Add(Caption("label", "Корпус", 6, 0));
        grid.Children.Add(Input(6, 1, "Korp_short"));
        grid.Children.Add(Input(6, 3, "Korp"));

        grid.Children.Add(Caption("label", "Квартира", 7, 0));
        grid.Children.Add(Input(7, 1, "Kvart_short"));
        grid.Children.Add(Input(7, 3, "Kvart"));

        panel.Children.Add(grid);
        return panel;
    }

    /// <summary>
    /// The "card" class gives the white rounded panel, its padding and the bottom spacing defined
    /// in AddStyles.
    /// </summary>
    private static Border Card(Control child)
    {
        var card = new Border { Child = child };
        card.Classes.Add("card");
        return card;
    }

    /// <summary>
    /// The styleClass must match a rule in AddStyles, such as "label" or "colhead", or the text
    /// shows with the window defaults.
    /// </summary>
    private static TextBlock Caption(string styleClass, string text, int row, int column)
    {
        var caption = At(new TextBlock { Text = text }, row, column);
        caption.Classes.Add(styleClass);
        return caption;
    }

    /// <summary>
    /// TextBox.Text binds two-way by default, so edits flow back to the named property on the
    /// DataContext.
    /// </summary>
    private static TextBox Input(int row, int column, string path)
    {
        var box = At(new TextBox { VerticalAlignment = VerticalAlignment.Center }, row, column);
        box.Classes.Add("input");
        box.Bind(TextBox.TextProperty, new Binding(path));
        return box;
    }

    /// <summary>
    /// The box shows only while isUser is true. It binds a path of its own, so manual text and the
    /// picker's selection are stored in separate properties.
    /// </summary>
    private static TextBox ManualInput(int row, int column, string path)
    {
        var box = At(new TextBox { VerticalAlignment = VerticalAlignment.Center }, row, column);
        box.Classes.Add("input");
        box.Bind(Visual.IsVisibleProperty, new Binding("isUser"));
        box.Bind(TextBox.TextProperty, new Binding(path));
        return box;
    }

    /// <summary>
    /// Visibility follows isUserNo, the opposite flag to ManualInput's isUser. If the DataContext
    /// sets both true, both controls show stacked in one cell; if both are false, the cell is
    /// empty.
    /// </summary>
    private static ComboBox Picker(int row, int column, string itemsPath, string selectedPath)
    {
        var combo = At(new ComboBox { VerticalAlignment = VerticalAlignment.Center }, row, column);
        combo.Bind(Visual.IsVisibleProperty, new Binding("isUserNo"));
        combo.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
        // SelectedItem binds two-way by default, so picking an entry writes it back to the
        // selected-path property.
        combo.Bind(SelectingItemsControl.SelectedItemProperty, new Binding(selectedPath));
        return combo;
    }

    /// <summary>
    /// The method sets the attached Grid row and column and returns the same typed control, so
    /// callers can keep configuring it. These values only take effect once the control is placed in
    /// a Grid.
    /// </summary>
    private static T At<T>(T control, int row, int column) where T : Control
    {
        Grid.SetRow(control, row);
        Grid.SetColumn(control, column);
        return control;
    }

    /// <summary>
    /// default(Selector) is null, so OfType&lt;T&gt; starts a new selector chain with the type
    /// match as its first step.
    /// </summary>
    private static Selector Of<T>() where T : StyledElement => default(Selector).OfType<T>();

    /// <summary>
    /// Appends "/template/ ContentPresenter#PART_ContentPresenter" to the given button selector so
    /// a rule can reach the element that paints the button face.
    /// </summary>
    private static Selector ButtonPresenter(Selector button) =>
        button.Template().OfType<Avalonia.Controls.Presenters.ContentPresenter>().Name("PART_ContentPresenter");

    /// <summary>
    /// Setter values are boxed objects and must match the property's type. That is why literals
    /// such as 36d are written as doubles: a plain int would not match a double property like
    /// MinHeight.
    /// </summary>
    private static Style Rule(Selector selector, params (AvaloniaProperty Property, object Value)[] setters)
    {
        var style = new Style { Selector = selector };
        foreach (var (property, value) in setters)
            style.Setters.Add(new Setter(property, value));
        return style;
    }

    /// <summary>
    /// Brush.Parse accepts #RRGGBB, #AARRGGBB or a colour name, returns a new brush on each call,
    /// and throws if the string cannot be parsed.
    /// </summary>
    private static IBrush Hex(string color) => Brush.Parse(color);
}
