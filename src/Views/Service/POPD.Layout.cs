/*
 * Builds the whole POPD window in code rather than markup. Populate is the single entry point: it
 * sets the window's own properties, then adds brush resources that override Fluent theme keys,
 * then a long list of styles, then the content tree. AddBrush, AddStyle, Set and ParseBrush are
 * small helpers that feed the resource and style builders. The content is a four-row grid made by
 * separate builder methods, each placing its own part. All data reaches the controls through
 * string-path bindings to the window's DataContext. The only shared state is the BrowseIconData
 * constant and the base URI passed from Populate to AddStyles for the monospace font.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.Service
{
    public partial class POPD : Window
    {
        /// <summary>
        /// Path data for the browse button: three circles of radius 1.6 centred at x = 2.6, 7 and
        /// 11.4 on y = 7, each closed from two half-arcs. The "icon" button style scales the
        /// PathIcon to 12 by 12.
        /// </summary>
        private const string BrowseIconData = "M1,7 A1.6,1.6 0 1 0 4.2,7 A1.6,1.6 0 1 0 1,7 Z M5.4,7 A1.6,1.6 0 1 0 8.6,7 A1.6,1.6 0 1 0 5.4,7 Z M9.8,7 A1.6,1.6 0 1 0 13,7 A1.6,1.6 0 1 0 9.8,7 Z";

        /// <summary>
        /// Works on a window that already exists and returns nothing. A second call on the same
        /// window would throw at the first AddBrush, because every resource key would already be
        /// present.
        /// </summary>
        internal static void Populate(IServiceProvider serviceProvider, POPD window)
        {
            // The base URI resolves the avares font reference. The "#Inter" fragment names the
            // family inside the Avalonia.Fonts.Inter asset folder.
            var baseUri = new Uri("avares://PU/Views/Service/POPD.axaml");

            window.Title = "ПО ПД - Проверка документов";
            // Sizes are in device-independent units. Together with CenterScreen below, the window
            // opens at 960 by 720 in the middle of the screen.
            window.Width = 960;
            window.Height = 720;
            // A six-digit hex value carries no alpha byte, so this page background is fully
            // opaque. The same #F1F5F9 is reused below for disabled text boxes and for secondary
            // button hover.
            window.Background = ParseBrush("#F1F5F9");
            window.FontFamily = new FontFamily(baseUri, "avares://Avalonia.Fonts.Inter/Assets#Inter");
            // FontSize and Foreground set here are inherited by every descendant that sets neither
            // locally nor through a style. Styles below lower the size to 13 or 12 for several
            // classes.
            window.FontSize = 14;
            // The same #0F172A text colour is repeated in many styles below. Changing the text
            // colour therefore means changing each of those occurrences as well as this one.
            window.Foreground = ParseBrush("#0F172A");
            // The icon is read from an embedded resource. It must be included as an Avalonia
            // resource at exactly this path for the window to be created.
            window.Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_DORLATO.ico")));
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Resources and styles are added to this window's own collections, so they affect only
            // this window and the controls inside it.
            AddResources(window.Resources);
            // The base URI goes to AddStyles only for the FontFamily of the "code" text box style.
            AddStyles(window.Styles, baseUri);

            // Bindings in the content are plain string paths resolved against the inherited
            // DataContext. Renaming a view-model property breaks the binding with no compile
            // error; the control just shows nothing.
            window.Content = BuildContent(serviceProvider);
        }

        /// <summary>
        /// Brush.Parse accepts hex strings such as "#F1F5F9" and named colours such as
        /// "Transparent".
        /// </summary>
        private static IBrush ParseBrush(string color) => Brush.Parse(color);

        /// <summary>
        /// Wraps a property and a value into a Setter. Sizes below are written as double literals
        /// such as 36d so that the value's type matches the double properties they set.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Every call creates its own brush, so two keys with the same colour do not share an
        /// instance.
        /// </summary>
        private static void AddBrush(IResourceDictionary resources, string key, uint color)
        {
            // Color.FromUInt32 reads the value as ARGB, so 0xFF0052FF is alpha FF, red 00, green
            // 52, blue FF. Add, unlike the indexer, throws when the same key is added twice, so
            // each key may appear only once below.
            resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(color) });
        }

        /// <summary>
        /// Setters are added in the order given, and the finished style goes to the collection
        /// passed in, which here is the window's Styles.
        /// </summary>
        private static void AddStyle(Styles styles, Func<Selector, Selector> selector, params SetterBase[] setters)
        {
            // The selector lambda receives the starting selector and returns the full chain. When
            // two styles set the same property on a control, the one added later wins, so the
            // order of the AddStyle calls matters.
            var style = new Style(selector);
            foreach (var setter in setters)
            {
                style.Setters.Add(setter);
            }
            styles.Add(style);
        }

        private static void AddResources(IResourceDictionary resources)
        {
            // Each key overrides the Fluent theme resource of the same name, because window
            // resources are found before the theme's. The keys must match the theme's names
            // exactly. A misspelled key raises no error; the theme colour is simply kept.
            AddBrush(resources, "CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            // The accent uses three shades throughout: 0xFF0052FF at rest, 0xFF0043D6 under the
            // pointer and 0xFF0037B3 when pressed. The primary button styles in AddStyles repeat
            // the same three as hex strings, so changing the accent means editing both places.
            AddBrush(resources, "CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            AddBrush(resources, "CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            AddBrush(resources, "CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            AddBrush(resources, "CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            AddBrush(resources, "CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            // Unchecked outlines use the grey 0xFFCBD5E1, darkening to 0xFF94A3B8 under the
            // pointer. The radio button, scroll bar and toggle switch keys below use the same
            // pair.
            AddBrush(resources, "CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            AddBrush(resources, "CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            // The radio button keys mirror the checkbox ones state for state, with the same
            // shades.
            AddBrush(resources, "RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            AddBrush(resources, "RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            AddBrush(resources, "RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            AddBrush(resources, "RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            AddBrush(resources, "RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            AddBrush(resources, "RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            AddBrush(resources, "RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            AddBrush(resources, "RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            // Only the focused border turns blue. The "input" style sets BorderBrush on the
            // TextBox itself, which is why its focus colour is set again on the template part.
            AddBrush(resources, "TextControlBorderBrush", 0xFFE2E8F0);
            AddBrush(resources, "TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush(resources, "TextControlBorderBrushFocused", 0xFF0052FF);
            // The rest, pointer-over and focused backgrounds are all white, so hovering or
            // focusing a text box does not change its fill. Only the disabled state turns grey.
            AddBrush(resources, "TextControlBackground", 0xFFFFFFFF);
            AddBrush(resources, "TextControlBackgroundPointerOver", 0xFFFFFFFF);
            AddBrush(resources, "TextControlBackgroundFocused", 0xFFFFFFFF);
            AddBrush(resources, "TextControlBackgroundDisabled", 0xFFF1F5F9);
            AddBrush(resources, "TextControlBorderBrushDisabled", 0xFFE2E8F0);
            AddBrush(resources, "TextControlPlaceholderForeground", 0xFF64748B);
            // The ComboBox style in AddStyles also sets the border and background directly on
            // every ComboBox. These keys hold the same colours for the pointer-over state.
            AddBrush(resources, "ComboBoxBorderBrush", 0xFFE2E8F0);
            AddBrush(resources, "ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush(resources, "ComboBoxBackground", 0xFFFFFFFF);
            AddBrush(resources, "ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            // Selected tab text and the selection pipe share the accent blue. Unselected text is
            // grey and darkens to the main text colour under the pointer.
            AddBrush(resources, "TabItemHeaderForegroundSelected", 0xFF0052FF);
            AddBrush(resources, "TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            AddBrush(resources, "TabItemHeaderForegroundUnselected", 0xFF64748B);
            AddBrush(resources, "TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            AddBrush(resources, "ScrollBarThumbFill", 0xFFCBD5E1);
            AddBrush(resources, "ScrollBarThumbFillPointerOver", 0xFF94A3B8);
            // The toggle switch uses the accent shades when on and the grey outline pair when off.
            AddBrush(resources, "ToggleSwitchFillOn", 0xFF0052FF);
            AddBrush(resources, "ToggleSwitchFillOnPointerOver", 0xFF0043D6);
            AddBrush(resources, "ToggleSwitchFillOnPressed", 0xFF0037B3);
            AddBrush(resources, "ToggleSwitchStrokeOff", 0xFFCBD5E1);
            AddBrush(resources, "ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
            // The off knob goes from 0xFF64748B to the darker 0xFF334155 under the pointer.
            AddBrush(resources, "ToggleSwitchKnobFillOff", 0xFF64748B);
            AddBrush(resources, "ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
        }

        /// <summary>
        /// Most selectors combine a type with a class, so a control is styled only when its Classes
        /// contain that name, as "card" does in BuildPathsCard. Selectors with a type only, such as
        /// ComboBox, CheckBox or DataGrid, apply to every such control in the window.
        /// </summary>
        private static void AddStyles(Styles styles, Uri baseUri)
        {
            // Thickness(24, 20, 24, 20) is left, top, right, bottom: 24 at the sides and 20 at the
            // top and bottom. The box shadow string holds two shadows separated by a comma, each
            // given as x offset, y offset, blur, spread and colour. A local Margin or Padding on a
            // card takes precedence over these style values.
            AddStyle(styles, x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

            // A 1-unit height with a filled background draws a horizontal line. No width is set,
            // so the line stretches across its parent.
            AddStyle(styles, x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, ParseBrush("#E2E8F0")));

            // NoWrap with CharacterEllipsis cuts a long text to one line ending in "…" instead of
            // growing the row height.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // The same as "h1" at a smaller size, plus vertical centring so the title lines up
            // with controls in the same row.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // With NoWrap and CharacterEllipsis, a label that is wider than its box is cut.
            // AddPathRow fixes its label width at 170, so a longer caption ends in an ellipsis.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // A pseudo-class is written through Class with a leading colon. It is listed after the
            // base "label" style, so it only adds opacity.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            // Matches "label" except that it does not centre vertically.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // The only text style here that wraps. The top margin of 4 separates the hint from the
            // control above it.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // MinHeight 36 with 7 units of top and bottom padding sets the single-line box height.
            // Vertical centring keeps the text in the middle when the box is taller than its
            // content.
            AddStyle(styles, x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // The focus colour is set on the template part, because the theme's focus state paints
            // PART_BorderElement directly. Setting BorderBrush on the TextBox alone would not
            // change the focused look. If the theme renames this part, the selector silently stops
            // matching.
            AddStyle(styles, x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, ParseBrush("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1)));

            // Disabled inputs fade to 0.6, while labels, buttons and date pickers fade to 0.5.
            AddStyle(styles, x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));

            // Added after "input", so for a box with both classes the Top alignment here replaces
            // Center, and text starts at the top and wraps.
            AddStyle(styles, x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

            // Added after "input", so a box with both classes gets #F8FAFC instead of white. The
            // path boxes in AddPathRow carry both classes and show this grey fill.
            AddStyle(styles, x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));

            // The fill is repeated on the template's border part as well, the same part the focus
            // style targets, so the read-only grey shows through the template.
            AddStyle(styles, x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, ParseBrush("#F8FAFC")));

            // No class is required, so every ComboBox in the window gets these values.
            AddStyle(styles, x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));

            // The disabled ComboBox uses the same 0.6 opacity as disabled inputs.
            AddStyle(styles, x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));

            // No class is required, so every NumericUpDown in the window gets these values. The
            // "matrix" rule further down adds margin and alignment inside such grids.
            AddStyle(styles, x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d));

            AddStyle(styles, x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            // Every date picker gets a fixed width of 170, the same as the path labels.
            AddStyle(styles, x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.WidthProperty, 170d),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14d));

            AddStyle(styles, x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            // Checkboxes use 13 for their text and radio buttons 14, and both centre vertically in
            // their row.
            AddStyle(styles, x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            AddStyle(styles, x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            // Every tab item gets a 40-unit minimum height, 14 units of horizontal padding and a
            // gap of 4 to the next tab.
            AddStyle(styles, x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 40d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));

            // The height is fixed at 40. The check button in BuildStatusBar adds a local MinWidth
            // of 130 on top of this style.
            AddStyle(styles, x => x.OfType<Button>().Class("primary"),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // The theme's hover and pressed states paint PART_ContentPresenter itself, so these
            // colours have to go on that part. TextBlock.Foreground is inherited, so setting it
            // here recolours the button text too.
            AddStyle(styles, x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

            // While a button is pressed the pointer is usually over it too, so both rules match.
            // This one is added later, which is why the pressed #0037B3 wins over the hover
            // #0043D6.
            AddStyle(styles, x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

            // Secondary buttons are 36 high. A secondary button placed directly in a StackPanel
            // with the "actions" class is raised to 40 by a later rule.
            AddStyle(styles, x => x.OfType<Button>().Class("secondary"),
                Set(Layoutable.HeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Hover adds a light grey fill and a darker border but keeps the text colour.
            AddStyle(styles, x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            // Added after the hover rule, so the pressed #E2E8F0 wins while both states match.
            AddStyle(styles, x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            // The browse button carries "secondary" and then "icon". Because this style is added
            // later, its zero padding and fixed 36 by 36 size replace the secondary padding of 16
            // at each side.
            AddStyle(styles, x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 36d),
                Set(Layoutable.HeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)));

            // Descendant matches a PathIcon at any depth inside the button, including one placed
            // as its Content.
            AddStyle(styles, x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#334155")));

            // Applies to every button. The check button is disabled while IsProcessing is true, so
            // it fades to half opacity during a check.
            AddStyle(styles, x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            // Gives every tooltip in the window dark text colours reversed: a near-black
            // background with white text, as on the browse button's tooltip.
            AddStyle(styles, x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12d));

            // This comes after the plain "secondary" style, so for a button with both classes the
            // red foreground replaces #0F172A.
            AddStyle(styles, x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#DC2626")));

            // The danger hover and pressed styles follow the secondary ones at 271 and 276. For a
            // danger button they therefore win over the grey background, border and text.
            AddStyle(styles, x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

            // Added after the danger hover rule, so its colours win while a danger button is
            // pressed.
            AddStyle(styles, x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

            // Child matches direct children only, so a button nested in another panel inside the
            // "actions" panel is not resized or stretched.
            AddStyle(styles, x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

            // This comes after the plain "actions" rule, so in a compact panel the 36 replaces the
            // 40.
            AddStyle(styles, x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d));

            // Column headings are centred both ways and cut with an ellipsis when the column is
            // too narrow.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // Row headings wrap instead of trimming, so a long heading makes its row taller.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // Descendant reaches a NumericUpDown at any depth in a "matrix" grid. Right-aligning
            // the content keeps the digits of a column lined up.
            AddStyle(styles, x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

            // Only horizontal grid lines are drawn, in #EEF2F6. The error table in BuildErrorsCard
            // sets BorderThickness 0 locally as well.
            AddStyle(styles, x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6")));

            // NthChild(2, 0) matches rows whose 1-based position equals 2n, which is the 2nd, 4th,
            // 6th and so on. Every other row gets the #F8FAFC stripe.
            AddStyle(styles, x => x.OfType<DataGridRow>().NthChild(2, 0),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));

            AddStyle(styles, x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));

            // Rows are at least 36 high; a wrapped description in the error table makes its row
            // taller.
            AddStyle(styles, x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d));

            // "BackgroundRectangle" must match the part name in the DataGrid row template. Opacity
            // 1 is set because the fill would otherwise be drawn at the template's own opacity.
            AddStyle(styles, x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, ParseBrush("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d));

            // Added after the pointer-over rule, so a selected row under the pointer keeps the
            // #E6EEFF selection fill.
            AddStyle(styles, x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, ParseBrush("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d));

            // Keeps the row text dark on the light #E6EEFF selection fill.
            AddStyle(styles, x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));

            // The cell border uses the same #EEF2F6 as the horizontal grid lines.
            AddStyle(styles, x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            AddStyle(styles, x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            // Field labels lose their padding and gain a top margin of 8 to space them from the
            // control above.
            AddStyle(styles, x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));

            AddStyle(styles, x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // Error text is red and semibold and cut to one line with an ellipsis.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // Unlike "error", this style sets no trimming, so a short required marker is shown in
            // full.
            AddStyle(styles, x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap));

            // The font list is tried from left to right, and the first family found is used,
            // ending with the generic monospace family.
            AddStyle(styles, x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily(baseUri, "Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal));

            // Together with the rule below, this makes a text box with "viewer" look like plain
            // text: transparent fill and no border.
            AddStyle(styles, x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4)));

            AddStyle(styles, x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, ParseBrush("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0)));

            // A corner radius of 16 gives the list the same corners as a card.
            AddStyle(styles, x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(16)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6)));

            AddStyle(styles, x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));

            // Hover and selection paint the item's content presenter, as the button states above
            // do.
            AddStyle(styles, x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")));

            // Added after the hover rule, so a selected item under the pointer keeps the #E6EEFF
            // fill.
            AddStyle(styles, x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            // Foreground is the moving bar and Background the track. The indeterminate bar in the
            // status bar uses this look.
            AddStyle(styles, x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));

            AddStyle(styles, x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));

            // A width and height of 40 with a corner radius of 20, half the side, turns the button
            // into a circle.
            AddStyle(styles, x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold));

            // Thickness(0, 0, 0, 1) draws only a bottom border under the menu bar.
            AddStyle(styles, x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            AddStyle(styles, x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));
        }

        private static Control BuildContent(IServiceProvider serviceProvider)
        {
            // Four rows: paths, status bar, error table, action buttons. Only the third row is
            // star-sized, so the error table takes whatever height is left after the three Auto
            // rows.
            var root = new Grid
            {
                Margin = new Thickness(28, 20, 28, 20),
                RowDefinitions = new RowDefinitions("Auto,Auto,*,Auto")
            };

            // Each builder sets its own Grid.Row (0 to 3). The order of Children.Add therefore
            // does not decide where a part appears.
            root.Children.Add(BuildPathsCard());
            root.Children.Add(BuildStatusBar());
            root.Children.Add(BuildErrorsCard(serviceProvider));
            root.Children.Add(BuildActions());

            return root;
        }

        /// <summary>
        /// The grid has three columns (Auto label, star text box, Auto button) and two rows, one
        /// for each path.
        /// </summary>
        private static Border BuildPathsCard()
        {
            // The text box column takes whatever width is left. At the initial 960 width: 960
            // minus the root margins of 56 gives 904. Minus the card border of 2 and padding of 48
            // gives 854. Minus the label column of 170 plus 12 gives 672. Minus the 36 button
            // gives 636. Minus the box's right margin of 8 leaves 628 for the box.
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"),
                RowDefinitions = new RowDefinitions("Auto,Auto")
            };

            // The first row carries a bottom margin of 10 to space it from the second. The second
            // row uses zero, so the card padding alone closes the card.
            AddPathRow(grid, 0, "Путь к popd-checker:", "PopdExecutablePath", "Путь к исполняемому файлу...", "OnSelectPopdClicks",
                new Thickness(0, 0, 12, 10), new Thickness(0, 0, 8, 10), new Thickness(0, 0, 0, 10));
            // The second row uses the same label, box and button layout, bound to InputFilePath
            // and OnSelectXmlClicks.
            AddPathRow(grid, 1, "Файл (XML):", "InputFilePath", "Путь к XML файлу...", "OnSelectXmlClicks",
                new Thickness(0, 0, 12, 0), new Thickness(0, 0, 8, 0), new Thickness(0));

            var card = new Border
            {
                Classes = { "card" },
                Child = grid
            };
            // Places the card in root row 0, the first Auto row.
            Grid.SetRow(card, 0);
            return card;
        }

        /// <summary>
        /// Adds a label, a bound read-only text box and a browse button in columns 0, 1 and 2 of
        /// the given row. pathProperty and browseCommand are binding paths, not values.
        /// </summary>
        private static void AddPathRow(Grid grid, int row, string caption, string pathProperty, string watermark, string browseCommand,
            Thickness labelMargin, Thickness boxMargin, Thickness buttonMargin)
        {
            var label = new TextBlock
            {
                Width = 170,
                Margin = labelMargin,
                Classes = { "label" },
                Text = caption
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            grid.Children.Add(label);

            // IsReadOnly stops typing, so the shown path changes only when the view model changes
            // the bound property, for example through the browse command.
            var box = new TextBox
            {
                Margin = boxMargin,
                Classes = { "input", "readonly" },
                IsReadOnly = true,
                Watermark = watermark
            };
            box.Bind(TextBox.TextProperty, new Binding(pathProperty));
            Grid.SetRow(box, row);
            Grid.SetColumn(box, 1);
            grid.Children.Add(box);

            // Geometry.Parse runs once for each row, so each button gets its own geometry.
            // Malformed path data would throw here and stop the window from being built.
            var browse = new Button
            {
                Margin = buttonMargin,
                Classes = { "secondary", "icon" },
                Content = new PathIcon { Data = Geometry.Parse(BrowseIconData) }
            };
            // The command is looked up by name on the DataContext. browseCommand must be the exact
            // property name, for example "OnSelectPopdClicks".
            browse.Bind(Button.CommandProperty, new Binding(browseCommand));
            // The tooltip text is shown with the dark ToolTip style from AddStyles.
            ToolTip.SetTip(browse, "Обзор");
            Grid.SetRow(browse, row);
            Grid.SetColumn(browse, 2);
            grid.Children.Add(browse);
        }

        /// <summary>
        /// The first column is star-sized, so the status text takes all width left over by the
        /// three Auto columns and wraps inside it.
        /// </summary>
        private static Grid BuildStatusBar()
        {
            var bar = new Grid
            {
                Margin = new Thickness(4, 0, 0, 16),
                ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto")
            };
            Grid.SetRow(bar, 1);

            // This block has no style class. Its size, weight and colour are set locally and
            // override the inherited window values.
            var status = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                FontSize = 14,
                FontWeight = FontWeight.SemiBold,
                Foreground = ParseBrush("#0F172A"),
                TextWrapping = TextWrapping.Wrap
            };
            status.Bind(TextBlock.TextProperty, new Binding("StatusMessage"));
            Grid.SetColumn(status, 0);
            bar.Children.Add(status);

            // Its left margin of 10 separates it from the status text.
            var saveHtml = new Button
            {
                Margin = new Thickness(10, 0, 0, 0),
                Classes = { "secondary" },
                Content = "Сохранить УПП как HTML"
            };
            saveHtml.Bind(Button.CommandProperty, new Binding("SaveHtmlCommand"));
            // Shown only while CanSaveHtml is true; when hidden, its Auto column collapses to zero
            // width.
            saveHtml.Bind(Visual.IsVisibleProperty, new Binding("CanSaveHtml"));
            Grid.SetColumn(saveHtml, 1);
            bar.Children.Add(saveHtml);

            // MinWidth 130 keeps the button from shrinking below that width even when its text is
            // short.
            var check = new Button
            {
                MinWidth = 130,
                Margin = new Thickness(10, 0, 10, 0),
                Classes = { "primary" },
                Content = "Проверить"
            };
            check.Bind(Button.CommandProperty, new Binding("CheckCommand"));
            // The "!" in the path negates the bound value. The button is disabled for as long as
            // IsProcessing is true, so a second check cannot be started while one is running.
            check.Bind(InputElement.IsEnabledProperty, new Binding("!IsProcessing"));
            Grid.SetColumn(check, 2);
            bar.Children.Add(check);

            // A fixed 100 by 4 strip. Its corner radius comes from the ProgressBar style.
            var progress = new ProgressBar
            {
                Width = 100,
                Height = 4,
                Margin = new Thickness(6, 0, 0, 0),
                IsIndeterminate = true
            };
            // Bound to the same flag as the check button, so the indeterminate bar is visible
            // exactly while the check button is disabled.
            progress.Bind(Visual.IsVisibleProperty, new Binding("IsProcessing"));
            Grid.SetColumn(progress, 3);
            bar.Children.Add(progress);

            return bar;
        }

        /// <summary>
        /// AutoGenerateColumns is false, so only the three columns declared below appear. Each item
        /// in Errors must expose ErrorCode, CheckId and Description for its cells to show text.
        /// </summary>
        private static Border BuildErrorsCard(IServiceProvider serviceProvider)
        {
            var errors = new DataGrid
            {
                AutoGenerateColumns = false,
                BorderThickness = new Thickness(0)
            };
            errors.Bind(DataGrid.ItemsSourceProperty, new Binding("Errors"));
            // Row 1 of the inner grid is the star row. The table fills the card's remaining height
            // and scrolls inside it, while the empty Auto row 0 takes no height.
            Grid.SetRow(errors, 1);

            // Code and ID take fixed widths of 90 and 160, and Description takes the rest. At the
            // initial 960 width the card content is 904 minus the border of 2 and the inner margin
            // of 24, which is 878, so Description gets about 628.
            errors.Columns.Add(new DataGridTextColumn
            {
                Width = new DataGridLength(90),
                Binding = new Binding("ErrorCode"),
                Header = "Код"
            });
            errors.Columns.Add(new DataGridTextColumn
            {
                Width = new DataGridLength(160),
                Binding = new Binding("CheckId"),
                Header = "ID Проверки"
            });
            // The [!TextBlock.TextProperty] indexer creates a binding, like calling Bind. The
            // template makes a new TextBlock for each cell, and the binding reads Description from
            // that cell's row item. Wrap lets long descriptions grow the row height.
            errors.Columns.Add(new DataGridTemplateColumn
            {
                Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                Header = "Описание",
                CellTemplate = new FuncDataTemplate<object>((item, ns) => new TextBlock
                {
                    TextWrapping = TextWrapping.Wrap,
                    [!TextBlock.TextProperty] = new Binding("Description")
                })
            });

            // A margin of 12 replaces the card padding that is set to zero below, so the table
            // sits closer to the card edge than the content of other cards.
            var inner = new Grid
            {
                Margin = new Thickness(12),
                RowDefinitions = new RowDefinitions("Auto,*")
            };
            inner.Children.Add(errors);

            // The local Padding of 0 overrides the card style's 24 and 20. The local Margin
            // repeats the style's bottom 16.
            var card = new Border
            {
                Margin = new Thickness(0, 0, 0, 16),
                Padding = new Thickness(0),
                Classes = { "card" },
                Child = inner
            };
            // Row 2 is the root's only star row, so this card stretches to fill the height left
            // over.
            Grid.SetRow(card, 2);
            return card;
        }

        /// <summary>
        /// The panel is horizontal and right-aligned, with a gap of 10 between buttons. A hidden
        /// button takes no width, so the clear button then sits at the right edge alone.
        /// </summary>
        private static StackPanel BuildActions()
        {
            var actions = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };
            // Row 3 is Auto, so the panel takes only the height of its buttons.
            Grid.SetRow(actions, 3);

            var openHtml = new Button
            {
                Classes = { "secondary" },
                Content = "Открыть УПП HTML"
            };
            openHtml.Bind(Button.CommandProperty, new Binding("OpenHtmlCommand"));
            // Shown only while CanOpenHtml is true. The clear button below has no visibility
            // binding and is always shown.
            openHtml.Bind(Visual.IsVisibleProperty, new Binding("CanOpenHtml"));
            actions.Children.Add(openHtml);

            var clear = new Button
            {
                Classes = { "secondary" },
                Content = "Очистить список"
            };
            // The clear button runs ClearErrorsCommand from the DataContext.
            clear.Bind(Button.CommandProperty, new Binding("ClearErrorsCommand"));
            actions.Children.Add(clear);

            return actions;
        }
    }
}
