/*
 * Builds in code the layout and look of a fixed-width progress window for forming Section 2.1: a
 * header, a scrollable card holding a progress bar and a "processed N of M records" counter, and a
 * footer with a cancel button. BuildLayout sets the window properties first. It then calls
 * AddThemeBrushes and AddStyles, which fill the window's Resources and Styles, and only after that
 * creates the control tree. Most controls get their look from style classes that AddStyles
 * defines, such as "h1", "card", "label", "value" and "secondary", rather than from local values.
 * CounterText makes each text block of the counter.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsRSW1_2014.Razd_2;

public partial class RSW2014_2_1_Filling_Wait : Window
{
    /// <summary>
    /// Creates the whole visual tree and sets it as the window's Content. The root grid has three
    /// rows: a header, a star-sized scroll area and a footer, so only the middle row gives up space
    /// when height runs short.
    /// </summary>
    private void BuildLayout()
    {
        Title = "Формирование Раздела 2.1";
        Width = 560;
        // Brush.Parse reads the string as a hex color. The same slate shade is used by the
        // "TextControlBackgroundDisabled" resource and the secondary button's pointer-over
        // background.
        Background = Brush.Parse("#F1F5F9");
        CanResize = false;
        // The avares URI loads the Inter font from the Avalonia.Fonts.Inter assembly's embedded
        // assets, and the part after '#' picks the family name inside it.
        FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
        FontSize = 14;
        Foreground = Brush.Parse("#0F172A");
        // AssetLoader.Open returns a stream for an embedded resource of the PU assembly, and
        // WindowIcon reads the icon from that stream.
        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        // Width is fixed at 560 and CanResize is off, while SizeToContent covers only Height. The
        // window therefore grows vertically to fit its content up to MaxHeight 800. Beyond that,
        // the star row of the root grid gets what is left and its ScrollViewer scrolls.
        SizeToContent = SizeToContent.Height;
        MaxHeight = 800;

        // Runs before any control is created, so that the brush keys and class styles are already
        // in the window's collections when the controls below are attached under it.
        AddThemeBrushes();
        AddStyles();

        // The "Auto,*,Auto" rows let the header and footer take their natural height, and the
        // scroll area takes whatever remains between them.
        var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
        Content = root;

        // The left and right margin of 28 matches the body's margin and the footer's padding, so
        // the header, card and button edges line up at the same inset.
        var header = new TextBlock
        {
            Margin = new Thickness(28, 20, 28, 14),
            Text = "Формирование Раздела 2.1"
        };
        // The "h1" class gives 20pt semibold text with NoWrap and CharacterEllipsis. A title
        // longer than about 504 pixels (560 minus 2×28) is cut with an ellipsis rather than
        // wrapped.
        header.Classes.Add("h1");
        Grid.SetRow(header, 0);
        root.Children.Add(header);

        // With horizontal scrolling disabled, the ScrollViewer gives its content exactly the
        // viewport width. Text inside then trims or wraps instead of pushing the layout sideways,
        // and only vertical scrolling appears when needed.
        var scroll = new ScrollViewer
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };
        Grid.SetRow(scroll, 1);
        root.Children.Add(scroll);

        var body = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
        scroll.Content = body;

        // The "card" style supplies the white background, border, 16 corner radius, padding,
        // bottom margin and shadow, so the Border itself sets nothing locally.
        var card = new Border();
        card.Classes.Add("card");
        body.Children.Add(card);

        var cardContent = new StackPanel { Spacing = 8 };
        card.Child = cardContent;

        // The grid declares columns of 200 and star width. However, both of its children below
        // span the two columns, so each one fills the full card width.
        var progressGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("200,*"),
            RowDefinitions = new RowDefinitions("Auto,Auto")
        };
        cardContent.Children.Add(progressGrid);

        // ShowProgressText draws the percentage text on the bar. The bar's colors and corner
        // radius come from the ProgressBar style in AddStyles, and MinHeight 8 keeps the track
        // visible even without content.
        var progress = new ProgressBar
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            Margin = new Thickness(0, 4, 0, 8),
            MinHeight = 8,
            ShowProgressText = true,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumnSpan(progress, 2);
        Grid.SetRow(progress, 0);
        progressGrid.Children.Add(progress);

        var counters = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumnSpan(counters, 2);
        Grid.SetRow(counters, 1);
        progressGrid.Children.Add(counters);

        // The four blocks read "Обработано записей 1 из 1000". The spaces inside the label strings
        // add to the panel's Spacing of 6 between blocks. "label" blocks use the muted 13pt style,
        // while "value" blocks use the dark 13pt style and are also set semibold.
        counters.Children.Add(CounterText("label", "Обработано записей ", false));
        counters.Children.Add(CounterText("value", "1", true));
        counters.Children.Add(CounterText("label", " из ", false));
        counters.Children.Add(CounterText("value", "1000", true));

        // BorderThickness (0,1,0,0) draws only a top line, separating the footer from the scroll
        // area. The padding of 28 matches the header and body insets.
        var footer = new Border
        {
            Background = Brush.Parse("#FFFFFF"),
            BorderBrush = Brush.Parse("#E2E8F0"),
            BorderThickness = new Thickness(0, 1, 0, 0),
            Padding = new Thickness(28, 14, 28, 14)
        };
        Grid.SetRow(footer, 2);
        root.Children.Add(footer);

        // "*,Auto" lets the empty star column absorb the free width, which pushes the button panel
        // in column 1 against the right edge.
        var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        footer.Child = footerGrid;

        var buttons = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
        Grid.SetColumn(buttons, 1);
        footerGrid.Children.Add(buttons);

        // MinWidth 120 keeps the button from shrinking to its text width. The "secondary" class
        // gives it the white bordered look and its pointer-over and pressed colors.
        var cancelButton = new Button
        {
            MinWidth = 120,
            VerticalAlignment = VerticalAlignment.Center,
            Content = "Отменить"
        };
        cancelButton.Classes.Add("secondary");
        buttons.Children.Add(cancelButton);
    }

    /// <summary>
    /// Builds one counter piece. styleClass picks the text style ("label" or "value"), and semiBold
    /// adds a bold weight on top of it.
    /// </summary>
    private static TextBlock CounterText(string styleClass, string text, bool semiBold)
    {
        var block = new TextBlock
        {
            Text = text,
            VerticalAlignment = VerticalAlignment.Center
        };
        // A FontWeight set directly on the control is a local value, which takes priority over
        // style setters. The "value" style sets no weight, so the two do not compete here.
        if (semiBold)
            block.FontWeight = FontWeight.SemiBold;
        block.Classes.Add(styleClass);
        return block;
    }

    /// <summary>
    /// Puts brushes into the window's own Resources under keys that theme templates look up by
    /// name. Resource lookup from a control inside this window reaches these entries before any
    /// application-level ones, so the checked, hover and focus colors change only within this
    /// window.
    /// </summary>
    private void AddThemeBrushes()
    {
        // Color.FromUInt32 reads the value as ARGB. For example, 0xFF0052FF gives A=0xFF (fully
        // opaque), R=0x00, G=0x52 and B=0xFF.
        void AddBrush(string key, uint color) => Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));

        // Checked check boxes use three shades in turn: 0052FF at rest, 0043D6 on pointer-over and
        // 0037B3 when pressed. The same triple is reused below for radio buttons and toggle
        // switches.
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
        // Text input borders use E2E8F0 at rest, CBD5E1 on hover and 0052FF when focused.
        // Backgrounds stay white in every state except disabled.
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
    /// Fills the window's Styles collection with class- and type-based styles. When several styles
    /// set the same property on a control, the one added later wins. That is why each ":disabled"
    /// or combined-class style comes after the base style it changes.
    /// </summary>
    private void AddStyles()
    {
        // Set and B are short local helpers that keep each AddStyle call to one setter per line.
        Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);
        IBrush B(string color) => Brush.Parse(color);
        // Each call creates one Style from a selector builder and a list of setters, then appends
        // it to Styles, so the order of the calls below is the order of precedence.
        void AddStyle(Func<Selector, Selector> selector, params Setter[] setters)
        {
            // The builder is given null as its starting selector. Avalonia's selector extension
            // methods accept that, and the first OfType then begins a new selector chain.
            var style = new Style { Selector = selector(null) };
            foreach (var setter in setters)
                style.Setters.Add(setter);
            Styles.Add(style);
        }

        // Defines the "card" Border look. The box shadow string holds two layered shadows. Each
        // color is an 8-digit hex with the alpha first, so 0A and 0D make very faint shadows.
        AddStyle(s => s.OfType<Border>().Class("card"),
            Set(Border.BackgroundProperty, B("#FFFFFF")),
            Set(Border.BorderBrushProperty, B("#E2E8F0")),
            Set(Border.BorderThicknessProperty, new Thickness(1)),
            Set(Border.CornerRadiusProperty, new CornerRadius(16)),
            Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
            Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
            Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

        AddStyle(s => s.OfType<Border>().Class("divider"),
            Set(Layoutable.HeightProperty, 1d),
            Set(Border.BackgroundProperty, B("#E2E8F0")));

        // The "h1" header style used by this window's title.
        AddStyle(s => s.OfType<TextBlock>().Class("h1"),
            Set(TextBlock.FontSizeProperty, 20d),
            Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
            Set(TextBlock.ForegroundProperty, B("#0F172A")),
            Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(s => s.OfType<TextBlock>().Class("title"),
            Set(TextBlock.FontSizeProperty, 15d),
            Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
            Set(TextBlock.ForegroundProperty, B("#0F172A")),
            Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
            Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

        // A muted 13pt single-line text style. It is used for the counter's fixed words.
        AddStyle(s => s.OfType<TextBlock>().Class("label"),
            Set(TextBlock.FontSizeProperty, 13d),
            Set(TextBlock.ForegroundProperty, B("#64748B")),
            Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
            Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

        // A class name starting with ':' is treated by Avalonia as a pseudo-class, so this matches
        // "label" text blocks only while disabled.
        AddStyle(s => s.OfType<TextBlock>().Class("label").Class(":disabled"),
            Set(Visual.OpacityProperty, 0.5));

        AddStyle(s => s.OfType<TextBlock>().Class("subtle"),
            Set(TextBlock.FontSizeProperty, 13d),
            Set(TextBlock.ForegroundProperty, B("#64748B")),
            Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(s => s.OfType<TextBlock>().Class("hint"),
            Set(TextBlock.FontSizeProperty, 12d),
            Set(TextBlock.ForegroundProperty, B("#64748B")),
            Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
            Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

        AddStyle(s => s.OfType<TextBox>().Class("input"),
            Set(Layoutable.MinHeightProperty, 36d),
            Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            Set(TemplatedControl.BorderBrushProperty, B("#E2E8F0")),
            Set(TemplatedControl.BackgroundProperty, B("#FFFFFF")),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")),
            Set(TemplatedControl.FontSizeProperty, 14d),
            Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        // Template() reaches into the TextBox's control template and targets its border part named
        // PART_BorderElement. The focus color is therefore applied to the part that draws the
        // border, not only to the TextBox property.
        AddStyle(s => s.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
            Set(Border.BorderBrushProperty, B("#0052FF")),
            Set(Border.BorderThicknessProperty, new Thickness(1)));

        AddStyle(s => s.OfType<TextBox>().Class("input").Class(":disabled"),
            Set(Visual.OpacityProperty, 0.6));

        AddStyle(s => s.OfType<TextBox>().Class("multiline"),
            Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
            Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

        AddStyle(s => s.OfType<TextBox>().Class("readonly"),
            Set(TemplatedControl.BackgroundProperty, B("#F8FAFC")));

        // The read-only background is set both on the TextBox and on its template border, so the
        // F8FAFC shade also shows where the template's own border would otherwise paint over it.
        AddStyle(s => s.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
            Set(Border.BackgroundProperty, B("#F8FAFC")));

        AddStyle(s => s.OfType<ComboBox>(),
            Set(Layoutable.MinHeightProperty, 32d),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            Set(TemplatedControl.BorderBrushProperty, B("#E2E8F0")),
            Set(TemplatedControl.BackgroundProperty, B("#FFFFFF")),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")),
            Set(TemplatedControl.FontSizeProperty, 14d),
            Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));

        AddStyle(s => s.OfType<ComboBox>().Class(":disabled"),
            Set(Visual.OpacityProperty, 0.6));

        AddStyle(s => s.OfType<NumericUpDown>(),
            Set(Layoutable.MinHeightProperty, 32d),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            Set(TemplatedControl.BorderBrushProperty, B("#E2E8F0")),
            Set(TemplatedControl.BackgroundProperty, B("#FFFFFF")),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")),
            Set(TemplatedControl.FontSizeProperty, 14d));

        AddStyle(s => s.OfType<NumericUpDown>().Class(":disabled"),
            Set(Visual.OpacityProperty, 0.5));

        AddStyle(s => s.OfType<CalendarDatePicker>(),
            Set(Layoutable.MinHeightProperty, 32d),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            Set(TemplatedControl.FontSizeProperty, 14d));

        AddStyle(s => s.OfType<CalendarDatePicker>().Class(":disabled"),
            Set(Visual.OpacityProperty, 0.5));

        AddStyle(s => s.OfType<CheckBox>(),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")),
            Set(TemplatedControl.FontSizeProperty, 13d));

        AddStyle(s => s.OfType<RadioButton>(),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")),
            Set(TemplatedControl.FontSizeProperty, 14d));

        AddStyle(s => s.OfType<TabItem>(),
            Set(TemplatedControl.FontSizeProperty, 14d),
            Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            Set(Layoutable.MinHeightProperty, 36d),
            Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
            Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));

        // Defines the filled "primary" button, with the same blue triple as the theme brushes for
        // rest, hover and pressed.
        AddStyle(s => s.OfType<Button>().Class("primary"),
            Set(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            Set(TemplatedControl.BackgroundProperty, B("#0052FF")),
            Set(TemplatedControl.ForegroundProperty, B("#FFFFFF")),
            Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        // Pointer-over and pressed colors are set on the template's PART_ContentPresenter, the
        // element that draws the button's background. Foreground is set there too, so the text
        // stays white over the darker shade.
        AddStyle(s => s.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            Set(ContentPresenter.BackgroundProperty, B("#0043D6")),
            Set(TextBlock.ForegroundProperty, B("#FFFFFF")));

        AddStyle(s => s.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            Set(ContentPresenter.BackgroundProperty, B("#0037B3")),
            Set(TextBlock.ForegroundProperty, B("#FFFFFF")));

        // Defines the bordered white "secondary" button. The footer's cancel button uses this
        // style.
        AddStyle(s => s.OfType<Button>().Class("secondary"),
            Set(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            Set(TemplatedControl.BackgroundProperty, B("#FFFFFF")),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")),
            Set(TemplatedControl.BorderBrushProperty, B("#E2E8F0")),
            Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            Set(TemplatedControl.FontSizeProperty, 13d),
            Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        AddStyle(s => s.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            Set(ContentPresenter.BackgroundProperty, B("#F1F5F9")),
            Set(ContentPresenter.BorderBrushProperty, B("#CBD5E1")),
            Set(TextBlock.ForegroundProperty, B("#0F172A")));

        AddStyle(s => s.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            Set(ContentPresenter.BackgroundProperty, B("#E2E8F0")),
            Set(ContentPresenter.BorderBrushProperty, B("#CBD5E1")),
            Set(TextBlock.ForegroundProperty, B("#0F172A")));

        AddStyle(s => s.OfType<Button>().Class("icon"),
            Set(Layoutable.WidthProperty, 32d),
            Set(Layoutable.HeightProperty, 32d),
            Set(TemplatedControl.PaddingProperty, new Thickness(0)));

        AddStyle(s => s.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
            Set(Layoutable.WidthProperty, 12d),
            Set(Layoutable.HeightProperty, 12d),
            Set(TemplatedControl.ForegroundProperty, B("#334155")));

        // Applies to every disabled Button whatever its class, halving its opacity.
        AddStyle(s => s.OfType<Button>().Class(":disabled"),
            Set(Visual.OpacityProperty, 0.5));

        AddStyle(s => s.OfType<ToolTip>(),
            Set(TemplatedControl.BackgroundProperty, B("#0F172A")),
            Set(TemplatedControl.ForegroundProperty, B("#FFFFFF")),
            Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
            Set(TemplatedControl.FontSizeProperty, 12d));

        // Matches only buttons that have both "secondary" and "danger". It comes after the plain
        // secondary style, so its red foreground replaces the dark one on such buttons.
        AddStyle(s => s.OfType<Button>().Class("secondary").Class("danger"),
            Set(TemplatedControl.ForegroundProperty, B("#DC2626")));

        AddStyle(s => s.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            Set(ContentPresenter.BackgroundProperty, B("#FEF2F2")),
            Set(ContentPresenter.BorderBrushProperty, B("#FECACA")),
            Set(TextBlock.ForegroundProperty, B("#B91C1C")));

        AddStyle(s => s.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            Set(ContentPresenter.BackgroundProperty, B("#FEE2E2")),
            Set(ContentPresenter.BorderBrushProperty, B("#FCA5A5")),
            Set(TextBlock.ForegroundProperty, B("#B91C1C")));

        // Child() matches only buttons that are direct children of an "actions" StackPanel, not
        // buttons nested deeper. They get height 40 and stretch across the panel.
        AddStyle(s => s.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
            Set(Layoutable.HeightProperty, 40d),
            Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

        // A panel with both "actions" and "compact" matches this as well as the previous style.
        // This one is added later, so its height of 36 replaces the 40.
        AddStyle(s => s.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
            Set(Layoutable.HeightProperty, 36d));

        AddStyle(s => s.OfType<TextBlock>().Class("colhead"),
            Set(TextBlock.FontSizeProperty, 12d),
            Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
            Set(TextBlock.ForegroundProperty, B("#64748B")),
            Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
            Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(s => s.OfType<TextBlock>().Class("rowhead"),
            Set(TextBlock.FontSizeProperty, 13d),
            Set(TextBlock.ForegroundProperty, B("#0F172A")),
            Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
            Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

        // Descendant() reaches NumericUpDown controls at any depth inside a "matrix" grid,
        // right-aligning their numbers with small side margins.
        AddStyle(s => s.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
            Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
            Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

        AddStyle(s => s.OfType<DataGrid>(),
            Set(TemplatedControl.BackgroundProperty, B("#FFFFFF")),
            Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            Set(DataGrid.RowBackgroundProperty, B("#FFFFFF")),
            Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
            Set(DataGrid.HorizontalGridLinesBrushProperty, B("#EEF2F6")));
        // NthChild(2, 0) matches rows at positions 2n, that is rows 2, 4, 6 and so on. Every
        // second row gets the F8FAFC shade, while odd rows keep the white RowBackground.
        AddStyle(s => s.OfType<DataGridRow>().NthChild(2, 0),
            Set(DataGridRow.BackgroundProperty, B("#F8FAFC")));

        AddStyle(s => s.OfType<DataGridColumnHeader>(),
            Set(TemplatedControl.BackgroundProperty, B("#F8FAFC")),
            Set(TemplatedControl.ForegroundProperty, B("#64748B")),
            Set(TemplatedControl.FontSizeProperty, 12d),
            Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            Set(Layoutable.MinHeightProperty, 38d),
            Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));

        AddStyle(s => s.OfType<DataGridRow>(),
            Set(Layoutable.MinHeightProperty, 36d));

        // The row's hover and selected fills are set on the template's BackgroundRectangle.
        // Opacity is also set to 1 there, so the fill shows at full strength.
        AddStyle(s => s.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            Set(Shape.FillProperty, B("#F1F5F9")),
            Set(Visual.OpacityProperty, 1d));

        AddStyle(s => s.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            Set(Shape.FillProperty, B("#E6EEFF")),
            Set(Visual.OpacityProperty, 1d));

        // Keeps the text of selected rows dark against the light E6EEFF selection fill.
        AddStyle(s => s.OfType<DataGridRow>().Class(":selected"),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")));

        AddStyle(s => s.OfType<DataGridCell>(),
            Set(TemplatedControl.BorderBrushProperty, B("#EEF2F6")),
            Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

        // Applies to every TextBlock inside a DataGrid, including header and cell text, at 13pt
        // dark.
        AddStyle(s => s.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
            Set(TextBlock.FontSizeProperty, 13d),
            Set(TextBlock.ForegroundProperty, B("#0F172A")));

        // Applies only to Labels with the "field" class. It adds a top margin and zero padding on
        // top of the general Label style further down.
        AddStyle(s => s.OfType<Label>().Class("field"),
            Set(TemplatedControl.PaddingProperty, new Thickness(0)),
            Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
            Set(TemplatedControl.FontSizeProperty, 13d),
            Set(TemplatedControl.ForegroundProperty, B("#64748B")));

        // The dark counterpart of "label". It is used for the counter's numbers.
        AddStyle(s => s.OfType<TextBlock>().Class("value"),
            Set(TextBlock.FontSizeProperty, 13d),
            Set(TextBlock.ForegroundProperty, B("#0F172A")),
            Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(s => s.OfType<TextBlock>().Class("error"),
            Set(TextBlock.FontSizeProperty, 13d),
            Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
            Set(TextBlock.ForegroundProperty, B("#DC2626")),
            Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(s => s.OfType<TextBlock>().Class("req"),
            Set(TextBlock.FontSizeProperty, 13d),
            Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
            Set(TextBlock.ForegroundProperty, B("#DC2626")),
            Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap));

        // FontFamily takes a comma-separated fallback list, and the first installed family is
        // used, ending with the generic monospace.
        AddStyle(s => s.OfType<TextBox>().Class("code"),
            Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
            Set(TemplatedControl.FontSizeProperty, 13d),
            Set(TemplatedControl.FontWeightProperty, FontWeight.Normal));

        // The transparent background and zero border, on both the TextBox and its template border,
        // make a "viewer" TextBox look like plain text.
        AddStyle(s => s.OfType<TextBox>().Class("viewer"),
            Set(TemplatedControl.BackgroundProperty, B("Transparent")),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")),
            Set(TemplatedControl.PaddingProperty, new Thickness(4)));

        AddStyle(s => s.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
            Set(Border.BackgroundProperty, B("Transparent")),
            Set(Border.BorderThicknessProperty, new Thickness(0)));

        AddStyle(s => s.OfType<ListBox>().Class("list"),
            Set(TemplatedControl.BackgroundProperty, B("#FFFFFF")),
            Set(TemplatedControl.BorderBrushProperty, B("#E2E8F0")),
            Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
            Set(TemplatedControl.PaddingProperty, new Thickness(6)));

        AddStyle(s => s.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
            Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")),
            Set(TemplatedControl.FontSizeProperty, 13d));

        // Hover and selection colors for items of a "list" ListBox are set on each item's template
        // presenter. The selected shade E6EEFF matches the DataGrid's selected row.
        AddStyle(s => s.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            Set(ContentPresenter.BackgroundProperty, B("#F1F5F9")));

        AddStyle(s => s.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            Set(ContentPresenter.BackgroundProperty, B("#E6EEFF")),
            Set(TextBlock.ForegroundProperty, B("#0F172A")));

        // This style has no class, so it applies to every ProgressBar in the window, including the
        // one in the card, giving it a 0052FF fill on an E2E8F0 track.
        AddStyle(s => s.OfType<ProgressBar>(),
            Set(TemplatedControl.ForegroundProperty, B("#0052FF")),
            Set(TemplatedControl.BackgroundProperty, B("#E2E8F0")),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));

        AddStyle(s => s.OfType<ToggleSwitch>(),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")),
            Set(TemplatedControl.FontSizeProperty, 13d));

        // The corner radius of 20 is half of the 40×40 size, which draws a "round" button as a
        // circle.
        AddStyle(s => s.OfType<Button>().Class("round"),
            Set(Layoutable.WidthProperty, 40d),
            Set(Layoutable.HeightProperty, 40d),
            Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
            Set(TemplatedControl.FontSizeProperty, 18d),
            Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold));

        AddStyle(s => s.OfType<Menu>().Class("bar"),
            Set(TemplatedControl.BackgroundProperty, B("#FFFFFF")),
            Set(TemplatedControl.BorderBrushProperty, B("#E2E8F0")),
            Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
            Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

        AddStyle(s => s.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
            Set(TemplatedControl.FontSizeProperty, 13d),
            Set(TemplatedControl.ForegroundProperty, B("#0F172A")));

        // The base style for all Labels. The "field" style above sets FontSize and Foreground to
        // the same values and adds padding and margin.
        AddStyle(s => s.OfType<Label>(),
            Set(TemplatedControl.FontSizeProperty, 13d),
            Set(TemplatedControl.ForegroundProperty, B("#64748B")));

        AddStyle(s => s.OfType<Label>().Class(":disabled"),
            Set(Visual.OpacityProperty, 0.5));

        // Disabled "value" and "title" text blocks fade to half opacity, like disabled "label"
        // blocks.
        AddStyle(s => s.OfType<TextBlock>().Class("value").Class(":disabled"),
            Set(Visual.OpacityProperty, 0.5));

        AddStyle(s => s.OfType<TextBlock>().Class("title").Class(":disabled"),
            Set(Visual.OpacityProperty, 0.5));
    }
}
