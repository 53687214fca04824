/*
 * Builds this window's whole look and content in code: window settings, brush overrides for theme
 * resource keys, a window-wide style sheet, and a form with a year field, a record-scope
 * drop-down, a creation date and Start/Close buttons. InitializeLayout is the entry point and runs
 * the steps in order: window properties, then AddThemeBrushes into window.Resources, then
 * AddStyles into window.Styles, then CreateContent assigned as Content. CreateDatePicker and
 * CreateLabel build pieces of the form, while StyleOf, Set and Hex are small factories used
 * everywhere. No fields hold state; every editor reaches its data only through named bindings
 * resolved against the window's DataContext.
 */
using System;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsSZV_STAJ
{
    public partial class SZV_STAJ_CreateSZVSTAJD : Window
    {
        /// <summary>
        /// Runs once per window before it is shown. Resources and styles are attached before
        /// Content is assigned, so the new controls find both on their first style pass. A second
        /// call on the same window would add the same resource keys again and append a duplicate
        /// set of styles.
        /// </summary>
        internal static void InitializeLayout(SZV_STAJ_CreateSZVSTAJD window)
        {
            // The title bar text is set here. The header TextBlock in CreateContent carries its
            // own similar text, so a wording change has to be made in both places.
            window.Title = "Сформировать Форму СЗВ-СТАЖ (дополняющая)";
            // Only the width is fixed; SizeToContent below covers height alone. The 560 drives the
            // editor column width worked out in CreateContent.
            window.Width = 560d;
            window.Background = Hex("#F1F5F9");
            // The part after '#' names the font family inside the embedded asset. Controls inherit
            // it unless a style sets FontFamily, as the "code" TextBox style does.
            window.FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            window.FontSize = 14d;
            window.Foreground = Hex("#0F172A");
            // AssetLoader.Open throws when the URI names no asset built into the application, so
            // the icon path must match an embedded resource or window setup fails here.
            window.Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The height follows the content until it reaches MaxHeight. At that point the middle
            // star row of the root grid is squeezed and its ScrollViewer starts scrolling instead
            // of the window growing.
            window.SizeToContent = SizeToContent.Height;
            window.MaxHeight = 800d;

            AddThemeBrushes(window);
            AddStyles(window);
            window.Content = CreateContent();
        }

        private static void AddThemeBrushes(SZV_STAJ_CreateSZVSTAJD window)
        {
            // Color.FromUInt32 reads the value as ARGB. For 0xFF0052FF: alpha 0xFF (fully opaque),
            // red 0x00, green 0x52, blue 0xFF. The Add method of the resource dictionary is used,
            // so each key may appear only once per window.
            void Add(string key, uint color) => window.Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));

            // Checked, pointer-over and pressed states take three accent values in turn. The same
            // three values recur for radio buttons, toggle switches and the primary button styles,
            // so changing the accent means editing each of those sites.
            Add("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            Add("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            Add("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            Add("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            Add("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            Add("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            // Unchecked strokes use the same neutral pair as the radio-button, scrollbar and
            // toggle-off entries below.
            Add("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            Add("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            Add("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            Add("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            Add("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            Add("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            Add("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            Add("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            Add("RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            Add("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            // The focused border value matches the brush set by the ":focus" TextBox style in
            // AddStyles. Both must change together or the two sources will disagree.
            Add("TextControlBorderBrush", 0xFFE2E8F0);
            Add("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            Add("TextControlBorderBrushFocused", 0xFF0052FF);
            Add("TextControlBackground", 0xFFFFFFFF);
            Add("TextControlBackgroundPointerOver", 0xFFFFFFFF);
            Add("TextControlBackgroundFocused", 0xFFFFFFFF);
            // Disabled text controls get the same value as the window background, so a disabled
            // field blends into the page.
            Add("TextControlBackgroundDisabled", 0xFFF1F5F9);
            Add("TextControlBorderBrushDisabled", 0xFFE2E8F0);
            Add("TextControlPlaceholderForeground", 0xFF64748B);
            Add("ComboBoxBorderBrush", 0xFFE2E8F0);
            Add("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            Add("ComboBoxBackground", 0xFFFFFFFF);
            Add("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            // Selected tab text and its indicator share the accent color. Unselected headers use
            // the subdued text value used by labels.
            Add("TabItemHeaderForegroundSelected", 0xFF0052FF);
            Add("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            Add("TabItemHeaderForegroundUnselected", 0xFF64748B);
            Add("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            Add("ScrollBarThumbFill", 0xFFCBD5E1);
            Add("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
            // Toggle-switch on states follow the same accent, hover and pressed sequence as the
            // checkboxes.
            Add("ToggleSwitchFillOn", 0xFF0052FF);
            Add("ToggleSwitchFillOnPointerOver", 0xFF0043D6);
            Add("ToggleSwitchFillOnPressed", 0xFF0037B3);
            Add("ToggleSwitchStrokeOff", 0xFFCBD5E1);
            Add("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
            Add("ToggleSwitchKnobFillOff", 0xFF64748B);
            Add("ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
        }

        /// <summary>
        /// Styles are appended in order, and Avalonia lets a later matching style win over an
        /// earlier one for the same property. Pseudo-class and combined-class variants therefore
        /// come after their base style. The "danger" foreground overrides "secondary" only because
        /// it is added later.
        /// </summary>
        private static void AddStyles(SZV_STAJ_CreateSZVSTAJD window)
        {
            var styles = window.Styles;

            // Thickness(24, 20) means 24 on the left and right and 20 on the top and bottom. The
            // bottom margin of 16 spaces cards stacked one above another. The shadow string holds
            // two comma-separated shadows, each given as x offset, y offset, blur, spread and an
            // ARGB color whose first byte is the alpha.
            styles.Add(StyleOf(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, Hex("#FFFFFF")),
                Set(Border.BorderBrushProperty, Hex("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            styles.Add(StyleOf(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, Hex("#E2E8F0"))));

            // NoWrap with CharacterEllipsis keeps headings on one line at the fixed window width.
            // Overflowing text is cut with an ellipsis instead of pushing the layout taller.
            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // The "label" class is what CreateLabel puts on every field caption in the form grid.
            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // A class starting with a colon matches a pseudo-class. This rule only applies to a
            // TextBlock that has the "label" class and is currently disabled.
            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Unlike the other text classes, hints wrap, so long help text grows downward rather
            // than being trimmed.
            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // These setters reach only TextBoxes that carry the "input" class, not every TextBox
            // in the window.
            styles.Add(StyleOf(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Template() steps into the TextBox's control template and matches its border part by
            // name. If the active theme's template has no part with that name, the rule matches
            // nothing and no error is raised.
            styles.Add(StyleOf(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Hex("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1))));

            styles.Add(StyleOf(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            styles.Add(StyleOf(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // Read-only boxes set the background both on the TextBox and on its template border,
            // because the template border paints its own background over the control's.
            styles.Add(StyleOf(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Hex("#F8FAFC"))));

            styles.Add(StyleOf(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Hex("#F8FAFC"))));

            // This rule has no class filter, so it styles every ComboBox in the window, including
            // the record-scope drop-down. Its MinHeight of 32 fits inside the form's 44-pixel
            // rows.
            styles.Add(StyleOf(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0))));

            styles.Add(StyleOf(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            // This rule applies to the year field, which also has no class of its own.
            styles.Add(StyleOf(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            styles.Add(StyleOf(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // The date picker sets several of these properties as local values in
            // CreateDatePicker. Local values outrank style setters, so only the unset ones, such
            // as MinHeight, take effect from here.
            styles.Add(StyleOf(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            styles.Add(StyleOf(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            styles.Add(StyleOf(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            styles.Add(StyleOf(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            styles.Add(StyleOf(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));

            // The Start button carries this class. Its fill comes from Background here, while the
            // hover and pressed fills come from the rules that follow.
            styles.Add(StyleOf(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Hex("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // In the theme's button template, the pointer-over and pressed states paint the inner
            // content presenter directly. Setting Background on the Button alone would not change
            // those states, so these rules target the presenter by name.
            styles.Add(StyleOf(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#0043D6")),
                Set(TextBlock.ForegroundProperty, Hex("#FFFFFF"))));

            styles.Add(StyleOf(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#0037B3")),
                Set(TextBlock.ForegroundProperty, Hex("#FFFFFF"))));

            // The Close button carries this class.
            styles.Add(StyleOf(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            styles.Add(StyleOf(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            styles.Add(StyleOf(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            // A 32 by 32 square with zero padding holds the 12 by 12 icon matched by the next
            // rule. That leaves 10 pixels on each side.
            styles.Add(StyleOf(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0))));

            styles.Add(StyleOf(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, Hex("#334155"))));

            // A Button whose bound command reports that it cannot execute becomes disabled. It is
            // then faded by this rule with no extra code.
            styles.Add(StyleOf(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            styles.Add(StyleOf(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12d)));

            // Both classes are required, so "danger" on its own does nothing. Its hover and
            // pressed rules repeat the presenter-targeting pattern used for plain "secondary".
            styles.Add(StyleOf(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Hex("#DC2626"))));

            styles.Add(StyleOf(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#FECACA")),
                Set(TextBlock.ForegroundProperty, Hex("#B91C1C"))));

            styles.Add(StyleOf(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Hex("#B91C1C"))));

            // Child() matches only direct children, so buttons nested deeper inside an "actions"
            // panel keep their own height.
            styles.Add(StyleOf(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            // This rule comes after the plain "actions" rule, so 36 replaces 40 for panels that
            // carry both classes.
            styles.Add(StyleOf(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d)));

            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Descendant() reaches any NumericUpDown at any depth inside a "matrix" grid. Numbers
            // are right-aligned within their cells.
            styles.Add(StyleOf(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            styles.Add(StyleOf(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, Hex("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Hex("#EEF2F6"))));
            // NthChild(2, 0) matches positions 2n: the 2nd, 4th, 6th and so on. Those rows get the
            // alternate fill, while odd rows keep the white RowBackground set just above.
            styles.Add(StyleOf(x => x.OfType<DataGridRow>().NthChild(2, 0), Set(DataGridRow.BackgroundProperty, Hex("#F8FAFC"))));

            styles.Add(StyleOf(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Hex("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Hex("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0))));

            styles.Add(StyleOf(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d)));

            // Opacity is forced to 1 so the hover fill shows at full strength, whatever opacity
            // the template gives this rectangle in that state.
            styles.Add(StyleOf(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Hex("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d)));

            // Selection uses its own fill. The following rule keeps the text color of selected
            // rows at the normal dark value.
            styles.Add(StyleOf(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Hex("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d)));

            styles.Add(StyleOf(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A"))));

            styles.Add(StyleOf(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Hex("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0))));

            // Every TextBlock inside a DataGrid is matched, cell text and header text alike,
            // wherever no later rule sets the same property.
            styles.Add(StyleOf(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            // This is the field caption variant: zero padding and an 8-pixel top margin. Its size
            // and color match the plain Label rule added further down, so the order of the two
            // causes no clash today.
            styles.Add(StyleOf(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Hex("#64748B"))));

            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

            // The font list is a fallback chain. The first family installed on the machine is
            // used, then the next, ending with the generic monospace.
            styles.Add(StyleOf(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal)));

            // "viewer" clears the background on both the TextBox and its template border, and
            // removes the border line, so the text reads as if printed on the page.
            styles.Add(StyleOf(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, Hex("Transparent")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4))));

            styles.Add(StyleOf(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Hex("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0))));

            styles.Add(StyleOf(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6))));

            styles.Add(StyleOf(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            // List item hover and selection target the item's presenter by name, the same
            // technique used for buttons.
            styles.Add(StyleOf(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#F1F5F9"))));

            styles.Add(StyleOf(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            styles.Add(StyleOf(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));

            styles.Add(StyleOf(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            // A CornerRadius of 20 on a 40 by 40 button is half the side, which turns the button
            // into a circle.
            styles.Add(StyleOf(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

            // Thickness(0, 0, 0, 1) draws only a bottom rule under the menu bar.
            styles.Add(StyleOf(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0))));

            styles.Add(StyleOf(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A"))));

            // This applies to every Label. Because it is added after the "field" rule, any future
            // difference between the two in size or color would resolve in favor of this one.
            styles.Add(StyleOf(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Hex("#64748B"))));

            styles.Add(StyleOf(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            styles.Add(StyleOf(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Returns a three-row grid: a heading, a scrollable form card, and a footer with action
        /// buttons. The window assigns this grid as its Content.
        /// </summary>
        private static Control CreateContent()
        {
            // Auto rows take the natural height of the header and footer. The star row takes
            // whatever height remains, which is the only part that can shrink once MaxHeight is
            // reached.
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

            // The left and right margin of 28 matches the scroll panel's margin and the footer's
            // padding, so the heading, card and buttons share one left edge.
            var header = new TextBlock
            {
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Сформировать СЗВ-СТАЖ (дополняющая)"
            };
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // The label column is fixed at 170. The editor column gets the rest, roughly 560 −
            // 2×28 − 2×24 − 2×1 − 170 = 284 pixels, after the scroll margin, card padding and card
            // border. Each of the three rows is 44 pixels high.
            var fields = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("170,*"),
                RowDefinitions = new RowDefinitions("44,44,44")
            };

            // CreateLabel sets only the row, so each caption falls in column 0 by default.
            fields.Children.Add(CreateLabel("Календарный год", 0));

            var year = new NumericUpDown
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 150d
            };
            Grid.SetColumn(year, 1);
            Grid.SetRow(year, 0);
            // The path is resolved against the DataContext the window inherits, which is not set
            // in this layout. A name that does not match leaves the field at its default value. No
            // Minimum, Maximum or Increment is set, so the control's defaults apply.
            year.Bind(NumericUpDown.ValueProperty, new Binding("Year"));
            fields.Children.Add(year);

            fields.Children.Add(CreateLabel("Формировать форму", 1));

            var staffList = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Center,
                Items =
                {
                    new ComboBoxItem { Content = "По всем записям" },
                    new ComboBoxItem { Content = "По текущей записи" },
                    new ComboBoxItem { Content = "По выделенным записям" }
                }
            };
            Grid.SetColumn(staffList, 1);
            Grid.SetRow(staffList, 1);
            // The bound index follows item order: 0, 1 and 2 map to the three entries in the order
            // written above. Reordering or inserting items changes what each stored index means.
            staffList.Bind(SelectingItemsControl.SelectedIndexProperty, new Binding("switchStaffListDDL_Ind"));
            // OneWayToSource only pushes values out. Because the items are ComboBoxItem instances,
            // the value pushed is the ComboBoxItem object itself, not its text; code that needs
            // the caption must read its Content.
            staffList.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("switchStaffListDDL") { Mode = BindingMode.OneWayToSource });
            fields.Children.Add(staffList);

            fields.Children.Add(CreateLabel("Дата создания", 2));
            // The picker places itself in row 2, column 1 inside CreateDatePicker.
            fields.Children.Add(CreateDatePicker());

            var card = new Border
            {
                Child = new StackPanel
                {
                    Spacing = 8d,
                    Children = { fields }
                }
            };
            // The "card" style supplies the white panel, border, padding, rounded corners and
            // shadow around the form grid.
            card.Classes.Add("card");

            // Horizontal scrolling is disabled, so the content is measured to the viewport width
            // instead of to an unlimited width. Vertical scrolling appears only once the window
            // height is capped.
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

            var startButton = new Button
            {
                Content = "Начать",
                MinWidth = 120d,
                VerticalAlignment = VerticalAlignment.Center
            };
            startButton.Classes.Add("primary");
            // The button runs whatever command the DataContext exposes under this name. It also
            // disables itself while that command reports that it cannot execute.
            startButton.Bind(Button.CommandProperty, new Binding("startBtn"));

            // Starts hidden, so at first the footer shows only the Start button.
            var closeButton = new Button
            {
                Content = "Закрыть",
                IsVisible = false,
                MinWidth = 120d,
                VerticalAlignment = VerticalAlignment.Center
            };
            closeButton.Classes.Add("secondary");
            closeButton.Bind(Button.CommandProperty, new Binding("closeBtn"));

            var buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10d,
                Children = { startButton, closeButton }
            };
            // In the footer grid, "*,Auto" gives column 1 only the panel's own width. The star
            // column absorbs the rest, pinning the buttons to the right edge.
            Grid.SetColumn(buttons, 1);

            var footer = new Border
            {
                Background = Hex("#FFFFFF"),
                BorderBrush = Hex("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14),
                Child = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                    Children = { buttons }
                }
            };
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            return root;
        }

        private static CalendarDatePicker CreateDatePicker()
        {
            // These local values override the CalendarDatePicker setters in AddStyles that they
            // overlap, since local values outrank styles. The watermark shows a day.month.year
            // input pattern while no date is set.
            var picker = new CalendarDatePicker
            {
                Background = Hex("Transparent"),
                BorderBrush = Hex("#E2E8F0"),
                BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Watermark = "дд.мм.гггг"
            };
            Grid.SetColumn(picker, 1);
            Grid.SetRow(picker, 2);
            // The selected date flows through this binding path on the DataContext, the same way
            // as the other editors.
            picker.Bind(CalendarDatePicker.SelectedDateProperty, new Binding("DateUnderwriteMaskedEditBox"));

            // The include applies to this picker and its subtree only. Being added first, it is
            // outranked by the local picker styles that follow wherever they set the same
            // property.
            picker.Styles.Add(new StyleInclude(new Uri("avares://PU/"))
            {
                Source = new Uri("avares://Citrus.Avalonia/Citrus.xaml")
            });

            // These rules reach inside the picker's template through its drop-down button part by
            // name. They only match while the template contains a button with that name.
            picker.Styles.Add(StyleOf(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>(),
                Set(Layoutable.MarginProperty, new Thickness(2)),
                Set(Layoutable.MinWidthProperty, 25d),
                Set(Layoutable.MinHeightProperty, 30d)));

            picker.Styles.Add(StyleOf(x => x.OfType<Button>().Name("PART_Button"),
                Set(Layoutable.MinWidthProperty, 25d),
                Set(Layoutable.MinHeightProperty, 30d)));

            picker.Styles.Add(StyleOf(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<TextBlock>(),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            picker.Styles.Add(StyleOf(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Border>().Name("Background"),
                Set(Border.BackgroundProperty, Hex("White"))));

            // No parent is given in this selector, so it matches every Border named "Background"
            // anywhere in the picker's subtree, not only the one under the drop-down button.
            picker.Styles.Add(StyleOf(x => x.OfType<Border>().Name("Background"),
                Set(Border.BorderThicknessProperty, new Thickness(14))));

            picker.Styles.Add(StyleOf(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Rectangle>(),
                Set(Shape.FillProperty, Hex("#0052FF"))));

            return picker;
        }

        private static TextBlock CreateLabel(string text, int row)
        {
            // The explicit VerticalAlignment repeats what the "label" style sets. As a local value
            // it takes precedence over the style either way.
            var label = new TextBlock
            {
                Text = text,
                VerticalAlignment = VerticalAlignment.Center
            };
            label.Classes.Add("label");
            // Only the row is set. The column stays at its default of 0, which is the caption
            // column of the form grid.
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Setters are added in the order given, which keeps the call sites readable as a list.
        /// Passing none yields a style that matches elements but changes nothing.
        /// </summary>
        private static Style StyleOf(Func<Selector, Selector> selector, params Setter[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        /// <summary>
        /// The value is typed as object, so the compiler does not check it against the property
        /// type. That is why double-typed properties are passed literals such as 1d and 36d rather
        /// than plain integers.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Brush.Parse accepts #RGB, #RRGGBB and #AARRGGBB as well as known color names such as
        /// "Transparent" and "White". It throws on text it cannot read, which would break window
        /// setup at that point. Each call returns a new brush.
        /// </summary>
        private static IBrush Hex(string color) => Brush.Parse(color);
    }
}
