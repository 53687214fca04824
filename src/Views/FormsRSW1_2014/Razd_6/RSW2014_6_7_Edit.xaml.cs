/*
 * Builds this editing window entirely in code: it sets window properties, registers a
 * window-scoped palette of theme brushes, adds a long list of class-keyed styles, and then builds
 * the visual tree. BuildLayout is the entry point and runs these steps in order, so the brushes
 * and styles are already on the window when Content is assigned. The content has three parts: a
 * header row with select and clear buttons, a 5-row by 3-column grid of two-decimal number fields,
 * and a save button. All behaviour comes from bindings to DataContext members resolved by name:
 * the commands, the selection name, the s_r_c amounts and TotalsEnabled. The class itself keeps no
 * state beyond the controls it creates.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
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

namespace PU.Views.FormsRSW1_2014.Razd_6
{
    public partial class RSW2014_6_7_Edit : Window
    {
        /// <summary>
        /// Configures the window itself and then fills it. Nothing here reads the DataContext, so
        /// this method can run before or after a DataContext is assigned; the bindings created
        /// later resolve whenever one is present.
        /// </summary>
        private void BuildLayout()
        {
            Title = "РСВ 6.7";
            // With SizeToContent.Height the window takes its content's height, but MaxHeight caps
            // it at 800. Width stays fixed at 624 because only the height is sized to content.
            MaxHeight = 800;
            SizeToContent = SizeToContent.Height;
            Width = 624;
            // Background, Foreground, FontFamily and FontSize set here are inherited by the
            // content tree unless a style or a local value on a descendant overrides them.
            Background = Paint("#F1F5F9");
            // The avares URI resolves to the Inter font embedded in the Avalonia.Fonts.Inter
            // assembly, which must be available to the application for this family to load.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Paint("#0F172A");
            // AssetLoader.Open throws when the asset is not present in the PU assembly, so a
            // missing icon stops window construction at this point.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Resources and styles are attached to this window, so they reach every control under
            // Content but do not affect other windows.
            AddThemeResources();
            AddStyles();
            Content = BuildContent();
        }

        /// <summary>
        /// Each call parses a new brush, either from a hex string or a named colour such as
        /// Transparent. An unparseable string throws, so a typo in any colour literal fails when
        /// the window is built rather than at compile time.
        /// </summary>
        private static IBrush Paint(string color) => Brush.Parse(color);

        /// <summary>
        /// Calling OfType on a null selector starts a new chain that holds only a type match;
        /// Class, Template, Descendant, Child, Name and NthChild then extend it. OfType matches the
        /// exact type only, so a control derived from T is not picked up by these selectors.
        /// </summary>
        private static Selector Is<T>() where T : StyledElement => ((Selector)null).OfType<T>();

        /// <summary>
        /// Turns each (property, value) pair into a Setter, in argument order. The same value
        /// object is shared by every control the style matches, which is why brushes and
        /// thicknesses are passed as ready instances.
        /// </summary>
        private static Style MakeStyle(Selector selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            var style = new Style { Selector = selector };
            foreach (var setter in setters)
                style.Setters.Add(new Setter(setter.Property, setter.Value));
            return style;
        }

        /// <summary>
        /// Registers brushes under keys that the built-in control templates look up as resources.
        /// Resource lookup walks up from a control to its window before reaching application-level
        /// resources, so these entries recolour checkboxes, radio buttons, text boxes, combo boxes,
        /// tabs, scrollbars and toggle switches only inside this window.
        /// </summary>
        private void AddThemeResources()
        {
            (string Key, string Hex)[] brushes =
            {
                ("CheckBoxCheckBackgroundFillChecked", "#0052FF"),
                ("CheckBoxCheckBackgroundStrokeChecked", "#0052FF"),
                ("CheckBoxCheckBackgroundFillCheckedPointerOver", "#0043D6"),
                ("CheckBoxCheckBackgroundStrokeCheckedPointerOver", "#0043D6"),
                ("CheckBoxCheckBackgroundFillCheckedPressed", "#0037B3"),
                ("CheckBoxCheckBackgroundStrokeCheckedPressed", "#0037B3"),
                ("CheckBoxCheckBackgroundStrokeUnchecked", "#CBD5E1"),
                ("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", "#94A3B8"),
                ("RadioButtonOuterEllipseCheckedStroke", "#0052FF"),
                ("RadioButtonOuterEllipseCheckedFill", "#0052FF"),
                ("RadioButtonOuterEllipseCheckedStrokePointerOver", "#0043D6"),
                ("RadioButtonOuterEllipseCheckedFillPointerOver", "#0043D6"),
                ("RadioButtonOuterEllipseCheckedStrokePressed", "#0037B3"),
                ("RadioButtonOuterEllipseCheckedFillPressed", "#0037B3"),
                ("RadioButtonOuterEllipseStroke", "#CBD5E1"),
                ("RadioButtonOuterEllipseStrokePointerOver", "#94A3B8"),
                ("TextControlBorderBrush", "#E2E8F0"),
                ("TextControlBorderBrushPointerOver", "#CBD5E1"),
                ("TextControlBorderBrushFocused", "#0052FF"),
                ("TextControlBackground", "#FFFFFF"),
                ("TextControlBackgroundPointerOver", "#FFFFFF"),
                ("TextControlBackgroundFocused", "#FFFFFF"),
                ("TextControlBackgroundDisabled", "#F1F5F9"),
                ("TextControlBorderBrushDisabled", "#E2E8F0"),
                ("TextControlPlaceholderForeground", "#64748B"),
                ("ComboBoxBorderBrush", "#E2E8F0"),
                ("ComboBoxBorderBrushPointerOver", "#CBD5E1"),
                ("ComboBoxBackground", "#FFFFFF"),
                ("ComboBoxBackgroundPointerOver", "#FFFFFF"),
                ("TabItemHeaderForegroundSelected", "#0052FF"),
                ("TabItemHeaderSelectedPipeFill", "#0052FF"),
                ("TabItemHeaderForegroundUnselected", "#64748B"),
                ("TabItemHeaderForegroundUnselectedPointerOver", "#0F172A"),
                ("ScrollBarThumbFill", "#CBD5E1"),
                ("ScrollBarThumbFillPointerOver", "#94A3B8"),
                ("ToggleSwitchFillOn", "#0052FF"),
                ("ToggleSwitchFillOnPointerOver", "#0043D6"),
                ("ToggleSwitchFillOnPressed", "#0037B3"),
                ("ToggleSwitchStrokeOff", "#CBD5E1"),
                ("ToggleSwitchStrokeOffPointerOver", "#94A3B8"),
                ("ToggleSwitchKnobFillOff", "#64748B"),
                ("ToggleSwitchKnobFillOffPointerOver", "#334155"),
            };
            // ResourceDictionary.Add throws on a key that already exists, so running this method
            // twice on the same window would fail on the first key. Each hex string becomes its
            // own SolidColorBrush.
            foreach (var (key, hex) in brushes)
                Resources.Add(key, new SolidColorBrush(Color.Parse(hex)));
        }

        /// <summary>
        /// Adds all styles to this window in sequence. When two styles in this collection set the
        /// same property on the same control at equal specificity, the one added later wins, so the
        /// order of these calls matters. For example, the danger foreground is added after the
        /// secondary foreground, and that is why it takes effect.
        /// </summary>
        private void AddStyles()
        {
            // Any Border given the "card" class becomes a white rounded panel with a light edge,
            // inner padding, a 16-pixel bottom gap and two layered soft shadows.
            Styles.Add(MakeStyle(Is<Border>().Class("card"),
                (Border.BackgroundProperty, Paint("#FFFFFF")),
                (Border.BorderBrushProperty, Paint("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1)),
                (Border.CornerRadiusProperty, new CornerRadius(16)),
                (Decorator.PaddingProperty, new Thickness(24, 20)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));
            // A "divider" border has no child; its 1-pixel height and background alone draw a
            // horizontal rule.
            Styles.Add(MakeStyle(Is<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, Paint("#E2E8F0"))));
            // The heading text styles keep text on one line and end it with an ellipsis when it
            // runs out of width, instead of wrapping it.
            Styles.Add(MakeStyle(Is<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(MakeStyle(Is<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            Styles.Add(MakeStyle(Is<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // Avalonia stores pseudo-classes in Classes with a leading colon, so
            // Class(":disabled") matches only while the control is disabled; halving the opacity
            // dims the text in that state.
            Styles.Add(MakeStyle(Is<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(MakeStyle(Is<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            // Unlike the other text classes, "hint" wraps its text and adds a 4-pixel top margin
            // to sit under a field.
            Styles.Add(MakeStyle(Is<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Padding of 10 by 7 together with a 36-pixel minimum height gives single-line inputs
            // a consistent height.
            Styles.Add(MakeStyle(Is<TextBox>().Class("input"),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 7)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Template() steps into the TextBox's own template and targets the part named
            // PART_BorderElement. The focus border colour therefore lands on the element that
            // actually draws the frame, not on the TextBox property.
            Styles.Add(MakeStyle(Is<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, Paint("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1))));
            Styles.Add(MakeStyle(Is<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));
            Styles.Add(MakeStyle(Is<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));
            // A read-only look needs two rules: this one sets the control's Background, and the
            // next one sets the template border's background directly, so the pale fill shows even
            // where the template paints that border itself.
            Styles.Add(MakeStyle(Is<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, Paint("#F8FAFC"))));
            Styles.Add(MakeStyle(Is<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Paint("#F8FAFC"))));
            // Base ComboBox look; the 10-pixel horizontal padding keeps the text clear of the
            // rounded corners.
            Styles.Add(MakeStyle(Is<ComboBox>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 0))));
            Styles.Add(MakeStyle(Is<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));
            Styles.Add(MakeStyle(Is<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(MakeStyle(Is<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(MakeStyle(Is<CalendarDatePicker>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(MakeStyle(Is<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(MakeStyle(Is<CheckBox>(),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(MakeStyle(Is<RadioButton>(),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(MakeStyle(Is<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(14, 0)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));
            // The "primary" button's resting state uses a solid blue fill with white semibold text
            // and no border.
            Styles.Add(MakeStyle(Is<Button>().Class("primary"),
                (TemplatedControl.PaddingProperty, new Thickness(16, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Paint("#0052FF")),
                (TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Hover and pressed states target the template's PART_ContentPresenter, which paints
            // the button face. Each state sets a darker fill, and also white text through the
            // inherited TextBlock foreground so the label stays readable.
            Styles.Add(MakeStyle(Is<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#0043D6")),
                (TextBlock.ForegroundProperty, Paint("#FFFFFF"))));
            Styles.Add(MakeStyle(Is<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#0037B3")),
                (TextBlock.ForegroundProperty, Paint("#FFFFFF"))));
            Styles.Add(MakeStyle(Is<Button>().Class("secondary"),
                (TemplatedControl.PaddingProperty, new Thickness(12, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.FontSizeProperty, 13d),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Secondary hover and pressed states change both the fill and the border of the
            // presenter, keeping dark text.
            Styles.Add(MakeStyle(Is<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                (TextBlock.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(MakeStyle(Is<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                (TextBlock.ForegroundProperty, Paint("#0F172A"))));
            // Icon buttons are fixed 32-pixel squares with no padding; the following rule shrinks
            // any PathIcon inside them to 12 pixels.
            Styles.Add(MakeStyle(Is<Button>().Class("icon"),
                (Layoutable.WidthProperty, 32d),
                (Layoutable.HeightProperty, 32d),
                (TemplatedControl.PaddingProperty, new Thickness(0))));
            Styles.Add(MakeStyle(Is<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, Paint("#334155"))));
            // This disabled rule has no class filter, so it dims every Button in the window,
            // primary and secondary alike.
            Styles.Add(MakeStyle(Is<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(MakeStyle(Is<ToolTip>(),
                (TemplatedControl.BackgroundProperty, Paint("#0F172A")),
                (TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.PaddingProperty, new Thickness(10, 6)),
                (TemplatedControl.FontSizeProperty, 12d)));
            // Both classes must be present for these rules to match. Because they come after the
            // plain secondary rules, they override its foreground and give the clear button its
            // red text and red hover and pressed shades.
            Styles.Add(MakeStyle(Is<Button>().Class("secondary").Class("danger"),
                (TemplatedControl.ForegroundProperty, Paint("#DC2626"))));
            Styles.Add(MakeStyle(Is<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, Paint("#FECACA")),
                (TextBlock.ForegroundProperty, Paint("#B91C1C"))));
            Styles.Add(MakeStyle(Is<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, Paint("#FCA5A5")),
                (TextBlock.ForegroundProperty, Paint("#B91C1C"))));
            // Child() limits this rule to buttons that are direct children of an "actions"
            // StackPanel, giving them 40-pixel height and full width. The "compact" rule after it
            // lowers the height to 36.
            Styles.Add(MakeStyle(Is<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));
            Styles.Add(MakeStyle(Is<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36d)));
            Styles.Add(MakeStyle(Is<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(MakeStyle(Is<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (Layoutable.MarginProperty, new Thickness(14, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Descendant() reaches NumericUpDown controls at any depth under a Grid tagged
            // "matrix", right-aligning their numbers.
            Styles.Add(MakeStyle(Is<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));
            Styles.Add(MakeStyle(Is<DataGrid>(),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (DataGrid.RowBackgroundProperty, Paint("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, Paint("#EEF2F6"))));
            // NthChild(2, 0) matches rows at positions 2, 4, 6 and so on (1-based), which gives
            // the grid alternating row shading. The later plain DataGridRow rule sets only
            // MinHeight, so the two do not compete.
            Styles.Add(MakeStyle(Is<DataGridRow>().NthChild(2, 0),
                (DataGridRow.BackgroundProperty, Paint("#F8FAFC"))));
            Styles.Add(MakeStyle(Is<DataGridColumnHeader>(),
                (TemplatedControl.BackgroundProperty, Paint("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, Paint("#64748B")),
                (TemplatedControl.FontSizeProperty, 12d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 38d),
                (TemplatedControl.PaddingProperty, new Thickness(12, 0))));
            Styles.Add(MakeStyle(Is<DataGridRow>(),
                (Layoutable.MinHeightProperty, 36d)));
            // Hover and selected row colours go on the template's BackgroundRectangle, with
            // opacity forced to 1 so the fill shows at full strength.
            Styles.Add(MakeStyle(Is<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Paint("#F1F5F9")),
                (Visual.OpacityProperty, 1d)));
            Styles.Add(MakeStyle(Is<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Paint("#E6EEFF")),
                (Visual.OpacityProperty, 1d)));
            Styles.Add(MakeStyle(Is<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(MakeStyle(Is<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, Paint("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0))));
            Styles.Add(MakeStyle(Is<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(MakeStyle(Is<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0)),
                (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Paint("#64748B"))));
            Styles.Add(MakeStyle(Is<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(MakeStyle(Is<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(MakeStyle(Is<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));
            // The family string is a fallback list; the first family installed on the machine is
            // used for "code" text boxes.
            Styles.Add(MakeStyle(Is<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal)));
            // A "viewer" text box loses both its background and its template border, so it reads
            // as plain text.
            Styles.Add(MakeStyle(Is<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, Paint("Transparent")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4))));
            Styles.Add(MakeStyle(Is<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Paint("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0))));
            Styles.Add(MakeStyle(Is<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                (TemplatedControl.PaddingProperty, new Thickness(6))));
            Styles.Add(MakeStyle(Is<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12, 9)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            // List item hover and selection colours are set on each item's PART_ContentPresenter,
            // the element that paints the item's background.
            Styles.Add(MakeStyle(Is<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#F1F5F9"))));
            Styles.Add(MakeStyle(Is<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#E6EEFF")),
                (TextBlock.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(MakeStyle(Is<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, Paint("#0052FF")),
                (TemplatedControl.BackgroundProperty, Paint("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));
            Styles.Add(MakeStyle(Is<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            // A corner radius of 20 is half of the 40-pixel size, which turns "round" buttons into
            // circles.
            Styles.Add(MakeStyle(Is<Button>().Class("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));
            Styles.Add(MakeStyle(Is<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0))));
            Styles.Add(MakeStyle(Is<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(MakeStyle(Is<Label>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Paint("#64748B"))));
            Styles.Add(MakeStyle(Is<Label>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            // These two rules dim "value" and "title" text blocks while they are disabled, the
            // same way the earlier "label" rule does.
            Styles.Add(MakeStyle(Is<TextBlock>().Class("value").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(MakeStyle(Is<TextBlock>().Class("title").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Builds the tree top to bottom: a header DockPanel, the amounts grid wrapped in a Panel,
        /// and a save button, stacked vertically. The stack sits inside a one-cell grid, a margin
        /// Border and a root grid. Only the bindings connect this tree to data.
        /// </summary>
        private Control BuildContent()
        {
            var header = new DockPanel { Margin = new Thickness(0, 0, 0, 15) };
            // With no Dock set, DockPanel treats this label as docked Left, so it takes the
            // leftmost slot of the header.
            header.Children.Add(new TextBlock
            {
                Classes = { "label" },
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0, 0, 10, 0),
                Text = "Код специальной оценки условий труда",
                VerticalAlignment = VerticalAlignment.Center
            });

            // The local FontSize of 11 outranks the 13 from the secondary style, because local
            // values take priority over style setters.
            var clearButton = new Button
            {
                Classes = { "secondary", "danger" },
                Content = "Очистить",
                FontSize = 11,
                Margin = new Thickness(8, 0, 0, 0)
            };
            // Of the two right-docked buttons, this one is added first, so it takes the far right
            // edge.
            DockPanel.SetDock(clearButton, Dock.Right);
            // The command is looked up by name on the DataContext; if no such member exists, the
            // button simply has no command.
            clearButton.Bind(Button.CommandProperty, new Binding("ClearSpecOcenkaBtn"));
            header.Children.Add(clearButton);

            var selectButton = new Button
            {
                Classes = { "secondary" },
                FontSize = 11
            };
            // This is the header's last child, and DockPanel's LastChildFill is on by default, so
            // this button stretches across the space left between the label and the clear button.
            // Its Dock value has no effect.
            DockPanel.SetDock(selectButton, Dock.Right);
            selectButton.Bind(Button.CommandProperty, new Binding("SelectSpecOcenkaBtn"));
            // The button's content is bound to the current selection name, so the button's text
            // shows what is selected.
            selectButton.Bind(ContentControl.ContentProperty, new Binding("SpecOcenkaName"));
            header.Children.Add(selectButton);

            // Row 0 holds column headings and column 0 holds row headings, leaving the 4 by 2
            // block from row 1 and column 1 onward for the amount fields.
            var table = new Grid
            {
                RowDefinitions = new RowDefinitions("*,*,*,*,*"),
                ColumnDefinitions = new ColumnDefinitions("*,*,*")
            };

            // The frames are added before any text or field. A panel draws later children on top,
            // so the frames act as a background layer behind the cells. Rows 0 and 3 get a full
            // outline with a white rounded fill; the other rows get only side lines, with a top
            // edge on row 2 and a bottom edge on row 4.
            table.Children.Add(RowFrame(0, new Thickness(1), true));
            table.Children.Add(RowFrame(1, new Thickness(1, 0, 1, 0), false));
            table.Children.Add(RowFrame(2, new Thickness(1, 1, 1, 0), false));
            table.Children.Add(RowFrame(3, new Thickness(1), true));
            table.Children.Add(RowFrame(4, new Thickness(1, 0, 1, 1), false));
            // Adds vertical lines that frame a column from the top row through all five rows.
            table.Children.Add(ColumnFrame(1));
            table.Children.Add(ColumnFrame(3));

            // Long headings for the two amount columns sit in row 0, above columns 1 and 2.
            table.Children.Add(HeaderText(1, 0, "Сумма выплат и иных вознаграждений, начисленных ЗЛ, занятому на видах работ, указанных в подпункте 1 пункта 1 статьи 27 Федерального закона от 17.12.2001 \"О трудовых пенсиях в РФ\""));
            table.Children.Add(HeaderText(2, 0, "Сумма выплат и иных вознаграждений, начисленных ЗЛ, занятому на видах работ, указанных в подпункте 2-18 пункта 1 статьи 27 Федерального закона от 17.12.2001 \"О трудовых пенсиях в РФ\""));

            // Row 1 holds the totals. Value paths follow s_{row-1}_{column-1}: row 1, column 1
            // binds s_0_0, and row 4, column 2 binds s_3_1. Only these two fields pass true, which
            // ties their IsEnabled to TotalsEnabled.
            table.Children.Add(HeaderText(0, 1, "Всего с начала расчетного периода, в т.ч."));
            table.Children.Add(AmountField(1, 1, "s_0_0", true));
            table.Children.Add(AmountField(2, 1, "s_0_1", true));

            // The three monthly rows pass false and get no IsEnabled binding, so they remain
            // editable whatever TotalsEnabled is.
            table.Children.Add(HeaderText(0, 2, "1 месяц"));
            table.Children.Add(AmountField(1, 2, "s_1_0", false));
            table.Children.Add(AmountField(2, 2, "s_1_1", false));

            table.Children.Add(HeaderText(0, 3, "2 месяц"));
            table.Children.Add(AmountField(1, 3, "s_2_0", false));
            table.Children.Add(AmountField(2, 3, "s_2_1", false));

            table.Children.Add(HeaderText(0, 4, "3 месяц"));
            table.Children.Add(AmountField(1, 4, "s_3_0", false));
            table.Children.Add(AmountField(2, 4, "s_3_1", false));

            var tableHost = new Panel();
            tableHost.Children.Add(table);

            // Right alignment keeps the save button at its natural width at the bottom-right, 10
            // pixels below the table.
            var saveButton = new Button
            {
                Classes = { "primary" },
                Content = "Сохранить",
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 10, 0, 0)
            };
            saveButton.Bind(Button.CommandProperty, new Binding("SaveBtn"));

            // The StackPanel's child order fixes the vertical order: header, then table, then save
            // button.
            var stack = new StackPanel();
            stack.Children.Add(header);
            stack.Children.Add(tableHost);
            stack.Children.Add(saveButton);

            var innerGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*"),
                RowDefinitions = new RowDefinitions("*")
            };
            innerGrid.Children.Add(stack);

            // The root grid's margin of 12 and the Border's margin of 8 add up to a 20-pixel inset
            // from every window edge.
            var root = new Grid { Margin = new Thickness(12) };
            root.Children.Add(new Border
            {
                Margin = new Thickness(8),
                Child = innerGrid
            });
            return root;
        }

        /// <summary>
        /// Creates one horizontal band outline for a grid row. The thickness argument decides which
        /// edges are drawn, and filled adds a white background with 12-pixel corners. A span of 5
        /// is larger than the three defined columns; Grid limits a span to the columns that exist,
        /// so the band runs across the full width.
        /// </summary>
        private static Border RowFrame(int row, Thickness thickness, bool filled)
        {
            var border = new Border
            {
                BorderBrush = Paint("#E2E8F0"),
                BorderThickness = thickness
            };
            if (filled)
            {
                border.Background = Paint("#FFFFFF");
                border.CornerRadius = new CornerRadius(12);
            }
            Grid.SetColumnSpan(border, 5);
            Grid.SetRow(border, row);
            // A row span of 1 keeps each band within its own row, so bands with different edges
            // can stack into a continuous table outline.
            Grid.SetRowSpan(border, 1);
            return border;
        }

        /// <summary>
        /// Creates a vertical outline spanning all five rows, drawing left and right edges only, so
        /// it marks column boundaries without crossing the row bands' horizontal lines.
        /// </summary>
        private static Border ColumnFrame(int column)
        {
            var border = new Border
            {
                BorderBrush = Paint("#E2E8F0"),
                BorderThickness = new Thickness(1, 0, 1, 0)
            };
            Grid.SetColumn(border, column);
            Grid.SetRow(border, 0);
            Grid.SetRowSpan(border, 5);
            return border;
        }

        /// <summary>
        /// The local FontSize of 8 and the Wrap setting override the label style's 13 and NoWrap.
        /// As a result, long headings wrap into several centred lines inside their cell instead of
        /// being cut off with an ellipsis.
        /// </summary>
        private static TextBlock HeaderText(int column, int row, string text)
        {
            var block = new TextBlock
            {
                Classes = { "label" },
                FontSize = 8,
                HorizontalAlignment = HorizontalAlignment.Center,
                Text = text,
                TextAlignment = TextAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(block, column);
            Grid.SetRow(block, row);
            return block;
        }

        /// <summary>
        /// Creates one amount cell. Local values override the general NumericUpDown style, so the
        /// font size becomes 8 and the border disappears, leaving the table frames to draw the
        /// lines. FormatString "0.00" shows two decimals; 1234.5 is displayed as 1234.50. With
        /// ShowButtonSpinner off, there are no up and down arrows, and values are entered only by
        /// typing.
        /// </summary>
        private static NumericUpDown AmountField(int column, int row, string valuePath, bool totals)
        {
            var field = new NumericUpDown
            {
                BorderThickness = new Thickness(0),
                FontSize = 8,
                FormatString = "0.00",
                HorizontalContentAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(2),
                ShowButtonSpinner = false,
                VerticalContentAlignment = VerticalAlignment.Center
            };
            // Only column 1 fields are centred vertically; column 2 fields keep the default
            // stretch alignment and fill their cell's height, less the 2-pixel margin.
            if (column == 1)
                field.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(field, column);
            Grid.SetRow(field, row);
            // When TotalsEnabled is false, the totals field is disabled and cannot be edited,
            // while the monthly fields stay enabled.
            if (totals)
                field.Bind(InputElement.IsEnabledProperty, new Binding("TotalsEnabled"));
            // NumericUpDown.Value is a nullable decimal and binds two-way by default, so an edit
            // writes back to the named property, and an emptied field pushes null.
            field.Bind(NumericUpDown.ValueProperty, new Binding(valuePath));
            return field;
        }
    }
}
