/*
 * Builds, entirely in code, an Avalonia window for entering payment amounts for a chosen month,
 * with a header, a scrollable card of fields and a Save/Cancel footer. InitializeComponent calls
 * BuildLayout. BuildLayout sets the window's own properties, registers brush resources and styles
 * on the window, and then assigns the control tree from BuildRoot as Content. Every input gets its
 * value and every button its command through bindings to named paths on the DataContext. Apart
 * from the static month table, the window holds no state of its own. The styles are matched by
 * control type and by the class names that the builder methods assign.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using PU.Models;
using System;
using System.Collections;

namespace PU.Views.FormsSZV_ISH
{
    public partial class SZV_ISH_7_Edit : Window
    {
        /// <summary>
        /// Month captions in calendar order, so a ComboBox index of 0 is the first month and 11 is
        /// the last. The month picker's SelectedIndex binding therefore carries a zero-based month
        /// number, not the text.
        /// </summary>
        static readonly string[] MonthNames =
        {
            "Январь", "Февраль", "Март", "Апрель", "Май", "Июнь",
            "Июль", "Август", "Сентябрь", "Октябрь", "Ноябрь", "Декабрь"
        };

        /// <summary>
        /// Creates the window's content by running the code builder rather than loading markup, so
        /// every control, style and resource below comes from BuildLayout.
        /// </summary>
        void InitializeComponent()
        {
            BuildLayout();
        }

        /// <summary>
        /// Sets the window-level appearance first, then resources and styles, and finally Content.
        /// Resources and styles are attached to the window, so they reach every control in the tree
        /// that BuildRoot returns.
        /// </summary>
        void BuildLayout()
        {
            Title = "Суммы выплат по доп. тарифу";
            Width = 700;
            Background = ParseBrush("#F1F5F9");
            // Loads the Inter font embedded as an Avalonia asset; child controls inherit this
            // family unless a style, such as the "code" TextBox style, replaces it.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = ParseBrush("#0F172A");
            // AssetLoader.Open reads the icon from the application's embedded assets. If the
            // resource is absent, opening it throws while the window is being built.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_DORLATO.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // With SizeToContent.Height the window takes its height from its content but keeps the
            // fixed 700 width. MaxHeight caps that growth, and past the cap the ScrollViewer in
            // the middle row scrolls instead.
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            // Resources are added before the styles and the content, so the theme brush lookups
            // made by controls in the tree find these window-level entries.
            AddResources();
            AddStyles();
            Content = BuildRoot();
        }

        void AddResources()
        {
            // Pairs of theme resource key and ARGB hex colour; in "#FF0052FF" the first byte FF is
            // alpha, so the brush is fully opaque. The keys override the theme's default brushes
            // for checked, hover, pressed and focused states of the standard controls. Keys must
            // stay distinct: Resources.Add rejects a key that is already present, so a duplicate
            // entry would throw when the window is created.
            var brushes = new (string Key, string Value)[]
            {
                ("CheckBoxCheckBackgroundFillChecked", "#FF0052FF"),
                ("CheckBoxCheckBackgroundStrokeChecked", "#FF0052FF"),
                ("CheckBoxCheckBackgroundFillCheckedPointerOver", "#FF0043D6"),
                ("CheckBoxCheckBackgroundStrokeCheckedPointerOver", "#FF0043D6"),
                ("CheckBoxCheckBackgroundFillCheckedPressed", "#FF0037B3"),
                ("CheckBoxCheckBackgroundStrokeCheckedPressed", "#FF0037B3"),
                ("CheckBoxCheckBackgroundStrokeUnchecked", "#FFCBD5E1"),
                ("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", "#FF94A3B8"),
                ("RadioButtonOuterEllipseCheckedStroke", "#FF0052FF"),
                ("RadioButtonOuterEllipseCheckedFill", "#FF0052FF"),
                ("RadioButtonOuterEllipseCheckedStrokePointerOver", "#FF0043D6"),
                ("RadioButtonOuterEllipseCheckedFillPointerOver", "#FF0043D6"),
                ("RadioButtonOuterEllipseCheckedStrokePressed", "#FF0037B3"),
                ("RadioButtonOuterEllipseCheckedFillPressed", "#FF0037B3"),
                ("RadioButtonOuterEllipseStroke", "#FFCBD5E1"),
                ("RadioButtonOuterEllipseStrokePointerOver", "#FF94A3B8"),
                ("TextControlBorderBrush", "#FFE2E8F0"),
                ("TextControlBorderBrushPointerOver", "#FFCBD5E1"),
                ("TextControlBorderBrushFocused", "#FF0052FF"),
                ("TextControlBackground", "#FFFFFFFF"),
                ("TextControlBackgroundPointerOver", "#FFFFFFFF"),
                ("TextControlBackgroundFocused", "#FFFFFFFF"),
                ("TextControlBackgroundDisabled", "#FFF1F5F9"),
                ("TextControlBorderBrushDisabled", "#FFE2E8F0"),
                ("TextControlPlaceholderForeground", "#FF64748B"),
                ("ComboBoxBorderBrush", "#FFE2E8F0"),
                ("ComboBoxBorderBrushPointerOver", "#FFCBD5E1"),
                ("ComboBoxBackground", "#FFFFFFFF"),
                ("ComboBoxBackgroundPointerOver", "#FFFFFFFF"),
                ("TabItemHeaderForegroundSelected", "#FF0052FF"),
                ("TabItemHeaderSelectedPipeFill", "#FF0052FF"),
                ("TabItemHeaderForegroundUnselected", "#FF64748B"),
                ("TabItemHeaderForegroundUnselectedPointerOver", "#FF0F172A"),
                ("ScrollBarThumbFill", "#FFCBD5E1"),
                ("ScrollBarThumbFillPointerOver", "#FF94A3B8"),
                ("ToggleSwitchFillOn", "#FF0052FF"),
                ("ToggleSwitchFillOnPointerOver", "#FF0043D6"),
                ("ToggleSwitchFillOnPressed", "#FF0037B3"),
                ("ToggleSwitchStrokeOff", "#FFCBD5E1"),
                ("ToggleSwitchStrokeOffPointerOver", "#FF94A3B8"),
                ("ToggleSwitchKnobFillOff", "#FF64748B"),
                ("ToggleSwitchKnobFillOffPointerOver", "#FF334155"),
            };

            // Each hex string becomes a SolidColorBrush stored under its key. Calling this method
            // a second time on the same window would try to add the same keys again and fail.
            foreach (var (key, value) in brushes)
                Resources.Add(key, new SolidColorBrush(Color.Parse(value)));
        }

        void AddStyles()
        {
            // Style for Border elements with the "card" class: white rounded panel with padding,
            // bottom margin and a two-layer soft shadow. The shadow colours use ARGB with a low
            // alpha byte, so they render as faint translucent shades.
            Styles.Add(MakeStyle(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            // A "divider" Border is a 1-pixel-high filled strip used as a horizontal rule; its
            // width comes from the layout around it.
            Styles.Add(MakeStyle(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, ParseBrush("#E2E8F0"))));

            // Heading text for the window header: larger semibold, kept on one line, and cut with
            // an ellipsis when it exceeds the available width.
            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // Field captions use the "label" class. NoWrap is the default here, so a caller that
            // needs multi-line text has to set TextWrapping locally, as FieldLabel does for long
            // captions. A local value overrides this style setter.
            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // ":disabled" is Avalonia's pseudo-class, matched through Class with the colon prefix.
            // A disabled label drops to half opacity while keeping its colour.
            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Base look for TextBoxes with the "input" class. The ":focus", ":disabled",
            // "multiline" and "readonly" styles that follow only add to or override parts of it
            // for those states.
            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Template() reaches into the TextBox's control template to recolour the border part
            // named PART_BorderElement while focused. Setting BorderBrush on the TextBox itself
            // would not reach that templated element in that state.
            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, ParseBrush("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1))));

            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // A read-only TextBox gets the pale fill on the control. The next style also paints
            // the templated border part, because that part draws its own background over the
            // control's.
            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC"))));

            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, ParseBrush("#F8FAFC"))));

            // Applies to every ComboBox in the window, including the month picker, without needing
            // a class. The horizontal padding keeps the selected text off the rounded edges.
            Styles.Add(MakeStyle(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));

            Styles.Add(MakeStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            // Applies to every NumericUpDown, including the two amount boxes. The "matrix" style
            // further down only adds margins and right alignment inside Grids carrying that class.
            Styles.Add(MakeStyle(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(MakeStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(MakeStyle(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(MakeStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(MakeStyle(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            Styles.Add(MakeStyle(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(MakeStyle(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));

            // Filled accent button. Hover and pressed colours are set by the following two styles
            // on the template's content presenter, because the theme paints those states there
            // rather than on the Button.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Under the pointer, the primary button's presenter switches to a darker blue while
            // the text stays white. The TextBlock foreground setter keeps the text colour on the
            // presenter's content.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));

            // Outlined neutral button, used here for the field-code button and the Cancel button.
            // Its hover and pressed states are restyled on PART_ContentPresenter in the two styles
            // that follow.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

            // Square 32x32 button with no padding; the next style shrinks any PathIcon inside it
            // to 12x12 so the glyph sits centred.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0))));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#334155"))));

            // Every disabled Button fades to half opacity, whatever other classes it carries.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(MakeStyle(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12d)));

            // "danger" only works together with "secondary". It appears after the plain secondary
            // styles, so its red foreground replaces their dark one when both match the same
            // button.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#DC2626"))));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));

            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));

            // Child() matches only Buttons that are direct children of a StackPanel with the
            // "actions" class. These buttons get a 40 height and stretch across the panel, and the
            // "compact" variant below lowers that to 36.
            Styles.Add(MakeStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            Styles.Add(MakeStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Descendant() lets this match NumericUpDowns at any depth under a Grid with the
            // "matrix" class, giving them small side margins and right-aligned numbers.
            Styles.Add(MakeStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            Styles.Add(MakeStyle(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6"))));
            // NthChild(2, 0) selects rows whose position is a multiple of two (2, 4, 6, …). Only
            // every second DataGrid row gets the pale fill, giving alternating stripes.
            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>().NthChild(2, 0), Set(DataGridRow.BackgroundProperty, ParseBrush("#F8FAFC"))));

            Styles.Add(MakeStyle(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));

            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d)));

            // Hover and selection colours go on the row template's BackgroundRectangle. Opacity is
            // forced to 1 because the theme draws that rectangle partly transparent in these
            // states.
            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, ParseBrush("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d)));

            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, ParseBrush("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d)));

            // A selected row keeps the normal dark text colour, so it reads as dark text on the
            // light selection fill set just above.
            Styles.Add(MakeStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));

            Styles.Add(MakeStyle(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

            // Text anywhere inside a DataGrid is set to 13-point dark text, which covers both cell
            // contents and any templated text blocks.
            Styles.Add(MakeStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

            Styles.Add(MakeStyle(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal)));

            // A "viewer" TextBox shows text with no visible box: transparent background on the
            // control, and the next style clears the templated border's fill and thickness as
            // well.
            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4))));

            Styles.Add(MakeStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, ParseBrush("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0))));

            Styles.Add(MakeStyle(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6))));

            Styles.Add(MakeStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            Styles.Add(MakeStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9"))));

            Styles.Add(MakeStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

            Styles.Add(MakeStyle(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));

            Styles.Add(MakeStyle(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            // The round look comes from a corner radius of half the 40-pixel side (20), which
            // turns the square button into a circle.
            Styles.Add(MakeStyle(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

            Styles.Add(MakeStyle(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

            Styles.Add(MakeStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));

            // Default for every Label; the "field" class style earlier adds zero padding and a top
            // margin on top of these values.
            Styles.Add(MakeStyle(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));

            Styles.Add(MakeStyle(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            Styles.Add(MakeStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Lays out the window in three grid rows. Row 0 holds the header, row 1 the scrolling card
        /// of fields, and row 2 the footer with the action buttons. Each part is placed with
        /// Grid.SetRow before being added.
        /// </summary>
        Control BuildRoot()
        {
            // Auto rows keep the header and footer at their natural height, and the star row gives
            // whatever height is left to the scrolling area. When the window hits MaxHeight, only
            // the middle row shrinks.
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

            var header = new TextBlock
            {
                Classes = { "h1" },
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Суммы выплат по доп. тарифу"
            };
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // Column 0 is a fixed 380 pixels for captions and column 1 takes the rest for inputs.
            // The first two rows are a fixed 44 pixels for the button and month picker, and the
            // last two are Auto so the long wrapped captions can grow them.
            var fields = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("380,*"),
                RowDefinitions = new RowDefinitions("44,44,Auto,Auto")
            };

            // No column is set on field labels, so they fall into the grid's default column 0.
            fields.Children.Add(FieldLabel("Код специальной оценки условий труда", 0, false));

            // The button's caption and command both come from bindings, so its text can change
            // with the data. The fixed width of 220 matches the other inputs in column 1.
            var codeButton = new Button
            {
                Classes = { "secondary" },
                FontSize = 12,
                HorizontalAlignment = HorizontalAlignment.Left,
                Padding = new Thickness(6, 4, 6, 4),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 220
            };
            Grid.SetColumn(codeButton, 1);
            Grid.SetRow(codeButton, 0);
            // Command and Content are bound to the paths radPanel1 and btnName, resolved against
            // the DataContext; whatever those return decides what clicking does and what the
            // button shows.
            codeButton.Bind(Button.CommandProperty, new Binding("radPanel1"));
            codeButton.Bind(ContentControl.ContentProperty, new Binding("btnName"));
            // A style local to this button makes the TextBlock generated for a string Content
            // wrap, so a long bound caption breaks onto more lines within the 220 width instead of
            // being cut.
            codeButton.Styles.Add(MakeStyle(x => x.OfType<Button>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            fields.Children.Add(codeButton);

            fields.Children.Add(FieldLabel("Месяц", 1, false));

            // Month picker placed in row 1, column 1. Its width matches the other inputs in the
            // same column.
            var monthBox = new ComboBox { HorizontalAlignment = HorizontalAlignment.Left };
            Grid.SetColumn(monthBox, 1);
            Grid.SetRow(monthBox, 1);
            // The selection travels as an index rather than text. With MonthNames in calendar
            // order, a source value of 2 selects the third entry and choosing the last month
            // writes back 11.
            monthBox.Bind(SelectingItemsControl.SelectedIndexProperty, new Binding("MonthesDDL_Ind"));
            monthBox.VerticalAlignment = VerticalAlignment.Center;
            monthBox.Width = 220;
            // Items is cast to IList so plain ComboBoxItems can be appended directly. The items
            // are added in the MonthNames order, which is what the index binding relies on.
            foreach (var month in MonthNames)
                ((IList)monthBox.Items).Add(new ComboBoxItem { Content = month });
            fields.Children.Add(monthBox);

            // The long statutory captions are built with wrap set to true. That local setting
            // lifts the label style's NoWrap so the text flows across several lines within the
            // 380-pixel column, and the Auto row grows to fit it.
            fields.Children.Add(FieldLabel("Сумма выплат и иных вознаграждений, начисленных в пользу физического лица, занятого на видах работ, указанных в пункте 1 части 1 статьи 30 Федерального закона от 28 декабря 2013 года № 400-ФЗ \"О страховых пенсиях\"", 2, true));
            // Each amount box sits beside its caption in the same row and binds its Value to the
            // given path, s_0_0 here and s_0_1 in row 3.
            fields.Children.Add(AmountBox("s_0_0", 2));

            fields.Children.Add(FieldLabel("Сумма выплат и иных вознаграждений, начисленных в пользу физического лица, занятого на видах работ, указанных в пунктах 2-18 части 1 статьи 30 Федерального закона от 28 декабря 2013 года № 400-ФЗ \"О страховых пенсиях\"", 3, true));
            fields.Children.Add(AmountBox("s_0_1", 3));

            // The fields grid sits inside a StackPanel in a "card" Border, so it takes the card's
            // padding, rounded white background and shadow from the style registered earlier.
            var card = new Border
            {
                Classes = { "card" },
                Child = new StackPanel { Spacing = 8, Children = { fields } }
            };

            // Horizontal scrolling is disabled, so the content is measured to the viewport width
            // and the long captions wrap instead of widening the form. Vertical scrolling appears
            // only when the content is taller than row 1.
            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new StackPanel
                {
                    Margin = new Thickness(28, 0, 28, 4),
                    Children = { card }
                }
            };
            Grid.SetRow(scroll, 1);
            root.Children.Add(scroll);

            // Save button with the accent style. Its command comes from the saveBtn path, and
            // MinWidth keeps both footer buttons at least equally wide.
            var saveButton = new Button { Classes = { "primary" } };
            saveButton.Bind(Button.CommandProperty, new Binding("saveBtn"));
            saveButton.Content = "Сохранить";
            saveButton.MinWidth = 120;
            saveButton.VerticalAlignment = VerticalAlignment.Center;

            var cancelButton = new Button { Classes = { "secondary" } };
            // Cancel is styled as a secondary button and bound to the closeBtn command path. It
            // sits after Save in the horizontal panel.
            cancelButton.Bind(Button.CommandProperty, new Binding("closeBtn"));
            cancelButton.Content = "Отмена";
            cancelButton.MinWidth = 120;
            cancelButton.VerticalAlignment = VerticalAlignment.Center;

            // Buttons are laid out left to right with 10 pixels between them. The panel does not
            // carry the "actions" class, so the height rule for actions buttons does not apply.
            var actions = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                Children = { saveButton, cancelButton }
            };
            // The footer grid has columns "*,Auto". Putting the button panel in the Auto column
            // leaves the star column empty, which pushes the buttons against the right edge.
            Grid.SetColumn(actions, 1);

            // White strip with a top border line and padding that matches the header's 28-pixel
            // side margins. It holds the two-column grid that aligns the buttons to the right.
            var footer = new Border
            {
                Background = ParseBrush("#FFFFFF"),
                BorderBrush = ParseBrush("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14),
                Child = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                    Children = { actions }
                }
            };
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            return root;
        }

        /// <summary>
        /// Creates a caption with the "label" style for the given grid row. When wrap is true, it
        /// also sets local wrapping, which overrides the style's single-line setting. The column is
        /// left at the default 0.
        /// </summary>
        static TextBlock FieldLabel(string text, int row, bool wrap)
        {
            var label = new TextBlock
            {
                Classes = { "label" },
                Text = text,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Only callers that pass true get wrapping; short captions stay on one line and are
            // cut with an ellipsis if they are too wide.
            if (wrap)
                label.TextWrapping = TextWrapping.Wrap;
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Creates a right-column number box bound to the given path, placed in the given row. It
        /// shows two decimals and has no spinner buttons, so values are typed rather than stepped.
        /// </summary>
        static NumericUpDown AmountBox(string path, int row)
        {
            // FormatString "0.00" always shows two decimals, so a value of 1234.5 displays as
            // 1234.50 with the separator taken from the control's number format. Text provides the
            // initial display before the bound Value arrives.
            var box = new NumericUpDown
            {
                FormatString = "0.00",
                HorizontalAlignment = HorizontalAlignment.Left,
                ShowButtonSpinner = false,
                Text = "0,00"
            };
            Grid.SetColumn(box, 1);
            Grid.SetRow(box, row);
            // Binding Value to path lets the source supply and receive the amount. Once the bound
            // value arrives, the shown text is regenerated from it through FormatString.
            box.Bind(NumericUpDown.ValueProperty, new Binding(path));
            box.VerticalAlignment = VerticalAlignment.Center;
            box.Width = 220;
            return box;
        }

        /// <summary>
        /// Wraps a selector lambda and any number of setters into one Style, keeping the setters in
        /// the order given. With no setters the result is an empty style that matches but changes
        /// nothing.
        /// </summary>
        static Style MakeStyle(Func<Selector, Selector> selector, params Setter[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        /// <summary>
        /// Shorthand that pairs a property with a value. The value must suit the property's type,
        /// or the style will fail when it is applied.
        /// </summary>
        static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Parses hex forms such as "#E2E8F0" or "#FF0052FF", as well as named colours such as
        /// "Transparent". An unparseable string throws while the window is being built.
        /// </summary>
        static IBrush ParseBrush(string value) => Brush.Parse(value);
    }
}
