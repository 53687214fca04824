/*
 * Builds a small notification dialog entirely in code. It sets the window's size, font and icon,
 * registers coloured brushes under theme resource keys, adds a window-level style sheet, and then
 * builds a grid holding a header, a message and several groups of buttons. The header and message
 * text, every button command and every visibility flag are bindings by name against the window's
 * DataContext, so the view model decides which button set shows and what each click does.
 * InitializeLayout is the only method that calls the others, in the order resources, styles,
 * content. The helpers at the end are thin wrappers over Avalonia's resource, style, selector and
 * brush APIs.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using TemplatedControl = Avalonia.Controls.Primitives.TemplatedControl;

namespace PU.Views.MessageBox;

public partial class MessageBoxFrmFeedBack : Window
{
    /// <summary>
    /// Sets up the whole window. The fixed 624 by 174 size, centred on screen, is the space the
    /// grid in CreateContent has to lay out in. The title, font family, size and foreground set
    /// here are local window values; inherited properties such as FontSize and Foreground flow to
    /// child controls unless a style or local value overrides them.
    /// </summary>
    private void InitializeLayout()
    {
        Title = "Уведомление";
        Width = 624;
        Height = 174;
        Background = ParseBrush("#F1F5F9");
        // The avares URI points into the Avalonia.Fonts.Inter assembly, so that package's font
        // assets must be available at run time for Inter to be used.
        FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
        FontSize = 14;
        Foreground = ParseBrush("#0F172A");
        // AssetLoader.Open reads the icon from the PU assembly's embedded assets and throws if no
        // asset exists at that URI. A missing icon therefore stops the window from being built,
        // instead of leaving it without an icon.
        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
        WindowStartupLocation = WindowStartupLocation.CenterScreen;

        // Resources and styles are registered on the window before the content tree is attached.
        // By the time the controls join the window, the brushes and selectors they look up are
        // already in place.
        AddThemeResources();
        AddStyles();
        Content = CreateContent();
    }

    /// <summary>
    /// Registers solid brushes in the window's own resource dictionary under the keys the theme's
    /// control templates look up. Lookups from controls inside this window find these entries
    /// before reaching application-level resources. This recolours checkboxes, radio buttons, text
    /// boxes, combo boxes, tabs, scroll bars and toggle switches in this window only.
    /// </summary>
    private void AddThemeResources()
    {
        // Colours are packed as 0xAARRGGBB. For 0xFF0052FF, alpha is 0xFF (fully opaque), red
        // 0x00, green 0x52 and blue 0xFF. Every entry here starts with 0xFF, so all of these
        // brushes are opaque.
        AddBrush("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
        AddBrush("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
        AddBrush("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
        AddBrush("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
        AddBrush("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
        AddBrush("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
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
    /// Builds the window's style sheet one selector at a time. Avalonia applies matching styles in
    /// the order they were added, and a later style's setter wins over an earlier one for the same
    /// property. The order of these calls therefore matters where selectors overlap, for example
    /// the danger buttons below. Local values set directly on a control still beat every setter
    /// here.
    /// </summary>
    private void AddStyles()
    {
        // BoxShadows.Parse takes a comma-separated list of shadows, each written as offset x,
        // offset y, blur, spread and colour. The eight-digit colours carry alpha in their first
        // two hex digits, so 0x0A and 0x0D make both shadows mostly transparent.
        AddStyle(Of<Border>().Class("card"),
            (Border.BackgroundProperty, ParseBrush("#FFFFFF")),
            (Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (Border.BorderThicknessProperty, new Thickness(1)),
            (Border.CornerRadiusProperty, new CornerRadius(16)),
            (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
            (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
            (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

        // A divider is a Border with no child whose height is forced to 1, so only its background
        // shows, as a one-pixel line.
        AddStyle(Of<Border>().Class("divider"),
            (Layoutable.HeightProperty, 1d),
            (Border.BackgroundProperty, ParseBrush("#E2E8F0")));

        AddStyle(Of<TextBlock>().Class("h1"),
            (TextBlock.FontSizeProperty, 20d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("title"),
            (TextBlock.FontSizeProperty, 15d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

        AddStyle(Of<TextBlock>().Class("label"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

        // Class with a leading colon matches a pseudo-class that the control sets on itself, here
        // :disabled. This style adds only opacity on top of the plain label style above.
        AddStyle(Of<TextBlock>().Class("label").Class(":disabled"),
            (Visual.OpacityProperty, 0.5d));

        AddStyle(Of<TextBlock>().Class("subtle"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("hint"),
            (TextBlock.FontSizeProperty, 12d),
            (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
            (TextBlock.TextWrappingProperty, TextWrapping.Wrap));

        AddStyle(Of<TextBox>().Class("input"),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d),
            (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        // Template() steps into the TextBox's control template and matches the Border named
        // PART_BorderElement inside it. The focus colour is set on that inner element rather than
        // on the TextBox itself. If a theme renames that template part, this selector simply
        // matches nothing.
        AddStyle(Of<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BorderBrushProperty, ParseBrush("#0052FF")),
            (Border.BorderThicknessProperty, new Thickness(1)));

        AddStyle(Of<TextBox>().Class("input").Class(":disabled"),
            (Visual.OpacityProperty, 0.6d));

        // Top content alignment here replaces the Center set by the input style for text boxes
        // that carry both classes, because this style is added later.
        AddStyle(Of<TextBox>().Class("multiline"),
            (TextBox.TextWrappingProperty, TextWrapping.Wrap),
            (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

        // The read-only background is set twice, once on the TextBox and once on its template
        // border. The following style reaches the inner element that actually paints the box.
        AddStyle(Of<TextBox>().Class("readonly"),
            (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));

        AddStyle(Of<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BackgroundProperty, ParseBrush("#F8FAFC")));

        AddStyle(Of<ComboBox>(),
            (Layoutable.MinHeightProperty, 32d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d),
            (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));

        AddStyle(Of<ComboBox>().Class(":disabled"),
            (Visual.OpacityProperty, 0.6d));

        AddStyle(Of<NumericUpDown>(),
            (Layoutable.MinHeightProperty, 32d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d));

        AddStyle(Of<NumericUpDown>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5d));

        AddStyle(Of<CalendarDatePicker>(),
            (Layoutable.MinHeightProperty, 32d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.FontSizeProperty, 14d));

        AddStyle(Of<CalendarDatePicker>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5d));

        AddStyle(Of<CheckBox>(),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d));

        AddStyle(Of<RadioButton>(),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 14d));

        AddStyle(Of<TabItem>(),
            (TemplatedControl.FontSizeProperty, 14d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (Layoutable.MinHeightProperty, 36d),
            (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
            (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));

        AddStyle(Of<Button>().Class("primary"),
            (TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            (TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        // Hover and pressed colours for primary buttons go on the template's
        // PART_ContentPresenter, which draws the button background. TextBlock.ForegroundProperty
        // set on the presenter is inherited by the label TextBlock that CreateButtonText puts
        // inside it.
        AddStyle(Of<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
            (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

        AddStyle(Of<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
            (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

        AddStyle(Of<Button>().Class("secondary"),
            (TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.FontSizeProperty, 13d),
            (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

        AddStyle(Of<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
            (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

        AddStyle(Of<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
            (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

        // Icon buttons are a fixed 32 by 32 with no padding. The next style shrinks any PathIcon
        // anywhere inside such a button to 12 by 12.
        AddStyle(Of<Button>().Class("icon"),
            (Layoutable.WidthProperty, 32d),
            (Layoutable.HeightProperty, 32d),
            (TemplatedControl.PaddingProperty, new Thickness(0)));

        AddStyle(Of<Button>().Class("icon").Descendant().OfType<PathIcon>(),
            (Layoutable.WidthProperty, 12d),
            (Layoutable.HeightProperty, 12d),
            (TemplatedControl.ForegroundProperty, ParseBrush("#334155")));

        // Applies to every disabled Button whatever its other classes, dimming it to half opacity.
        AddStyle(Of<Button>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5d));

        AddStyle(Of<ToolTip>(),
            (TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
            (TemplatedControl.FontSizeProperty, 12d));

        // Buttons need both classes, secondary and danger, to match. Because this style comes
        // after the plain secondary style, its red foreground replaces the secondary one. The
        // hover and pressed styles that follow likewise follow their secondary counterparts.
        AddStyle(Of<Button>().Class("secondary").Class("danger"),
            (TemplatedControl.ForegroundProperty, ParseBrush("#DC2626")));

        AddStyle(Of<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
            (ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
            (TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

        AddStyle(Of<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
            (ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
            (TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

        // Child() matches only buttons that are direct children of an actions panel, unlike
        // Descendant(), which would also reach buttons nested deeper. Adding the compact class
        // lowers the height from 40 to 36 because the compact style comes later.
        AddStyle(Of<StackPanel>().Class("actions").Child().OfType<Button>(),
            (Layoutable.HeightProperty, 40d),
            (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

        AddStyle(Of<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
            (Layoutable.HeightProperty, 36d));

        AddStyle(Of<TextBlock>().Class("colhead"),
            (TextBlock.FontSizeProperty, 12d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
            (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("rowhead"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            (Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (TextBlock.TextWrappingProperty, TextWrapping.Wrap));

        // Descendant() reaches every NumericUpDown nested anywhere inside a Grid with the matrix
        // class, at any depth.
        AddStyle(Of<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
            (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
            (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

        AddStyle(Of<DataGrid>(),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            (DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
            (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
            (DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6")));

        // NthChild(2, 0) matches positions 2n, counting from 1, so the 2nd, 4th and 6th rows get
        // the alternate background and the odd rows keep the white RowBackground.
        AddStyle(Of<DataGridRow>().NthChild(2, 0),
            (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));

        AddStyle(Of<DataGridColumnHeader>(),
            (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
            (TemplatedControl.FontSizeProperty, 12d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            (Layoutable.MinHeightProperty, 38d),
            (TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));

        AddStyle(Of<DataGridRow>(),
            (Layoutable.MinHeightProperty, 36d));

        // DataGridRow paints hover and selection through a template Rectangle named
        // BackgroundRectangle. Opacity is forced to 1 here so the fill colours set in these styles
        // show at full strength.
        AddStyle(Of<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            (Shape.FillProperty, ParseBrush("#F1F5F9")),
            (Visual.OpacityProperty, 1d));

        AddStyle(Of<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
            (Shape.FillProperty, ParseBrush("#E6EEFF")),
            (Visual.OpacityProperty, 1d));

        AddStyle(Of<DataGridRow>().Class(":selected"),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));

        AddStyle(Of<DataGridCell>(),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
            (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

        // Targets every TextBlock at any depth inside a DataGrid, so cell text and header text
        // alike get size 13 and the dark foreground. The column header style sets its own
        // foreground on the header control, not on its TextBlock.
        AddStyle(Of<DataGrid>().Descendant().OfType<TextBlock>(),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

        // The field class adds zero padding and a top margin of 8. Its font size and foreground
        // match the general Label style added further down, so the two styles agree on those
        // properties.
        AddStyle(Of<Label>().Class("field"),
            (TemplatedControl.PaddingProperty, new Thickness(0)),
            (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));

        AddStyle(Of<TextBlock>().Class("value"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("error"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
            (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

        AddStyle(Of<TextBlock>().Class("req"),
            (TextBlock.FontSizeProperty, 13d),
            (TextBlock.FontWeightProperty, FontWeight.SemiBold),
            (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
            (TextBlock.TextWrappingProperty, TextWrapping.NoWrap));

        AddStyle(Of<TextBox>().Class("code"),
            (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.FontWeightProperty, FontWeight.Normal));

        // The viewer class makes a TextBox look like plain text. It clears the background on the
        // TextBox and on its template border, and removes the border thickness.
        AddStyle(Of<TextBox>().Class("viewer"),
            (TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.PaddingProperty, new Thickness(4)));

        AddStyle(Of<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
            (Border.BackgroundProperty, ParseBrush("Transparent")),
            (Border.BorderThicknessProperty, new Thickness(0)));

        AddStyle(Of<ListBox>().Class("list"),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
            (TemplatedControl.PaddingProperty, new Thickness(6)));

        AddStyle(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
            (TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d));

        // This selector chains Descendant, a pseudo-class and Template. It reaches the content
        // presenter inside each hovered ListBoxItem of a list-class ListBox, because that
        // presenter paints the item's background.
        AddStyle(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")));

        AddStyle(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            (ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
            (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

        AddStyle(Of<ProgressBar>(),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
            (TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));

        AddStyle(Of<ToggleSwitch>(),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
            (TemplatedControl.FontSizeProperty, 13d));

        // With a width and height of 40 and a corner radius of 20, half the side, a round button
        // is drawn as a circle.
        AddStyle(Of<Button>().Class("round"),
            (Layoutable.WidthProperty, 40d),
            (Layoutable.HeightProperty, 40d),
            (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
            (TemplatedControl.FontSizeProperty, 18d),
            (TemplatedControl.FontWeightProperty, FontWeight.SemiBold));

        AddStyle(Of<Menu>().Class("bar"),
            (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
            (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
            (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
            (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

        AddStyle(Of<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));

        AddStyle(Of<Label>(),
            (TemplatedControl.FontSizeProperty, 13d),
            (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));

        AddStyle(Of<Label>().Class(":disabled"),
            (Visual.OpacityProperty, 0.5d));

        AddStyle(Of<TextBlock>().Class("value").Class(":disabled"),
            (Visual.OpacityProperty, 0.5d));

        AddStyle(Of<TextBlock>().Class("title").Class(":disabled"),
            (Visual.OpacityProperty, 0.5d));
    }

    /// <summary>
    /// Lays out the dialog on a grid with a 12 margin. In the 624-wide window that leaves 600 for
    /// the columns, which total 14 stars, so one star is about 42.9. The outer columns get about
    /// 42.9 each and the three inner columns about 171.4 each. The only star row takes whatever
    /// height the two Auto rows leave over.
    /// </summary>
    private Grid CreateContent()
    {
        var grid = new Grid
        {
            Margin = new Thickness(12),
            RowDefinitions = new RowDefinitions("Auto,2*,Auto"),
            ColumnDefinitions = new ColumnDefinitions("*,4*,4*,4*,*")
        };

        // The local FontSize of 20 beats the title class, which sets 15, because local values
        // outrank style setters. The title class still contributes no-wrap, ellipsis trimming and
        // the foreground.
        var header = new TextBlock
        {
            FontSize = 20,
            HorizontalAlignment = HorizontalAlignment.Center,
            TextAlignment = TextAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        header.Classes.Add("title");
        // Reads TextHeader from the window's DataContext. Until a DataContext with that member is
        // set, the header stays empty.
        header.Bind(TextBlock.TextProperty, new Binding("TextHeader"));
        Grid.SetColumn(header, 1);
        // Column 1 spanning 3 covers the three inner columns, about 514 wide, leaving the narrow
        // outer columns as side gutters.
        Grid.SetColumnSpan(header, 3);
        grid.Children.Add(header);

        var message = new TextBlock
        {
            HorizontalAlignment = HorizontalAlignment.Center,
            TextAlignment = TextAlignment.Center,
            TextWrapping = TextWrapping.Wrap,
            VerticalAlignment = VerticalAlignment.Center
        };
        // The value class sets NoWrap, but the local TextWrapping.Wrap set above wins, so long
        // TextMain messages wrap inside the middle row instead of being cut off.
        message.Classes.Add("value");
        message.Bind(TextBlock.TextProperty, new Binding("TextMain"));
        Grid.SetColumn(message, 1);
        Grid.SetColumnSpan(message, 3);
        Grid.SetRow(message, 1);
        grid.Children.Add(message);

        // The close button and the create-file button share the OkButton flag, so they appear and
        // disappear together.
        var closeButton = CreateDialogButton("Закрыть", "secondary", "ThisClose", new Thickness(20, 5, 20, 5));
        closeButton.Bind(Visual.IsVisibleProperty, new Binding("OkButton"));
        grid.Children.Add(closeButton);

        // Built directly rather than through CreateDialogButton because it has no fixed width. It
        // sizes to its label, is placed in columns 1 and 2, and right alignment pushes it toward
        // the button group on its right.
        var createFileButton = new Button
        {
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(20, 5, 20, 5),
            VerticalAlignment = VerticalAlignment.Stretch,
            Content = CreateButtonText("Сформировать файл")
        };
        createFileButton.Classes.Add("secondary");
        createFileButton.Bind(Button.CommandProperty, new Binding("CreateXML"));
        createFileButton.Bind(Visual.IsVisibleProperty, new Binding("OkButton"));
        Grid.SetColumn(createFileButton, 1);
        Grid.SetColumnSpan(createFileButton, 2);
        Grid.SetRow(createFileButton, 3);
        grid.Children.Add(createFileButton);

        // Each group is a horizontal panel at the right of columns 3 and 4, with its own
        // visibility flag. The right margin differs between the groups, 26 here and 126 below.
        var yesNoPanel = CreateButtonPanel("YesNoButton", new Thickness(0, 0, 26, 0));
        yesNoPanel.Children.Add(CreateDialogButton("Да", "primary", "YES", new Thickness(20, 5, 0, 5)));
        yesNoPanel.Children.Add(CreateDialogButton("Нет", "secondary", "NO", new Thickness(0, 5, 0, 5)));
        grid.Children.Add(yesNoPanel);

        var yesNoCancelPanel = CreateButtonPanel("YesNoCanselButton", new Thickness(0, 0, 126, 0));
        // The yes/no/cancel group binds its own commands, YESCansel, NOCansel and Cansel, separate
        // from the YES and NO commands of the two-button group.
        yesNoCancelPanel.Children.Add(CreateDialogButton("Да", "primary", "YESCansel", new Thickness(20, 5, 0, 5)));
        yesNoCancelPanel.Children.Add(CreateDialogButton("Нет", "secondary", "NOCansel", new Thickness(0, 5, 0, 5)));
        yesNoCancelPanel.Children.Add(CreateDialogButton("Отмена", "secondary", "Cansel", new Thickness(0, 5, 0, 5)));
        grid.Children.Add(yesNoCancelPanel);

        return grid;
    }

    /// <summary>
    /// The panel is placed in the last grid row, spanning columns 3 and 4, and aligned right so its
    /// buttons line up against the right edge of that area. Its IsVisible comes from the named
    /// boolean binding, so every button inside hides with it.
    /// </summary>
    private static StackPanel CreateButtonPanel(string visibilityBinding, Thickness margin)
    {
        var panel = new StackPanel
        {
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = margin,
            Orientation = Orientation.Horizontal,
            VerticalAlignment = VerticalAlignment.Stretch
        };
        panel.Bind(Visual.IsVisibleProperty, new Binding(visibilityBinding));
        Grid.SetColumn(panel, 3);
        Grid.SetColumnSpan(panel, 2);
        Grid.SetRow(panel, 3);
        return panel;
    }

    /// <summary>
    /// Each dialog button is 100 wide with small padding. The CharacterEllipsis trimming from
    /// CreateButtonText cuts a longer label instead of letting the button grow. The command is
    /// bound by name against the DataContext.
    /// </summary>
    private static Button CreateDialogButton(string text, string buttonClass, string command, Thickness margin)
    {
        var button = new Button
        {
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = margin,
            Padding = new Thickness(6, 4, 6, 4),
            VerticalAlignment = VerticalAlignment.Stretch,
            Width = 100,
            Content = CreateButtonText(text)
        };
        button.Classes.Add(buttonClass);
        button.Bind(Button.CommandProperty, new Binding(command));
        // These grid positions take effect only when the button is a direct child of the grid, as
        // the close button is. For buttons added to a StackPanel, the panel ignores these attached
        // properties and simply stacks the buttons left to right.
        Grid.SetColumn(button, 3);
        Grid.SetColumnSpan(button, 2);
        Grid.SetRow(button, 3);
        return button;
    }

    /// <summary>
    /// Wraps button labels in a TextBlock so they can be centred and trimmed with an ellipsis. A
    /// plain string content would not carry these settings.
    /// </summary>
    private static TextBlock CreateButtonText(string text)
    {
        return new TextBlock
        {
            Text = text,
            TextAlignment = TextAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis
        };
    }

    /// <summary>
    /// Adds a brush to the window's resource dictionary. Each key can be added only once; a second
    /// Add with the same key fails instead of replacing the first brush.
    /// </summary>
    private void AddBrush(string key, uint color)
    {
        Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
    }

    /// <summary>
    /// Turns each property and value pair into a Setter on one new Style and appends the style to
    /// the window's Styles, so it applies only to this window's controls. Values are passed as
    /// object, which is why the callers write sizes as double literals such as 20d, to match the
    /// double-typed properties. An empty setter list still adds a style that matches but changes
    /// nothing.
    /// </summary>
    private void AddStyle(Selector selector, params (AvaloniaProperty Property, object Value)[] setters)
    {
        var style = new Style { Selector = selector };
        foreach (var (property, value) in setters)
        {
            style.Setters.Add(new Setter(property, value));
        }
        Styles.Add(style);
    }

    /// <summary>
    /// Starts a selector chain that matches controls of type T. Passing null means there is no
    /// preceding selector. The Class, Name, Template, Child, Descendant and NthChild calls
    /// elsewhere then extend this chain.
    /// </summary>
    private static Selector Of<T>() where T : StyledElement
    {
        return Selectors.OfType<T>(null);
    }

    /// <summary>
    /// Brush.Parse accepts hex colour strings such as #RRGGBB or #AARRGGBB and known colour names
    /// such as Transparent, used above for the viewer style.
    /// </summary>
    private static IBrush ParseBrush(string color)
    {
        return Brush.Parse(color);
    }
}
