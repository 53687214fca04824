/*
 * Builds the whole StajOsn window in code: window settings, brush resources, a style sheet, and a
 * three-row layout with a header, a scrollable form card and a footer. BuildLayout is the entry
 * point. It runs AddThemeResources, AddStyles and BuildContent in that order, and each one writes
 * into the window's own Resources, Styles or Content. Rule and Set are small factories that every
 * style in AddStyles goes through, and AddPickerStyles reuses them to give each date picker its
 * own scoped style list. The form controls hold no values of their own: they bind by path to
 * Number, DateStart, DateEnd, CodeBEZR and SaveBtn_Click on the window's data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using System;
using System.Linq;
using PU.Services;
using TemplatedControl = Avalonia.Controls.Primitives.TemplatedControl;
using ToggleButton = Avalonia.Controls.Primitives.ToggleButton;
using ScrollBarVisibility = Avalonia.Controls.Primitives.ScrollBarVisibility;

namespace PU.Views.Staj

{
    public partial class StajOsn : Window
    {
        /// <summary>
        /// Used as the base URI of the StyleInclude built in AddPickerStyles. That include's Source
        /// is an absolute avares URI, so this base only affects how relative references inside it
        /// resolve. The field is static, so every picker shares one instance.
        /// </summary>
        private static readonly Uri ViewUri = new Uri("avares://PU/Views/Staj/StajOsn.axaml");

        /// <summary>
        /// Sets the window-level properties first, then fills Resources and Styles, then assigns
        /// Content. Call it once per window: AddThemeResources uses ResourceDictionary.Add, which
        /// throws on a key that is already present, so a second call would fail partway through.
        /// </summary>
        private void BuildLayout()
        {
            Title = "Данные основного стажа";
            Width = 400;
            Background = Brush.Parse("#F1F5F9");
            // The font is loaded from an embedded font assembly through an avares URI, and the
            // fragment after '#' selects the family within that asset folder.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Brush.Parse("#0F172A");
            // AssetLoader.Open throws if the icon asset is not embedded, so BuildLayout would stop
            // here before any resources, styles or content are added.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Width stays fixed at 400, while SizeToContent.Height lets the height follow the
            // content. MaxHeight 800 caps that growth. Past the cap, the star row of the outer
            // grid shrinks and the ScrollViewer in it starts to scroll.
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            // Resources and styles are attached to the window itself, so every control built in
            // BuildContent finds them through lookup from child to parent. No control in the
            // content sets them again.
            AddThemeResources();
            AddStyles();
            // BuildContent returns a new control tree on each call. The controls are referenced
            // only by that tree, not by fields, so nothing else in this class can reach them
            // directly.
            Content = BuildContent();
        }

        /// <summary>
        /// Overrides theme brush keys for check boxes, radio buttons, text boxes, combo boxes, tab
        /// headers, scroll bars and toggle switches. Resource lookup walks from a control up
        /// through its parents before it reaches application-level resources. These entries
        /// therefore replace the theme's values only for controls inside this window.
        /// </summary>
        private void AddThemeResources()
        {
            // Each call creates a new SolidColorBrush from a 32-bit value with the alpha byte
            // first. Every value passed here starts with 0xFF, so all of these brushes are opaque.
            // A repeated key would make Resources.Add throw.
            void Res(string key, uint color) => Resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(color) });

            // The checked, pointer-over and pressed triples reuse the three values of the primary
            // button's normal, hover and pressed backgrounds in AddStyles (0052FF, 0043D6,
            // 0037B3). Checked controls and the main action therefore share one state scale.
            Res("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            Res("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            Res("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            Res("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            Res("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            Res("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            // Unchecked outlines use the same rest and hover pair as the radio outline, the scroll
            // bar thumb and the toggle switch off stroke (CBD5E1, then 94A3B8 on pointer over).
            Res("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            Res("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            Res("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            Res("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            Res("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            Res("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            Res("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            Res("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            Res("RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            Res("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            // The text control background stays at the same value at rest, on hover and on focus,
            // so only the border changes while the user interacts. The disabled state changes only
            // the background, because the disabled border equals the resting border.
            Res("TextControlBorderBrush", 0xFFE2E8F0);
            Res("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            Res("TextControlBorderBrushFocused", 0xFF0052FF);
            Res("TextControlBackground", 0xFFFFFFFF);
            Res("TextControlBackgroundPointerOver", 0xFFFFFFFF);
            Res("TextControlBackgroundFocused", 0xFFFFFFFF);
            Res("TextControlBackgroundDisabled", 0xFFF1F5F9);
            Res("TextControlBorderBrushDisabled", 0xFFE2E8F0);
            Res("TextControlPlaceholderForeground", 0xFF64748B);
            Res("ComboBoxBorderBrush", 0xFFE2E8F0);
            Res("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            Res("ComboBoxBackground", 0xFFFFFFFF);
            Res("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            // The selected tab's text and its selection pipe share the accent value. Unselected
            // headers get a muted value that darkens on pointer over.
            Res("TabItemHeaderForegroundSelected", 0xFF0052FF);
            Res("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            Res("TabItemHeaderForegroundUnselected", 0xFF64748B);
            Res("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            Res("ScrollBarThumbFill", 0xFFCBD5E1);
            Res("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
            Res("ToggleSwitchFillOn", 0xFF0052FF);
            Res("ToggleSwitchFillOnPointerOver", 0xFF0043D6);
            Res("ToggleSwitchFillOnPressed", 0xFF0037B3);
            Res("ToggleSwitchStrokeOff", 0xFFCBD5E1);
            Res("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
            // The toggle switch knob only has off-state keys here. The on-state knob keeps
            // whatever the theme provides.
            Res("ToggleSwitchKnobFillOff", 0xFF64748B);
            Res("ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
        }

        /// <summary>
        /// Wraps the Style constructor that takes a selector function. The lambda receives the
        /// starting selector and chains OfType, Class, Name, Template, Child or Descendant onto it.
        /// The setters are copied into the style in the order given.
        /// </summary>
        private static Style Rule(Func<Selector, Selector> selector, params SetterBase[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        /// <summary>
        /// Passes the value as object. Numeric values throughout carry a d suffix so the boxed
        /// value is a double, matching the double-typed size, margin and font properties they
        /// target.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Adds every rule to one Styles list on the window. When more than one matching rule sets
        /// the same property, the rule added later wins, so order matters. For example, the danger
        /// rules come after secondary and override its Foreground, and compact comes after the
        /// plain actions rule. Class-based rules apply only to controls that list that class in
        /// Classes, while type-only rules such as ComboBox or DataGrid reach every instance in the
        /// window.
        /// </summary>
        private void AddStyles()
        {
            // The card padding is 24 on each side and 20 on top and bottom, inside a 1-pixel
            // border. The 16 bottom margin separates stacked cards. BoxShadows.Parse reads two
            // comma-separated shadows, each written as x offset, y offset, blur, spread and an
            // alpha-first hex colour.
            Styles.Add(Rule(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));
            // A Border with no child, a height of 1 and a background draws a single horizontal
            // rule across its container.
            Styles.Add(Rule(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, Brush.Parse("#E2E8F0"))));
            // NoWrap together with CharacterEllipsis trims an over-long heading to an ellipsis
            // instead of wrapping. This keeps the header row, which is sized Auto, at a single
            // line inside the fixed-width window.
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // The colon prefix makes Class match the :disabled pseudo-class that the control sets
            // itself when IsEnabled is false, not a class added by code. Halving the opacity greys
            // the label along with its input.
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            // Unlike label and subtle, hint text wraps, and it adds a 4-pixel top margin to sit
            // just under the field it explains.
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Only text boxes that carry the input class get these values; plain TextBox instances
            // keep the theme's look.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Template() steps into the TextBox's control template and matches the Border named
            // PART_BorderElement there. If the active template has no part with that name, the
            // rule matches nothing and raises no error.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1))));
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));
            // The multiline class switches wrapping on and aligns content to the top, so text
            // starts at the top of a taller box instead of the middle.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));
            // The readonly class sets the background on the control and, in the next rule, on its
            // template border as well, so both layers get the same value.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))));
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Brush.Parse("#F8FAFC"))));
            // Type-only rule: every ComboBox in the window gets these values without needing a
            // class. The disabled rule below dims combo boxes to 0.6, the same as input text
            // boxes.
            Styles.Add(Rule(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));
            Styles.Add(Rule(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));
            // The NumericUpDown and CalendarDatePicker rules share the 32 minimum height and 8
            // corner radius, and both dim to 0.5 when disabled.
            Styles.Add(Rule(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(Rule(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(Rule(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(Rule(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(Rule(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(Rule(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(Rule(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));
            // The primary button has no border and uses the accent background with white text. Its
            // content is centred both ways, so a TextBlock placed in it stays centred when
            // MinWidth makes the button wider than its text.
            Styles.Add(Rule(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // The hover and pressed values are set on the template's PART_ContentPresenter rather
            // than on the Button itself. TextBlock.ForegroundProperty set on the presenter is
            // inherited by the text it shows, so the label keeps its colour in each state.
            Styles.Add(Rule(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));
            Styles.Add(Rule(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))));
            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // The secondary hover and pressed states change both the presenter's background and
            // its border brush, because the secondary button is drawn with a 1-pixel border.
            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            // The icon button is a 32 by 32 square with no padding. The rule below shrinks any
            // PathIcon inside it to 12 by 12, and Descendant matches that icon at any depth, not
            // only as a direct child.
            Styles.Add(Rule(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0))));
            Styles.Add(Rule(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#334155"))));
            // Every disabled button is dimmed, whatever its classes, because this rule matches on
            // the pseudo-class alone.
            Styles.Add(Rule(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(Rule(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12d)));
            // danger only takes effect together with secondary. Placed after the secondary rules,
            // it replaces their foreground, and its own hover and pressed rules replace the
            // secondary presenter values.
            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626"))));
            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));
            Styles.Add(Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))));
            // Child() matches only buttons that are direct children of an actions panel; buttons
            // nested deeper keep their own height. With compact also present, the later rule sets
            // 36 in place of 40.
            Styles.Add(Rule(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));
            Styles.Add(Rule(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d)));
            // colhead and rowhead style the text headers of a grid layout. Column headers are
            // centred and trimmed, while row headers wrap and carry 14-pixel side margins.
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Matches NumericUpDown controls at any depth under a Grid with the matrix class. It
            // right-aligns their numbers and adds 4-pixel side gaps between cells.
            Styles.Add(Rule(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));
            // Only horizontal grid lines are drawn, using a light line brush. The rows and the
            // grid background share one white value, so rows show no alternating colour.
            Styles.Add(Rule(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6"))));
            Styles.Add(Rule(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));
            Styles.Add(Rule(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d)));
            // Hover and selection recolour the row template's BackgroundRectangle and set its
            // opacity to 1, so the fill shows at full strength. Selection comes later than hover
            // in the list and wins when both apply.
            Styles.Add(Rule(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d)));
            Styles.Add(Rule(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d)));
            Styles.Add(Rule(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));
            Styles.Add(Rule(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));
            // Matches every TextBlock at any depth inside a DataGrid and sets its font size and
            // foreground directly on that TextBlock.
            Styles.Add(Rule(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            // The general Label rule further down is added later and sets the same font size and
            // foreground, so labels with the field class differ only by zero padding and an
            // 8-pixel top margin. Changing the general rule would also override these two values
            // for field labels.
            Styles.Add(Rule(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))));
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));
            // The font family string lists fallbacks separated by commas, and the first family
            // available on the system is used.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal)));
            // The viewer class makes a TextBox look like plain text. Both the control and its
            // template border become transparent, and the border thickness is zero.
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4))));
            Styles.Add(Rule(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Brush.Parse("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0))));
            // The list rules round the ListBox and its items. The hover and selected states
            // recolour each item's template presenter, reusing the values of the DataGrid row
            // hover and selection.
            Styles.Add(Rule(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6))));
            Styles.Add(Rule(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(Rule(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9"))));
            Styles.Add(Rule(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            Styles.Add(Rule(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));
            Styles.Add(Rule(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));
            // A corner radius of 20 on a 40 by 40 button equals half its side, which draws a
            // circle.
            Styles.Add(Rule(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));
            // The menu bar gets only a bottom border (0,0,0,1), which separates it from the
            // content below.
            Styles.Add(Rule(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));
            Styles.Add(Rule(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));
            Styles.Add(Rule(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))));
            // Together with the value and title rules that follow, this dims disabled text to 0.5,
            // matching the disabled label rule.
            Styles.Add(Rule(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(Rule(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Adds a theme include and several rules to one picker's own Styles, so they apply only
        /// inside that picker and its template. The method is called once per picker, and each call
        /// creates a separate StyleInclude instance. The include is added first, so the rules after
        /// it win wherever both set the same property.
        /// </summary>
        private static void AddPickerStyles(CalendarDatePicker picker)
        {
            picker.Styles.Add(new StyleInclude(ViewUri) { Source = new Uri("avares://Citrus.Avalonia/Citrus.xaml") });
            // The rules below target the picker's template button PART_Button and the Grid that is
            // its direct child. They give the button a minimum size of 25 by 30 and centre the
            // text inside it.
            picker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>(),
                Set(Layoutable.MarginProperty, new Thickness(2)),
                Set(Layoutable.MinWidthProperty, 25d),
                Set(Layoutable.MinHeightProperty, 30d)));
            picker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button"),
                Set(Layoutable.MinWidthProperty, 25d),
                Set(Layoutable.MinHeightProperty, 30d)));
            picker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<TextBlock>(),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            picker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Border>().Name("Background"),
                Set(Border.BackgroundProperty, Brush.Parse("White"))));
            // Name("Background") has no parent step, so it matches any Border with that name
            // anywhere within the picker, not only the one under PART_Button that the previous
            // rule targets.
            picker.Styles.Add(Rule(x => x.OfType<Border>().Name("Background"),
                Set(Border.BorderThicknessProperty, new Thickness(14))));
            // Matches every Rectangle inside the button's grid, at any depth, and fills it with
            // the accent value.
            picker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Rectangle>(),
                Set(Shape.FillProperty, Brush.Parse("#0052FF"))));
        }

        /// <summary>
        /// Returns a grid with three rows: the header in row 0, the scrolling form in the star row
        /// 1, and the footer in row 2. The form is a second grid placed inside a card Border.
        /// </summary>
        private Control BuildContent()
        {
            var header = new TextBlock
            {
                Classes = { "h1" },
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Основной стаж"
            };
            // Attached Row and Column values are read only by the Grid that is the control's
            // direct parent. This row index applies to the outer grid returned at the end, not to
            // the fields grid.
            Grid.SetRow(header, 0);

            var numberLabel = new TextBlock { Classes = { "label" }, Text = "Номер записи", VerticalAlignment = VerticalAlignment.Center };
            // The labels leave Column unset, so they fall into column 0 of the fields grid, the
            // 130-pixel label column.
            Grid.SetRow(numberLabel, 0);

            // IsReadOnly stops the user from changing the value, so this control only shows the
            // bound Number.
            var number = new NumericUpDown
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                IsReadOnly = true,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 150
            };
            Grid.SetColumn(number, 1);
            Grid.SetRow(number, 0);
            // The binding path is resolved at run time against the DataContext that the control
            // inherits from the window.
            number.Bind(NumericUpDown.ValueProperty, new Binding("Number"));

            var startLabel = new TextBlock { Classes = { "label" }, Text = "Начало", VerticalAlignment = VerticalAlignment.Center };
            Grid.SetRow(startLabel, 1);

            var dateStart = new CalendarDatePicker
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Watermark = "дд.мм.гггг"
            };
            Grid.SetColumn(dateStart, 1);
            Grid.SetRow(dateStart, 1);
            // SelectedDate binds two-way by default, so a picked date is written back to
            // DateStart, and clearing the picker writes null.
            dateStart.Bind(CalendarDatePicker.SelectedDateProperty, new Binding("DateStart"));
            AddPickerStyles(dateStart);

            var endLabel = new TextBlock { Classes = { "label" }, Text = "Окончание", VerticalAlignment = VerticalAlignment.Center };
            Grid.SetRow(endLabel, 2);

            // dateEnd sets its background, border and content alignment as local values, which
            // take precedence over style setters. dateStart leaves them unset and takes them from
            // styles, so the two pickers can render differently.
            var dateEnd = new CalendarDatePicker
            {
                Background = Brush.Parse("Transparent"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Watermark = "дд.мм.гггг"
            };
            Grid.SetColumn(dateEnd, 1);
            Grid.SetRow(dateEnd, 2);
            dateEnd.Bind(CalendarDatePicker.SelectedDateProperty, new Binding("DateEnd"));
            AddPickerStyles(dateEnd);

            // The check box sits in column 1 of row 3 with nothing in column 0, so it lines up
            // under the inputs rather than under the labels.
            var codeBezr = new CheckBox
            {
                Content = "Код БЕЗР",
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(codeBezr, 1);
            Grid.SetRow(codeBezr, 3);
            // IsChecked is a nullable bool bound two-way by default, so toggling the box writes
            // back to CodeBEZR.
            codeBezr.Bind(ToggleButton.IsCheckedProperty, new Binding("CodeBEZR"));

            // The column string "130,*" gives a fixed label column and a star column for inputs.
            // Worked example: a 400 window minus the panel's 28+28 margin, the card's 1+1 border
            // and 24+24 padding leaves about 294, so the input column gets about 164, enough for
            // the 150-wide number box. Four 44-pixel rows make the grid 176 high.
            var fields = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("130,*"),
                RowDefinitions = new RowDefinitions("44,44,44,44"),
                Children = { numberLabel, number, startLabel, dateStart, endLabel, dateEnd, codeBezr }
            };

            // With horizontal scrolling disabled, the content is measured to the viewport width
            // and cannot grow sideways. The Auto vertical bar appears only when the window has
            // reached MaxHeight and the form is taller than the middle row.
            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new StackPanel
                {
                    Margin = new Thickness(28, 0, 28, 4),
                    Children =
                    {
                        new Border
                        {
                            // The card class applies the card style. Its 16 bottom margin plus the
                            // panel's 4 bottom margin leaves 20 pixels between the card and the
                            // footer's top line.
                            Classes = { "card" },
                            Child = new StackPanel
                            {
                                Spacing = 8,
                                Children = { fields }
                            }
                        }
                    }
                }
            };
            // Placing the ScrollViewer in the star row makes it the only row that gives up height
            // when MaxHeight limits the window. The header and footer keep their Auto sizes.
            Grid.SetRow(scroll, 1);

            // The label is wrapped in its own TextBlock with an ellipsis, so it trims if the
            // button is ever narrower than the text. MinWidth 120 keeps the button from shrinking
            // to the text width.
            var saveButton = new Button
            {
                Classes = { "primary" },
                MinWidth = 120,
                VerticalAlignment = VerticalAlignment.Center,
                Content = new TextBlock { Text = "Сохранить", TextTrimming = TextTrimming.CharacterEllipsis }
            };
            // The Command comes from the data context through the path SaveBtn_Click. If that
            // binding does not resolve, Command stays null and the button executes no command.
            saveButton.Bind(Button.CommandProperty, new Binding("SaveBtn_Click"));

            var actions = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                Children = { saveButton }
            };
            // The actions panel goes in the Auto column 1 of the footer grid. The empty star
            // column 0 takes the remaining width, which pushes the button to the right edge.
            Grid.SetColumn(actions, 1);

            // The footer has a white background and draws only a top border (0,1,0,0), which
            // separates it from the scrolling area above.
            var footer = new Border
            {
                Background = Brush.Parse("#FFFFFF"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14),
                Child = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                    Children = { actions }
                }
            };
            Grid.SetRow(footer, 2);

            // The row string "Auto,*,Auto" matches the row indexes set on header, scroll and
            // footer above. Adding a row requires updating both this string and those indexes.
            return new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,*,Auto"),
                Children = { header, scroll, footer }
            };
        }
    }
}
