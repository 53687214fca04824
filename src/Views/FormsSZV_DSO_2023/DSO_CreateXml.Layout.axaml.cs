/*
 * Builds, entirely in code, the window where the user picks an output folder and a territorial
 * office code before writing DSO form data to an XML file. InitializeLayout sets the window frame
 * first. It then registers colour resources that restyle stock controls, adds a long list of
 * class-based styles, and assigns the content tree last. The content is a three-row grid: a title,
 * a scrollable card with the path and code fields and two checkboxes, and a footer with the
 * preview and save buttons. Every value and action is reached through bindings resolved by name
 * against the window's DataContext, so the only state held here is the controls themselves.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using System;
using System.Linq;
using ReactiveUI;
using System.Reactive.Linq;
using PU.Models;
using System.IO.Compression;

namespace PU.Views.FormsSZV_DSO_2023
{
    public partial class DSO_CreateXml : Window
    {
        /// <summary>
        /// Sets the window frame and then fills it. Resources and styles are added to this window's
        /// own dictionaries, so they reach only controls inside it. Running this a second time
        /// would try to re-add resource keys that already exist.
        /// </summary>
        private void InitializeLayout()
        {
            Title = "Запись в XML-файл формы ДСО";
            Width = 700;
            // A single colour parsed from six-digit hex. The footer, the card and the page behind
            // them use other shades of the same slate scale.
            Background = Brush.Parse("#F1F5F9");
            // The avares URI points into the Avalonia.Fonts.Inter assembly, so the Inter family
            // resolves only when that package's assets are part of the build.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Brush.Parse("#0F172A");
            // The icon must be built into the PU assembly as an Avalonia resource under this path,
            // or Open throws.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Width stays fixed at 700 while the height follows the content. The 800 cap below is
            // where growth stops and the middle ScrollViewer starts scrolling instead.
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            // Resources go in before styles and content, so that every brush key is already
            // present when the controls built below first look it up.
            AddThemeResources();
            AddStyles();
            Content = CreateContent();
        }

        /// <summary>
        /// Overrides brush keys that the stock control templates read, such as check marks, radio
        /// rings, text box borders, tab headers, scrollbar thumbs and toggle switches. A
        /// window-level resource is found before the application or theme one, so these colours win
        /// inside this window. They win only where a template actually looks up one of these exact
        /// keys.
        /// </summary>
        private void AddThemeResources()
        {
            // Each entry pairs a resource key with a 32-bit AARRGGBB value. In 0xFF0052FF, for
            // example, the top byte FF is full opacity and the low three bytes are the red, green
            // and blue channels. The three blues used here step from normal to pointer-over to
            // pressed.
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

            // Resources.Add refuses a key that is already in the dictionary, so the keys in the
            // table must stay unique.
            foreach (var (key, argb) in brushes)
                Resources.Add(key, new SolidColorBrush(Color.FromUInt32(argb)));
        }

        /// <summary>
        /// Small factory that turns a selector lambda plus a list of property/value pairs into a
        /// Style, one Setter per pair. Each value must already have the property's type, which is
        /// why numeric values below carry the d suffix to box a double.
        /// </summary>
        private static Style CreateStyle(Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            var style = new Style(selector);
            // Setters are added in argument order. If a property is listed twice in one call, the
            // later value is the one that shows.
            foreach (var (property, value) in setters)
                style.Setters.Add(new Setter(property, value));
            return style;
        }

        /// <summary>
        /// Registers every style on the window. When two styles match the same control with equal
        /// specificity, the one added later takes precedence. That is why variants such as danger,
        /// compact and :disabled come after the base class they modify. A value set directly on a
        /// control still overrides any style setter.
        /// </summary>
        private void AddStyles()
        {
            // Card container: white panel with a 1px border, a 16px radius and a 16px bottom
            // margin that separates stacked cards. The shadow string holds two layers, each with x
            // offset, y offset, blur, spread and an eight-digit #AARRGGBB colour whose low alpha
            // keeps the shadow faint.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
                (Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1)),
                (Border.CornerRadiusProperty, new CornerRadius(16)),
                (Border.PaddingProperty, new Thickness(24, 20, 24, 20)),
                (Border.MarginProperty, new Thickness(0, 0, 0, 16)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            // Hairline separator. Height 1 with a background fill draws the line, so a divider
            // needs no child and no border.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
                (Border.HeightProperty, 1d),
                (Border.BackgroundProperty, Brush.Parse("#E2E8F0"))));

            // Heading text. NoWrap together with CharacterEllipsis keeps long headings on one line
            // and ends them with an ellipsis instead of wrapping.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // Class(":disabled") matches the pseudo-class Avalonia sets when a control is
            // disabled. Labels fade to half opacity while keeping the colour set by the label
            // style above.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Hint text is the one small-text class that wraps. Its 4px top margin sits it just
            // under the field it explains.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (TextBlock.MarginProperty, new Thickness(0, 4, 0, 0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Base look for text boxes tagged input. The :focus and :disabled variants that follow
            // refine it and only apply on top of this class.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
                (TextBox.MinHeightProperty, 36d),
                (TextBox.PaddingProperty, new Thickness(10, 7, 10, 7)),
                (TextBox.CornerRadiusProperty, new CornerRadius(8)),
                (TextBox.BorderThicknessProperty, new Thickness(1)),
                (TextBox.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (TextBox.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (TextBox.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBox.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Reaches inside the TextBox template to the part named PART_BorderElement. If the
            // active theme names that part differently, the selector matches nothing and the focus
            // border keeps the theme colour.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));

            // Multiline boxes wrap text and anchor it to the top, overriding the vertical centring
            // from the input style when both classes are present.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // Two styles are needed for the read-only look: one sets the control's background, and
            // the next also paints the template border, which otherwise draws its own background
            // over it.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
                (TextBox.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            // This and the following control-type styles use no class, so they apply to every
            // ComboBox, NumericUpDown, CalendarDatePicker, CheckBox and RadioButton in the window.
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
                (ComboBox.MinHeightProperty, 32d),
                (ComboBox.CornerRadiusProperty, new CornerRadius(8)),
                (ComboBox.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (ComboBox.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (ComboBox.ForegroundProperty, Brush.Parse("#0F172A")),
                (ComboBox.FontSizeProperty, 14d),
                (ComboBox.PaddingProperty, new Thickness(10, 0, 10, 0))));

            Styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));

            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
                (NumericUpDown.MinHeightProperty, 32d),
                (NumericUpDown.CornerRadiusProperty, new CornerRadius(8)),
                (NumericUpDown.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (NumericUpDown.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (NumericUpDown.ForegroundProperty, Brush.Parse("#0F172A")),
                (NumericUpDown.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
                (CalendarDatePicker.MinHeightProperty, 32d),
                (CalendarDatePicker.CornerRadiusProperty, new CornerRadius(8)),
                (CalendarDatePicker.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
                (CheckBox.ForegroundProperty, Brush.Parse("#0F172A")),
                (CheckBox.FontSizeProperty, 13d)));

            Styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
                (RadioButton.ForegroundProperty, Brush.Parse("#0F172A")),
                (RadioButton.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<TabItem>(),
                (TabItem.FontSizeProperty, 14d),
                (TabItem.FontWeightProperty, FontWeight.SemiBold),
                (TabItem.MinHeightProperty, 36d),
                (TabItem.PaddingProperty, new Thickness(14, 0, 14, 0)),
                (TabItem.MarginProperty, new Thickness(0, 0, 4, 0))));

            // Filled call-to-action button. The padding here is a default, and a button that sets
            // Padding directly keeps its own value.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
                (Button.PaddingProperty, new Thickness(16, 6, 16, 6)),
                (Button.CornerRadiusProperty, new CornerRadius(10)),
                (Button.BackgroundProperty, Brush.Parse("#0052FF")),
                (Button.ForegroundProperty, Brush.Parse("#FFFFFF")),
                (Button.BorderThicknessProperty, new Thickness(0)),
                (Button.FontWeightProperty, FontWeight.SemiBold),
                (Button.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (Button.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Hover and pressed colours are set on the template's PART_ContentPresenter, because
            // the stock template paints its own hover background there. The TextBlock foreground
            // setter is an inherited property, so text inside the presenter stays white.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                (TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                (TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));

            // Outlined neutral button, used below for the icon button and the XML preview button.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
                (Button.PaddingProperty, new Thickness(12, 6, 12, 6)),
                (Button.CornerRadiusProperty, new CornerRadius(10)),
                (Button.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (Button.ForegroundProperty, Brush.Parse("#0F172A")),
                (Button.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (Button.BorderThicknessProperty, new Thickness(1)),
                (Button.FontSizeProperty, 13d),
                (Button.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (Button.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            // Square 32x32 icon button with no padding, so the whole area is given to the centred
            // PathIcon.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
                (Button.WidthProperty, 32d),
                (Button.HeightProperty, 32d),
                (Button.PaddingProperty, new Thickness(0))));

            // Descendant selector: any PathIcon anywhere inside an icon button is drawn at 12x12
            // in dark slate.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (PathIcon.WidthProperty, 12d),
                (PathIcon.HeightProperty, 12d),
                (PathIcon.ForegroundProperty, Brush.Parse("#334155"))));

            // Dims any disabled button. A button whose bound Command reports that it cannot
            // execute is disabled, so this also shows when the view model blocks an action.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
                (ToolTip.BackgroundProperty, Brush.Parse("#0F172A")),
                (ToolTip.ForegroundProperty, Brush.Parse("#FFFFFF")),
                (ToolTip.BorderThicknessProperty, new Thickness(0)),
                (ToolTip.CornerRadiusProperty, new CornerRadius(8)),
                (ToolTip.PaddingProperty, new Thickness(10, 6, 10, 6)),
                (ToolTip.FontSizeProperty, 12d)));

            // Danger applies only together with secondary. It is added after the secondary style
            // so that its red foreground wins over the secondary foreground.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                (Button.ForegroundProperty, Brush.Parse("#DC2626"))));

            // Hover and pressed variants for danger buttons, again aimed at the template presenter
            // so they replace the secondary hover colours.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                (TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                (TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));

            // Child() limits this to buttons directly inside an actions StackPanel, stretching
            // each one to full width at 40px height. The compact variant right after shortens them
            // to 36.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Button.HeightProperty, 40d),
                (Button.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Button.HeightProperty, 36d)));

            // Column and row header texts for grids tagged matrix. Column heads are centred and
            // trimmed, while row heads wrap and get side margins.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                (TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBlock.MarginProperty, new Thickness(14, 0, 14, 0)),
                (TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Number editors inside a matrix grid get small side gaps and right-aligned digits so
            // that columns of figures line up.
            Styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (NumericUpDown.MarginProperty, new Thickness(4, 0, 4, 0)),
                (NumericUpDown.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            // Horizontal-only grid lines, with one light brush shared by the lines and the cell
            // borders.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
                (DataGrid.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (DataGrid.BorderThicknessProperty, new Thickness(0)),
                (DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6"))));
            // NthChild(2, 0) is the 2n+0 pattern, so it matches rows 2, 4, 6 and so on, striping
            // alternate rows.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                (DataGridRow.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
                (DataGridColumnHeader.BackgroundProperty, Brush.Parse("#F8FAFC")),
                (DataGridColumnHeader.ForegroundProperty, Brush.Parse("#64748B")),
                (DataGridColumnHeader.FontSizeProperty, 12d),
                (DataGridColumnHeader.FontWeightProperty, FontWeight.SemiBold),
                (DataGridColumnHeader.MinHeightProperty, 38d),
                (DataGridColumnHeader.PaddingProperty, new Thickness(12, 0, 12, 0))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
                (DataGridRow.MinHeightProperty, 36d)));

            // Hover and selection colours are written to the template rectangle named
            // BackgroundRectangle. Opacity is forced to 1 so that the template's own faded
            // highlight does not dilute the chosen colour.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Rectangle.FillProperty, Brush.Parse("#F1F5F9")),
                (Visual.OpacityProperty, 1d)));

            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Rectangle.FillProperty, Brush.Parse("#E6EEFF")),
                (Visual.OpacityProperty, 1d)));

            // Keeps selected-row text dark on the pale blue selection fill.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                (DataGridRow.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
                (DataGridCell.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                (DataGridCell.PaddingProperty, new Thickness(8, 0, 8, 0))));

            // Any TextBlock inside a DataGrid, including cell and header text, gets 13px dark text
            // unless a more specific style matches.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            // Field labels: padding is removed so the text lines up with the edge of the control
            // below, with 8px of space above.
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class("field"),
                (Label.PaddingProperty, new Thickness(0)),
                (Label.MarginProperty, new Thickness(0, 8, 0, 0)),
                (Label.FontSizeProperty, 13d),
                (Label.ForegroundProperty, Brush.Parse("#64748B"))));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Error and required-mark texts share a red semibold look. Only error is trimmed with
            // an ellipsis.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

            // The font list is tried in order, so the first family present on the machine is used,
            // ending with the generic monospace family.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
                (TextBox.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TextBox.FontSizeProperty, 13d),
                (TextBox.FontWeightProperty, FontWeight.Normal)));

            // Viewer text boxes look like plain text. The control background is cleared, and the
            // template border is cleared as well in the next style, since it paints its own
            // background and outline.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
                (TextBox.BackgroundProperty, Brush.Parse("Transparent")),
                (TextBox.ForegroundProperty, Brush.Parse("#0F172A")),
                (TextBox.PaddingProperty, new Thickness(4))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Brush.Parse("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0))));

            // Bordered, rounded list. Item padding and radius are set on every ListBoxItem
            // descendant so the rounded highlight fits inside the list's 6px padding.
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list"),
                (ListBox.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (ListBox.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (ListBox.BorderThicknessProperty, new Thickness(1)),
                (ListBox.CornerRadiusProperty, new CornerRadius(12)),
                (ListBox.PaddingProperty, new Thickness(6))));

            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (ListBoxItem.PaddingProperty, new Thickness(12, 9, 12, 9)),
                (ListBoxItem.CornerRadiusProperty, new CornerRadius(8)),
                (ListBoxItem.ForegroundProperty, Brush.Parse("#0F172A")),
                (ListBoxItem.FontSizeProperty, 13d)));

            // Item hover and selection colours go on the item template's content presenter, the
            // same pattern used for the buttons.
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9"))));

            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                (TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<ProgressBar>(),
                (ProgressBar.ForegroundProperty, Brush.Parse("#0052FF")),
                (ProgressBar.BackgroundProperty, Brush.Parse("#E2E8F0")),
                (ProgressBar.CornerRadiusProperty, new CornerRadius(4))));

            Styles.Add(CreateStyle(x => x.OfType<ToggleSwitch>(),
                (ToggleSwitch.ForegroundProperty, Brush.Parse("#0F172A")),
                (ToggleSwitch.FontSizeProperty, 13d)));

            // Circular button: the 20px radius equals half of the 40px side.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
                (Button.WidthProperty, 40d),
                (Button.HeightProperty, 40d),
                (Button.CornerRadiusProperty, new CornerRadius(20)),
                (Button.FontSizeProperty, 18d),
                (Button.FontWeightProperty, FontWeight.SemiBold)));

            // Menu bar with only a bottom border, separating it from the content below.
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar"),
                (Menu.BackgroundProperty, Brush.Parse("#FFFFFF")),
                (Menu.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                (Menu.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                (Menu.PaddingProperty, new Thickness(8, 0, 8, 0))));

            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (MenuItem.FontSizeProperty, 13d),
                (MenuItem.ForegroundProperty, Brush.Parse("#0F172A"))));

            // Plain Label default. Because it is added after the field style, it wins where both
            // match. The two set the same size and colour, so a field label still differs only by
            // padding and margin.
            Styles.Add(CreateStyle(x => x.OfType<Label>(),
                (Label.FontSizeProperty, 13d),
                (Label.ForegroundProperty, Brush.Parse("#64748B"))));

            Styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            // Disabled fading for value and title texts, matching the label rule added earlier.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Builds the tree assigned to Content. Grid rows and columns not set explicitly default to
        /// 0. The returned root has no DataContext of its own, so every binding here resolves
        /// against the window's.
        /// </summary>
        private Control CreateContent()
        {
            // Auto rows size the header and footer to fit. The star row gives the ScrollViewer
            // whatever height the window has left, and scrolling starts there once the 800 cap is
            // reached.
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

            var header = new TextBlock
            {
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Запись ДСО в XML-файл"
            };
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // Two-column form: a fixed 270px label column and a value column that takes the rest.
            // Each of the four rows is fixed at 44px, so the form is 176px tall regardless of what
            // it holds.
            var fieldsGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("270,*"),
                RowDefinitions = new RowDefinitions("44,44,44,44")
            };

            // No column is set, so the label lands in column 0. The local VerticalAlignment
            // repeats what the label style already sets, and a local value wins over a style.
            var pathLabel = new TextBlock
            {
                Text = "Местоположение выгружаемых файлов",
                VerticalAlignment = VerticalAlignment.Center
            };
            pathLabel.Classes.Add("label");
            Grid.SetRow(pathLabel, 0);
            fieldsGrid.Children.Add(pathLabel);

            // The path box and its picker button share row 0, column 1 through a horizontal panel
            // with 10px between them.
            var pathPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(pathPanel, 1);
            Grid.SetRow(pathPanel, 0);

            // The fixed 280px width keeps the box and its button inside the value column.
            var pathTextBox = new TextBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                Width = 280
            };
            pathTextBox.Classes.Add("input");
            // TextBox.Text binds two-way by default, so what the user types is written back to
            // pathBrowser. A path filled in by the picker command shows up here once the view
            // model raises a change notification.
            pathTextBox.Bind(TextBox.TextProperty, new Binding("pathBrowser"));
            pathPanel.Children.Add(pathTextBox);

            // The icon geometry is three closed figures, each drawn as two half-circle arcs. The
            // icon class scales it to 12x12 inside the 32x32 button.
            var openPathButton = new Button
            {
                VerticalAlignment = VerticalAlignment.Center,
                Content = new PathIcon
                {
                    Data = Geometry.Parse("M1,7 A1.6,1.6 0 1 0 4.2,7 A1.6,1.6 0 1 0 1,7 Z M5.4,7 A1.6,1.6 0 1 0 8.6,7 A1.6,1.6 0 1 0 5.4,7 Z M9.8,7 A1.6,1.6 0 1 0 13,7 A1.6,1.6 0 1 0 9.8,7 Z")
                }
            };
            ToolTip.SetTip(openPathButton, "Выбрать");
            openPathButton.Classes.Add("secondary");
            openPathButton.Classes.Add("icon");
            // Clicking runs the OpenPath command. The button is enabled or disabled according to
            // that command's CanExecute.
            openPathButton.Bind(Button.CommandProperty, new Binding("OpenPath"));
            pathPanel.Children.Add(openPathButton);

            fieldsGrid.Children.Add(pathPanel);

            var codeLabel = new TextBlock
            {
                Text = "Код территориального органа СФР",
                VerticalAlignment = VerticalAlignment.Center
            };
            codeLabel.Classes.Add("label");
            Grid.SetRow(codeLabel, 1);
            fieldsGrid.Children.Add(codeLabel);

            // Left alignment together with a fixed 120px width keeps the short code box from
            // stretching across the column.
            var codeTextBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 120
            };
            codeTextBox.Classes.Add("input");
            // Two-way by default, so the entered office code is written back to codeTOPFRTextBox.
            codeTextBox.Bind(TextBox.TextProperty, new Binding("codeTOPFRTextBox"));
            Grid.SetColumn(codeTextBox, 1);
            Grid.SetRow(codeTextBox, 1);
            fieldsGrid.Children.Add(codeTextBox);

            // The two checkboxes sit in rows 2 and 3 of the value column only. Column 0 stays
            // empty on those rows, which lines them up under the inputs.
            var useCodeCheckBox = new CheckBox
            {
                Content = "использовать код тер. органа СФР",
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            };
            // IsChecked binds two-way, so toggling updates useCodCheckBox. Nothing in this layout
            // disables the code box when the box is unchecked.
            useCodeCheckBox.Bind(ToggleButton.IsCheckedProperty, new Binding("useCodCheckBox"));
            Grid.SetColumn(useCodeCheckBox, 1);
            Grid.SetRow(useCodeCheckBox, 2);
            fieldsGrid.Children.Add(useCodeCheckBox);

            var savePathCheckBox = new CheckBox
            {
                Content = "Запомнить путь",
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Two-way bound to isSavePath, which holds the user's choice about keeping the folder
            // path.
            savePathCheckBox.Bind(ToggleButton.IsCheckedProperty, new Binding("isSavePath"));
            Grid.SetColumn(savePathCheckBox, 1);
            Grid.SetRow(savePathCheckBox, 3);
            fieldsGrid.Children.Add(savePathCheckBox);

            // Wrapping the form grid in an 8px-spaced stack lets further sections be added to the
            // card without changing the card itself.
            var cardPanel = new StackPanel { Spacing = 8 };
            cardPanel.Children.Add(fieldsGrid);

            var card = new Border { Child = cardPanel };
            card.Classes.Add("card");

            // Side margins of 28 match the header and footer padding, so the card's edges line up
            // with the title and the buttons.
            var scrollContent = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
            scrollContent.Children.Add(card);

            // Horizontal scrolling is disabled, which makes the content measure at the viewport
            // width instead of growing sideways. Only the vertical bar appears, and only when the
            // content is taller than the row.
            var scrollViewer = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = scrollContent
            };
            Grid.SetRow(scrollViewer, 1);
            root.Children.Add(scrollViewer);

            // The label sits in a trimming TextBlock, so if the button is squeezed the text ends
            // in an ellipsis instead of overflowing.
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
            // While ShowXMLVisible is false the button takes no space in the horizontal panel, so
            // the save button moves into its place against the right edge.
            showXmlButton.Bind(Visual.IsVisibleProperty, new Binding("ShowXMLVisible"));

            // The local Padding of 6,4 overrides the primary style's 16,6, because a local value
            // beats a style setter. MinWidth 120 matches the preview button so the two line up.
            var saveButton = new Button
            {
                Content = "Сохранить",
                HorizontalContentAlignment = HorizontalAlignment.Center,
                MinWidth = 120,
                Padding = new Thickness(6, 4, 6, 4),
                VerticalAlignment = VerticalAlignment.Center
            };
            saveButton.Classes.Add("primary");
            // Saving is driven entirely by the CreateXML command, and its CanExecute decides
            // whether the button is enabled.
            saveButton.Bind(Button.CommandProperty, new Binding("CreateXML"));

            var buttonsPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };
            Grid.SetColumn(buttonsPanel, 1);
            buttonsPanel.Children.Add(showXmlButton);
            buttonsPanel.Children.Add(saveButton);

            // The empty star column absorbs the spare width, which pushes the Auto column holding
            // the buttons to the right edge of the footer.
            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footerGrid.Children.Add(buttonsPanel);

            // White footer strip with only a top border, separating the actions from the scrolling
            // area above.
            var footer = new Border
            {
                Background = Brush.Parse("#FFFFFF"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14),
                Child = footerGrid
            };
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            // The root is returned without being attached anywhere. It becomes live only when the
            // caller assigns it to Content.
            return root;
        }
    }
}
