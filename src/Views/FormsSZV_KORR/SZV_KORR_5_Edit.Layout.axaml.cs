/*
 * Builds the whole look and control tree of an Avalonia editing window in code. The window
 * collects a month, an item picked from a bound list and two decimal amounts, and offers two
 * command buttons. InitializeLayout first sets window-level properties, then fills the window's
 * Resources with brush overrides, then adds class-based Styles, and only then assigns the tree
 * returned by BuildContent. BuildContent uses small static factories for labels, amount editors
 * and buttons. Every input and button reaches data only through bindings, whose paths are resolved
 * against the window's DataContext.
 */
using System;
using System.Collections;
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

namespace PU.Views.FormsSZV_KORR {
    public partial class SZV_KORR_5_Edit : Window {
        /// <summary>
        /// Sets sizing, font and icon on the window itself, then installs resources and styles
        /// before Content is assigned. That way the new controls already find their brushes and
        /// class styles when they join the window's tree.
        /// </summary>
        private void InitializeLayout() {
            Title = "Сведения о корректировке данных";
            Width = 600d;
            Background = ParseBrush("#F1F5F9");
            // The avares URI points into the embedded Inter font package; the part after '#' names
            // the font family inside that asset folder.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14d;
            Foreground = ParseBrush("#0F172A");
            // AssetLoader.Open reads the icon from the PU assembly's embedded assets; if that
            // asset is not packaged, the open fails and the window does not finish its layout
            // setup.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Width stays fixed at 600 while the height follows the content. For example, a
            // 500-pixel tree gives a 500-pixel window.
            SizeToContent = SizeToContent.Height;
            // Once content would pass 800 pixels, the window stops growing. The star row of the
            // root grid then shrinks, and the ScrollViewer in that row shows its vertical scroll
            // bar.
            MaxHeight = 800d;

            // Resources go in before styles and content, so dynamic lookups from templates resolve
            // to these brushes on the first layout.
            AddThemeResources();
            AddThemeStyles();
            Content = BuildContent();
        }

        /// <summary>
        /// Each key is a resource name that the Fluent control templates look up by key. Lookup
        /// walks from the control up to the window before reaching application resources, so these
        /// brushes recolour controls in this window only. Checked, focused and on states use one
        /// blue ramp: 0xFF0052FF normally, 0xFF0043D6 on pointer-over and 0xFF0037B3 when pressed.
        /// The primary button styles reuse the same three colours.
        /// </summary>
        private void AddThemeResources() {
            AddBrushResource("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            AddBrushResource("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            AddBrushResource("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            AddBrushResource("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            AddBrushResource("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            AddBrushResource("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            // Unchecked check boxes get a grey outline, which turns a shade darker on
            // pointer-over.
            AddBrushResource("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            AddBrushResource("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            AddBrushResource("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            AddBrushResource("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            AddBrushResource("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            AddBrushResource("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            AddBrushResource("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            AddBrushResource("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            AddBrushResource("RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            AddBrushResource("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            // Text inputs get a light border that darkens on hover and turns blue on focus. Their
            // background stays white in every interactive state and greys out only when disabled.
            AddBrushResource("TextControlBorderBrush", 0xFFE2E8F0);
            AddBrushResource("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrushResource("TextControlBorderBrushFocused", 0xFF0052FF);
            AddBrushResource("TextControlBackground", 0xFFFFFFFF);
            AddBrushResource("TextControlBackgroundPointerOver", 0xFFFFFFFF);
            AddBrushResource("TextControlBackgroundFocused", 0xFFFFFFFF);
            AddBrushResource("TextControlBackgroundDisabled", 0xFFF1F5F9);
            AddBrushResource("TextControlBorderBrushDisabled", 0xFFE2E8F0);
            AddBrushResource("TextControlPlaceholderForeground", 0xFF64748B);
            AddBrushResource("ComboBoxBorderBrush", 0xFFE2E8F0);
            AddBrushResource("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrushResource("ComboBoxBackground", 0xFFFFFFFF);
            AddBrushResource("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            // Tab headers: the selected tab's text and underline pipe are blue, and unselected
            // headers are grey until hovered.
            AddBrushResource("TabItemHeaderForegroundSelected", 0xFF0052FF);
            AddBrushResource("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            AddBrushResource("TabItemHeaderForegroundUnselected", 0xFF64748B);
            AddBrushResource("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            AddBrushResource("ScrollBarThumbFill", 0xFFCBD5E1);
            AddBrushResource("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
            // Toggle switch track and knob colours, following the same blue ramp for the on state
            // and greys for the off state.
            AddBrushResource("ToggleSwitchFillOn", 0xFF0052FF);
            AddBrushResource("ToggleSwitchFillOnPointerOver", 0xFF0043D6);
            AddBrushResource("ToggleSwitchFillOnPressed", 0xFF0037B3);
            AddBrushResource("ToggleSwitchStrokeOff", 0xFFCBD5E1);
            AddBrushResource("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
            AddBrushResource("ToggleSwitchKnobFillOff", 0xFF64748B);
            AddBrushResource("ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
        }

        /// <summary>
        /// Each entry pairs a selector with property setters. Class(":name") matches a pseudo-class
        /// such as :disabled or :pointerover, and Template() reaches into a control's template,
        /// usually to a part found by Name. Among styles that match the same control and set the
        /// same property, the one added later wins, so the order of these Add calls matters.
        /// </summary>
        private void AddThemeStyles() {
            // A card is a white rounded panel with a 16-pixel bottom margin. BoxShadows.Parse
            // reads two comma-separated shadows, each written as offset-x, offset-y, blur, spread
            // and colour. The colours use the #AARRGGBB form with a small alpha, so the shadows
            // stay faint.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
                (Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                (Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1d)),
                (Border.CornerRadiusProperty, new CornerRadius(16d)),
                (Decorator.PaddingProperty, new Thickness(24d, 20d, 24d, 20d)),
                (Layoutable.MarginProperty, new Thickness(0d, 0d, 0d, 16d)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));
            // A divider is a one-pixel-high Border, painted in the same grey as the card outlines.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, ParseBrush("#E2E8F0"))));
            // Headings are 20-point semibold and stay on one line, ending in an ellipsis when they
            // overflow.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // Field labels are grey, 13-point and vertically centred in their grid row, which
            // suits the 44-pixel rows built in BuildContent.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // This matches only labels that also carry the :disabled pseudo-class. It halves their
            // opacity and leaves the other label setters in place.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5d)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            // Hint text is the only text class here that wraps; the others trim with an ellipsis.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0d, 4d, 0d, 0d)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Inputs get a 36-pixel minimum height, 8-pixel rounded corners and centred text.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(10d, 7d, 10d, 7d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Focus colour is set on the template's Border named PART_BorderElement, not on the
            // TextBox itself. It therefore takes effect only while the TextBox template contains a
            // Border with that name.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, ParseBrush("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1d))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6d)));
            // Multiline boxes wrap text and pin it to the top, instead of centring it as the input
            // class does.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC"))));
            // The read-only tint is set on both the TextBox and its PART_BorderElement, so the
            // template border shows the same tint.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("#F8FAFC"))));
            // Unclassed ComboBoxes get a 32-pixel minimum height with padding only at the sides.
            // This covers the two combo boxes created in BuildContent.
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness(10d, 0d, 10d, 0d))));
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6d)));
            // Unclassed NumericUpDown controls, such as the two amount editors, share the combo
            // box's size and colours, so the field column lines up.
            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5d)));
            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5d)));
            Styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(CreateStyle(x => x.OfType<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(14d, 0d, 14d, 0d)),
                (Layoutable.MarginProperty, new Thickness(0d, 0d, 4d, 0d))));
            // Primary buttons are solid blue with white semibold text and content centred in both
            // directions.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
                (TemplatedControl.PaddingProperty, new Thickness(16d, 6d, 16d, 6d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Hover and pressed colours are set on the template's PART_ContentPresenter, together
            // with the foreground used by text inside it. Without these entries the template's own
            // state colours would show instead of the blue ramp.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));
            // Secondary buttons are white with a grey outline and slightly smaller text than
            // primary ones.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
                (TemplatedControl.PaddingProperty, new Thickness(12d, 6d, 12d, 6d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                (TemplatedControl.FontSizeProperty, 13d),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));
            // Icon buttons are fixed 32-by-32 squares with no padding. The style below shrinks any
            // PathIcon inside them to 12 pixels.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
                (Layoutable.WidthProperty, 32d),
                (Layoutable.HeightProperty, 32d),
                (TemplatedControl.PaddingProperty, new Thickness(0d))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#334155"))));
            // Every disabled Button, whatever its class, drops to half opacity.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5d)));
            Styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                (TemplatedControl.PaddingProperty, new Thickness(10d, 6d, 10d, 6d)),
                (TemplatedControl.FontSizeProperty, 12d)));
            // Added after the secondary styles, so for a button with both classes its red
            // foreground replaces the secondary dark text. Its hover and pressed entries likewise
            // follow the secondary ones and win on the same presenter properties.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                (TemplatedControl.ForegroundProperty, ParseBrush("#DC2626"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
                (TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                (TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));
            // Child() matches only direct Button children of a StackPanel with the actions class.
            // Those buttons get a 40-pixel height, or 36 when the panel also has the compact
            // class.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36d)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (Layoutable.MarginProperty, new Thickness(14d, 0d, 14d, 0d)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Inside a grid with the matrix class, every nested NumericUpDown gets small side
            // margins and right-aligned content, at any depth.
            Styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4d, 0d, 4d, 0d)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                (DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6"))));
            // NthChild(2, 0) matches positions 2n, so the 2nd, 4th and 6th rows get the light tint
            // while the other rows stay white. This gives striped rows.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0), (DataGridRow.BackgroundProperty, ParseBrush("#F8FAFC"))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                (TemplatedControl.FontSizeProperty, 12d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 38d),
                (TemplatedControl.PaddingProperty, new Thickness(12d, 0d, 12d, 0d))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
                (Layoutable.MinHeightProperty, 36d)));
            // Row hover and selection recolour the template's BackgroundRectangle and set its
            // opacity to 1, so the fill shows at full strength.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#F1F5F9")),
                (Visual.OpacityProperty, 1d)));
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#E6EEFF")),
                (Visual.OpacityProperty, 1d)));
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d))));
            // Any TextBlock inside a DataGrid gets 13-point dark text, whether it sits in a cell
            // or elsewhere in the grid's tree.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));
            // Labels with the field class get no padding and an 8-pixel top gap. The generic Label
            // style added later sets the same size and colour, so the two do not conflict.
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0d)),
                (Layoutable.MarginProperty, new Thickness(0d, 8d, 0d, 0d)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));
            // The font family string is a fallback list: the first installed font in it is used.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal)));
            // Viewer boxes look like plain text. The TextBox and its PART_BorderElement are both
            // transparent, and the border has zero thickness.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4d))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0d))));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(12d)),
                (TemplatedControl.PaddingProperty, new Thickness(6d))));
            // Items of a list-class ListBox get rounded 8-pixel corners. Their hover and selected
            // colours are set on each item's PART_ContentPresenter, matching the DataGrid row
            // colours.
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12d, 9d, 12d, 9d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9"))));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4d))));
            Styles.Add(CreateStyle(x => x.OfType<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            // A 40-by-40 button with a 20-pixel corner radius (half its side) renders as a circle.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20d)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)),
                (TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d))));
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<Label>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5d)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                (Visual.OpacityProperty, 0.5d)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                (Visual.OpacityProperty, 0.5d)));
        }

        /// <summary>
        /// Builds a root grid with three rows: an auto-height header, a star-height scrolling body
        /// and an auto-height footer. The body's card holds a two-column field grid with four
        /// label-and-editor rows, and the footer holds the two command buttons aligned to the
        /// right.
        /// </summary>
        private Control BuildContent() {
            var header = new TextBlock {
                Margin = new Thickness(28d, 20d, 28d, 14d),
                Text = "Сведения о корректировке данных"
            };
            header.Classes.Add("h1");
            // Grid.SetRow only stores an attached value on the control; the parent grid reads it
            // when it arranges its children.
            Grid.SetRow(header, 0);

            var monthCombo = new ComboBox {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 250d
            };
            Grid.SetColumn(monthCombo, 1);
            Grid.SetRow(monthCombo, 0);
            // SelectedIndex is bound rather than SelectedItem, because this list is fixed here and
            // the bound value is a plain position.
            monthCombo.Bind(SelectingItemsControl.SelectedIndexProperty, new Binding("MonthesDDL_Ind"));
            // The items are added through the non-generic IList interface, one ComboBoxItem at a
            // time.
            var monthItems = (IList)monthCombo.Items;
            // The empty first item shifts every month by one. Index 0 means no month, index 1 is
            // Январь and index 12 is Декабрь. So MonthesDDL_Ind equal to 3 selects Март.
            monthItems.Add(new ComboBoxItem());
            foreach (var month in new[] { "Январь", "Февраль", "Март", "Апрель", "Май", "Июнь", "Июль", "Август", "Сентябрь", "Октябрь", "Ноябрь", "Декабрь" }) {
                monthItems.Add(new ComboBoxItem { Content = month });
            }

            var specCombo = new ComboBox {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 250d
            };
            Grid.SetColumn(specCombo, 1);
            Grid.SetRow(specCombo, 1);
            // Unlike the month list, these items come from the bound SpecOcenka_Ind collection.
            // The selection is bound to SpecOcenka, so it only shows as selected when that value
            // is one of the source's items.
            specCombo.Bind(ItemsControl.ItemsSourceProperty, new Binding("SpecOcenka_Ind"));
            specCombo.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("SpecOcenka"));

            // The first column is a fixed 230 pixels for labels, and the second takes the rest.
            // Each of the four rows is 44 pixels high, one per field.
            var fieldsGrid = new Grid {
                ColumnDefinitions = new ColumnDefinitions("230,*"),
                RowDefinitions = new RowDefinitions("44,44,44,44")
            };
            // The labels never set a column, so they take the default column 0. Their editors are
            // placed in column 1 of the same row.
            fieldsGrid.Children.Add(CreateFieldLabel("Месяц", 0));
            fieldsGrid.Children.Add(monthCombo);
            fieldsGrid.Children.Add(CreateFieldLabel("Код спец. оценки условий труда", 1));
            fieldsGrid.Children.Add(specCombo);
            fieldsGrid.Children.Add(CreateFieldLabel("Сумма выплат п.1 ч.1 ст.30", 2));
            // The first amount editor is bound to s_0 in row 2, and the one added two lines below
            // is bound to s_1 in row 3.
            fieldsGrid.Children.Add(CreateAmountEditor("s_0", 2));
            fieldsGrid.Children.Add(CreateFieldLabel("Сумма выплат п.2-18 ч.1 ст.30", 3));
            fieldsGrid.Children.Add(CreateAmountEditor("s_1", 3));

            // The card's StackPanel holds only the field grid; its 8-pixel spacing applies only
            // once more children are added.
            var card = new Border {
                Child = new StackPanel {
                    Spacing = 8d,
                    Children = { fieldsGrid }
                }
            };
            card.Classes.Add("card");

            // Horizontal scrolling is disabled, so the content is measured to the viewport width.
            // Vertical scrolling appears only when the window reaches its 800-pixel cap.
            var scrollViewer = new ScrollViewer {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new StackPanel {
                    Margin = new Thickness(28d, 0d, 28d, 4d),
                    Children = { card }
                }
            };
            Grid.SetRow(scrollViewer, 1);

            // Each button's Command is bound by name: saveBtn for the save button and closeBtn for
            // the cancel button.
            var saveButton = CreateActionButton("primary", "saveBtn", "Сохранить");
            var closeButton = CreateActionButton("secondary", "closeBtn", "Отмена");

            var buttonsPanel = new StackPanel {
                Orientation = Orientation.Horizontal,
                Spacing = 10d,
                Children = { saveButton, closeButton }
            };
            // Column 1 of the footer grid is Auto and column 0 is star, so the empty star column
            // pushes the button panel to the right edge.
            Grid.SetColumn(buttonsPanel, 1);

            // The footer's one-pixel top border separates it from the scrolling body; because it
            // sits in an Auto row, it stays visible while the body scrolls.
            var footer = new Border {
                Background = ParseBrush("#FFFFFF"),
                BorderBrush = ParseBrush("#E2E8F0"),
                BorderThickness = new Thickness(0d, 1d, 0d, 0d),
                Padding = new Thickness(28d, 14d, 28d, 14d),
                Child = new Grid {
                    ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                    Children = { buttonsPanel }
                }
            };
            Grid.SetRow(footer, 2);

            // Header, scrolling body and footer go in rows 0, 1 and 2. Their Grid.Row values were
            // set above, so the order of this children list does not decide their placement.
            return new Grid {
                RowDefinitions = new RowDefinitions("Auto,*,Auto"),
                Children = { header, scrollViewer, footer }
            };
        }

        /// <summary>
        /// Returns a grey label placed in the given row. It leaves the column unset, so callers get
        /// column 0.
        /// </summary>
        private static TextBlock CreateFieldLabel(string text, int row) {
            var label = new TextBlock {
                Text = text,
                VerticalAlignment = VerticalAlignment.Center
            };
            label.Classes.Add("label");
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Returns a 250-pixel amount editor in column 1 of the given row, with its spinner buttons
        /// hidden. FormatString "0.00" always shows two decimal places; for example, a value of
        /// 1234.5 is shown with a trailing 0, using the current culture's decimal separator.
        /// </summary>
        private static NumericUpDown CreateAmountEditor(string bindingPath, int row) {
            var editor = new NumericUpDown {
                FormatString = "0.00",
                HorizontalAlignment = HorizontalAlignment.Left,
                ShowButtonSpinner = false,
                Text = "0,00"
            };
            Grid.SetColumn(editor, 1);
            Grid.SetRow(editor, row);
            // The path is resolved against the DataContext inherited by the editor, so the same
            // factory serves both s_0 and s_1.
            editor.Bind(NumericUpDown.ValueProperty, new Binding(bindingPath));
            editor.VerticalAlignment = VerticalAlignment.Center;
            editor.Width = 250d;
            return editor;
        }

        /// <summary>
        /// Returns a button styled by the given class, with its Command bound to the given path and
        /// a text caption. The 120-pixel minimum width keeps short captions the same width.
        /// </summary>
        private static Button CreateActionButton(string styleClass, string commandPath, string text) {
            var button = new Button();
            button.Classes.Add(styleClass);
            button.Bind(Button.CommandProperty, new Binding(commandPath));
            button.Content = text;
            button.MinWidth = 120d;
            button.VerticalAlignment = VerticalAlignment.Center;
            return button;
        }

        /// <summary>
        /// Color.FromUInt32 reads the value as 0xAARRGGBB. For example, 0xFF0052FF gives alpha 0xFF
        /// (opaque), red 0x00, green 0x52 and blue 0xFF. Resources.Add needs unique keys, so a key
        /// repeated in the same dictionary would fail.
        /// </summary>
        private void AddBrushResource(string key, uint color) {
            Resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(color) });
        }

        /// <summary>
        /// Brush.Parse accepts forms such as #RRGGBB, #AARRGGBB or a named colour such as
        /// Transparent, and returns a brush for that colour.
        /// </summary>
        private static IBrush ParseBrush(string value) {
            return Brush.Parse(value);
        }

        /// <summary>
        /// The selector is passed as a function that Style builds onto an empty starting selector.
        /// Each property and value pair becomes one Setter, in the order given.
        /// </summary>
        private static Style CreateStyle(Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters) {
            var style = new Style(selector);
            foreach (var (property, value) in setters) {
                style.Setters.Add(new Setter(property, value));
            }
            return style;
        }
    }
}
