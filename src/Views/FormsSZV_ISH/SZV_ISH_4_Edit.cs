/*
 * Builds the whole editing window in code: window settings, colour resources, selector-based
 * styles, and then the tree of controls. BuildLayout is the entry point. It sets the window
 * properties, then fills Resources and Styles before it assigns Content from BuildContent, so both
 * collections are in place when the controls join the window. None of the controls are kept in
 * fields. Every value and action reaches the outside through bindings by path against the window's
 * DataContext: two commands for the category and footer buttons, a checkbox state, the selected
 * month index and five amounts. Place, FieldLabel and AmountField are small helpers reused for
 * each form row.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsSZV_ISH
{
    public partial class SZV_ISH_4_Edit : Window
    {
        /// <summary>
        /// Display texts for the month ComboBox, in calendar order. The ComboBox binds
        /// SelectedIndex rather than the selected text, so a bound value of 0 selects the first
        /// entry and 11 selects the last. Reordering this array would change which month an index
        /// means.
        /// </summary>
        private static readonly string[] MonthNames =
        {
            "Январь", "Февраль", "Март", "Апрель", "Май", "Июнь",
            "Июль", "Август", "Сентябрь", "Октябрь", "Ноябрь", "Декабрь"
        };

        /// <summary>
        /// Sets up the window and then builds its content. Resources and styles are added before
        /// Content is assigned, so the new controls find the local brushes and styles as soon as
        /// they are attached.
        /// </summary>
        private void BuildLayout()
        {
            Title = "Сведения о сумме выплат и иных вознаграждений";
            Width = 640;
            Background = Brush.Parse("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Brush.Parse("#0F172A");
            // Loads the icon from an avares resource embedded in the PU assembly, so the asset
            // must be compiled into that assembly under this path.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // With SizeToContent.Height the window height follows its content while the width
            // stays fixed at 640. MaxHeight caps that growth at 800. Past that point the star row
            // holding the ScrollViewer is squeezed and shows its vertical scroll bar, while the
            // header and footer rows keep their full size.
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            AddBrushResources();
            AddStyles();

            Content = BuildContent();
        }

        /// <summary>
        /// Wraps a packed ARGB value in a solid brush and stores it in the window's resource
        /// dictionary under the given key. For example, 0xFF0052FF splits into alpha FF, red 00,
        /// green 52 and blue FF, which is a fully opaque blue.
        /// </summary>
        private void AddBrushResource(string key, uint color)
        {
            Resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(color) });
        }

        /// <summary>
        /// The keys are resource names looked up by the theme's control templates. Because resource
        /// lookup checks the window before the application and theme, these entries recolour check
        /// boxes, radio buttons, text boxes, combo boxes, tabs, scroll bars and toggle switches
        /// inside this window only. Most groups use three shades: 0052FF for the normal state,
        /// 0043D6 on pointer-over and 0037B3 when pressed.
        /// </summary>
        private void AddBrushResources()
        {
            AddBrushResource("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            AddBrushResource("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            AddBrushResource("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            AddBrushResource("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            AddBrushResource("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            AddBrushResource("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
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
            AddBrushResource("TabItemHeaderForegroundSelected", 0xFF0052FF);
            AddBrushResource("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            AddBrushResource("TabItemHeaderForegroundUnselected", 0xFF64748B);
            AddBrushResource("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            AddBrushResource("ScrollBarThumbFill", 0xFFCBD5E1);
            AddBrushResource("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
            AddBrushResource("ToggleSwitchFillOn", 0xFF0052FF);
            AddBrushResource("ToggleSwitchFillOnPointerOver", 0xFF0043D6);
            AddBrushResource("ToggleSwitchFillOnPressed", 0xFF0037B3);
            AddBrushResource("ToggleSwitchStrokeOff", 0xFFCBD5E1);
            AddBrushResource("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
            AddBrushResource("ToggleSwitchKnobFillOff", 0xFF64748B);
            AddBrushResource("ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
        }

        /// <summary>
        /// Shorthand that keeps the long setter lists in AddStyles readable. It only constructs a
        /// Setter and adds no checks.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Builds a Style from a selector-building function and appends the setters in the order
        /// given. The style is then appended to the window's Styles. When two styles in this
        /// collection match one control and set the same property, the one added later wins. That
        /// is why each state style, such as ":disabled" or "danger", is added after the base style
        /// it modifies.
        /// </summary>
        private void AddStyle(Func<Selector, Selector> selector, params Setter[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
            {
                style.Setters.Add(setter);
            }
            Styles.Add(style);
        }

        /// <summary>
        /// Registers every window-level style. A style with a class such as "card" or "label"
        /// affects only controls that add that class. A style with no class, such as the ones for
        /// ComboBox or NumericUpDown, reaches every control of that type in the window. Segments
        /// written with a colon, such as ":disabled" or ":pointerover", are pseudo-classes, so
        /// those setters apply only while the control is in that state.
        /// </summary>
        private void AddStyles()
        {
            // Card look: white panel with a light border, 16-pixel corner radius, inner padding
            // and a bottom margin that separates stacked cards. The shadow string holds two
            // comma-separated layers, each written as offset x, offset y, blur, spread and colour.
            AddStyle(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

            // A Border with no child, given height 1 and a fill, draws a one-pixel horizontal
            // rule.
            AddStyle(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, Brush.Parse("#E2E8F0")));

            // Used by the window header. NoWrap with CharacterEllipsis keeps a long title on one
            // line and cuts it off with an ellipsis instead of making the header row taller.
            AddStyle(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            // Base style for form labels created by FieldLabel. NoWrap is only the style default,
            // and FieldLabel can override it with a local TextWrapping value for long captions.
            AddStyle(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            // Matches only a TextBlock that has the "label" class and is also disabled. It halves
            // the opacity so a disabled row reads as inactive.
            AddStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // Shared look for text inputs that opt in with the "input" class. MinHeight keeps them
            // level with the 32 to 36 pixel height used by the other input controls.
            AddStyle(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Template() reaches into the TextBox's own control template and targets the Border
            // named PART_BorderElement, but only while the box has focus. The name must match the
            // part name used by the active theme's template, or this selector matches nothing.
            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1)));

            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));

            AddStyle(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

            AddStyle(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")));

            // The template's border paints its own background over the control background, so the
            // read-only colour is set on both to take effect.
            AddStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Brush.Parse("#F8FAFC")));

            // Has no class filter, so it styles every ComboBox in the window, including the month
            // selector.
            AddStyle(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));

            AddStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));

            // Also unfiltered, so it covers the five amount fields built by AmountField.
            AddStyle(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d));

            AddStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14d));

            AddStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));

            AddStyle(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d));

            AddStyle(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));

            // Filled blue style, used here by the save button.
            AddStyle(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // The pointer-over and pressed colours are set on the template's
            // PART_ContentPresenter, the element the theme itself paints for these states. Setting
            // them on the Button would leave the theme's presenter colour in place. The foreground
            // setter keeps the caption white in each state.
            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF")));

            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF")));

            // Outlined white style, used by the category and cancel buttons.
            AddStyle(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)));

            // Descendant() matches a PathIcon at any depth inside an "icon" button. The icon is
            // fixed at 12 by 12 inside the 32 by 32 button set by the style above.
            AddStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#334155")));

            // Applies to every disabled button. A button whose bound command reports that it
            // cannot run is disabled, so this style also dims save or cancel in that case.
            AddStyle(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12d));

            // Needs both the "secondary" and "danger" classes. It is added after the plain
            // secondary styles, so its red text replaces their dark text.
            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626")));

            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C")));

            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C")));

            // Child() matches only buttons that sit directly inside an "actions" StackPanel, not
            // buttons nested deeper. The following "compact" style needs both classes and, being
            // added later, lowers the height from 40 to 36.
            AddStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

            AddStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d));

            AddStyle(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // Right-aligns numbers in any NumericUpDown nested at any depth inside a Grid with the
            // "matrix" class, and gives them 4-pixel side margins.
            AddStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

            AddStyle(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6")));
            // NthChild(2, 0) matches positions 2n, that is the 2nd, 4th and 6th rows and so on.
            // This gives every other row a light tint for striping.
            AddStyle(x => x.OfType<DataGridRow>().NthChild(2, 0), Set(DataGridRow.BackgroundProperty, Brush.Parse("#F8FAFC")));

            AddStyle(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));

            AddStyle(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d));

            // Targets the row template's Rectangle named BackgroundRectangle. Opacity is forced to
            // 1 so the hover fill shows at exactly this colour. The selected state below uses the
            // same technique.
            AddStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d));

            AddStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d));

            AddStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            AddStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")));

            // Labels with the "field" class lose their padding and get a small top margin so they
            // sit just above their input.
            AddStyle(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")));

            AddStyle(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap));

            // The font family string is a fallback list: the first font available on the machine
            // is used, ending in the generic monospace family.
            AddStyle(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal));

            // Together with the next style, this makes a TextBox look like plain text. Both the
            // control and its template border become transparent, and the border thickness is
            // removed.
            AddStyle(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4)));

            AddStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Brush.Parse("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0)));

            AddStyle(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6)));

            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));

            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")));

            // Selected items in a "list" ListBox get a pale blue presenter background. The
            // explicit dark foreground stops the theme's selected-state text colour from taking
            // over.
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));

            AddStyle(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));

            // A corner radius of 20, which is half of the 40-pixel width and height, makes the
            // button a full circle.
            AddStyle(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold));

            // Only the bottom border has thickness, so the menu bar shows a single line under it.
            AddStyle(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            AddStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")));

            // Covers every Label. It is added after the "field" Label style, so it wins where both
            // match, but both set the same size and colour, so the order changes nothing today.
            AddStyle(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")));

            AddStyle(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            // Disabled-state dimming for value and title text blocks, matching the 0.5 opacity
            // used for labels.
            AddStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
        }

        /// <summary>
        /// Sets the Grid row and, when the column is not zero, the Grid column, and then adds the
        /// control to the grid. Zero is the Grid's default column, so it needs no explicit setting.
        /// Attached properties such as ColumnSpan must be set by the caller before this call, as
        /// the category button does.
        /// </summary>
        private static void Place(Grid grid, Control control, int row, int column = 0)
        {
            Grid.SetRow(control, row);
            if (column != 0)
            {
                Grid.SetColumn(control, column);
            }
            grid.Children.Add(control);
        }

        /// <summary>
        /// Creates a caption TextBlock with the "label" class. Passing wrap = true sets
        /// TextWrapping as a local value, which outranks the style's NoWrap setter. The two long
        /// base captions use this so they wrap inside the fixed 320-pixel column and their 52-pixel
        /// rows.
        /// </summary>
        private static TextBlock FieldLabel(string text, bool wrap = false)
        {
            var label = new TextBlock
            {
                Text = text,
                VerticalAlignment = VerticalAlignment.Center
            };
            label.Classes.Add("label");
            if (wrap)
            {
                label.TextWrapping = TextWrapping.Wrap;
            }
            return label;
        }

        /// <summary>
        /// Creates a 220-pixel amount input with its Value bound to the given path on the
        /// DataContext. The spinner buttons are hidden, so the amount is typed rather than stepped.
        /// FormatString "0.00" always shows two decimals, with the separator taken from the current
        /// culture, so 1234.5 displays as 1234.50 or 1234,50. The Text "0,00" is only an initial
        /// display, and the bound value replaces it once the binding supplies a value.
        /// </summary>
        private static NumericUpDown AmountField(string bindingPath)
        {
            var field = new NumericUpDown
            {
                FormatString = "0.00",
                HorizontalAlignment = HorizontalAlignment.Left,
                ShowButtonSpinner = false,
                Text = "0,00",
                VerticalAlignment = VerticalAlignment.Center,
                Width = 220
            };
            field.Bind(NumericUpDown.ValueProperty, new Binding(bindingPath));
            return field;
        }

        /// <summary>
        /// Builds the control tree. The root grid has three rows: an Auto header, a star-sized
        /// scroll area and an Auto footer. Because the footer sits outside the ScrollViewer, the
        /// save and cancel buttons stay visible however tall the form becomes.
        /// </summary>
        private Control BuildContent()
        {
            var rootGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

            var header = new TextBlock
            {
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Сведения о сумме выплат"
            };
            header.Classes.Add("h1");
            Place(rootGrid, header, 0);

            // Horizontal scrolling is disabled, so the content is measured to the viewport width.
            // Without that the wrapping labels would get unlimited width and never wrap.
            var scrollViewer = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            Place(rootGrid, scrollViewer, 1);

            var scrollPanel = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
            scrollViewer.Content = scrollPanel;

            var card = new Border();
            card.Classes.Add("card");
            scrollPanel.Children.Add(card);

            var cardPanel = new StackPanel { Spacing = 8 };
            card.Child = cardPanel;

            // The label column is fixed at 320 pixels and the inputs take the remaining width.
            // Rows 0 to 7 hold, in order: the category button, the hidden checkbox, the month, the
            // payment sum, the two base rows with their contract sub-rows. Rows 4 and 6 are 52
            // pixels high instead of 44 to fit the two-line captions.
            var fieldsGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("320,*"),
                RowDefinitions = new RowDefinitions("44,44,44,44,52,44,52,44")
            };
            cardPanel.Children.Add(fieldsGrid);

            var categoryButton = new Button
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Center
            };
            categoryButton.Classes.Add("secondary");
            // Both the click command and the caption come from the DataContext, through the paths
            // radPanel1 and btnName. The button therefore shows whatever text the source supplies
            // and has no fixed text of its own.
            categoryButton.Bind(Button.CommandProperty, new Binding("radPanel1"));
            categoryButton.Bind(ContentControl.ContentProperty, new Binding("btnName"));
            // The span is set before Place adds the button, so the button stretches across the
            // label and input columns in row 0.
            Grid.SetColumnSpan(categoryButton, 2);
            Place(fieldsGrid, categoryButton, 0);

            // The checkbox starts hidden, but its IsChecked binding still works. Row 1 has a fixed
            // height of 44, so it keeps that empty space even while nothing in it is visible.
            var rememberCategory = new CheckBox
            {
                Content = "запоминать выбранную категорию",
                HorizontalAlignment = HorizontalAlignment.Left,
                IsVisible = false,
                VerticalAlignment = VerticalAlignment.Center
            };
            rememberCategory.Bind(ToggleButton.IsCheckedProperty, new Binding("fixPlatCatCheckBox"));
            Place(fieldsGrid, rememberCategory, 1, 1);

            Place(fieldsGrid, FieldLabel("Месяц"), 2);

            var monthBox = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 220,
                ItemsSource = MonthNames.Select(name => new ComboBoxItem { Content = name }).ToList()
            };
            // Binds the selected position to MonthesDDL_Ind. A value from 0 to 11 picks the
            // matching month, and -1 leaves the box with no selection.
            monthBox.Bind(SelectingItemsControl.SelectedIndexProperty, new Binding("MonthesDDL_Ind"));
            Place(fieldsGrid, monthBox, 2, 1);

            Place(fieldsGrid, FieldLabel("Сумма выплат и иных вознаграждений"), 3);
            // Each amount row pairs a caption in column 0 with an AmountField in column 1 of the
            // same row. The binding path passed to AmountField names the source property that
            // holds that row's value.
            Place(fieldsGrid, AmountField("SumFeePFR"), 3, 1);

            Place(fieldsGrid, FieldLabel("База для начисления, НЕ превышающая предельную величину базы, всего", true), 4);
            Place(fieldsGrid, AmountField("BaseALL"), 4, 1);

            Place(fieldsGrid, FieldLabel("в т.ч. по гражд.-правовым договорам"), 5);
            Place(fieldsGrid, AmountField("BaseGPD"), 5, 1);

            Place(fieldsGrid, FieldLabel("База для начисления, превышающая предельную величину базы, всего", true), 6);
            Place(fieldsGrid, AmountField("SumPrevBaseALL"), 6, 1);

            Place(fieldsGrid, FieldLabel("в т.ч. по гражд.-правовым договорам"), 7);
            Place(fieldsGrid, AmountField("SumPrevBaseGPD"), 7, 1);

            // Only the top edge has thickness, which draws a line between the scroll area and the
            // footer.
            var footer = new Border
            {
                Background = Brush.Parse("#FFFFFF"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14)
            };
            Place(rootGrid, footer, 2);

            // The star column is left empty and takes up the free width, which pushes the button
            // panel in the Auto column to the right edge.
            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footer.Child = footerGrid;

            var buttonsPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };
            Place(footerGrid, buttonsPanel, 0, 1);

            // Save and cancel are told apart only by their bound command paths, saveBtn and
            // closeBtn. Any work they do, including closing the window, happens in the commands
            // found on the DataContext.
            var saveButton = new Button
            {
                Content = "Сохранить",
                MinWidth = 120,
                VerticalAlignment = VerticalAlignment.Center
            };
            saveButton.Classes.Add("primary");
            saveButton.Bind(Button.CommandProperty, new Binding("saveBtn"));
            buttonsPanel.Children.Add(saveButton);

            var cancelButton = new Button
            {
                Content = "Отмена",
                MinWidth = 120,
                VerticalAlignment = VerticalAlignment.Center
            };
            cancelButton.Classes.Add("secondary");
            cancelButton.Bind(Button.CommandProperty, new Binding("closeBtn"));
            buttonsPanel.Children.Add(cancelButton);

            // Only the root grid is returned. Every control created above is held in local
            // variables only, so code can reach it afterwards only through the visual tree or its
            // bindings.
            return rootGrid;
        }
    }
}
