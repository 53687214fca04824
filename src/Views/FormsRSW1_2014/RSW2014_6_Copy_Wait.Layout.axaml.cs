/*
 * Builds the whole look and widget tree of a small fixed-width progress window in code. The tree
 * holds a heading, a card with a progress bar and a processed-of-total counter, and a footer with
 * one cancel button. BuildLayout first sets window properties, then fills the window's resource
 * dictionary with brushes and its style collection with selector-based styles, and only then
 * builds the content tree and attaches a name scope to the window. CreateContent is static, so the
 * rest of the class can reach the progress bar and the button only through the names registered in
 * that scope. The counter text is bound to the bar, so setting the bar's Value or Maximum also
 * updates the numbers.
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
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsRSW1_2014
{
    public partial class RSW2014_6_Copy_Wait : Window
    {
        private static readonly Uri LayoutBaseUri = new Uri("avares://PU/Views/FormsRSW1_2014/RSW2014_6_Copy_Wait.axaml");

        /// <summary>
        /// Sets window properties, then adds resources and styles, then builds and names the
        /// content. Resources and styles go in through dictionary and collection Add calls, so the
        /// method must run once per window; a second run would try to add the same resource keys
        /// again.
        /// </summary>
        private void BuildLayout()
        {
            Title = "Обработка записей";
            // Brush.Parse reads a six-digit "#RRGGBB" string as a fully opaque colour. The same
            // parse is used for every colour in the styles below.
            Background = Brush.Parse("#F1F5F9");
            // Loads the Inter font embedded in the Avalonia.Fonts.Inter assembly, so the window does not
            // depend on installed fonts.
            FontFamily = new FontFamily(LayoutBaseUri, "avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14d;
            // Set on the window, this foreground is inherited by any element whose own style or
            // local value does not set a Foreground.
            Foreground = Brush.Parse("#0F172A");
            // AssetLoader.Open reads the embedded asset as a stream that WindowIcon loads. If the
            // asset is not found under the resolved avares path, creating the window fails here.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("/Assets/Logo_SFR.ico", UriKind.Relative), LayoutBaseUri));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Only the height follows the content; the width stays at 480. Because of this fixed
            // width, the NoWrap plus CharacterEllipsis styles below cut long text with an ellipsis
            // instead of widening the window.
            Width = 480d;
            // The window takes its content's desired height, capped by MaxHeight. Once the cap of
            // 800 is reached, the star row that holds the ScrollViewer gets less than it wants and
            // starts to scroll, while the heading and footer stay visible.
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800d;

            // The brushes and styles are stored on this window. A control looking up a resource
            // key walks up its ancestors to the window before it reaches application resources, so
            // these values win inside this window only.
            AddThemeResources();
            AddThemeStyles();

            // Names registered while the tree is built go into this scope. Attaching it to the
            // window is what lets name lookups from the window find the progress bar and the
            // button.
            var nameScope = new NameScope();
            Content = CreateContent(nameScope);
            NameScope.SetNameScope(this, nameScope);
            // Marks the scope as finished once both names are in. Complete must come after
            // CreateContent and SetNameScope.
            nameScope.Complete();
        }

        /// <summary>
        /// Overrides brush keys that control templates look up by name, for check boxes, radio
        /// buttons, text boxes, combo boxes, tabs, scroll bars and toggle switches. Checked or on
        /// states share one trio of shades: #0052FF at rest, #0043D6 on pointer-over and #0037B3
        /// when pressed. Unchecked or off outlines use #CBD5E1 at rest and #94A3B8 on pointer-over.
        /// </summary>
        private void AddThemeResources()
        {
            // Fill and stroke get the same colour in each checked state, so the box draws as one
            // solid shape with no visible outline.
            AddBrush("CheckBoxCheckBackgroundFillChecked", 0xFF0052FFu);
            AddBrush("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FFu);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6u);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6u);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3u);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3u);
            AddBrush("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1u);
            AddBrush("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8u);
            AddBrush("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FFu);
            AddBrush("RadioButtonOuterEllipseCheckedFill", 0xFF0052FFu);
            AddBrush("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6u);
            AddBrush("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6u);
            AddBrush("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3u);
            AddBrush("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3u);
            AddBrush("RadioButtonOuterEllipseStroke", 0xFFCBD5E1u);
            AddBrush("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8u);
            // Text inputs keep a white background at rest, on hover and on focus, and change only
            // the border. Just the disabled state gets the grey #F1F5F9 fill.
            AddBrush("TextControlBorderBrush", 0xFFE2E8F0u);
            AddBrush("TextControlBorderBrushPointerOver", 0xFFCBD5E1u);
            AddBrush("TextControlBorderBrushFocused", 0xFF0052FFu);
            AddBrush("TextControlBackground", 0xFFFFFFFFu);
            AddBrush("TextControlBackgroundPointerOver", 0xFFFFFFFFu);
            AddBrush("TextControlBackgroundFocused", 0xFFFFFFFFu);
            AddBrush("TextControlBackgroundDisabled", 0xFFF1F5F9u);
            AddBrush("TextControlBorderBrushDisabled", 0xFFE2E8F0u);
            AddBrush("TextControlPlaceholderForeground", 0xFF64748Bu);
            AddBrush("ComboBoxBorderBrush", 0xFFE2E8F0u);
            AddBrush("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1u);
            AddBrush("ComboBoxBackground", 0xFFFFFFFFu);
            AddBrush("ComboBoxBackgroundPointerOver", 0xFFFFFFFFu);
            // Selected tab headers and their underline use the accent colour. Unselected headers
            // are grey and turn to the main text colour on hover.
            AddBrush("TabItemHeaderForegroundSelected", 0xFF0052FFu);
            AddBrush("TabItemHeaderSelectedPipeFill", 0xFF0052FFu);
            AddBrush("TabItemHeaderForegroundUnselected", 0xFF64748Bu);
            AddBrush("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172Au);
            AddBrush("ScrollBarThumbFill", 0xFFCBD5E1u);
            AddBrush("ScrollBarThumbFillPointerOver", 0xFF94A3B8u);
            AddBrush("ToggleSwitchFillOn", 0xFF0052FFu);
            AddBrush("ToggleSwitchFillOnPointerOver", 0xFF0043D6u);
            AddBrush("ToggleSwitchFillOnPressed", 0xFF0037B3u);
            AddBrush("ToggleSwitchStrokeOff", 0xFFCBD5E1u);
            AddBrush("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8u);
            // The knob of a switch that is off is drawn grey, darkening on hover. The on state
            // only needs a fill colour, taken from the accent trio.
            AddBrush("ToggleSwitchKnobFillOff", 0xFF64748Bu);
            AddBrush("ToggleSwitchKnobFillOffPointerOver", 0xFF334155u);
        }

        /// <summary>
        /// Creates a new brush for each key, so no two keys share a brush instance.
        /// Color.FromUInt32 reads the value as 0xAARRGGBB; for example, 0xFF0052FF gives alpha FF
        /// (opaque), red 00, green 52 and blue FF. Adding a key that already exists makes the
        /// dictionary Add fail.
        /// </summary>
        private void AddBrush(string key, uint color)
        {
            Resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(color) });
        }

        /// <summary>
        /// Styles are added in a fixed order. When two matching styles set the same property, the
        /// one added later wins, because Avalonia resolves these conflicts by order and not by
        /// selector specificity. Moving a style up or down the list can therefore change how a
        /// control looks. Pseudo-classes are written as Class(":name"), and Template() selectors
        /// reach named parts inside a control's template. If a theme's template has no part with
        /// that name, such a selector simply matches nothing.
        /// </summary>
        private void AddThemeStyles()
        {
            // Cards are white rounded panels with a 16-pixel gap below each one. The shadow is two
            // layers, each written as x offset, y offset, blur, spread and colour. Eight-digit
            // colours put alpha first, so "#0A0F172A" is #0F172A at alpha 0x0A, a faint tint.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
                new Setter(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                new Setter(Border.CornerRadiusProperty, new CornerRadius(16)),
                new Setter(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            // A divider is a 1-pixel-high Border filled with the grey, so it draws as a horizontal
            // rule as wide as its container allows.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
                new Setter(Layoutable.HeightProperty, 1d),
                new Setter(Border.BackgroundProperty, Brush.Parse("#E2E8F0"))));

            // A heading stays on one line and is cut with an ellipsis once it outgrows the
            // 480-pixel window width.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
                new Setter(TextBlock.FontSizeProperty, 20d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
                new Setter(TextBlock.FontSizeProperty, 15d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // The colon makes this match the disabled pseudo-class, not a class literally named
            // ":disabled". The style only dims the text and leaves the label's other setters in
            // place.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Hints are the only text style that wraps. They also carry their own 4-pixel top
            // margin to sit just under the field above them.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
                new Setter(TextBlock.FontSizeProperty, 12d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Inputs share one height, padding, corner radius and border. The vertical centring
            // keeps single-line text in the middle of the 36-pixel minimum height.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // The focus colour is set on the template's border element because that element draws
            // the outline. The thickness stays 1, the same as unfocused, so focusing a field does
            // not shift the layout by a pixel.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                new Setter(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.6)));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
                new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // The read-only fill is set both on the TextBox and, in the next style, on its
            // template border. This makes the grey show even where the theme styles that border
            // directly.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                new Setter(Border.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            // Combo boxes are 32 pixels high, 4 fewer than "input" text boxes. Their zero vertical
            // padding lets the template centre the selected item.
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
                new Setter(Layoutable.MinHeightProperty, 32d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));

            Styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.6)));

            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
                new Setter(Layoutable.MinHeightProperty, 32d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
                new Setter(Layoutable.MinHeightProperty, 32d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 13d)));

            Styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<TabItem>(),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));

            // Primary buttons are filled with the accent colour, with white semibold text and no
            // border. Their hover and pressed shades are set on the template's content presenter
            // in the next two styles, because the theme colours that presenter directly in those
            // states and would otherwise override a background set on the button.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));

            // Secondary buttons are white and outlined, with dark 13-point text. Their hover and
            // pressed states below change both the presenter's fill and its border colour.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
                new Setter(Layoutable.WidthProperty, 32d),
                new Setter(Layoutable.HeightProperty, 32d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0))));

            // Shrinks any PathIcon inside an "icon" button to 12 by 12, centred in the 32 by 32
            // button with no padding.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                new Setter(Layoutable.WidthProperty, 12d),
                new Setter(Layoutable.HeightProperty, 12d),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#334155"))));

            // This rule matches every button whatever its classes, so primary, secondary and icon
            // buttons all dim to half opacity when disabled.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                new Setter(TemplatedControl.FontSizeProperty, 12d)));

            // Comes after the "secondary" style, so its red foreground replaces the secondary dark
            // text on buttons that carry both classes. The two styles after it give such buttons a
            // red-tinted hover and pressed look.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));

            // Child() reaches only buttons directly inside an "actions" panel. Each one is
            // stretched across the panel and made 40 pixels high.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                new Setter(Layoutable.HeightProperty, 40d),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            // Added after the rule above, so on a panel that is also "compact" the 36-pixel height
            // wins over 40.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                new Setter(Layoutable.HeightProperty, 36d)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("colhead"),
                new Setter(TextBlock.FontSizeProperty, 12d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Number boxes anywhere inside a "matrix" grid get small side margins and
            // right-aligned digits, so columns of numbers line up on their right edge.
            Styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                new Setter(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            Styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                new Setter(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6"))));
            // NthChild(2, 0) matches positions 2n, that is the 2nd, 4th and 6th rows, which get
            // the pale fill. Odd rows keep the white RowBackground set just above.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                new Setter(DataGridRow.BackgroundProperty, Brush.Parse("#F8FAFC"))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(TemplatedControl.FontSizeProperty, 12d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(Layoutable.MinHeightProperty, 38d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
                new Setter(Layoutable.MinHeightProperty, 36d)));

            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                new Setter(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                new Setter(Visual.OpacityProperty, 1d)));

            // Comes after the pointer-over rule for the same template part, so a row that is both
            // hovered and selected shows the selection colour.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                new Setter(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                new Setter(Visual.OpacityProperty, 1d)));

            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

            // Sets the size and colour of all text drawn anywhere inside a DataGrid, including
            // cell text.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            // A field label has no padding and a small top margin, so it sits flush left just
            // above its input. The generic Label style added later sets the same size and colour,
            // so the two do not conflict.
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class("field"),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value"),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("error"),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("req"),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

            // The family string is a fallback list. The first installed font in it is used, ending
            // with the generic monospace family.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
                new Setter(TemplatedControl.FontFamilyProperty, new FontFamily(LayoutBaseUri, "Cascadia Mono, Consolas, Menlo, monospace")),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.Normal)));

            // A "viewer" text box is made transparent and borderless, on both the control and its
            // template border, so its text reads like plain content.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(4))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                new Setter(Border.BackgroundProperty, Brush.Parse("Transparent")),
                new Setter(Border.BorderThicknessProperty, new Thickness(0))));

            // A "list" box is a rounded white outlined panel. Its items get rounded padding, plus
            // hover and selected fills set on each item's content presenter.
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list"),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(6))));

            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 13d)));

            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9"))));

            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<ProgressBar>(),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));

            Styles.Add(CreateStyle(x => x.OfType<ToggleSwitch>(),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 13d)));

            // The corner radius is half of the 40-pixel width and height, so a "round" button
            // draws as a circle.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
                new Setter(Layoutable.WidthProperty, 40d),
                new Setter(Layoutable.HeightProperty, 40d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                new Setter(TemplatedControl.FontSizeProperty, 18d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

            // The menu bar has a bottom border only, separating it from the content below.
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar"),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<Label>(),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))));

            Styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Builds one style from a selector function and copies the setters into it in the order
        /// given. With no setters the style is still created, but it sets nothing.
        /// </summary>
        private static Style CreateStyle(Func<Selector, Selector> selector, params Setter[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
            {
                style.Setters.Add(setter);
            }
            return style;
        }

        /// <summary>
        /// Builds the window body as a tree of new controls and registers the two controls that
        /// code outside this method needs in the caller's scope. The scope is not attached to
        /// anything here; BuildLayout attaches it to the window after this returns.
        /// </summary>
        private static Control CreateContent(NameScope nameScope)
        {
            // Three rows: the heading sized to its text, the scrolling body taking whatever height
            // is left, and the footer sized to its buttons.
            var root = new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,*,Auto")
            };

            // The 28-pixel side margin matches the body's margin and the footer's padding, so
            // heading, card and button row share the same left and right edges.
            var header = new TextBlock
            {
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Копирование Индивидуальных сведений"
            };
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // Horizontal scrolling is off, so the body is measured at the window's width and long
            // text is trimmed or wrapped. Vertical scrolling appears only once the content is
            // taller than the row.
            var scrollViewer = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            Grid.SetRow(scrollViewer, 1);
            root.Children.Add(scrollViewer);

            var bodyPanel = new StackPanel
            {
                Margin = new Thickness(28, 0, 28, 4)
            };
            scrollViewer.Content = bodyPanel;

            // The "card" style gives this border its white rounded look, its padding and its
            // 16-pixel bottom margin.
            var card = new Border();
            card.Classes.Add("card");
            bodyPanel.Children.Add(card);

            var cardPanel = new StackPanel
            {
                Spacing = 8
            };
            card.Child = cardPanel;

            // Both children span the two columns and sit one per row: the bar in row 0 and the
            // counter line in row 1.
            var progressGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("200,*"),
                RowDefinitions = new RowDefinitions("Auto,Auto")
            };
            cardPanel.Children.Add(progressGrid);

            // The bar starts empty on a 0 to 100 range. The name is set here for the control
            // itself, and it is registered in the scope just below so it can be found by lookup.
            var radProgressBar1 = new ProgressBar
            {
                Name = "radProgressBar1",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(0, 4, 0, 8),
                Maximum = 100,
                MinHeight = 8,
                Minimum = 0,
                Value = 0,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Register adds the name to the scope. Names must be unique within a scope, and
            // registering must happen before BuildLayout completes the scope.
            nameScope.Register("radProgressBar1", radProgressBar1);
            Grid.SetColumnSpan(radProgressBar1, 2);
            Grid.SetRow(radProgressBar1, 0);
            progressGrid.Children.Add(radProgressBar1);

            // A horizontal row with 6 pixels between each of its four text blocks, for example
            // reading "Обработано записей 0 из 100" with the bar's starting values.
            var counterPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 6,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumnSpan(counterPanel, 2);
            Grid.SetRow(counterPanel, 1);
            progressGrid.Children.Add(counterPanel);

            // The trailing space in the text adds to the 6-pixel panel spacing before the number.
            // The local FontSize of 12 overrides the 13 from the "label" class.
            var processedLabel = new TextBlock
            {
                FontSize = 12,
                Text = "Обработано записей ",
                TextAlignment = TextAlignment.Right,
                VerticalAlignment = VerticalAlignment.Center
            };
            processedLabel.Classes.Add("label");
            counterPanel.Children.Add(processedLabel);

            // The local FontSize of 12 and the SemiBold weight override the "value" class, which
            // sets 13 and no weight. The two counters follow the progress bar, whose Value and
            // Maximum the copy sets to the record being processed and the record count.
            var processedValue = new TextBlock
            {
                FontSize = 12,
                FontWeight = FontWeight.SemiBold,
                [!TextBlock.TextProperty] = new Binding(nameof(RangeBase.Value)) { Source = radProgressBar1 },
                VerticalAlignment = VerticalAlignment.Center
            };
            processedValue.Classes.Add("value");
            counterPanel.Children.Add(processedValue);

            // This separator uses the "label" class, so it shares the grey colour of the leading
            // text while the two numbers around it use the darker "value" colour.
            var ofLabel = new TextBlock
            {
                FontSize = 12,
                Text = "из",
                VerticalAlignment = VerticalAlignment.Center
            };
            ofLabel.Classes.Add("label");
            counterPanel.Children.Add(ofLabel);

            // Bound to the bar's Maximum, so with the starting range this shows 100 until the
            // bar's Maximum is changed.
            var totalValue = new TextBlock
            {
                FontSize = 12,
                FontWeight = FontWeight.SemiBold,
                [!TextBlock.TextProperty] = new Binding(nameof(RangeBase.Maximum)) { Source = radProgressBar1 },
                VerticalAlignment = VerticalAlignment.Center
            };
            totalValue.Classes.Add("value");
            counterPanel.Children.Add(totalValue);

            // The footer is white with a top border only. It sits in the last grid row, so it
            // stays outside the scrolled area and remains visible however long the body grows.
            var footer = new Border
            {
                Background = Brush.Parse("#FFFFFF"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14)
            };
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            // The star column takes all free width, which pushes the button panel in the Auto
            // column to the right edge.
            var footerGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto")
            };
            footer.Child = footerGrid;

            var buttonPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };
            Grid.SetColumn(buttonPanel, 1);
            footerGrid.Children.Add(buttonPanel);

            // The local Padding overrides the 12, 6 that the "secondary" style sets, because local
            // values win over styles. The button is not inside an "actions" panel, so those height
            // rules do not reach it, and MinWidth keeps it at least 120 pixels wide.
            var radButton1 = new Button
            {
                Name = "radButton1",
                Content = "Отменить",
                MinWidth = 120,
                Padding = new Thickness(6, 4, 6, 4),
                VerticalAlignment = VerticalAlignment.Center
            };
            // Registered so code elsewhere in the class can find the button by the name
            // "radButton1" once BuildLayout has attached the scope.
            nameScope.Register("radButton1", radButton1);
            radButton1.Classes.Add("secondary");
            buttonPanel.Children.Add(radButton1);

            // Only the root is returned. The progress bar and the button are reachable afterwards
            // just through the scope passed in.
            return root;
        }
    }
}
