/*
 * Builds the database manager window entirely in code, with no markup loaded. It sets the window's
 * properties, registers color brushes, adds a long list of styles, and then lays out a
 * three-column grid holding the database list, an info strip, a column of action buttons and a
 * panel of delete buttons. The constructor assigns a BaseManagerViewModel before
 * InitializeComponent runs. After that, controls reach the view model only through bindings on
 * property names such as DBList, SelectedIndex, SelecedDB, VerDB, GridSpan and IsActiveDelete,
 * through Command bindings named after each button, and through the list's double-tap handler.
 * MakeStyle, MakeField, MakeButton and MakeDeleteButton are small factories that keep the builders
 * short.
 */
using System;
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
using PU.ViewModels.Service;

namespace PU.Views.Service
{
    public partial class BaseManager : Window
    {
        /// <summary>
        /// The window passes itself to the view model constructor, so the view model holds a
        /// reference to this window from the start.
        /// </summary>
        public BaseManager()
        {
            // The view model is set before the controls are built, so every binding created in
            // BuildContent resolves against it as soon as it exists.
            DataContext = new ViewModels.BaseManagerViewModel(this);
            // This is the private InitializeComponent defined below, which builds the whole visual
            // tree in code rather than loading markup.
            InitializeComponent();
        }

        /// <summary>
        /// Wired to the list's DoubleTapped event, so double-clicking an entry selects it as the
        /// working database, as the Select button does (which closes the window).
        /// The parameter is RoutedEventArgs so the method group fits the DoubleTapped handler type
        /// through parameter contravariance.
        /// </summary>
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModels.BaseManagerViewModel)?.Select_Btn_Click();
        }

        /// <summary>
        /// Runs in a fixed order: window properties, then the brush resources, then AddStyles, and
        /// finally BuildContent, whose grid becomes the window Content. The icon is opened from an
        /// avares resource URI, so the asset must be embedded in the PU assembly or the stream open
        /// throws while the window is being built.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Менеджер Баз Данных";
            Width = 1000;
            Height = 580;
            Background = Brush.Parse("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Brush.Parse("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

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

            AddStyles();
            Content = BuildContent();
        }

        /// <summary>
        /// Registers one solid brush under a resource key on this window. The keys match names that
        /// control templates look up as resources, and lookup walks up from each control, so these
        /// entries are found before the application-level theme for every control inside this
        /// window.
        /// </summary>
        private void AddBrush(string key, uint color)
        {
            // Color.FromUInt32 reads the value as 0xAARRGGBB; for example, 0xFF0052FF splits into
            // alpha FF, red 00, green 52 and blue FF. ResourceDictionary.Add throws on a key that
            // is already present, so each key can be registered only once per window.
            Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }

        /// <summary>
        /// Turns a selector-building lambda and a list of property/value pairs into one Style. The
        /// Style constructor runs the lambda on an empty starting selector, so the lambda describes
        /// the full match chain, for example x =&gt; x.OfType&lt;Button&gt;().Class("primary").
        /// </summary>
        private static Style MakeStyle(Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            var style = new Style(selector);
            // Each tuple becomes one Setter, added in the order given; values must match the
            // property's type (for example 1d rather than 1 for a double property), or applying
            // the setter fails.
            foreach (var (property, value) in setters)
                style.Setters.Add(new Setter(property, value));
            return style;
        }

        /// <summary>
        /// Adds every style to this window's Styles, so they apply to all controls under the
        /// window. When two styles of equal specificity set the same property, the one added later
        /// wins, which is why several combined-class styles come after their base class styles.
        /// </summary>
        private void AddStyles()
        {
            // Card styling for Borders with the "card" class: white rounded surface, 16 bottom
            // margin for stacking, and a two-layer shadow.
            Styles.Add(MakeStyle(x => x.OfType<Border>().Class("card"),
                (Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1)),
                (Border.CornerRadiusProperty, new CornerRadius(16)),
                (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            // A "divider" Border has no child, so the fixed height of 1 plus the background color
            // renders it as a thin horizontal rule; the action column uses one.
            Styles.Add(MakeStyle(x => x.OfType<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, Brush.Parse("#E2E8F0"))));

            // Heading and label text styles stay on one line and cut overflow with an ellipsis
            // instead of wrapping.
            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // A colon-prefixed name in Class matches a pseudo-class, so this applies only while
            // the TextBlock is disabled, halving its opacity.
            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Unlike the other text styles, "hint" wraps, so long help text grows downward instead
            // of being trimmed.
            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Base look for TextBoxes marked "input": a minimum height of 36, matching ComboBox
            // and NumericUpDown, so mixed inputs line up in a row.
            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("input"),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // The focus border is drawn by the template part PART_BorderElement, so the focus
            // color has to be set on that part through Template(); setting BorderBrush on the
            // TextBox itself would not change the focused look.
            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1))));

            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));

            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // A "readonly" TextBox needs its background set twice: once on the control and once on
            // the template border that actually paints it, as the next style does.
            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            // ComboBox and NumericUpDown get the same height, radius, border and font as "input"
            // TextBoxes, with no class required, so every instance in the window is affected.
            Styles.Add(MakeStyle(x => x.OfType<ComboBox>(),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));

            Styles.Add(MakeStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));

            Styles.Add(MakeStyle(x => x.OfType<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(MakeStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            // CalendarDatePicker gets a fixed width of 170 in addition to the shared input height.
            Styles.Add(MakeStyle(x => x.OfType<CalendarDatePicker>(),
                (Layoutable.WidthProperty, 170d),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(MakeStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            Styles.Add(MakeStyle(x => x.OfType<CheckBox>(),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(MakeStyle(x => x.OfType<RadioButton>(),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(MakeStyle(x => x.OfType<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 40d),
                (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));

            // Primary buttons: filled blue, 40 high, white bold text centered in both directions.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("primary"),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Hover and pressed colors target the PART_ContentPresenter inside the button
            // template, because the theme sets those states on that part; setting Background on
            // the Button alone would be overridden while the pointer is over it.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                (TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                (TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));

            // Secondary buttons: white with a light border, 36 high by default, although the
            // "actions" child style added later raises buttons in that panel to 40.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary"),
                (Layoutable.HeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.FontSizeProperty, 13d),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            // Square 36 by 36 buttons with no padding, for icon-only content.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("icon"),
                (Layoutable.WidthProperty, 36d),
                (Layoutable.HeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(0))));

            // Descendant() reaches any PathIcon inside an icon button, however deep, and shrinks
            // it to 12 by 12.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#334155"))));

            // Applies to every disabled Button of any class, including primary and secondary ones,
            // by halving its opacity.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            Styles.Add(MakeStyle(x => x.OfType<ToolTip>(),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                (TemplatedControl.FontSizeProperty, 12d)));

            // Added after the plain secondary styles so that, at equal specificity, the red
            // foreground of "secondary danger" wins over the dark one.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626"))));

            // Danger hover and pressed tints also go on PART_ContentPresenter; they have one more
            // class than the plain secondary hover styles, so they take precedence while both
            // match.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                (TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                (TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));

            // Child() matches only direct Button children of a StackPanel with the "actions"
            // class. Because this style comes after the secondary style, a secondary button in the
            // action column ends up 40 high instead of 36, and it stretches to the column width.
            Styles.Add(MakeStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            // Adding "compact" to an actions panel brings its buttons back to 36; this selector
            // has one more class, so it beats the previous rule.
            Styles.Add(MakeStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36d)));

            // Column and row header text for grids with the "matrix" class. Row headers wrap and
            // are inset by 14 on each side.
            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Every NumericUpDown anywhere inside a "matrix" Grid gets side margins and
            // right-aligned digits.
            Styles.Add(MakeStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            // DataGrid base look: white rows and only horizontal grid lines.
            Styles.Add(MakeStyle(x => x.OfType<DataGrid>(),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6"))));

            // NthChild(2, 0) matches positions 2n, that is the 2nd, 4th, 6th row and so on, giving
            // alternate rows a light stripe.
            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            Styles.Add(MakeStyle(x => x.OfType<DataGridColumnHeader>(),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                (TemplatedControl.FontSizeProperty, 12d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 38d),
                (TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));

            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>(),
                (Layoutable.MinHeightProperty, 36d)));

            // Row hover and selection colors are drawn by the BackgroundRectangle template part.
            // Opacity is forced to 1 so the color shows at full strength, whatever opacity the
            // theme gives that rectangle.
            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Brush.Parse("#F1F5F9")),
                (Visual.OpacityProperty, 1d)));

            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Brush.Parse("#E6EEFF")),
                (Visual.OpacityProperty, 1d)));

            // Keeps selected-row text dark so it stays readable on the light blue selection fill.
            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(MakeStyle(x => x.OfType<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

            // Sets the size and color of every TextBlock anywhere inside a DataGrid, including
            // header text.
            Styles.Add(MakeStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            // Field captions: a Label with no padding and 8 above it, for stacked forms.
            Styles.Add(MakeStyle(x => x.OfType<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0)),
                (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))));

            // "value" text shows bound data on one line and trims it with an ellipsis; MakeField
            // gives value TextBlocks this class.
            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

            // The font family string is a fallback list; the first family found on the system is
            // used, ending with the generic monospace.
            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal)));

            // A "viewer" TextBox loses both its control background and its template border, so it
            // reads as plain text on the surrounding surface.
            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4))));

            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Brush.Parse("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0))));

            // The database list uses this "list" class: a rounded white box with a 1 pixel border
            // and inner padding of 6.
            Styles.Add(MakeStyle(x => x.OfType<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(16)),
                (TemplatedControl.PaddingProperty, new Thickness(6))));

            Styles.Add(MakeStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));

            // Item hover and selection backgrounds are painted by each ListBoxItem's
            // PART_ContentPresenter, so the colors are set there rather than on the item.
            Styles.Add(MakeStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9"))));

            Styles.Add(MakeStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(MakeStyle(x => x.OfType<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));

            Styles.Add(MakeStyle(x => x.OfType<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));

            // A width and height of 40 with corner radius 20, half the size, make "round" buttons
            // circular.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

            // Menus with the "bar" class get a white strip with only a bottom border line.
            Styles.Add(MakeStyle(x => x.OfType<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

            Styles.Add(MakeStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));
        }

        /// <summary>
        /// Assembles the window content and returns it to InitializeComponent. Every data-bound
        /// value resolves against the view model already set as DataContext.
        /// </summary>
        private Control BuildContent()
        {
            // Column 0 takes whatever width is left after the fixed columns. At the initial width
            // of 1000, the margins leave 944, so column 0 gets 944 − 216 − 232 = 496. Row 0 fills
            // the height and row 1 sizes to the info strip.
            var grid = new Grid
            {
                Margin = new Thickness(28, 20, 28, 20),
                ColumnDefinitions = new ColumnDefinitions("*,216,232"),
                RowDefinitions = new RowDefinitions("*,Auto")
            };

            // The list sits in row 0, column 0. The right margin of 16 keeps it clear of the next
            // column.
            var dbList = new ListBox
            {
                Margin = new Thickness(0, 0, 16, 0),
                AutoScrollToSelectedItem = true
            };
            dbList.Classes.Add("list");
            // A method group with a RoutedEventArgs parameter is accepted for the tapped-event
            // handler; see the handler's own summary.
            dbList.DoubleTapped += PointerPressedHandler;
            // The column span comes from the view model. With a span of 2, the list also covers
            // column 1, where the delete panel sits whenever IsActiveDelete makes it visible.
            dbList.Bind(Grid.ColumnSpanProperty, new Binding("GridSpan"));
            dbList.Bind(ItemsControl.ItemsSourceProperty, new Binding("DBList"));
            // SelectedIndex and SelectedItem are two-way by default, so a click in the list
            // updates both SelectedIndex and SelecedDB, and setting either one from the view model
            // moves the highlight. AutoScrollToSelectedItem then scrolls the new selection into
            // view.
            dbList.Bind(SelectingItemsControl.SelectedIndexProperty, new Binding("SelectedIndex"));
            dbList.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("SelecedDB"));
            grid.Children.Add(dbList);

            // The info strip goes in row 1 and spans columns 0 and 1, so it runs under the list
            // and the delete panel but not under the action column.
            var infoPanel = new StackPanel
            {
                Margin = new Thickness(4, 16, 16, 0),
                Orientation = Orientation.Vertical,
                Spacing = 6
            };
            Grid.SetRow(infoPanel, 1);
            Grid.SetColumnSpan(infoPanel, 2);
            // The database version and software version sit side by side on one 22-high line; the
            // second field is pushed 32 to the right.
            var versionRow = new StackPanel
            {
                Height = 22,
                VerticalAlignment = VerticalAlignment.Center,
                Background = Brushes.Transparent,
                Orientation = Orientation.Horizontal
            };
            versionRow.Children.Add(MakeField("Версия БД:", "VerDB"));
            var softwareVersion = MakeField("Версия ПО:", "VerPO");
            softwareVersion.Margin = new Thickness(32, 0, 0, 0);
            versionRow.Children.Add(softwareVersion);
            infoPanel.Children.Add(versionRow);
            // The path value is capped at 640 wide. Together with the NoWrap and ellipsis of the
            // "value" style, a long path is cut off with "…" instead of widening the strip.
            infoPanel.Children.Add(MakeField("Путь к базе данных:", "DBPath", 640));
            grid.Children.Add(infoPanel);

            // The action column uses column 2 and the default row 0. The "actions" class lets the
            // child-button style give every button here a height of 40 and full column width.
            var actions = new StackPanel
            {
                VerticalAlignment = VerticalAlignment.Top,
                Spacing = 8
            };
            Grid.SetColumn(actions, 2);
            actions.Classes.Add("actions");
            // The first argument is the name of a view model property that the button's Command is
            // bound to, not a method name.
            actions.Children.Add(MakeButton("Select_Btn", "Выбрать", "primary"));
            actions.Children.Add(MakeButton("Add_Btn", "Добавить", "secondary"));
            actions.Children.Add(MakeButton("Edit_Btn", "Редактировать", "secondary"));
            // The delete button's caption is a TextBlock bound to btntext, so the view model can
            // change the label. NoWrap with ellipsis keeps a longer label on one line inside the
            // fixed column width.
            var deleteText = new TextBlock
            {
                TextAlignment = TextAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis,
                TextWrapping = TextWrapping.NoWrap
            };
            deleteText.Bind(TextBlock.TextProperty, new Binding("btntext"));
            actions.Children.Add(MakeButton("Del_Btn", deleteText, "secondary", "danger"));
            // A plain Border with the "divider" class, drawn as a one-pixel line with 6 above and
            // below, separating the list-editing buttons from the rest.
            var divider = new Border { Margin = new Thickness(0, 6, 0, 6) };
            divider.Classes.Add("divider");
            actions.Children.Add(divider);
            actions.Children.Add(MakeButton("Archive_Btn", "Архив", "secondary"));
            // IsVisible is set directly rather than bound, so this button stays hidden unless code
            // elsewhere changes it. An invisible child takes no space in the StackPanel.
            var serviceButton = MakeButton("StaffEdit_Del", "Обслуживание", "secondary");
            serviceButton.IsVisible = false;
            actions.Children.Add(serviceButton);
            var syncButton = MakeButton("Sinc_Btn", "Синхронизация справочников", "secondary");
            // The tooltip repeats the caption so the full text is available on hover even when the
            // button is too narrow to show it.
            ToolTip.SetTip(syncButton, "Синхронизация справочников");
            actions.Children.Add(syncButton);
            var anonymizeButton = MakeButton("StaffEdit_Edit", "Обезличить и сохранить", "secondary");
            anonymizeButton.IsVisible = false;
            actions.Children.Add(anonymizeButton);
            actions.Children.Add(MakeButton("Sql_Btn", "Выполнить скрипт", "secondary"));
            var importButton = MakeButton("StaffEdit_Del", "Импорт справочников", "secondary");
            importButton.IsVisible = false;
            actions.Children.Add(importButton);
            grid.Children.Add(actions);

            // Column 1 is free when the list spans only column 0. This panel's visibility follows
            // IsActiveDelete, so the three delete choices appear only while the view model enables
            // them.
            var deletePanel = new StackPanel
            {
                Margin = new Thickness(0, 0, 16, 0),
                VerticalAlignment = VerticalAlignment.Top
            };
            Grid.SetColumn(deletePanel, 1);
            deletePanel.Bind(Visual.IsVisibleProperty, new Binding("IsActiveDelete"));
            deletePanel.Spacing = 8;
            // Each delete option binds its own command property; the third has the longest caption
            // and relies on the wrapping set in MakeDeleteButton.
            deletePanel.Children.Add(MakeDeleteButton("Del_From_List", "Удалить из списка"));
            deletePanel.Children.Add(MakeDeleteButton("Del_From_Disc", "Удалить БД с диска"));
            deletePanel.Children.Add(MakeDeleteButton("Del_Not_Existed", "Удалить из списка отсутствующие БД"));
            grid.Children.Add(deletePanel);

            return grid;
        }

        /// <summary>
        /// Builds a horizontal "caption: value" pair. The caption is fixed text, and the value
        /// TextBlock binds its Text to valuePath on the inherited DataContext. The default
        /// PositiveInfinity leaves the value's width unlimited, and only the database path passes a
        /// cap.
        /// </summary>
        private static StackPanel MakeField(string label, string valuePath, double valueMaxWidth = double.PositiveInfinity)
        {
            var panel = new StackPanel
            {
                VerticalAlignment = VerticalAlignment.Center,
                Orientation = Orientation.Horizontal,
                Spacing = 4
            };
            var caption = new TextBlock { Text = label };
            caption.Classes.Add("label");
            panel.Children.Add(caption);
            var value = new TextBlock { MaxWidth = valueMaxWidth };
            value.Classes.Add("value");
            // The binding path is resolved against the view model when the panel is attached, so a
            // misspelled path shows empty text rather than throwing.
            value.Bind(TextBlock.TextProperty, new Binding(valuePath));
            panel.Children.Add(value);
            return panel;
        }

        /// <summary>
        /// Creates a button whose Command is bound to the named view model property. Content may be
        /// a plain string or a control, as with the delete button's bound TextBlock. Every style
        /// class passed in is added, so "secondary" plus "danger" picks up both sets of styles.
        /// </summary>
        private static Button MakeButton(string command, object content, params string[] classes)
        {
            var button = new Button();
            button.Classes.AddRange(classes);
            button.Bind(Button.CommandProperty, new Binding(command));
            button.Content = content;
            return button;
        }

        private static Button MakeDeleteButton(string command, string text)
        {
            // The fixed height of 48 leaves room for a caption that wraps onto a second line.
            // Stretch fills the width of the column 1 panel.
            var button = new Button
            {
                Height = 48,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            Grid.SetColumn(button, 1);
            Grid.SetColumnSpan(button, 1);
            // Both classes are needed: "secondary" gives the border, shape and size, and "danger"
            // turns the text red and gives hover and pressed their red tints.
            button.Classes.Add("secondary");
            button.Classes.Add("danger");
            button.Bind(Button.CommandProperty, new Binding(command));
            // Wrap with centered alignment lets a long caption break inside the width of about 200
            // left by the panel's margin, instead of being clipped.
            button.Content = new TextBlock
            {
                Text = text,
                TextAlignment = TextAlignment.Center,
                TextWrapping = TextWrapping.Wrap
            };
            return button;
        }
    }
}
