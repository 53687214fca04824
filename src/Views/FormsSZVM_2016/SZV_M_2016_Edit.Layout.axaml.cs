/*
 * Builds the whole "Добавление СЗВ-М" dialog in code: window settings, brush resources, a large
 * set of styles, and a control tree. InitializeComponent sets the window properties, then calls
 * AddResources and AddStyles, then assigns the tree from BuildContent. Resources replace theme
 * brush keys, and styles match controls by type, class and template part. The tree is a header, a
 * scrollable card holding a four-row field grid, and a footer with a Save button. Fields and the
 * button use bindings with no explicit source, so they resolve against whatever DataContext the
 * window is given; Year, Month, TypeInfo, DateUnderwrite and SaveBtn must exist there.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsSZVM_2016
{
    public partial class SZV_M_2016_Edit : Window
    {
        /// <summary>
        /// Nullable, publicly settable reference to a FormsSZV_M_2016 model. The bindings built in
        /// this layout go through DataContext, not through this property.
        /// </summary>
        public PU.Models.FormsSZV_M_2016? CurrentObj { get; set; }

        /// <summary>
        /// Width is fixed at 480 and resizing is off, while SizeToContent.Height lets the height
        /// follow the content up to MaxHeight 800. Past that limit, the ScrollViewer in the middle
        /// row of BuildContent takes the overflow instead of the window growing. Resources and
        /// styles are attached to this window before Content is assigned, and both are then in
        /// place for every control the tree creates.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Добавление СЗВ-М";
            Width = 480;
            Background = Brush.Parse("#F1F5F9");
            CanResize = false;
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Brush.Parse("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            AddResources();
            AddStyles();
            Content = BuildContent();
        }

        /// <summary>
        /// Wraps Color.Parse, so each call returns a new brush instance. A string Color.Parse
        /// cannot read throws instead of returning a default.
        /// </summary>
        private static SolidColorBrush Solid(string color) => new SolidColorBrush(Color.Parse(color));

        /// <summary>
        /// Small factory behind every style in this file. The selector lambda receives null and
        /// builds a selector chain from it, such as x.OfType&lt;Border&gt;().Class("card"). Each
        /// tuple pairs a property with its value. Calling it with no tuples yields a style that
        /// matches but sets nothing.
        /// </summary>
        private static Style Make(Func<Selector?, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            // Style's constructor takes the same Func<Selector?, Selector> form, so the lambda
            // passes straight through without being evaluated here.
            var style = new Style(selector);
            // Setters are added in the order given. Only the property and value travel, with no
            // priority or transition.
            foreach (var (property, value) in setters)
            {
                // Each value is boxed as object, so it must already have the property's type: 1d
                // rather than 1 for double properties, for example. An int stored into a double
                // property does not convert.
                style.Setters.Add(new Setter(property, value));
            }
            return style;
        }

        /// <summary>
        /// Overrides theme resource keys inside this window's resource dictionary, so theme
        /// templates that look these keys up pick up these brushes instead of their defaults. Each
        /// key is added once. The dictionary is keyed, so adding the same key a second time would
        /// fail.
        /// </summary>
        private void AddResources()
        {
            // Checked checkbox fill and stroke use the same three values as the primary button:
            // rest, pointer-over and pressed. This keeps a checked box visually in step with that
            // button.
            Resources.Add("CheckBoxCheckBackgroundFillChecked", Solid("#0052FF"));
            Resources.Add("CheckBoxCheckBackgroundStrokeChecked", Solid("#0052FF"));
            Resources.Add("CheckBoxCheckBackgroundFillCheckedPointerOver", Solid("#0043D6"));
            Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPointerOver", Solid("#0043D6"));
            Resources.Add("CheckBoxCheckBackgroundFillCheckedPressed", Solid("#0037B3"));
            Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPressed", Solid("#0037B3"));
            // The unchecked stroke keys repeat the neutral border pair that the text boxes use for
            // rest and hover.
            Resources.Add("CheckBoxCheckBackgroundStrokeUnchecked", Solid("#CBD5E1"));
            Resources.Add("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", Solid("#94A3B8"));
            // The radio button keys mirror the checkbox set key for key, so both selection
            // controls react the same way on hover and press.
            Resources.Add("RadioButtonOuterEllipseCheckedStroke", Solid("#0052FF"));
            Resources.Add("RadioButtonOuterEllipseCheckedFill", Solid("#0052FF"));
            Resources.Add("RadioButtonOuterEllipseCheckedStrokePointerOver", Solid("#0043D6"));
            Resources.Add("RadioButtonOuterEllipseCheckedFillPointerOver", Solid("#0043D6"));
            Resources.Add("RadioButtonOuterEllipseCheckedStrokePressed", Solid("#0037B3"));
            Resources.Add("RadioButtonOuterEllipseCheckedFillPressed", Solid("#0037B3"));
            Resources.Add("RadioButtonOuterEllipseStroke", Solid("#CBD5E1"));
            Resources.Add("RadioButtonOuterEllipseStrokePointerOver", Solid("#94A3B8"));
            // TextBox border and background keys. The focused border takes the accent value. The
            // disabled keys keep a visible border and a tinted fill instead of the theme default.
            Resources.Add("TextControlBorderBrush", Solid("#E2E8F0"));
            Resources.Add("TextControlBorderBrushPointerOver", Solid("#CBD5E1"));
            Resources.Add("TextControlBorderBrushFocused", Solid("#0052FF"));
            Resources.Add("TextControlBackground", Solid("#FFFFFF"));
            Resources.Add("TextControlBackgroundPointerOver", Solid("#FFFFFF"));
            Resources.Add("TextControlBackgroundFocused", Solid("#FFFFFF"));
            Resources.Add("TextControlBackgroundDisabled", Solid("#F1F5F9"));
            Resources.Add("TextControlBorderBrushDisabled", Solid("#E2E8F0"));
            Resources.Add("TextControlPlaceholderForeground", Solid("#64748B"));
            // ComboBox brushes share the TextBox border pair. This makes the month and form-type
            // selectors match the other inputs.
            Resources.Add("ComboBoxBorderBrush", Solid("#E2E8F0"));
            Resources.Add("ComboBoxBorderBrushPointerOver", Solid("#CBD5E1"));
            Resources.Add("ComboBoxBackground", Solid("#FFFFFF"));
            Resources.Add("ComboBoxBackgroundPointerOver", Solid("#FFFFFF"));
            // Tab header keys: the selected tab text and its indicator pipe use the accent, and
            // unselected text shifts between two neutrals on hover.
            Resources.Add("TabItemHeaderForegroundSelected", Solid("#0052FF"));
            Resources.Add("TabItemHeaderSelectedPipeFill", Solid("#0052FF"));
            Resources.Add("TabItemHeaderForegroundUnselected", Solid("#64748B"));
            Resources.Add("TabItemHeaderForegroundUnselectedPointerOver", Solid("#0F172A"));
            // The scroll bar thumb follows the same neutral rest/hover pair, so the ScrollViewer
            // in BuildContent matches the input borders.
            Resources.Add("ScrollBarThumbFill", Solid("#CBD5E1"));
            Resources.Add("ScrollBarThumbFillPointerOver", Solid("#94A3B8"));
            // ToggleSwitch keys: "on" uses the accent steps; "off" stroke and knob use neutral
            // steps for rest and hover.
            Resources.Add("ToggleSwitchFillOn", Solid("#0052FF"));
            Resources.Add("ToggleSwitchFillOnPointerOver", Solid("#0043D6"));
            Resources.Add("ToggleSwitchFillOnPressed", Solid("#0037B3"));
            Resources.Add("ToggleSwitchStrokeOff", Solid("#CBD5E1"));
            Resources.Add("ToggleSwitchStrokeOffPointerOver", Solid("#94A3B8"));
            Resources.Add("ToggleSwitchKnobFillOff", Solid("#64748B"));
            Resources.Add("ToggleSwitchKnobFillOffPointerOver", Solid("#334155"));
        }

        /// <summary>
        /// Registers window-level styles in a fixed order. When two styles set the same property on
        /// the same element, the one added later takes effect. Many selectors use Template() to
        /// style named parts inside a control's template, because the theme paints hover, press and
        /// focus states on those parts rather than on the control itself.
        /// </summary>
        private void AddStyles()
        {
            // "card" turns a Border into a white rounded panel with padding and a two-layer
            // shadow. The bottom margin of 16 spaces out stacked cards; BuildContent wraps the
            // field grid in one.
            Styles.Add(Make(x => x.OfType<Border>().Class("card"),
                (Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1)),
                (Border.CornerRadiusProperty, new CornerRadius(16)),
                (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));
            // "divider" is a 1-pixel-high filled Border. Its width comes from the parent's
            // stretch, so it draws as a horizontal rule.
            Styles.Add(Make(x => x.OfType<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, Brush.Parse("#E2E8F0"))));
            // "h1" is the heading style used by the title TextBlock in BuildContent. NoWrap plus
            // CharacterEllipsis keeps a long title on one line and cuts it with "…".
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // "label" is the class that the Label helper puts on every field caption in the grid.
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // Pseudo-classes are matched by passing the colon form to Class, so ":disabled"
            // matches a disabled TextBlock carrying "label".
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // "input" sets size, padding, radius and colours on the TextBox itself. MinHeight 36
            // keeps a single-line box from shrinking below the 36-pixel control height used
            // elsewhere.
            Styles.Add(Make(x => x.OfType<TextBox>().Class("input"),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // The focus border is set on the template's PART_BorderElement because the theme's own
            // focus rule targets that element; setting BorderBrush on the TextBox alone would be
            // overridden while focused.
            Styles.Add(Make(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1))));
            // Disabled inputs are dimmed to 0.6 opacity rather than recoloured.
            Styles.Add(Make(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));
            Styles.Add(Make(x => x.OfType<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));
            // "readonly" sets the tint twice, here and on PART_BorderElement below, because the
            // template border draws its own background over the control's.
            Styles.Add(Make(x => x.OfType<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))));
            Styles.Add(Make(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Brush.Parse("#F8FAFC"))));
            // Applies to every ComboBox in the window with no class needed, including the two
            // selectors in the field grid.
            Styles.Add(Make(x => x.OfType<ComboBox>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));
            Styles.Add(Make(x => x.OfType<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));
            // Likewise untargeted, so the year field in BuildContent gets this height, radius and
            // border.
            Styles.Add(Make(x => x.OfType<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(Make(x => x.OfType<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            // CalendarDatePicker gets only size, radius and font here; its finer appearance is set
            // by the styles attached in BuildDatePicker.
            Styles.Add(Make(x => x.OfType<CalendarDatePicker>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(Make(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(Make(x => x.OfType<CheckBox>(),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(Make(x => x.OfType<RadioButton>(),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(Make(x => x.OfType<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));
            // "primary" is the filled accent button used for Save. Zero border thickness lets the
            // background carry the whole shape.
            Styles.Add(Make(x => x.OfType<Button>().Class("primary"),
                (TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Hover and pressed colours go on the template's PART_ContentPresenter. The Foreground
            // setter keeps the text white during those states.
            Styles.Add(Make(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                (TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));
            Styles.Add(Make(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                (TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));
            // "secondary" is an outlined white button: padding and font size are smaller than
            // primary, with a 1-pixel neutral border.
            Styles.Add(Make(x => x.OfType<Button>().Class("secondary"),
                (TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.FontSizeProperty, 13d),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            Styles.Add(Make(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            Styles.Add(Make(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            // "icon" fixes a 32×32 square with zero padding. The descendant rule below shrinks any
            // PathIcon inside it to 12×12.
            Styles.Add(Make(x => x.OfType<Button>().Class("icon"),
                (Layoutable.WidthProperty, 32d),
                (Layoutable.HeightProperty, 32d),
                (TemplatedControl.PaddingProperty, new Thickness(0))));
            Styles.Add(Make(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#334155"))));
            // Every disabled button, whatever its class, is dimmed to half opacity.
            Styles.Add(Make(x => x.OfType<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(Make(x => x.OfType<ToolTip>(),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                (TemplatedControl.FontSizeProperty, 12d)));
            // "danger" is only matched together with "secondary", so a button needs both classes.
            // These danger rules come after the plain secondary hover/pressed rules, and for a
            // button with both classes, the red values therefore take effect.
            Styles.Add(Make(x => x.OfType<Button>().Class("secondary").Class("danger"),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626"))));
            Styles.Add(Make(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                (TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));
            Styles.Add(Make(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                (TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));
            // Child() matches only direct Button children of a StackPanel with class "actions":
            // each is 40 high and stretched. Adding "compact" to the same panel drops the height
            // to 36, and that later rule wins.
            Styles.Add(Make(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));
            Styles.Add(Make(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36d)));
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Descendant() reaches NumericUpDown controls at any depth inside a Grid with class
            // "matrix" and right-aligns their numbers.
            Styles.Add(Make(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));
            Styles.Add(Make(x => x.OfType<DataGrid>(),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6"))));
            // NthChild(2, 0) matches every second row, so rows 2, 4, 6… get the tinted background
            // while rows 1, 3, 5… keep the white RowBackground.
            Styles.Add(Make(x => x.OfType<DataGridRow>().NthChild(2, 0),
                (DataGridRow.BackgroundProperty, Brush.Parse("#F8FAFC"))));
            Styles.Add(Make(x => x.OfType<DataGridColumnHeader>(),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                (TemplatedControl.FontSizeProperty, 12d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 38d),
                (TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));
            Styles.Add(Make(x => x.OfType<DataGridRow>(),
                (Layoutable.MinHeightProperty, 36d)));
            // Hover and selection backgrounds are set on the row template's BackgroundRectangle
            // with opacity 1. The theme draws those states there, partly transparent.
            Styles.Add(Make(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Brush.Parse("#F1F5F9")),
                (Visual.OpacityProperty, 1d)));
            Styles.Add(Make(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Brush.Parse("#E6EEFF")),
                (Visual.OpacityProperty, 1d)));
            // Selected rows keep the normal dark text instead of any theme selection foreground.
            Styles.Add(Make(x => x.OfType<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));
            Styles.Add(Make(x => x.OfType<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));
            // Sets the font size and colour of all TextBlocks anywhere inside a DataGrid, which
            // covers cell text.
            Styles.Add(Make(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            // "field" removes a Label's padding and adds an 8-pixel top gap. The untargeted Label
            // rule added later sets the same font size and colour, so both agree.
            Styles.Add(Make(x => x.OfType<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0)),
                (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))));
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));
            // "code" lists several monospace families in order of preference; text rendering uses
            // the first one available.
            Styles.Add(Make(x => x.OfType<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal)));
            // "viewer" makes a TextBox borderless and see-through, again setting the template
            // border as well as the control, for the same reason as "readonly".
            Styles.Add(Make(x => x.OfType<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4))));
            Styles.Add(Make(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Brush.Parse("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0))));
            Styles.Add(Make(x => x.OfType<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                (TemplatedControl.PaddingProperty, new Thickness(6))));
            // Items of a "list" ListBox get rounded 8-pixel corners inside the 12-pixel outer
            // radius. Their hover and selected backgrounds are set on each item's
            // PART_ContentPresenter below.
            Styles.Add(Make(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(Make(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9"))));
            Styles.Add(Make(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            Styles.Add(Make(x => x.OfType<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));
            Styles.Add(Make(x => x.OfType<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            // "round" produces a 40×40 circle: a corner radius of 20 is half the side.
            Styles.Add(Make(x => x.OfType<Button>().Class("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));
            Styles.Add(Make(x => x.OfType<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));
            Styles.Add(Make(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));
            // The untargeted Label rule sits late in the list, so it applies to every Label,
            // including those with "field".
            Styles.Add(Make(x => x.OfType<Label>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))));
            Styles.Add(Make(x => x.OfType<Label>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            // Disabled "value" and "title" text dims to 0.5, matching the ":disabled" rule for
            // "label".
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(Make(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Creates a caption for column 0 (the default) of the given grid row, carrying the "label"
        /// class. For example, Label("Месяц", 1) puts the month caption in the second row, beside
        /// the ComboBox placed at row 1, column 1.
        /// </summary>
        private static TextBlock Label(string text, int row) => new TextBlock
        {
            [Grid.RowProperty] = row,
            Classes = { "label" },
            Text = text,
            VerticalAlignment = VerticalAlignment.Center,
        };

        /// <summary>
        /// Builds the fill-date picker for row 3, column 1 of the field grid and binds SelectedDate
        /// two-way-by-default to DateUnderwrite. Its local styles apply only to this picker and its
        /// template, not to the rest of the window.
        /// </summary>
        private static CalendarDatePicker BuildDatePicker()
        {
            // Watermark "дд.мм.гггг" shows while no date is selected. Left alignment keeps the
            // picker at its natural width instead of filling the 150-pixel-offset column.
            var picker = new CalendarDatePicker
            {
                [Grid.ColumnProperty] = 1,
                [Grid.RowProperty] = 3,
                Background = Brush.Parse("Transparent"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                [!CalendarDatePicker.SelectedDateProperty] = new Binding("DateUnderwrite"),
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Watermark = "дд.мм.гггг",
            };

            // Adds a StyleInclude whose base URI is this view's resource and whose Source points
            // at the Citrus.Avalonia theme file. Those theme styles are merged into the picker's
            // own Styles only.
            picker.Styles.Add(new StyleInclude(new Uri("avares://PU/Views/FormsSZVM_2016/SZV_M_2016_Edit.axaml"))
            {
                Source = new Uri("avares://Citrus.Avalonia/Citrus.xaml")
            });
            // Styles the Grid directly inside the picker's PART_Button. The margin and minimum
            // sizes here and on the button keep the calendar glyph at least 25×30.
            picker.Styles.Add(Make(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>(),
                (Layoutable.MarginProperty, new Thickness(2)),
                (Layoutable.MinWidthProperty, 25d),
                (Layoutable.MinHeightProperty, 30d)));
            picker.Styles.Add(Make(x => x.OfType<Button>().Name("PART_Button"),
                (Layoutable.MinWidthProperty, 25d),
                (Layoutable.MinHeightProperty, 30d)));
            picker.Styles.Add(Make(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<TextBlock>(),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // Inside the button's Grid, a Border named "Background" is painted white, and any
            // Rectangle below is filled with the accent value.
            picker.Styles.Add(Make(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Border>().Name("Background"),
                (Border.BackgroundProperty, Brush.Parse("White"))));
            // This selector has no PART_Button prefix, so it matches any Border named "Background"
            // anywhere within the picker's template, not only the one inside the button.
            picker.Styles.Add(Make(x => x.OfType<Border>().Name("Background"),
                (Border.BorderThicknessProperty, new Thickness(14))));
            picker.Styles.Add(Make(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Rectangle>(),
                (Shape.FillProperty, Brush.Parse("#0052FF"))));

            // The picker is returned with its styles already attached. BuildContent drops it into
            // the field grid as the fourth row's control.
            return picker;
        }

        /// <summary>
        /// Static, so it touches no window state. All data links are bindings that resolve later
        /// against DataContext. It returns a three-row grid: a header of Auto height, a star row
        /// that takes the rest, and a footer of Auto height.
        /// </summary>
        private static Grid BuildContent()
        {
            // Two columns: a 150-pixel caption column and a star column for the controls. There
            // are four fixed 44-pixel rows: year, month, form type and fill date, in that order.
            // Each control's Row index must match its caption's row.
            var fields = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("150,*"),
                RowDefinitions = new RowDefinitions("44,44,44,44"),
                Children =
                {
                    Label("Год", 0),
                    new NumericUpDown
                    {
                        [Grid.ColumnProperty] = 1,
                        [Grid.RowProperty] = 0,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        Maximum = 2022,
                        Minimum = 2016,
                        [!NumericUpDown.ValueProperty] = new Binding("Year"),
                        VerticalAlignment = VerticalAlignment.Center,
                        Width = 150,
                    },
                    Label("Месяц", 1),
                    new ComboBox
                    {
                        [Grid.ColumnProperty] = 1,
                        [Grid.RowProperty] = 1,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        [!SelectingItemsControl.SelectedIndexProperty] = new Binding("Month"),
                        VerticalAlignment = VerticalAlignment.Center,
                        Width = 180,
                        ItemsSource = new[]
                        {
                            new ComboBoxItem(),
                            new ComboBoxItem { Content = "01 - Январь" },
                            new ComboBoxItem { Content = "02 - Февраль" },
                            new ComboBoxItem { Content = "03 - Март" },
                            new ComboBoxItem { Content = "04 - Апрель" },
                            new ComboBoxItem { Content = "05 - Май" },
                            new ComboBoxItem { Content = "06 - Июнь" },
                            new ComboBoxItem { Content = "07 - Июль" },
                            new ComboBoxItem { Content = "08 - Август" },
                            new ComboBoxItem { Content = "09 - Сентябрь" },
                            new ComboBoxItem { Content = "10 - Октябрь" },
                            new ComboBoxItem { Content = "11 - Ноябрь" },
                            new ComboBoxItem { Content = "12 - Декабрь" },
                        },
                    },
                    Label("Тип формы", 2),
                    new ComboBox
                    {
                        [Grid.ColumnProperty] = 1,
                        [Grid.RowProperty] = 2,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        [!SelectingItemsControl.SelectedIndexProperty] = new Binding("TypeInfo"),
                        VerticalAlignment = VerticalAlignment.Center,
                        Width = 180,
                        ItemsSource = new[]
                        {
                            new ComboBoxItem { Content = "Исходная" },
                            new ComboBoxItem { Content = "Дополняющая" },
                            new ComboBoxItem { Content = "Отменяющая" },
                        },
                    },
                    Label("Дата заполнения", 3),
                    BuildDatePicker(),
                },
            };

            // In "Auto,*,Auto", the star row can only shrink once the window reaches its 800
            // MaxHeight. Below that, SizeToContent.Height sizes all three rows to content.
            return new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,*,Auto"),
                Children =
                {
                    new TextBlock
                    {
                        // The header repeats the window title in "h1" style, with the same
                        // 28-pixel side margins as the card and footer so the edges line up.
                        [Grid.RowProperty] = 0,
                        Classes = { "h1" },
                        Margin = new Thickness(28, 20, 28, 14),
                        Text = "Добавление СЗВ-М",
                    },
                    new ScrollViewer
                    {
                        [Grid.RowProperty] = 1,
                        HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                        VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                        Content = new StackPanel
                        {
                            Margin = new Thickness(28, 0, 28, 4),
                            Children =
                            {
                                new Border
                                {
                                    // The "card" class supplies the white rounded panel, padding
                                    // and shadow; the inner StackPanel spacing of 8 applies
                                    // between cards' children, here only the field grid.
                                    Classes = { "card" },
                                    Child = new StackPanel
                                    {
                                        Spacing = 8,
                                        Children = { fields },
                                    },
                                },
                            },
                        },
                    },
                    new Border
                    {
                        [Grid.RowProperty] = 2,
                        Background = Brush.Parse("#FFFFFF"),
                        BorderBrush = Brush.Parse("#E2E8F0"),
                        BorderThickness = new Thickness(0, 1, 0, 0),
                        Padding = new Thickness(28, 14, 28, 14),
                        Child = new Grid
                        {
                            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                            Children =
                            {
                                new StackPanel
                                {
                                    // The buttons go in the Auto column of a "*,Auto" grid, so the
                                    // star column soaks up the free space and pushes them to the
                                    // right edge.
                                    [Grid.ColumnProperty] = 1,
                                    Orientation = Orientation.Horizontal,
                                    Spacing = 10,
                                    Children =
                                    {
                                        new Button
                                        {
                                            // The Command binds to SaveBtn on the DataContext. As
                                            // with any ICommand, the button's enabled state
                                            // follows that command's CanExecute. MinWidth 120
                                            // keeps the button from collapsing to its text width,
                                            // and the TextBlock content trims with "…" instead of
                                            // overflowing.
                                            Classes = { "primary" },
                                            [!Button.CommandProperty] = new Binding("SaveBtn"),
                                            MinWidth = 120,
                                            VerticalAlignment = VerticalAlignment.Center,
                                            Content = new TextBlock
                                            {
                                                Text = "Сохранить",
                                                TextTrimming = TextTrimming.CharacterEllipsis,
                                            },
                                        },
                                    },
                                },
                            },
                        },
                    },
                },
            };
        }
    }
}
