/*
 * Builds the whole editing form for one economic-activity entry in code, with no markup.
 * BuildLayout sets the window's size and typography, fills the window's resource dictionary with
 * brush overrides for theme keys, registers a long list of class-based styles, and then assembles
 * the visual tree. Every input control is bound by path name to the window's data context, and the
 * footer button is bound to a command, so the view keeps no data of its own. The helpers are
 * static and share no fields; all per-window state lives in the passed window's Resources, Styles
 * and Content.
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
using Avalonia.Styling;

namespace PU.Views.FormsRSW1_2014.Razd_3
{
    public partial class RSW2014_3_4_Edit : Window
    {
        /// <summary>
        /// Mutates the given window in place in a fixed sequence: window properties, brush
        /// resources, styles, content, then name scope. Because AddBrush uses Add rather than the
        /// indexer, running this twice on the same window would throw at the first repeated
        /// resource key.
        /// </summary>
        internal static void BuildLayout(IServiceProvider serviceProvider, RSW2014_3_4_Edit window)
        {
            window.Title = "Раздел 3.4 — вид экономической деятельности";
            window.Width = 700.0;
            window.Background = ParseBrush("#F1F5F9");
            // The avares URI points at font assets embedded in the Avalonia.Fonts.Inter assembly,
            // and the part after '#' names the family. The family inherits down to every child
            // unless a style sets another, as the "code" TextBox style does.
            window.FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            window.FontSize = 14.0;
            window.Foreground = ParseBrush("#0F172A");
            // Height follows the content up to the 800 cap, while width stays fixed at 700. Once
            // content would exceed 800, the star row in CreateContent shrinks and its ScrollViewer
            // starts scrolling, while the header and footer rows stay in view.
            window.SizeToContent = SizeToContent.Height;
            window.MaxHeight = 800.0;

            AddBrushResources(window);
            AddStyles(window);
            window.Content = CreateContent();

            // None of the controls built in CreateContent is given a Name, so this scope is
            // attached and completed with no entries registered in it.
            var nameScope = new NameScope();
            NameScope.SetNameScope(window, nameScope);
            nameScope.Complete();
        }

        private static IBrush ParseBrush(string color) => Brush.Parse(color);

        private static void AddBrush(RSW2014_3_4_Edit window, string key, uint color)
        {
            // Color.FromUInt32 reads the value as packed 0xAARRGGBB. ResourceDictionary.Add throws
            // on a key that is already present, so each key may appear only once per window.
            window.Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }

        /// <summary>
        /// The selector function receives a starting selector and chains onto it, for example
        /// x.OfType&lt;Border&gt;().Class("card") for Border.card. Setters are added in argument
        /// order, and each value reaches Setter as object with no conversion here, so it must
        /// already be of the property's type, such as a double for FontSize.
        /// </summary>
        private static Style CreateStyle(Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            var style = new Style(selector);
            foreach (var (property, value) in setters)
            {
                style.Setters.Add(new Setter(property, value));
            }
            return style;
        }

        private static void AddBrushResources(RSW2014_3_4_Edit window)
        {
            // Control templates look these keys up from the control outward, so entries on the
            // window are found before application-level ones and override the theme's brushes only
            // inside this window. CheckBox, RadioButton and ToggleSwitch reuse the same value for
            // each of their checked, pointer-over and pressed states, so the three controls change
            // shade together. Editing one state in just one place breaks that match.
            AddBrush(window, "CheckBoxCheckBackgroundFillChecked", 4278211327u);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeChecked", 4278211327u);
            AddBrush(window, "CheckBoxCheckBackgroundFillCheckedPointerOver", 4278207446u);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeCheckedPointerOver", 4278207446u);
            AddBrush(window, "CheckBoxCheckBackgroundFillCheckedPressed", 4278204339u);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeCheckedPressed", 4278204339u);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeUnchecked", 4291548641u);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 4287931320u);
            AddBrush(window, "RadioButtonOuterEllipseCheckedStroke", 4278211327u);
            AddBrush(window, "RadioButtonOuterEllipseCheckedFill", 4278211327u);
            AddBrush(window, "RadioButtonOuterEllipseCheckedStrokePointerOver", 4278207446u);
            AddBrush(window, "RadioButtonOuterEllipseCheckedFillPointerOver", 4278207446u);
            AddBrush(window, "RadioButtonOuterEllipseCheckedStrokePressed", 4278204339u);
            AddBrush(window, "RadioButtonOuterEllipseCheckedFillPressed", 4278204339u);
            AddBrush(window, "RadioButtonOuterEllipseStroke", 4291548641u);
            AddBrush(window, "RadioButtonOuterEllipseStrokePointerOver", 4287931320u);
            AddBrush(window, "TextControlBorderBrush", 4293060848u);
            AddBrush(window, "TextControlBorderBrushPointerOver", 4291548641u);
            AddBrush(window, "TextControlBorderBrushFocused", 4278211327u);
            // uint.MaxValue sets all four bytes, so these three text background states and the two
            // ComboBox backgrounds are opaque white.
            AddBrush(window, "TextControlBackground", uint.MaxValue);
            AddBrush(window, "TextControlBackgroundPointerOver", uint.MaxValue);
            AddBrush(window, "TextControlBackgroundFocused", uint.MaxValue);
            AddBrush(window, "TextControlBackgroundDisabled", 4294047225u);
            AddBrush(window, "TextControlBorderBrushDisabled", 4293060848u);
            AddBrush(window, "TextControlPlaceholderForeground", 4284773515u);
            AddBrush(window, "ComboBoxBorderBrush", 4293060848u);
            AddBrush(window, "ComboBoxBorderBrushPointerOver", 4291548641u);
            AddBrush(window, "ComboBoxBackground", uint.MaxValue);
            AddBrush(window, "ComboBoxBackgroundPointerOver", uint.MaxValue);
            AddBrush(window, "TabItemHeaderForegroundSelected", 4278211327u);
            AddBrush(window, "TabItemHeaderSelectedPipeFill", 4278211327u);
            AddBrush(window, "TabItemHeaderForegroundUnselected", 4284773515u);
            AddBrush(window, "TabItemHeaderForegroundUnselectedPointerOver", 4279179050u);
            AddBrush(window, "ScrollBarThumbFill", 4291548641u);
            AddBrush(window, "ScrollBarThumbFillPointerOver", 4287931320u);
            AddBrush(window, "ToggleSwitchFillOn", 4278211327u);
            AddBrush(window, "ToggleSwitchFillOnPointerOver", 4278207446u);
            AddBrush(window, "ToggleSwitchFillOnPressed", 4278204339u);
            AddBrush(window, "ToggleSwitchStrokeOff", 4291548641u);
            AddBrush(window, "ToggleSwitchStrokeOffPointerOver", 4287931320u);
            AddBrush(window, "ToggleSwitchKnobFillOff", 4284773515u);
            AddBrush(window, "ToggleSwitchKnobFillOffPointerOver", 4281549141u);
        }

        /// <summary>
        /// Styles are added to the window's own Styles collection, so they apply to controls under
        /// this window only. When two plain styles without pseudo-classes set the same property on
        /// the same control, the one added later wins, because there is no selector specificity.
        /// The "secondary danger" button foreground and the compact "actions" button height both
        /// depend on being added after their base styles.
        /// </summary>
        private static void AddStyles(RSW2014_3_4_Edit window)
        {
            var styles = window.Styles;

            // BoxShadows.Parse reads a comma-separated list of shadows, each given as x offset, y
            // offset, blur, spread and color, so the card gets two layered shadows. The bottom
            // margin of 16 separates stacked cards.
            styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
                (Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                (Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)),
                (Border.CornerRadiusProperty, new CornerRadius(16.0, 16.0, 16.0, 16.0)),
                (Decorator.PaddingProperty, new Thickness(24.0, 20.0, 24.0, 20.0)),
                (Layoutable.MarginProperty, new Thickness(0.0, 0.0, 0.0, 16.0)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            // A Border with height 1 and only a background draws as a one-pixel horizontal rule
            // across its container.
            styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1.0),
                (Border.BackgroundProperty, ParseBrush("#E2E8F0"))));

            // The header uses NoWrap with CharacterEllipsis, so a title wider than the window is
            // cut with "…" rather than growing a second line.
            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20.0),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15.0),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // The NoWrap here is only a style value. CreateLabel sets TextWrapping locally when
            // wrap is true, and a local value outranks a style setter, so those labels still wrap
            // inside the 320 column while the others trim with "…".
            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13.0),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // Pseudo-classes are written as class names beginning with a colon. ":disabled"
            // matches while the control is not effectively enabled, including when a parent is
            // disabled.
            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13.0),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Unlike the other TextBlock classes, hints wrap and sit 4 below the control above
            // them.
            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12.0),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0.0, 4.0, 0.0, 0.0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Applied to the two text boxes in the form. A minimum height of 36 fits inside their
            // 44-high grid rows, leaving 4 above and below when centered.
            styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
                (Layoutable.MinHeightProperty, 36.0),
                (TemplatedControl.PaddingProperty, new Thickness(10.0, 7.0, 10.0, 7.0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0, 8.0, 8.0, 8.0)),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14.0),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Template() crosses into the TextBox's control template and matches the Border named
            // PART_BorderElement, which draws the box outline. If the active theme's template has
            // no part with that name, the style matches nothing and the theme's own focus look
            // stays.
            styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, ParseBrush("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0))));

            styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));

            styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // Background is set both on the control and on the template border below, so the
            // read-only shade is used whether the template draws its background from the control
            // or from its own part.
            styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC"))));

            styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("#F8FAFC"))));

            // The left and right padding of 10 keeps the selected text clear of the rounded
            // corners. Top and bottom padding are 0, so height comes from MinHeight.
            styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
                (Layoutable.MinHeightProperty, 32.0),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0, 8.0, 8.0, 8.0)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14.0),
                (TemplatedControl.PaddingProperty, new Thickness(10.0, 0.0, 10.0, 0.0))));

            styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));

            // All three numeric fields in the form take these values. The form's income and share
            // fields also set alignment and spinner options locally, which outranks anything a
            // style sets.
            styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 32.0),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0, 8.0, 8.0, 8.0)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14.0)));

            styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
                (Layoutable.MinHeightProperty, 32.0),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0, 8.0, 8.0, 8.0)),
                (TemplatedControl.FontSizeProperty, 14.0)));

            styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13.0)));

            styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14.0)));

            styles.Add(CreateStyle(x => x.OfType<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14.0),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 36.0),
                (TemplatedControl.PaddingProperty, new Thickness(14.0, 0.0, 14.0, 0.0)),
                (Layoutable.MarginProperty, new Thickness(0.0, 0.0, 4.0, 0.0))));

            // This is the look of the single "Сохранить" button in the footer. The content is
            // centered both ways inside the 16×6 padding.
            styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
                (TemplatedControl.PaddingProperty, new Thickness(16.0, 6.0, 16.0, 6.0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10.0, 10.0, 10.0, 10.0)),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // The hover and press colors target the template's content presenter named
            // PART_ContentPresenter, because that part paints the background in these states.
            // Setting Background on the Button alone would not reach it. The Foreground setter
            // keeps the caption white on the darker fill.
            styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));

            styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));

            styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
                (TemplatedControl.PaddingProperty, new Thickness(12.0, 6.0, 12.0, 6.0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10.0, 10.0, 10.0, 10.0)),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)),
                (TemplatedControl.FontSizeProperty, 13.0),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

            styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

            // A fixed 32×32 size with zero padding lets an icon button stay square no matter what
            // its content measures.
            styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
                (Layoutable.WidthProperty, 32.0),
                (Layoutable.HeightProperty, 32.0),
                (TemplatedControl.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0))));

            styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12.0),
                (Layoutable.HeightProperty, 12.0),
                (TemplatedControl.ForegroundProperty, ParseBrush("#334155"))));

            // When a bound command reports that it cannot execute, the Button turns itself off.
            // The save button then matches this style and drops to half opacity.
            styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0, 8.0, 8.0, 8.0)),
                (TemplatedControl.PaddingProperty, new Thickness(10.0, 6.0, 10.0, 6.0)),
                (TemplatedControl.FontSizeProperty, 12.0)));

            // This is added after the plain "secondary" style and sets the same Foreground, so it
            // wins for buttons that carry both classes. Hover and press states then override the
            // colors again on the template presenter.
            styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                (TemplatedControl.ForegroundProperty, ParseBrush("#DC2626"))));

            styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
                (TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));

            styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                (TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));

            // Child() matches only direct children of the panel, so buttons nested deeper inside
            // an "actions" panel keep their own height.
            styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40.0),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            // A compact "actions" panel matches both this style and the previous one. This style
            // is added later, so Height 36 replaces 40 for its direct child buttons.
            styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36.0)));

            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12.0),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13.0),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (Layoutable.MarginProperty, new Thickness(14.0, 0.0, 14.0, 0.0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Inside any Grid with the "matrix" class, numeric editors at any depth get 4 of side
            // margin and right-aligned digits, so the numbers in a column line up.
            styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4.0, 0.0, 4.0, 0.0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0)),
                (DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6"))));
            // NthChild(2, 0) selects positions 2n+0, meaning rows 2, 4, 6 and so on. Only those
            // rows get the shaded background, which produces alternating stripes with the white
            // RowBackground.
            styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                (DataGridRow.BackgroundProperty, ParseBrush("#F8FAFC"))));

            styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                (TemplatedControl.FontSizeProperty, 12.0),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 38.0),
                (TemplatedControl.PaddingProperty, new Thickness(12.0, 0.0, 12.0, 0.0))));

            styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
                (Layoutable.MinHeightProperty, 36.0)));

            // BackgroundRectangle is the row template's background shape. Opacity is forced to 1
            // so the hover and selection fills show at full strength.
            styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#F1F5F9")),
                (Visual.OpacityProperty, 1.0)));

            styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#E6EEFF")),
                (Visual.OpacityProperty, 1.0)));

            styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));

            styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8.0, 0.0, 8.0, 0.0))));

            styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13.0),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

            styles.Add(CreateStyle(x => x.OfType<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0)),
                (Layoutable.MarginProperty, new Thickness(0.0, 8.0, 0.0, 0.0)),
                (TemplatedControl.FontSizeProperty, 13.0),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));

            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13.0),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13.0),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13.0),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

            // The font family string is a fallback list, and the first family installed on the
            // machine is used.
            styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13.0),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal)));

            styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4.0, 4.0, 4.0, 4.0))));

            // The "viewer" class removes the template border's background and outline, so the text
            // box reads like plain text while still allowing selection.
            styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0))));

            styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(12.0, 12.0, 12.0, 12.0)),
                (TemplatedControl.PaddingProperty, new Thickness(6.0, 6.0, 6.0, 6.0))));

            styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12.0, 9.0, 12.0, 9.0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0, 8.0, 8.0, 8.0)),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13.0)));

            styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9"))));

            styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

            styles.Add(CreateStyle(x => x.OfType<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4.0, 4.0, 4.0, 4.0))));

            styles.Add(CreateStyle(x => x.OfType<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13.0)));

            // A corner radius of 20 is half of the 40 side, so the button draws as a circle.
            styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
                (Layoutable.WidthProperty, 40.0),
                (Layoutable.HeightProperty, 40.0),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20.0, 20.0, 20.0, 20.0)),
                (TemplatedControl.FontSizeProperty, 18.0),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

            styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)),
                (TemplatedControl.PaddingProperty, new Thickness(8.0, 0.0, 8.0, 0.0))));

            styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13.0),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));

            styles.Add(CreateStyle(x => x.OfType<Label>(),
                (TemplatedControl.FontSizeProperty, 13.0),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));

            styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));

            styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
        }

        private static Control CreateContent()
        {
            // The middle star row takes whatever height is left after the two Auto rows. Under
            // SizeToContent that matters only once the window reaches MaxHeight.
            var root = new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,*,Auto")
            };

            var header = new TextBlock
            {
                Margin = new Thickness(28.0, 20.0, 28.0, 14.0),
                Text = "Вид экономической деятельности"
            };
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // With horizontal scrolling disabled, content is measured at the viewport width
            // instead of unlimited width. This lets the star column and the wrapping labels get a
            // real width rather than growing sideways.
            var scrollViewer = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            Grid.SetRow(scrollViewer, 1);
            root.Children.Add(scrollViewer);

            // The side margin of 28 matches the header margin and the footer padding, so the card
            // edges line up with the title and the button row.
            var scrollContent = new StackPanel
            {
                Margin = new Thickness(28.0, 0.0, 28.0, 4.0)
            };
            scrollViewer.Content = scrollContent;

            var card = new Border();
            card.Classes.Add("card");
            scrollContent.Children.Add(card);

            var cardContent = new StackPanel { Spacing = 8.0 };
            card.Child = cardContent;

            // The label column is fixed at 320, and the input column takes the rest. At width 700,
            // subtracting the 28+28 margin, the 1+1 card border and the 24+24 card padding leaves
            // 594, so the input column gets about 274 while no vertical scrollbar shows. Row
            // heights are fixed and do not grow: the last two rows are 52 for the two labels that
            // wrap, and text taller than its row gets no extra room.
            var fields = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("320,*"),
                RowDefinitions = new RowDefinitions("44,44,44,52,52")
            };
            cardContent.Children.Add(fields);

            fields.Children.Add(CreateLabel("Номер п/п", 0, false));

            var numOrd = new NumericUpDown
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 120.0
            };
            Grid.SetColumn(numOrd, 1);
            Grid.SetRow(numOrd, 0);
            // NumericUpDown.Value binds two-way by default, so edits are written back to NumOrd on
            // the data context. Until a data context is set, the binding yields no value.
            numOrd.Bind(NumericUpDown.ValueProperty, new Binding("NumOrd"));
            fields.Children.Add(numOrd);

            fields.Children.Add(CreateLabel("Код по ОКВЭД", 1, false));

            var okwed = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 250.0
            };
            okwed.Classes.Add("input");
            Grid.SetColumn(okwed, 1);
            Grid.SetRow(okwed, 1);
            // TextBox.Text also binds two-way by default, so typing updates OKWED. The fixed width
            // of 250 leaves the rest of the column empty.
            okwed.Bind(TextBox.TextProperty, new Binding("OKWED"));
            fields.Children.Add(okwed);

            fields.Children.Add(CreateLabel("Наименование", 2, false));

            // The name box is the only input that stretches, so it fills the whole input column
            // and takes up any spare width.
            var nameOkwed = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Center
            };
            nameOkwed.Classes.Add("input");
            Grid.SetColumn(nameOkwed, 1);
            Grid.SetRow(nameOkwed, 2);
            nameOkwed.Bind(TextBox.TextProperty, new Binding("NameOKWED"));
            fields.Children.Add(nameOkwed);

            fields.Children.Add(CreateLabel("Доходы по виду экономической деятельности (в рублях)", 3, true));

            var income = new NumericUpDown
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Right,
                ShowButtonSpinner = false,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 150.0
            };
            Grid.SetColumn(income, 1);
            Grid.SetRow(income, 3);
            income.Bind(NumericUpDown.ValueProperty, new Binding("Income"));
            fields.Children.Add(income);

            fields.Children.Add(CreateLabel("Доля доходов и поступлений по данному виду экономической деятельности (%)", 4, true));

            var rateIncome = new NumericUpDown
            {
                FormatString = "0.00000",
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Right,
                ShowButtonSpinner = false,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 150.0
            };
            Grid.SetColumn(rateIncome, 1);
            Grid.SetRow(rateIncome, 4);
            rateIncome.Bind(NumericUpDown.ValueProperty, new Binding("RateIncome"));
            fields.Children.Add(rateIncome);

            // Only the top border is 1 thick, so the footer is marked off from the scrolling body
            // by a single line.
            var footer = new Border
            {
                Background = ParseBrush("#FFFFFF"),
                BorderBrush = ParseBrush("#E2E8F0"),
                BorderThickness = new Thickness(0.0, 1.0, 0.0, 0.0),
                Padding = new Thickness(28.0, 14.0, 28.0, 14.0)
            };
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            // The empty star column takes all the spare width, which pushes the button panel in
            // the Auto column to the right edge.
            var footerGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto")
            };
            footer.Child = footerGrid;

            var buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10.0
            };
            Grid.SetColumn(buttons, 1);
            footerGrid.Children.Add(buttons);

            var saveButton = new Button
            {
                MinWidth = 120.0,
                VerticalAlignment = VerticalAlignment.Center,
                Content = "Сохранить"
            };
            saveButton.Classes.Add("primary");
            // The button has no click handler; saving runs only through the command bound to
            // SaveBtn. The button's enabled state follows that command's CanExecute.
            saveButton.Bind(Button.CommandProperty, new Binding("SaveBtn"));
            buttons.Children.Add(saveButton);

            return root;
        }

        /// <summary>
        /// Sets only the grid row, so the column stays at the default 0, which is the 320 label
        /// column. When wrap is true, the local TextWrapping outranks the "label" style's NoWrap,
        /// letting long captions break over two lines within their row.
        /// </summary>
        private static TextBlock CreateLabel(string text, int row, bool wrap)
        {
            var label = new TextBlock
            {
                Text = text,
                VerticalAlignment = VerticalAlignment.Center
            };
            if (wrap)
            {
                label.TextWrapping = TextWrapping.Wrap;
            }
            label.Classes.Add("label");
            Grid.SetRow(label, row);
            return label;
        }
    }
}
