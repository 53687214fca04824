/*
 * Builds a fixed-width window, entirely in code, for editing payment data for insurance
 * contributions over a period: a year and three amounts, each edited in a NumericUpDown.
 * InitializeComponent sets the window's own properties. It then registers brush resources, adds
 * the style list, and finally installs the tree made by BuildLayout, which calls AddField once per
 * input row. The resources and styles live on the window and reach the controls below it by type
 * and class name, so the classes assigned in BuildLayout and AddField must match the selectors in
 * AddStyles. The data fields and both buttons are wired through bindings by path name, so they
 * resolve against whatever DataContext the window is given.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using PU.Models;
using Avalonia.Controls;
using Avalonia;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using Avalonia.Media;
using System.Reactive;
using Avalonia.Interactivity;
using ReactiveUI;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsODV1
{
    public partial class ODV_1_4_edit : Window
    {
        /// <summary>
        /// Sets the window-level properties first, then calls AddThemeResources, AddStyles and
        /// BuildLayout in that order. SizeToContent.Height lets the height follow the content while
        /// Width stays at 480. MaxHeight caps that growth at 800, and past that point the scroll
        /// row in BuildLayout takes up the overflow. AssetLoader.Open throws if the icon asset
        /// cannot be found, which fails window construction. Resources.Add rejects a key that is
        /// already present, so calling this method a second time on the same window would throw at
        /// the first brush key.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Данные уплаты страховых взносов за период";
            Width = 480;
            Background = Paint("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Paint("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            AddThemeResources();
            AddStyles();
            Content = BuildLayout();
        }

        /// <summary>
        /// Parses a colour string into a new brush on every call. Brush.Parse accepts hex forms
        /// such as "#F1F5F9" and named colours such as "Transparent", and throws for text it cannot
        /// read, which here would surface while the window is being built.
        /// </summary>
        private static IBrush Paint(string color) => Brush.Parse(color);

        /// <summary>
        /// Packs a selector chain and a list of property/value pairs into one Style, with the
        /// setters added in the order given. For example, StyleFor(x =&gt;
        /// x.OfType&lt;Border&gt;().Class("divider"), (HeightProperty, 1d), …) gives every Border
        /// carrying the class "divider" a height of 1. Numeric values in the calls below carry the
        /// d suffix to match the double-typed properties they set.
        /// </summary>
        private static Style StyleFor(Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            var style = new Style(selector);
            // Deconstructs each tuple so that a Setter can be built from its property and value.
            foreach (var (property, value) in setters)
                style.Setters.Add(new Setter(property, value));
            return style;
        }

        /// <summary>
        /// Overrides theme brushes for this window only. Each tuple pairs a resource key with a
        /// 32-bit colour in ARGB order, so 0xFF0052FF is alpha FF (opaque), red 00, green 52, blue
        /// FF. Resource lookup checks a control's own Resources and those of its ancestors before
        /// the application and theme resources. These entries therefore replace same-named theme
        /// values for controls inside this window without affecting other windows.
        /// </summary>
        private void AddThemeResources()
        {
            // The entries follow a per-state pattern: a base colour, a darker one for pointer-over
            // and a darker one still for pressed. The blue used for checked check boxes, checked
            // radio buttons and the on state of toggle switches runs 0xFF0052FF, 0xFF0043D6,
            // 0xFF0037B3. A key that no template looks up is stored but has no visible effect.
            var brushes = new (string Key, uint Argb)[]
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

            // Each entry gets its own SolidColorBrush. A key repeated in the array would make
            // Resources.Add throw on its second occurrence.
            foreach (var (key, argb) in brushes)
                Resources.Add(key, new SolidColorBrush(Color.FromUInt32(argb)));
        }

        /// <summary>
        /// Appends each style to the window's Styles list. Order matters here: when two styles at
        /// this level both match a control and set the same property, the one added later wins.
        /// That is how the refinements further down ("multiline", "readonly", "danger", "compact")
        /// override the base styles they follow. Pseudo-classes are written through Class with a
        /// leading colon, as in Class(":disabled"). Template() steps into a control's template so
        /// that a style can reach named parts such as PART_BorderElement.
        /// </summary>
        private void AddStyles()
        {
            // These locals only shorten the setter lists of the text styles below.
            var semiBold = FontWeight.SemiBold;
            var noWrap = TextWrapping.NoWrap;
            var ellipsis = TextTrimming.CharacterEllipsis;

            // "card" borders become a white panel with a 1-pixel border, 16-pixel corners, 24
            // horizontal and 20 vertical padding, and a 16-pixel gap below. BoxShadows.Parse reads
            // comma-separated shadows as x-offset, y-offset, blur, spread and colour. The colours
            // put the alpha byte first, so "#0A0F172A" is a dark shadow at about 4% opacity.
            Styles.Add(StyleFor(x => x.OfType<Border>().Class("card"),
                (Border.BackgroundProperty, Paint("#FFFFFF")),
                (Border.BorderBrushProperty, Paint("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1)),
                (Border.CornerRadiusProperty, new CornerRadius(16)),
                (Border.PaddingProperty, new Thickness(24, 20)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));
            // A "divider" is a 1-pixel-high bar drawn entirely by its background colour.
            Styles.Add(StyleFor(x => x.OfType<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, Paint("#E2E8F0"))));
            // Heading style, used by the header in BuildLayout. It stays on one line and ends in
            // an ellipsis when the text is wider than its space.
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, semiBold),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (TextBlock.TextWrappingProperty, noWrap),
                (TextBlock.TextTrimmingProperty, ellipsis)));
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, semiBold),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (TextBlock.TextWrappingProperty, noWrap),
                (TextBlock.TextTrimmingProperty, ellipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // Caption style that AddField gives to the left-hand labels. These labels trim rather
            // than wrap, so a caption wider than the 220-pixel first column loses its end to an
            // ellipsis.
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (TextBlock.TextWrappingProperty, noWrap),
                (TextBlock.TextTrimmingProperty, ellipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // Applies only while the label is effectively disabled, either itself or through an
            // ancestor, and halves its opacity.
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (TextBlock.TextWrappingProperty, noWrap),
                (TextBlock.TextTrimmingProperty, ellipsis)));
            // Unlike the other small-text styles, hints wrap onto further lines instead of
            // trimming, and sit 4 pixels below what precedes them.
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Base look for text boxes with class "input". VerticalContentAlignment centres
            // single-line text within the 36-pixel minimum height.
            Styles.Add(StyleFor(x => x.OfType<TextBox>().Class("input"),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 7)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // While an "input" box has focus, this colours the template's PART_BorderElement blue,
            // so the colour lands on the element that draws the border.
            Styles.Add(StyleFor(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, Paint("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1))));
            // Disabled inputs fade to 0.6, slightly less than the 0.5 used for labels and most
            // other controls.
            Styles.Add(StyleFor(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));
            // Added after "input", so a box with both classes gets top-aligned, wrapping text
            // instead of the centred alignment that "input" sets.
            Styles.Add(StyleFor(x => x.OfType<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));
            // Added after "input", so a box with both classes shows #F8FAFC instead of white.
            Styles.Add(StyleFor(x => x.OfType<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, Paint("#F8FAFC"))));
            // The background is repeated on the template's border part, which paints its own
            // background on top of the TextBox.
            Styles.Add(StyleFor(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Paint("#F8FAFC"))));

            // Applies to every ComboBox in the window without needing a class. The padding is 10
            // on each side and zero top and bottom.
            Styles.Add(StyleFor(x => x.OfType<ComboBox>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 0))));
            Styles.Add(StyleFor(x => x.OfType<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));
            // Applies to every NumericUpDown, including the four made by AddField. Their 32-pixel
            // minimum height sits inside the 44-pixel rows that BuildLayout gives the field grid.
            Styles.Add(StyleFor(x => x.OfType<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            // Disabled NumericUpDowns drop to half opacity.
            Styles.Add(StyleFor(x => x.OfType<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            // Date pickers get the same 32-pixel minimum height and 8-pixel corners as the other
            // inputs.
            Styles.Add(StyleFor(x => x.OfType<CalendarDatePicker>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(StyleFor(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(StyleFor(x => x.OfType<CheckBox>(),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(StyleFor(x => x.OfType<RadioButton>(),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            // Tabs are semibold, at least 36 pixels high, and separated from one another by 4
            // pixels on the right.
            Styles.Add(StyleFor(x => x.OfType<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, semiBold),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(14, 0)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));

            // Style of the Save button. The blue fill uses the same base colour as the checked
            // brushes in AddThemeResources, with white semibold text and no border.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("primary"),
                (TemplatedControl.PaddingProperty, new Thickness(16, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Paint("#0052FF")),
                (TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.FontWeightProperty, semiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // The hover colour is set on the template's PART_ContentPresenter, the element this
            // selector reaches. The foreground setter keeps the text white while the pointer is
            // over the button.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#0043D6")),
                (TextBlock.ForegroundProperty, Paint("#FFFFFF"))));
            // Pressed uses the darkest blue of the three, matching the pressed brushes in
            // AddThemeResources.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#0037B3")),
                (TextBlock.ForegroundProperty, Paint("#FFFFFF"))));
            // Style of the Close button: white with a 1-pixel grey border and 13-point text.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("secondary"),
                (TemplatedControl.PaddingProperty, new Thickness(12, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.FontSizeProperty, 13d),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Hover lightens the fill to a pale grey and darkens the border.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                (TextBlock.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                (TextBlock.ForegroundProperty, Paint("#0F172A"))));
            // "icon" buttons are 32 by 32 with no padding, and the PathIcon inside is sized to 12
            // by 12 by the next style.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("icon"),
                (Layoutable.WidthProperty, 32d),
                (Layoutable.HeightProperty, 32d),
                (TemplatedControl.PaddingProperty, new Thickness(0))));
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, Paint("#334155"))));
            // Applies to every disabled Button, whatever its class. This includes a button whose
            // bound command currently cannot execute, such as Save when its command reports false.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(StyleFor(x => x.OfType<ToolTip>(),
                (TemplatedControl.BackgroundProperty, Paint("#0F172A")),
                (TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.PaddingProperty, new Thickness(10, 6)),
                (TemplatedControl.FontSizeProperty, 12d)));
            // Matches only buttons that carry both "secondary" and "danger". Because it is added
            // after the plain "secondary" style, its red foreground replaces the dark one.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("secondary").Class("danger"),
                (TemplatedControl.ForegroundProperty, Paint("#DC2626"))));
            // The danger hover and pressed styles also come after the secondary ones, so they win
            // on the same template part.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, Paint("#FECACA")),
                (TextBlock.ForegroundProperty, Paint("#B91C1C"))));
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, Paint("#FCA5A5")),
                (TextBlock.ForegroundProperty, Paint("#B91C1C"))));
            // Child() matches only direct children of an "actions" StackPanel. Buttons nested
            // deeper keep their own height.
            Styles.Add(StyleFor(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));
            // Added after the rule above, so a StackPanel with both "actions" and "compact" gives
            // its buttons a height of 36 instead of 40.
            Styles.Add(StyleFor(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36d)));

            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, semiBold),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, noWrap),
                (TextBlock.TextTrimmingProperty, ellipsis)));
            // Row captions wrap rather than trim, and have a 14-pixel margin on the left and
            // right.
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (Layoutable.MarginProperty, new Thickness(14, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Descendant() reaches a NumericUpDown at any depth inside a "matrix" grid and
            // right-aligns its number.
            Styles.Add(StyleFor(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            // Grids draw only horizontal lines, in a very light grey.
            Styles.Add(StyleFor(x => x.OfType<DataGrid>(),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (DataGrid.RowBackgroundProperty, Paint("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, Paint("#EEF2F6"))));
            // NthChild(2, 0) matches positions 2n, which are the 2nd, 4th, 6th … rows, so
            // alternate rows get a light stripe.
            Styles.Add(StyleFor(x => x.OfType<DataGridRow>().NthChild(2, 0), (DataGridRow.BackgroundProperty, Paint("#F8FAFC"))));
            Styles.Add(StyleFor(x => x.OfType<DataGridColumnHeader>(),
                (TemplatedControl.BackgroundProperty, Paint("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, Paint("#64748B")),
                (TemplatedControl.FontSizeProperty, 12d),
                (TemplatedControl.FontWeightProperty, semiBold),
                (Layoutable.MinHeightProperty, 38d),
                (TemplatedControl.PaddingProperty, new Thickness(12, 0))));
            Styles.Add(StyleFor(x => x.OfType<DataGridRow>(),
                (Layoutable.MinHeightProperty, 36d)));
            // Hover and selection colour the template's BackgroundRectangle at full opacity
            // instead of setting the row's own background.
            Styles.Add(StyleFor(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Paint("#F1F5F9")),
                (Visual.OpacityProperty, 1d)));
            Styles.Add(StyleFor(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Paint("#E6EEFF")),
                (Visual.OpacityProperty, 1d)));
            // Selected rows keep dark text on the light blue fill.
            Styles.Add(StyleFor(x => x.OfType<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(StyleFor(x => x.OfType<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, Paint("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0))));
            Styles.Add(StyleFor(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#0F172A"))));

            // Labels with class "field" lose their padding and sit 8 pixels below the element
            // above them.
            Styles.Add(StyleFor(x => x.OfType<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0)),
                (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Paint("#64748B"))));
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (TextBlock.TextWrappingProperty, noWrap),
                (TextBlock.TextTrimmingProperty, ellipsis)));
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, semiBold),
                (TextBlock.ForegroundProperty, Paint("#DC2626")),
                (TextBlock.TextWrappingProperty, noWrap),
                (TextBlock.TextTrimmingProperty, ellipsis)));
            // "req" text is red like "error" but does not trim, so it is never cut to an ellipsis.
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, semiBold),
                (TextBlock.ForegroundProperty, Paint("#DC2626")),
                (TextBlock.TextWrappingProperty, noWrap)));
            // The font family is a fallback list. The first font available on the machine is used,
            // ending with the generic monospace family.
            Styles.Add(StyleFor(x => x.OfType<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal)));
            // "viewer" boxes look like plain text: a transparent background here, plus a
            // transparent, borderless template border in the next style.
            Styles.Add(StyleFor(x => x.OfType<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, Paint("Transparent")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4))));
            Styles.Add(StyleFor(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Paint("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0))));

            // "list" boxes become a bordered white panel with 12-pixel corners. Their items get
            // rounded corners and hover and selected fills through the three styles that follow.
            Styles.Add(StyleFor(x => x.OfType<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                (TemplatedControl.PaddingProperty, new Thickness(6))));
            Styles.Add(StyleFor(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12, 9)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(StyleFor(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#F1F5F9"))));
            Styles.Add(StyleFor(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#E6EEFF")),
                (TextBlock.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(StyleFor(x => x.OfType<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, Paint("#0052FF")),
                (TemplatedControl.BackgroundProperty, Paint("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));
            Styles.Add(StyleFor(x => x.OfType<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            // Corner radius 20 is half the 40-pixel width and height, so "round" buttons draw as
            // circles.
            Styles.Add(StyleFor(x => x.OfType<Button>().Class("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, semiBold)));
            // Menu bars have only a bottom border, 1 pixel thick, that separates them from the
            // content below.
            Styles.Add(StyleFor(x => x.OfType<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0))));
            Styles.Add(StyleFor(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A"))));
            // Applies to every Label. Label.field, added earlier, sets the same size and colour,
            // so the order of the two styles does not change the result.
            Styles.Add(StyleFor(x => x.OfType<Label>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Paint("#64748B"))));
            Styles.Add(StyleFor(x => x.OfType<Label>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(StyleFor(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Builds the root as a three-row grid: the header in an Auto row, the scrolling body in a
        /// * row, and the footer in an Auto row. Each child is given its row through Grid.SetRow
        /// before the grid is assembled, and a child without a row would land in row 0 on top of
        /// the header.
        /// </summary>
        private Control BuildLayout()
        {
            // The 28-pixel side margin matches the scroll content margin and the footer padding,
            // so all three left edges line up.
            var header = new TextBlock
            {
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Данные уплаты страховых взносов"
            };
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);

            // The grid has four 44-pixel rows and a 220-pixel caption column, with the inputs
            // taking the remaining width. Each AddField call needs its own row index from 0 to 3.
            // Grid places a higher index in the last row, where it would overlap that row's field.
            var fields = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("220,*"),
                RowDefinitions = new RowDefinitions("44,44,44,44")
            };
            // All four are bound through Value, so the view model exchanges numbers. The amounts
            // are shown with "0.00" in the current culture. For example, 1500 shows as 1500,00
            // under a Russian culture. Passing null keeps the control's default format for Year.
            AddField(fields, 0, "Год", NumericUpDown.ValueProperty, "Year", null);
            AddField(fields, 1, "На страховую пенсию", NumericUpDown.ValueProperty, "OPS", "0.00");
            AddField(fields, 2, "На накопительную пенсию", NumericUpDown.ValueProperty, "NAKOP", "0.00");
            AddField(fields, 3, "По тарифу страховых взносов", NumericUpDown.ValueProperty, "DopTar", "0.00");

            // The class "card" is added after construction, and the style from AddStyles then
            // supplies the background, border, padding and shadow.
            var card = new Border
            {
                Child = new StackPanel { Spacing = 8, Children = { fields } }
            };
            card.Classes.Add("card");

            // With horizontal scrolling disabled, content is measured to the viewport width, so
            // long captions trim instead of widening the window. The vertical bar appears only
            // when the content outgrows the * row, which happens once the window has reached
            // MaxHeight.
            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new StackPanel { Margin = new Thickness(28, 0, 28, 4), Children = { card } }
            };
            Grid.SetRow(scroll, 1);

            // Save fires whatever command sits at path saveBtn on the DataContext. Its class is
            // "primary" and its look comes from the styles above.
            var saveButton = new Button
            {
                Content = "Сохранить",
                MinWidth = 120,
                VerticalAlignment = VerticalAlignment.Center
            };
            saveButton.Classes.Add("primary");
            // The binding resolves once a DataContext is present. While that command cannot
            // execute, the button is disabled and the Button:disabled style fades it.
            saveButton.Bind(Button.CommandProperty, new Binding("saveBtn"));

            // Close starts hidden, and a hidden control takes no space in the horizontal
            // StackPanel. Its command binding to closeBtn is still made, so the button works if it
            // is ever shown.
            var closeButton = new Button
            {
                Content = "Закрыть",
                IsVisible = false,
                MinWidth = 120,
                VerticalAlignment = VerticalAlignment.Center
            };
            closeButton.Classes.Add("secondary");
            closeButton.Bind(Button.CommandProperty, new Binding("closeBtn"));

            var actions = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                Children = { saveButton, closeButton }
            };
            // The footer grid is "*,Auto": the empty star column 0 absorbs the spare width, so
            // placing the actions in column 1 pushes them to the right edge.
            Grid.SetColumn(actions, 1);

            // The footer's 1-pixel top border separates it from the scrolling body, and its white
            // fill contrasts with the window's grey background.
            var footer = new Border
            {
                Background = Paint("#FFFFFF"),
                BorderBrush = Paint("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14),
                Child = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                    Children = { actions }
                }
            };
            Grid.SetRow(footer, 2);

            // The root grid takes its children in header, body, footer order. The row each one
            // occupies comes from the Grid.SetRow calls above, not from this order.
            return new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,*,Auto"),
                Children = { header, scroll, footer }
            };
        }

        /// <summary>
        /// Adds one caption/input pair to the given row of the field grid. The caption stays in
        /// column 0 by default, and the input goes in column 1, 150 pixels wide and left-aligned.
        /// The property argument is bound on a NumericUpDown, so it must be one that NumericUpDown
        /// supports. The path resolves against the window's DataContext.
        /// </summary>
        private static void AddField(Grid grid, int row, string caption, AvaloniaProperty property, string path, string format)
        {
            var label = new TextBlock
            {
                Text = caption,
                VerticalAlignment = VerticalAlignment.Center
            };
            // The "label" class gives the caption its grey 13-point look and ellipsis trimming.
            label.Classes.Add("label");
            Grid.SetRow(label, row);
            grid.Children.Add(label);

            var input = new NumericUpDown
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 150
            };
            // A null format leaves FormatString at the control's default, and the Year row relies
            // on this.
            if (format != null)
                input.FormatString = format;
            Grid.SetColumn(input, 1);
            Grid.SetRow(input, row);
            // NumericUpDown.Value binds two-way by default, so values typed into the box are
            // written back to the bound property, and changes to that property update the box.
            input.Bind(property, new Binding(path));
            grid.Children.Add(input);
        }
    }
}
