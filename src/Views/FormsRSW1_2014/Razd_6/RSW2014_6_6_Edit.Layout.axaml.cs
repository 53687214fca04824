/*
 * Builds an Avalonia edit window entirely in code: a period card with year and reporting-period
 * drop-downs, a sums card with three two-decimal amount boxes, an explanatory note and a calculate
 * button, and a footer holding the save button. InitializeComponent first sets the window's size
 * and look, then fills window-level brush resources, then registers the style rules, and finally
 * builds the control tree. All data arrives through string-path bindings resolved against the
 * window's data context: item lists, selected indices, enable flags, sum values and the two
 * commands. The helpers FieldLabel, SelectBox and SumBox place controls into two-column grids by
 * row, so the row numbers passed to them must match each grid's row definitions.
 */
using System;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using ReactiveUI;
using System.Reactive;
using Avalonia;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Platform;
using Avalonia.Styling;
using PU.Models;

namespace PU.Views.FormsRSW1_2014.Razd_6
{
    public partial class RSW2014_6_6_Edit : Window
    {
        /// <summary>
        /// Builds the whole window in code and loads no markup.
        /// </summary>
        private void InitializeComponent ()
        {
            Title = "РСВ-1, раздел 6.6";
            Width = 600d;
            Background = Brush.Parse ("#F1F5F9");
            // Uses the Inter face embedded through the avares scheme. FontFamily and FontSize set
            // here are inherited by every text element in the window unless a style sets its own
            // size, as most of the classes below do.
            FontFamily = new FontFamily ("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14d;
            Foreground = Brush.Parse ("#0F172A");
            // Loads the window icon from an embedded asset while the window is being built. A
            // wrong asset URI makes AssetLoader.Open throw, and the window then cannot be created
            // at all.
            Icon = new WindowIcon (AssetLoader.Open (new Uri ("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Only the height follows the content, because the width is fixed at 600. The window
            // grows to fit the header, both cards and the footer, and stops at MaxHeight 800. Past
            // that height, the ScrollViewer in the middle grid row scrolls the cards.
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800d;

            // Resources are searched upward from each control, so the window is found before the
            // application theme. The brush keys added here therefore recolour the built-in control
            // templates for this window only.
            AddThemeResources ();
            AddStyles ();
            // The grid returned by BuildContent becomes the window's single child.
            Content = BuildContent ();
        }

        /// <summary>
        /// Wraps a 32-bit ARGB value in a solid brush stored under the given key. Color.FromUInt32
        /// reads the top byte as alpha, so 0xFF0052FF is the fully opaque colour 0x0052FF. Add,
        /// unlike the indexer, does not overwrite an existing entry, so each key can be registered
        /// only once per window.
        /// </summary>
        private void AddBrush (string key, uint color)
        {
            Resources.Add (key, new SolidColorBrush (Color.FromUInt32 (color)));
        }

        private void AddThemeResources ()
        {
            // These keys are the names the theme templates look up. A key spelled differently is
            // stored but never read, and the control keeps its default colour. Checked,
            // pointer-over and pressed states step through three blues, each darker than the last.
            AddBrush ("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            AddBrush ("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            AddBrush ("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            AddBrush ("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            AddBrush ("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            AddBrush ("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            // Unchecked outlines use a light grey that darkens on pointer-over, the same hover
            // step used for radio buttons, combo boxes and scroll bars below.
            AddBrush ("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            AddBrush ("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            AddBrush ("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            AddBrush ("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            AddBrush ("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            AddBrush ("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            AddBrush ("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            AddBrush ("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            AddBrush ("RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            AddBrush ("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            // Text boxes keep a white background in every state except disabled. Hover and focus
            // are therefore shown only through the border colour.
            AddBrush ("TextControlBorderBrush", 0xFFE2E8F0);
            AddBrush ("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush ("TextControlBorderBrushFocused", 0xFF0052FF);
            AddBrush ("TextControlBackground", 0xFFFFFFFF);
            AddBrush ("TextControlBackgroundPointerOver", 0xFFFFFFFF);
            AddBrush ("TextControlBackgroundFocused", 0xFFFFFFFF);
            AddBrush ("TextControlBackgroundDisabled", 0xFFF1F5F9);
            AddBrush ("TextControlBorderBrushDisabled", 0xFFE2E8F0);
            AddBrush ("TextControlPlaceholderForeground", 0xFF64748B);
            AddBrush ("ComboBoxBorderBrush", 0xFFE2E8F0);
            AddBrush ("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush ("ComboBoxBackground", 0xFFFFFFFF);
            AddBrush ("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            AddBrush ("TabItemHeaderForegroundSelected", 0xFF0052FF);
            AddBrush ("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            AddBrush ("TabItemHeaderForegroundUnselected", 0xFF64748B);
            AddBrush ("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            AddBrush ("ScrollBarThumbFill", 0xFFCBD5E1);
            AddBrush ("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
            AddBrush ("ToggleSwitchFillOn", 0xFF0052FF);
            AddBrush ("ToggleSwitchFillOnPointerOver", 0xFF0043D6);
            AddBrush ("ToggleSwitchFillOnPressed", 0xFF0037B3);
            AddBrush ("ToggleSwitchStrokeOff", 0xFFCBD5E1);
            AddBrush ("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
            AddBrush ("ToggleSwitchKnobFillOff", 0xFF64748B);
            AddBrush ("ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
        }

        /// <summary>
        /// Builds one style from a selector builder and a list of property/value pairs. The Style
        /// constructor runs the lambda on an empty starting selector, so x =&gt;
        /// x.OfType&lt;Border&gt;().Class("card") yields the selector Border.card. The style is
        /// appended to the window's Styles, so it applies to the window and every descendant,
        /// including controls added after this call.
        /// </summary>
        private void AddStyle (Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            var style = new Style (selector);
            foreach (var setter in setters)
                style.Setters.Add (new Setter (setter.Property, setter.Value));
            Styles.Add (style);
        }

        /// <summary>
        /// Registration order matters. Avalonia does not weigh selector specificity, so when two
        /// matching styles set the same property, the one added later wins. Variants are therefore
        /// added after their base: readonly after input, danger after secondary, compact after
        /// actions.
        /// </summary>
        private void AddStyles ()
        {
            // This is the class that Card puts on its border: a white panel with 16-pixel corners,
            // 24/20 inner padding and a 16-pixel gap below. Because of that gap, consecutive cards
            // in the body need no spacing of their own. The shadow string holds two layered
            // shadows, each with an alpha-prefixed colour.
            AddStyle (x => x.OfType<Border> ().Class ("card"),
                (Border.BackgroundProperty, Brush.Parse ("#FFFFFF")),
                (Border.BorderBrushProperty, Brush.Parse ("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness (1d)),
                (Border.CornerRadiusProperty, new CornerRadius (16d)),
                (Decorator.PaddingProperty, new Thickness (24d, 20d, 24d, 20d)),
                (Layoutable.MarginProperty, new Thickness (0d, 0d, 0d, 16d)),
                (Border.BoxShadowProperty, BoxShadows.Parse ("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));
            // A 1-pixel-high filled border acts as a horizontal rule wherever the divider class is
            // used.
            AddStyle (x => x.OfType<Border> ().Class ("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, Brush.Parse ("#E2E8F0")));
            // The h1, title and label classes never wrap and trim with an ellipsis. A long string
            // is cut off on one line instead of growing taller, which keeps field labels inside
            // the 44-pixel rows of the form grids.
            AddStyle (x => x.OfType<TextBlock> ().Class ("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle (x => x.OfType<TextBlock> ().Class ("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            AddStyle (x => x.OfType<TextBlock> ().Class ("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse ("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            // The :disabled pseudo-class is matched through Class with a leading colon. This rule
            // halves the opacity of label text while that element is disabled.
            AddStyle (x => x.OfType<TextBlock> ().Class ("label").Class (":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle (x => x.OfType<TextBlock> ().Class ("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse ("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            // hint is the only small-text class here that wraps, and it adds a 4-pixel gap above
            // the text.
            AddStyle (x => x.OfType<TextBlock> ().Class ("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, Brush.Parse ("#64748B")),
                (Layoutable.MarginProperty, new Thickness (0d, 4d, 0d, 0d)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap));
            // The input class fixes height, padding, corners and colours. The focus, disabled and
            // read-only rules after it are added later, so they override these base values where
            // they overlap.
            AddStyle (x => x.OfType<TextBox> ().Class ("input"),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness (10d, 7d, 10d, 7d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (8d)),
                (TemplatedControl.BorderThicknessProperty, new Thickness (1d)),
                (TemplatedControl.BorderBrushProperty, Brush.Parse ("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // Template() steps into the TextBox's own control template and picks the part named
            // PART_BorderElement. If the template has no part with that name, the rule simply
            // matches nothing.
            AddStyle (x => x.OfType<TextBox> ().Class ("input").Class (":focus").Template ().OfType<Border> ().Name ("PART_BorderElement"),
                (Border.BorderBrushProperty, Brush.Parse ("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness (1d)));
            AddStyle (x => x.OfType<TextBox> ().Class ("input").Class (":disabled"),
                (Visual.OpacityProperty, 0.6));
            AddStyle (x => x.OfType<TextBox> ().Class ("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));
            // readonly sets the off-white background on the control and also on the template's
            // border part, so the colour shows whichever of the two the template paints.
            AddStyle (x => x.OfType<TextBox> ().Class ("readonly"),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#F8FAFC")));
            AddStyle (x => x.OfType<TextBox> ().Class ("readonly").Template ().OfType<Border> ().Name ("PART_BorderElement"),
                (Border.BackgroundProperty, Brush.Parse ("#F8FAFC")));
            // ComboBox and NumericUpDown share a 32-pixel minimum height, 8-pixel corners and the
            // same colours, so the drop-downs and sum boxes in the two cards match. Their
            // 150-pixel width is set per control in SelectBox and SumBox.
            AddStyle (x => x.OfType<ComboBox> (),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (8d)),
                (TemplatedControl.BorderBrushProperty, Brush.Parse ("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness (10d, 0d, 10d, 0d)));
            AddStyle (x => x.OfType<ComboBox> ().Class (":disabled"),
                (Visual.OpacityProperty, 0.6));
            AddStyle (x => x.OfType<NumericUpDown> (),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (8d)),
                (TemplatedControl.BorderBrushProperty, Brush.Parse ("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d));
            // A disabled NumericUpDown fades to 0.5 opacity. This is how a sum box looks when its
            // enable binding is false.
            AddStyle (x => x.OfType<NumericUpDown> ().Class (":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle (x => x.OfType<CalendarDatePicker> (),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (8d)),
                (TemplatedControl.FontSizeProperty, 14d));
            AddStyle (x => x.OfType<CalendarDatePicker> ().Class (":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle (x => x.OfType<CheckBox> (),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));
            AddStyle (x => x.OfType<RadioButton> (),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d));
            AddStyle (x => x.OfType<TabItem> (),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness (14d, 0d, 14d, 0d)),
                (Layoutable.MarginProperty, new Thickness (0d, 0d, 4d, 0d)));
            // primary is the filled blue used by the Save button. Its hover and pressed rules set
            // colours on the template part named PART_ContentPresenter, one shade darker each
            // step, and keep the text white.
            AddStyle (x => x.OfType<Button> ().Class ("primary"),
                (TemplatedControl.PaddingProperty, new Thickness (16d, 6d, 16d, 6d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (10d)),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#0052FF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness (0d)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            AddStyle (x => x.OfType<Button> ().Class ("primary").Class (":pointerover").Template ().OfType<ContentPresenter> ().Name ("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse ("#0043D6")),
                (TextBlock.ForegroundProperty, Brush.Parse ("#FFFFFF")));
            AddStyle (x => x.OfType<Button> ().Class ("primary").Class (":pressed").Template ().OfType<ContentPresenter> ().Name ("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse ("#0037B3")),
                (TextBlock.ForegroundProperty, Brush.Parse ("#FFFFFF")));
            // secondary is the outlined white button used for the calculate button. On hover and
            // press, the presenter's fill and border darken while the text stays dark.
            AddStyle (x => x.OfType<Button> ().Class ("secondary"),
                (TemplatedControl.PaddingProperty, new Thickness (12d, 6d, 12d, 6d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (10d)),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.BorderBrushProperty, Brush.Parse ("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness (1d)),
                (TemplatedControl.FontSizeProperty, 13d),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            AddStyle (x => x.OfType<Button> ().Class ("secondary").Class (":pointerover").Template ().OfType<ContentPresenter> ().Name ("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse ("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse ("#CBD5E1")),
                (TextBlock.ForegroundProperty, Brush.Parse ("#0F172A")));
            AddStyle (x => x.OfType<Button> ().Class ("secondary").Class (":pressed").Template ().OfType<ContentPresenter> ().Name ("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse ("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse ("#CBD5E1")),
                (TextBlock.ForegroundProperty, Brush.Parse ("#0F172A")));
            // icon buttons are 32-pixel squares with no padding. The descendant rule below sizes
            // any PathIcon inside them to 12 pixels and sets its colour.
            AddStyle (x => x.OfType<Button> ().Class ("icon"),
                (Layoutable.WidthProperty, 32d),
                (Layoutable.HeightProperty, 32d),
                (TemplatedControl.PaddingProperty, new Thickness (0d)));
            AddStyle (x => x.OfType<Button> ().Class ("icon").Descendant ().OfType<PathIcon> (),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#334155")));
            // Every disabled button fades to half opacity. This includes a command-bound button
            // whose command reports that it cannot run, since Avalonia disables such a button.
            AddStyle (x => x.OfType<Button> ().Class (":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle (x => x.OfType<ToolTip> (),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness (0d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (8d)),
                (TemplatedControl.PaddingProperty, new Thickness (10d, 6d, 10d, 6d)),
                (TemplatedControl.FontSizeProperty, 12d));
            // danger only adds red text on top of secondary. The selector Button.secondary.danger
            // requires both classes, so danger alone changes nothing.
            AddStyle (x => x.OfType<Button> ().Class ("secondary").Class ("danger"),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#DC2626")));
            AddStyle (x => x.OfType<Button> ().Class ("secondary").Class ("danger").Class (":pointerover").Template ().OfType<ContentPresenter> ().Name ("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse ("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse ("#FECACA")),
                (TextBlock.ForegroundProperty, Brush.Parse ("#B91C1C")));
            AddStyle (x => x.OfType<Button> ().Class ("secondary").Class ("danger").Class (":pressed").Template ().OfType<ContentPresenter> ().Name ("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse ("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, Brush.Parse ("#FCA5A5")),
                (TextBlock.ForegroundProperty, Brush.Parse ("#B91C1C")));
            // Child() limits this rule to buttons that are direct children of a StackPanel with
            // the actions class; those buttons stretch to full width at 40 pixels. A panel that
            // also has the compact class brings them down to 36, because that rule is added later.
            AddStyle (x => x.OfType<StackPanel> ().Class ("actions").Child ().OfType<Button> (),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            AddStyle (x => x.OfType<StackPanel> ().Class ("actions").Class ("compact").Child ().OfType<Button> (),
                (Layoutable.HeightProperty, 36d));
            // colhead centres short bold headings on one line. rowhead, the next rule, wraps its
            // text and keeps 14 pixels of side margin.
            AddStyle (x => x.OfType<TextBlock> ().Class ("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse ("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle (x => x.OfType<TextBlock> ().Class ("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse ("#0F172A")),
                (Layoutable.MarginProperty, new Thickness (14d, 0d, 14d, 0d)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap));
            // Targets every NumericUpDown anywhere inside a Grid with the matrix class,
            // right-aligning the value with a 4-pixel gap on each side.
            AddStyle (x => x.OfType<Grid> ().Class ("matrix").Descendant ().OfType<NumericUpDown> (),
                (Layoutable.MarginProperty, new Thickness (4d, 0d, 4d, 0d)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));
            // A DataGrid shows only horizontal grid lines, in a very light grey, on a white
            // background.
            AddStyle (x => x.OfType<DataGrid> (),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness (0d)),
                (DataGrid.RowBackgroundProperty, Brush.Parse ("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse ("#EEF2F6")));
            // NthChild(2, 0) matches positions 2n, that is rows 2, 4, 6 and so on counting from 1.
            // This gives every other row an off-white background.
            AddStyle (x => x.OfType<DataGridRow> ().NthChild(2, 0),
                (DataGridRow.BackgroundProperty, Brush.Parse ("#F8FAFC")));
            AddStyle (x => x.OfType<DataGridColumnHeader> (),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#64748B")),
                (TemplatedControl.FontSizeProperty, 12d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 38d),
                (TemplatedControl.PaddingProperty, new Thickness (12d, 0d, 12d, 0d)));
            AddStyle (x => x.OfType<DataGridRow> (),
                (Layoutable.MinHeightProperty, 36d));
            // Pointer-over and selected rows recolour the template rectangle named
            // BackgroundRectangle and force its opacity to 1, so the fill shows at full strength.
            // The selected rule is added after the hover rule, so a selected row under the pointer
            // keeps the selected colour.
            AddStyle (x => x.OfType<DataGridRow> ().Class (":pointerover").Template ().OfType<Avalonia.Controls.Shapes.Rectangle> ().Name ("BackgroundRectangle"),
                (Avalonia.Controls.Shapes.Shape.FillProperty, Brush.Parse ("#F1F5F9")),
                (Visual.OpacityProperty, 1d));
            AddStyle (x => x.OfType<DataGridRow> ().Class (":selected").Template ().OfType<Avalonia.Controls.Shapes.Rectangle> ().Name ("BackgroundRectangle"),
                (Avalonia.Controls.Shapes.Shape.FillProperty, Brush.Parse ("#E6EEFF")),
                (Visual.OpacityProperty, 1d));
            AddStyle (x => x.OfType<DataGridRow> ().Class (":selected"),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")));
            AddStyle (x => x.OfType<DataGridCell> (),
                (TemplatedControl.BorderBrushProperty, Brush.Parse ("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness (8d, 0d, 8d, 0d)));
            // Every TextBlock anywhere inside a DataGrid gets 13-pixel dark text.
            AddStyle (x => x.OfType<DataGrid> ().Descendant ().OfType<TextBlock> (),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse ("#0F172A")));
            // field labels have no padding and an 8-pixel top margin. The general Label rule added
            // further down sets the same size and colour, so the two agree.
            AddStyle (x => x.OfType<Label> ().Class ("field"),
                (TemplatedControl.PaddingProperty, new Thickness (0d)),
                (Layoutable.MarginProperty, new Thickness (0d, 8d, 0d, 0d)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#64748B")));
            AddStyle (x => x.OfType<TextBlock> ().Class ("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle (x => x.OfType<TextBlock> ().Class ("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse ("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle (x => x.OfType<TextBlock> ().Class ("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Brush.Parse ("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap));
            // The first available face in the comma-separated list is used, so the code class
            // shows monospace text on most systems.
            AddStyle (x => x.OfType<TextBox> ().Class ("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily ("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal));
            // viewer turns a TextBox into borderless text by making both the control background
            // and the template border transparent and removing the border thickness.
            AddStyle (x => x.OfType<TextBox> ().Class ("viewer"),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("Transparent")),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness (4d)));
            AddStyle (x => x.OfType<TextBox> ().Class ("viewer").Template ().OfType<Border> ().Name ("PART_BorderElement"),
                (Border.BackgroundProperty, Brush.Parse ("Transparent")),
                (Border.BorderThicknessProperty, new Thickness (0d)));
            // The list class turns a ListBox into a 12-pixel rounded, bordered panel. Its items
            // get 8-pixel rounded rows, with hover and selected tints drawn on each item's content
            // presenter.
            AddStyle (x => x.OfType<ListBox> ().Class ("list"),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Brush.Parse ("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness (1d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (12d)),
                (TemplatedControl.PaddingProperty, new Thickness (6d)));
            AddStyle (x => x.OfType<ListBox> ().Class ("list").Descendant ().OfType<ListBoxItem> (),
                (TemplatedControl.PaddingProperty, new Thickness (12d, 9d, 12d, 9d)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (8d)),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));
            AddStyle (x => x.OfType<ListBox> ().Class ("list").Descendant ().OfType<ListBoxItem> ().Class (":pointerover").Template ().OfType<ContentPresenter> ().Name ("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse ("#F1F5F9")));
            AddStyle (x => x.OfType<ListBox> ().Class ("list").Descendant ().OfType<ListBoxItem> ().Class (":selected").Template ().OfType<ContentPresenter> ().Name ("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Brush.Parse ("#E6EEFF")),
                (TextBlock.ForegroundProperty, Brush.Parse ("#0F172A")));
            AddStyle (x => x.OfType<ProgressBar> (),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0052FF")),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (4d)));
            AddStyle (x => x.OfType<ToggleSwitch> (),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));
            // round buttons are 40-pixel circles: a corner radius of 20, half the side length,
            // turns the square into a circle.
            AddStyle (x => x.OfType<Button> ().Class ("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius (20d)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold));
            AddStyle (x => x.OfType<Menu> ().Class ("bar"),
                (TemplatedControl.BackgroundProperty, Brush.Parse ("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Brush.Parse ("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness (0d, 0d, 0d, 1d)),
                (TemplatedControl.PaddingProperty, new Thickness (8d, 0d, 8d, 0d)));
            AddStyle (x => x.OfType<Menu> ().Class ("bar").Descendant ().OfType<MenuItem> (),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#0F172A")));
            AddStyle (x => x.OfType<Label> (),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Brush.Parse ("#64748B")));
            AddStyle (x => x.OfType<Label> ().Class (":disabled"),
                (Visual.OpacityProperty, 0.5));
            // These last rules give the value and title text classes the same half-opacity
            // disabled look as the label rule earlier.
            AddStyle (x => x.OfType<TextBlock> ().Class ("value").Class (":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle (x => x.OfType<TextBlock> ().Class ("title").Class (":disabled"),
                (Visual.OpacityProperty, 0.5));
        }

        /// <summary>
        /// Creates a label-class TextBlock for the left column of a two-column form grid. Only the
        /// row is set, because column 0 is the grid default. The caller picks the row, which should
        /// be one of that grid's defined rows.
        /// </summary>
        private static TextBlock FieldLabel (string text, int row)
        {
            var label = new TextBlock { Text = text, VerticalAlignment = VerticalAlignment.Center };
            label.Classes.Add ("label");
            Grid.SetRow (label, row);
            return label;
        }

        /// <summary>
        /// Returns a title-class heading meant as the first child passed to Card, so it sits above
        /// the card's form grid.
        /// </summary>
        private static TextBlock CardTitle (string text)
        {
            var title = new TextBlock { Text = text };
            title.Classes.Add ("title");
            return title;
        }

        /// <summary>
        /// Stacks the given controls 8 pixels apart inside a border with the card class. The look
        /// comes entirely from the card style in AddStyles: white panel, padding, shadow and bottom
        /// gap. With no children, the card is an empty padded panel.
        /// </summary>
        private static Border Card (params Control[] children)
        {
            var panel = new StackPanel { Spacing = 8d };
            foreach (var child in children)
                panel.Children.Add (child);
            var card = new Border { Child = panel };
            card.Classes.Add ("card");
            return card;
        }

        /// <summary>
        /// Builds a 150-pixel drop-down for column 1 of a form grid. items and selectedIndex are
        /// binding paths, not values: SelectBox(0, "YearsList", "YearSelInd") shows the collection
        /// the data context exposes as YearsList and ties the chosen position to YearSelInd.
        /// </summary>
        private static ComboBox SelectBox (int row, string items, string selectedIndex)
        {
            var comboBox = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 150d
            };
            Grid.SetColumn (comboBox, 1);
            Grid.SetRow (comboBox, row);
            comboBox.Bind (ItemsControl.ItemsSourceProperty, new Binding (items));
            // SelectedIndex binds two-way by default, so the user's choice is written back to the
            // data context. An index of -1 shows the box with nothing selected.
            comboBox.Bind (SelectingItemsControl.SelectedIndexProperty, new Binding (selectedIndex));
            return comboBox;
        }

        /// <summary>
        /// Builds a 150-pixel amount box for column 1 with the spinner buttons hidden, so amounts
        /// are typed in. The 0.00 format shows exactly two decimals, right-aligned: 1500 appears as
        /// 1500.00 and 12.5 as 12.50. enabled and value are binding paths.
        /// </summary>
        private static NumericUpDown SumBox (int row, string enabled, string value)
        {
            var sumBox = new NumericUpDown
            {
                FormatString = "0.00",
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Right,
                ShowButtonSpinner = false,
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Width = 150d
            };
            Grid.SetColumn (sumBox, 1);
            Grid.SetRow (sumBox, row);
            // When the bound enable flag is false the box is disabled and takes the half-opacity
            // NumericUpDown disabled style.
            sumBox.Bind (InputElement.IsEnabledProperty, new Binding (enabled));
            sumBox.Bind (NumericUpDown.ValueProperty, new Binding (value));
            return sumBox;
        }

        /// <summary>
        /// Assembles a three-row root grid: an auto-height header, a star row holding the scrolling
        /// body, and an auto-height footer. With SizeToContent.Height, the star row first takes the
        /// body's full height. Once the window reaches MaxHeight, that row gets only the space
        /// between header and footer and the ScrollViewer scrolls, so the title and the Save button
        /// stay visible.
        /// </summary>
        private Control BuildContent ()
        {
            var root = new Grid { RowDefinitions = new RowDefinitions ("Auto,*,Auto") };

            var header = new TextBlock
            {
                Margin = new Thickness (28d, 20d, 28d, 14d),
                Text = "Раздел 6.6 — корректировка"
            };
            // h1 keeps the header on one line and trims it with an ellipsis if the window is too
            // narrow.
            header.Classes.Add ("h1");
            Grid.SetRow (header, 0);
            root.Children.Add (header);

            // Both form grids use a 250-pixel label column and a star column for the input, so
            // labels and fields line up across the two cards.
            var periodGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions ("250,*"),
                RowDefinitions = new RowDefinitions ("44,44")
            };
            // Row 0 holds the calendar year and row 1 the reporting period. Each label and its
            // drop-down get the same row index.
            periodGrid.Children.Add (FieldLabel ("Календарный год", 0));
            periodGrid.Children.Add (SelectBox (0, "YearsList", "YearSelInd"));
            periodGrid.Children.Add (FieldLabel ("Отчетный период", 1));
            periodGrid.Children.Add (SelectBox (1, "PeriodsList", "PeriodSelInd"));

            // Rows 0 to 2 are fixed at 44 pixels for the three sum boxes. Rows 3 and 4 are Auto,
            // so the wrapping note and the calculate button take only the height they need.
            var sumGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions ("250,*"),
                RowDefinitions = new RowDefinitions ("44,44,44,Auto,Auto")
            };
            sumGrid.Children.Add (FieldLabel ("Взносы на ОПС (2014 - ...)", 0));
            // The 2014-onward contribution box has its own enable flag. The two 2010–2013 boxes
            // below both bind to StrahNakopEnabled, so those two are always enabled or disabled
            // together.
            sumGrid.Children.Add (SumBox (0, "OPSEnabled", "SumFeePFR_D"));
            sumGrid.Children.Add (FieldLabel ("Страховая часть (2010 - 2013)", 1));
            sumGrid.Children.Add (SumBox (1, "StrahNakopEnabled", "SumFeePFR_StrahD"));
            sumGrid.Children.Add (FieldLabel ("Накопительная часть (2010 - 2013)", 2));
            sumGrid.Children.Add (SumBox (2, "StrahNakopEnabled", "SumFeePFR_NakopD"));

            // The note spans both columns. It takes its colour and size from the label class, but
            // its local TextWrapping value outranks that class's NoWrap style setter, so the long
            // explanation wraps over several lines.
            var note = new TextBlock
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness (0d, 8d, 0d, 0d),
                Text = "Указываются доначисленные суммы, которые определяются как разность между корректирующими/отменяющими и исходными сведениями (по всем категориям Плательщика за выбранный календарный год и отчетный период)",
                TextAlignment = TextAlignment.Left,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            note.Classes.Add ("label");
            Grid.SetColumnSpan (note, 2);
            Grid.SetRow (note, 3);
            sumGrid.Children.Add (note);

            // The calculate button has no click handler of its own. Everything it does comes from
            // the command the data context exposes as CalcBtn.
            var calcButton = new Button
            {
                Content = "Рассчитать доначисленные суммы",
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness (0d, 8d, 0d, 0d),
                VerticalAlignment = VerticalAlignment.Center
            };
            calcButton.Classes.Add ("secondary");
            calcButton.Bind (Button.CommandProperty, new Binding ("CalcBtn"));
            Grid.SetColumnSpan (calcButton, 2);
            Grid.SetRow (calcButton, 4);
            sumGrid.Children.Add (calcButton);

            // The body's 28-pixel side margins line up the cards with the header text. The spacing
            // between the two cards comes from each card's 16-pixel bottom margin in the card
            // style.
            var body = new StackPanel { Margin = new Thickness (28d, 0d, 28d, 4d) };
            body.Children.Add (Card (CardTitle ("Период, за который производится корректировка"), periodGrid));
            body.Children.Add (Card (CardTitle ("Сумма доначисленных страховых взносов"), sumGrid));

            // Horizontal scrolling is disabled so the body is measured at the viewport width.
            // Otherwise the wrapping note would be given unlimited width and would stay on one
            // line.
            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = body
            };
            Grid.SetRow (scroll, 1);
            root.Children.Add (scroll);

            // MinWidth keeps Save at least 120 pixels wide despite its short caption. Its action
            // comes entirely from the SaveBtn command bound by path below.
            var saveButton = new Button
            {
                Content = "Сохранить",
                MinWidth = 120d,
                VerticalAlignment = VerticalAlignment.Center
            };
            saveButton.Classes.Add ("primary");
            saveButton.Bind (Button.CommandProperty, new Binding ("SaveBtn"));

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10d };
            Grid.SetColumn (buttons, 1);
            buttons.Children.Add (saveButton);

            // The star first column absorbs the spare width and pushes the Auto column with the
            // buttons panel to the footer's right edge. Further buttons added to that panel sit
            // beside Save, 10 pixels apart.
            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions ("*,Auto") };
            footerGrid.Children.Add (buttons);

            // The footer is a white bar with only a 1-pixel top border, setting it off from the
            // grey scrolling area above. It sits in row 2, outside the ScrollViewer, so it never
            // scrolls away.
            var footer = new Border
            {
                Background = Brush.Parse ("#FFFFFF"),
                BorderBrush = Brush.Parse ("#E2E8F0"),
                BorderThickness = new Thickness (0d, 1d, 0d, 0d),
                Padding = new Thickness (28d, 14d, 28d, 14d),
                Child = footerGrid
            };
            Grid.SetRow (footer, 2);
            root.Children.Add (footer);

            return root;
        }
    }

}
