/*
 * Builds a fixed-width window in code for choosing an XML file and printing from it, with no XAML
 * markup. The constructor sets the window's own properties, then registers brush overrides and a
 * set of styles on the window, builds the control tree, and only then assigns the view model as
 * DataContext. The bindings inside the tree have no source until that assignment, and they then
 * resolve against the view model's CurrentPath, SelectFileBtn and PrintBtn members. When the
 * window closes, whether through the Close button or otherwise, the Closed handler asks the view
 * model to save its settings.
 */
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using Avalonia;
using System;

namespace PU.Views.FormsPredPens
{
    public partial class PredPensSpravka_ImportXML : Window
    {
        /// <summary>
        /// Sets window-level appearance first, since FontFamily, FontSize and Foreground are
        /// inherited properties that every text-bearing control below picks up unless a style
        /// overrides it.
        /// </summary>
        public PredPensSpravka_ImportXML()
        {
            Title = "Печать СППВ из XML файла";
            Width = 700;
            // Brush.Parse turns the hex string into a brush for the whole window surface, which
            // shows around the card and behind the header.
            Background = Brush.Parse("#F1F5F9");
            // The avares URI loads the font from embedded assets of the Avalonia.Fonts.Inter
            // assembly, and the part after '#' selects the family name inside that asset folder.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Brush.Parse("#0F172A");
            // Loads the icon from this application's own embedded assets through AssetLoader,
            // using the same avares scheme as the font.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // With SizeToContent limited to Height, the width stays at the fixed 700 while the
            // height follows the content.
            SizeToContent = Avalonia.Controls.SizeToContent.Height;
            // Caps the content-driven height: once the content would exceed 800, the window stops
            // growing and the star-sized middle row of the root grid shrinks, so its ScrollViewer
            // starts scrolling while header and footer stay in view.
            MaxHeight = 800;
            // Resources and styles are added to the window itself, so they apply to every control
            // created by CreateContent and take precedence over the application theme for this
            // window only.
            AddThemeResources();
            AddStyles();
            // Content is built before DataContext is set, and DataContext is inherited down the
            // tree, so the Bindings created in CreateContent pick up the view model as soon as it
            // is assigned below.
            Content = CreateContent();
            // The view model receives this window; its settings are saved when the window closes
            // (moved here from PredPensSpravka_ImportXML.axaml.cs, whose XAML loader has no layout).
            DataContext = new PU.ViewModels.PredPensSpravka_ImportXMLViewModel(this);
            // Closed fires however the window is closed, including the Close button's call to
            // Close(). The 'as' cast with '?.' skips the save when DataContext is null or no
            // longer this view model type.
            Closed += (s, e) =>
            {
                (DataContext as PU.ViewModels.PredPensSpravka_ImportXMLViewModel)?.Save_Settings();
            };
        }

        /// <summary>
        /// Wraps one color in a SolidColorBrush and stores it under a resource key.
        /// Color.FromUInt32 reads the number as 0xAARRGGBB, so the leading FF in every value passed
        /// here makes the brush fully opaque.
        /// </summary>
        private void AddBrush(string key, uint color)
        {
            // Uses Add rather than the indexer, so each key is meant to be registered once per
            // window.
            Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }

        /// <summary>
        /// Overrides theme brush keys for check boxes, radio buttons, text inputs, combo boxes,
        /// tabs, scroll bars and toggle switches. Resource lookup walks from a control up to the
        /// window before it reaches the application theme, so these keys replace the theme's values
        /// inside this window.
        /// </summary>
        private void AddThemeResources()
        {
            // For each control state, the checked fill and stroke get the same value, and
            // pointer-over and pressed each use their own value, giving three shades per
            // interactive state.
            AddBrush("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            AddBrush("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            // Unchecked states only override the stroke; the unchecked fill keeps the theme's
            // value.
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
            // Text box borders change by state: a base value, a pointer-over value and a focused
            // value, while the backgrounds for normal, pointer-over and focused stay the same.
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
        /// Shorthand so the style table in AddStyles reads as one property-value pair per line; it
        /// only forwards to the Setter constructor.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value)
        {
            return new Setter(property, value);
        }

        /// <summary>
        /// Parses either a hex string such as "#E2E8F0" or a named color such as "Transparent",
        /// both of which appear in the styles below.
        /// </summary>
        private static IBrush BrushOf(string color)
        {
            return Brush.Parse(color);
        }

        /// <summary>
        /// Builds one Style from a selector lambda and any number of setters, then appends it to
        /// the window's Styles. The lambda receives a null-based Selector to chain from, so a call
        /// such as x =&gt; x.OfType&lt;Border&gt;().Class("card") produces the selector
        /// Border.card.
        /// </summary>
        private void AddStyle(Func<Selector, Selector> selector, params Setter[] setters)
        {
            // The Style constructor invokes the selector lambda right away to build the selector.
            var style = new Style(selector);
            foreach (var setter in setters)
                style.Setters.Add(setter);
            // Styles are appended in call order, and when two matching styles set the same
            // property with equal specificity, the one added later wins; the order of calls in
            // AddStyles therefore matters.
            Styles.Add(style);
        }

        /// <summary>
        /// Registers every style for the window in one pass. Plain class names (such as "card" or
        /// "primary") must be added to a control's Classes to match, while names starting with ':'
        /// are pseudo-classes such as :disabled, :focus, :pointerover, :pressed and :selected that
        /// controls set on themselves. Template() selectors reach into a control's template and
        /// match only when the template has a part with the given type and name.
        /// </summary>
        private void AddStyles()
        {
            // The card padding of 24 horizontally and 20 vertically, plus the 1-pixel border, is
            // what the content of CreateContent sits inside; the two box shadows are layered in
            // the order listed.
            AddStyle(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, BrushOf("#FFFFFF")),
                Set(Border.BorderBrushProperty, BrushOf("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));
            // Height 1 with a background draws a horizontal rule; a divider needs no child.
            AddStyle(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1.0),
                Set(Border.BackgroundProperty, BrushOf("#E2E8F0")));
            AddStyle(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, BrushOf("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, BrushOf("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            AddStyle(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, BrushOf("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            // Chaining two Class calls requires both to match, so only a TextBlock with the
            // "label" class that is also disabled gets half opacity.
            AddStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, BrushOf("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12.0),
                Set(TextBlock.ForegroundProperty, BrushOf("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
            // MinHeight 36 rather than Height lets multi-line text boxes grow while single-line
            // ones keep a common minimum.
            AddStyle(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // Focus recoloring targets the Border named PART_BorderElement inside the TextBox
            // template instead of the TextBox itself; if a template has no part with that name and
            // type, this style matches nothing.
            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, BrushOf("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1)));
            // Disabled inputs fade to 0.6 opacity, while labels, numeric inputs and buttons use
            // 0.5.
            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));
            AddStyle(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));
            // Read-only shading is set both on the TextBox and on its template Border in the next
            // style, so the shade shows whichever of the two the template uses to paint its
            // background.
            AddStyle(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#F8FAFC")));
            AddStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, BrushOf("#F8FAFC")));
            AddStyle(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0)));
            AddStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));
            AddStyle(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0));
            AddStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14.0));
            AddStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13.0));
            AddStyle(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0));
            AddStyle(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));
            // Primary buttons get a filled background, white text and no border; content is
            // centered both ways so fixed-width buttons such as the 100-wide Select button keep
            // their caption in the middle.
            AddStyle(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // Hover and pressed colors go on the template's PART_ContentPresenter, the element
            // that paints the button background, and the foreground is restated so text stays
            // white in those states.
            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, BrushOf("#0043D6")),
                Set(TextBlock.ForegroundProperty, BrushOf("#FFFFFF")));
            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, BrushOf("#0037B3")),
                Set(TextBlock.ForegroundProperty, BrushOf("#FFFFFF")));
            // Secondary buttons are outlined: white fill, 1-pixel border and smaller 13-point
            // text; the Print and Close buttons in the footer use this class.
            AddStyle(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, BrushOf("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, BrushOf("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, BrushOf("#0F172A")));
            AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, BrushOf("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, BrushOf("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, BrushOf("#0F172A")));
            // Icon buttons are fixed at 32 by 32 with no padding, and the next style shrinks any
            // PathIcon inside them to 12 by 12.
            AddStyle(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32.0),
                Set(Layoutable.HeightProperty, 32.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)));
            // Descendant matches a PathIcon at any depth inside the icon button, not only a direct
            // child.
            AddStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12.0),
                Set(Layoutable.HeightProperty, 12.0),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#334155")));
            // Applies to every disabled Button whatever its classes, on top of the class-specific
            // looks above.
            AddStyle(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12.0));
            // Needs both "secondary" and "danger"; it is added after the plain secondary style, so
            // its foreground wins over that style's foreground.
            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#DC2626")));
            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, BrushOf("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, BrushOf("#FECACA")),
                Set(TextBlock.ForegroundProperty, BrushOf("#B91C1C")));
            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, BrushOf("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, BrushOf("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, BrushOf("#B91C1C")));
            // Child matches only buttons placed directly in an "actions" panel, stretching them to
            // full width at height 40.
            AddStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40.0),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            // A panel carrying both "actions" and "compact" matches this rule as well as the
            // previous one; being more specific and added later, its height of 36 replaces 40.
            AddStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36.0));
            AddStyle(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, BrushOf("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, BrushOf("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
            // Numeric inputs anywhere inside a Grid with the "matrix" class get a 4-pixel side
            // margin and right-aligned content.
            AddStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));
            AddStyle(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, BrushOf("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, BrushOf("#EEF2F6")));
            // NthChild(2, 0) selects positions 2n, that is the 2nd, 4th, 6th row and so on, giving
            // those rows a shaded background while the others keep the white RowBackground from
            // the DataGrid style.
            AddStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                Set(DataGridRow.BackgroundProperty, BrushOf("#F8FAFC")));
            AddStyle(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0)));
            AddStyle(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36.0));
            // Hover and selection recolor the Rectangle named BackgroundRectangle in the row
            // template, and opacity 1 makes that fill show at full strength.
            AddStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, BrushOf("#F1F5F9")),
                Set(Visual.OpacityProperty, 1.0));
            AddStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, BrushOf("#E6EEFF")),
                Set(Visual.OpacityProperty, 1.0));
            // Keeps text in selected rows at the normal text color.
            AddStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")));
            AddStyle(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, BrushOf("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0)));
            AddStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, BrushOf("#0F172A")));
            AddStyle(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#64748B")));
            AddStyle(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, BrushOf("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, BrushOf("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, BrushOf("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap));
            // The font family string lists several monospace families in order, and the first one
            // available on the machine is used.
            AddStyle(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal));
            // Together with the template rule that follows, a "viewer" TextBox loses its
            // background and border so it reads as plain text.
            AddStyle(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, BrushOf("Transparent")),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4)));
            AddStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, BrushOf("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0)));
            AddStyle(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6)));
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13.0));
            // As with buttons, hover and selection color the item's template ContentPresenter
            // rather than the ListBoxItem itself.
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, BrushOf("#F1F5F9")));
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, BrushOf("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, BrushOf("#0F172A")));
            AddStyle(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));
            AddStyle(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13.0));
            AddStyle(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40.0),
                Set(Layoutable.HeightProperty, 40.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold));
            AddStyle(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, BrushOf("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, BrushOf("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0)));
            AddStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#0F172A")));
            // A general Label rule added after the Label.field rule; both set the same font size
            // and foreground, so their order has no visible effect.
            AddStyle(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.ForegroundProperty, BrushOf("#64748B")));
            AddStyle(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
        }

        /// <summary>
        /// Builds the whole control tree and returns its root; the constructor assigns it as
        /// Content. Layout is a three-row grid: header, a scrollable body holding one card with the
        /// file picker, and a footer with the Print and Close buttons. Command and text bindings
        /// are created here but stay without a source until the constructor sets DataContext.
        /// </summary>
        private Control CreateContent()
        {
            // Auto rows size to the header and footer, and the star row gives all remaining height
            // to the scrollable body, so only the middle part scrolls when MaxHeight is reached.
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

            // The 28 left margin matches the body's 28 margin and the footer's 28 padding, so
            // header, card and footer buttons share the same side edges.
            var header = new TextBlock
            {
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Печать СППВ из XML-файла"
            };
            // The "h1" style disables wrapping and trims with an ellipsis, so a long header stays
            // on one line within the 700-wide window.
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // Disabling the horizontal bar constrains the body to the viewport width, so children
            // are measured to fit instead of being given unlimited width.
            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            Grid.SetRow(scroll, 1);
            root.Children.Add(scroll);

            // Bottom margin is 4, while the card's own style adds 16 below it.
            var body = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
            scroll.Content = body;

            // The Border only gets its look from the "card" style: background, border, 16 corner
            // radius, padding and shadow all come from there.
            var card = new Border();
            card.Classes.Add("card");
            body.Children.Add(card);

            var cardPanel = new StackPanel { Spacing = 8 };
            card.Child = cardPanel;

            // Two columns, a fixed 110 for the label and the rest for the path controls, in a
            // single 44-high row. At the 700 window width, the card content is 700 - 56 - 2 - 48 =
            // 594 wide, leaving 484 for column 1, enough for the 370-wide path box, the 10 spacing
            // and the 100-wide button (480 in total).
            var fileGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("110,*"),
                RowDefinitions = new RowDefinitions("44")
            };
            cardPanel.Children.Add(fileGrid);

            var pathLabel = new TextBlock
            {
                Text = "Путь к файлу:",
                VerticalAlignment = VerticalAlignment.Center
            };
            pathLabel.Classes.Add("label");
            Grid.SetRow(pathLabel, 0);
            fileGrid.Children.Add(pathLabel);

            var pathPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(pathPanel, 1);
            Grid.SetRow(pathPanel, 0);
            fileGrid.Children.Add(pathPanel);

            // The path box is read-only, so the user can't type a path; it only shows what the
            // view model puts in CurrentPath. Its width is fixed at 370 instead of stretching.
            var pathBox = new TextBox
            {
                IsReadOnly = true,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 370
            };
            pathBox.Classes.Add("input");
            pathBox.Classes.Add("readonly");
            // Relative Binding on CurrentPath, resolved against the inherited DataContext once the
            // constructor sets it.
            pathBox.Bind(TextBox.TextProperty, new Binding("CurrentPath"));
            pathPanel.Children.Add(pathBox);

            // The explicit Padding set here takes precedence over the padding from the "primary"
            // style, while that style still supplies background, corners and colors.
            var selectButton = new Button
            {
                Content = "Выбрать...",
                Padding = new Thickness(6, 4),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 100
            };
            selectButton.Classes.Add("primary");
            // The command comes from the view model's SelectFileBtn property; until DataContext is
            // set the button has no command.
            selectButton.Bind(Button.CommandProperty, new Binding("SelectFileBtn"));
            pathPanel.Children.Add(selectButton);

            // Set directly instead of through a style: white fill with a 1-pixel top border that
            // separates the footer from the scrolling body.
            var footer = new Border
            {
                Background = BrushOf("#FFFFFF"),
                BorderBrush = BrushOf("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14)
            };
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            // The empty star column takes all spare width, pushing the Auto column with the
            // buttons to the right edge.
            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footer.Child = footerGrid;

            var buttonsPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };
            // Placing the panel in column 1 is what right-aligns the two buttons.
            Grid.SetColumn(buttonsPanel, 1);
            footerGrid.Children.Add(buttonsPanel);

            // Print is styled as a secondary button, and its command is bound to the view model's
            // PrintBtn.
            var printButton = new Button
            {
                Content = "Печать",
                MinWidth = 120,
                Padding = new Thickness(6, 4),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 100
            };
            printButton.Classes.Add("secondary");
            printButton.Bind(Button.CommandProperty, new Binding("PrintBtn"));
            buttonsPanel.Children.Add(printButton);

            // Close has no command binding and is wired by a Click handler instead.
            var closeButton = new Button
            {
                Content = "Закрыть",
                MinWidth = 120,
                Padding = new Thickness(6, 4),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 100
            };
            closeButton.Classes.Add("secondary");
            // A "$parent[Window]" path needs the XAML type resolver, so the button closes the window itself.
            closeButton.Click += (s, e) => Close();
            buttonsPanel.Children.Add(closeButton);

            // The root grid becomes the window Content; all other controls built here are
            // reachable only through it.
            return root;
        }
    }
}
