/*
 * Builds the staff-print dialog entirely in code. Populate sets the window's size, font, icon and
 * title binding, adds brush overrides to the window's resource dictionary and a list of selector
 * styles, then attaches the control tree from BuildContent. That tree is a scrollable form of
 * filter and sorting cards above a footer that stays in view and holds two command buttons. Each
 * control reads and writes its data only through bindings by property name, which resolve against
 * the inherited DataContext, so the window keeps no state of its own. Small helpers shorten the
 * repeated brush, style, caption and combo box construction.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using PU.ViewModels;

namespace PU.Views
{
    public partial class StaffPrint : Window
    {
        /// <summary>
        /// Configures an already created window and is static, so it takes the window as an
        /// argument. It adds every resource key with ResourceDictionary.Add, which throws on a key
        /// that is already present, so it must run only once per window.
        /// </summary>
        internal static void Populate(IServiceProvider serviceProvider, StaffPrint window)
        {
            // The binding has no explicit source, so the title follows the WindowTitle property of
            // whatever DataContext the window holds. It updates when either the DataContext or
            // that property changes.
            window.Bind(Window.TitleProperty, new Binding("WindowTitle"));
            // MaxHeight caps the height that SizeToContent would otherwise take. Once the content
            // is taller than 800 pixels, the star row in BuildContent gets only the space left
            // after the footer, and its ScrollViewer scrolls the form.
            window.MaxHeight = 800;
            // Only the height follows the content's desired size. The width stays at the fixed
            // value set next.
            window.SizeToContent = SizeToContent.Height;
            // The fixed width of 760, with resizing turned off, is the width that the fixed column
            // sizes in BuildContent (190, 174, 110) are laid out against.
            window.Width = 760;
            // Text controls inherit this foreground and font unless a style sets their own. The
            // page background sits behind the white cards.
            window.Background = Brush.Parse("#F1F5F9");
            window.CanResize = false;
            // The avares URI loads Inter from the embedded assets of the Avalonia.Fonts.Inter
            // assembly. The part after # names the font family inside that resource.
            window.FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            window.FontSize = 14;
            window.Foreground = Brush.Parse("#0F172A");
            // AssetLoader.Open throws if the icon is not embedded in the PU assembly, and Populate
            // would then stop before any resources or content are added.
            window.Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            // CenterOwner positions the window over its owner, so it takes effect when the window
            // is shown with an owner, for example through ShowDialog.
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Resources, styles and content are all attached to this one window, so the brush
            // overrides and style rules affect only controls inside it.
            AddBrushResources(window);
            AddStyles(window);
            window.Content = BuildContent();
        }

        /// <summary>
        /// Color.FromUInt32 reads the value as ARGB. For example, 0xFF0052FF gives alpha 0xFF
        /// (fully opaque), red 0x00, green 0x52 and blue 0xFF. Each call creates a new brush.
        /// </summary>
        private static SolidColorBrush Solid(uint color) => new SolidColorBrush(Color.FromUInt32(color));

        /// <summary>
        /// Pairs a property with the value a style applies. The values below are written as
        /// doubles, such as 36d, to match double-typed properties like MinHeight and FontSize.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Builds one style from a selector function and keeps its setters in the given order.
        /// Called with no setters, the style still matches but changes nothing.
        /// </summary>
        private static Style Rule(Func<Selector, Selector> selector, params SetterBase[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
            {
                style.Setters.Add(setter);
            }
            return style;
        }

        /// <summary>
        /// Overrides theme brushes by resource key. Resource lookup walks from a control up through
        /// its parents, so a template that looks up one of these keys inside this window finds the
        /// window's entry before any theme default. The checked, pointer-over and pressed variants
        /// use three blues, which are the same normal, hover and pressed colours that AddStyles
        /// gives the primary button.
        /// </summary>
        private static void AddBrushResources(StaffPrint window)
        {
            var resources = window.Resources;
            resources.Add("CheckBoxCheckBackgroundFillChecked", Solid(0xFF0052FF));
            resources.Add("CheckBoxCheckBackgroundStrokeChecked", Solid(0xFF0052FF));
            resources.Add("CheckBoxCheckBackgroundFillCheckedPointerOver", Solid(0xFF0043D6));
            resources.Add("CheckBoxCheckBackgroundStrokeCheckedPointerOver", Solid(0xFF0043D6));
            resources.Add("CheckBoxCheckBackgroundFillCheckedPressed", Solid(0xFF0037B3));
            resources.Add("CheckBoxCheckBackgroundStrokeCheckedPressed", Solid(0xFF0037B3));
            // The unchecked outline uses the same light and darker grey pair as the scroll bar
            // thumb's normal and pointer-over fills further down.
            resources.Add("CheckBoxCheckBackgroundStrokeUnchecked", Solid(0xFFCBD5E1));
            resources.Add("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", Solid(0xFF94A3B8));
            // Radio buttons repeat the check box scheme: primary blue when checked, darker on
            // hover and darker again when pressed, with grey outlines when unchecked.
            resources.Add("RadioButtonOuterEllipseCheckedStroke", Solid(0xFF0052FF));
            resources.Add("RadioButtonOuterEllipseCheckedFill", Solid(0xFF0052FF));
            resources.Add("RadioButtonOuterEllipseCheckedStrokePointerOver", Solid(0xFF0043D6));
            resources.Add("RadioButtonOuterEllipseCheckedFillPointerOver", Solid(0xFF0043D6));
            resources.Add("RadioButtonOuterEllipseCheckedStrokePressed", Solid(0xFF0037B3));
            resources.Add("RadioButtonOuterEllipseCheckedFillPressed", Solid(0xFF0037B3));
            resources.Add("RadioButtonOuterEllipseStroke", Solid(0xFFCBD5E1));
            resources.Add("RadioButtonOuterEllipseStrokePointerOver", Solid(0xFF94A3B8));
            // Text boxes stay white in the normal, hover and focused states and turn grey only
            // when disabled. The focused border takes the primary blue, which the "input:focus"
            // style also sets directly on the template's border element.
            resources.Add("TextControlBorderBrush", Solid(0xFFE2E8F0));
            resources.Add("TextControlBorderBrushPointerOver", Solid(0xFFCBD5E1));
            resources.Add("TextControlBorderBrushFocused", Solid(0xFF0052FF));
            resources.Add("TextControlBackground", Solid(0xFFFFFFFF));
            resources.Add("TextControlBackgroundPointerOver", Solid(0xFFFFFFFF));
            resources.Add("TextControlBackgroundFocused", Solid(0xFFFFFFFF));
            resources.Add("TextControlBackgroundDisabled", Solid(0xFFF1F5F9));
            resources.Add("TextControlBorderBrushDisabled", Solid(0xFFE2E8F0));
            resources.Add("TextControlPlaceholderForeground", Solid(0xFF64748B));
            // Combo box borders and backgrounds use the same greys and white as the text boxes, so
            // the pickers and inputs on the form look alike.
            resources.Add("ComboBoxBorderBrush", Solid(0xFFE2E8F0));
            resources.Add("ComboBoxBorderBrushPointerOver", Solid(0xFFCBD5E1));
            resources.Add("ComboBoxBackground", Solid(0xFFFFFFFF));
            resources.Add("ComboBoxBackgroundPointerOver", Solid(0xFFFFFFFF));
            // The selected tab header text and its pipe use the primary blue. Unselected headers
            // are grey and darken to the main text colour on pointer-over.
            resources.Add("TabItemHeaderForegroundSelected", Solid(0xFF0052FF));
            resources.Add("TabItemHeaderSelectedPipeFill", Solid(0xFF0052FF));
            resources.Add("TabItemHeaderForegroundUnselected", Solid(0xFF64748B));
            resources.Add("TabItemHeaderForegroundUnselectedPointerOver", Solid(0xFF0F172A));
            resources.Add("ScrollBarThumbFill", Solid(0xFFCBD5E1));
            resources.Add("ScrollBarThumbFillPointerOver", Solid(0xFF94A3B8));
        }

        /// <summary>
        /// Adds all rules in one AddRange call, so their order is the order of this array. When two
        /// matching rules set the same property, the later one wins. That is how "secondary danger"
        /// replaces the "secondary" foreground with red. A value set directly on a control, such as
        /// the close button's Height, overrides any rule here.
        /// </summary>
        private static void AddStyles(StaffPrint window)
        {
            // Names starting with a colon, such as ":disabled", ":focus", ":pointerover" and
            // ":pressed", are pseudo-classes that controls set from their own state. ":disabled"
            // also applies when an ancestor is disabled. Template() reaches into a control's
            // template part by name, such as PART_BorderElement or PART_ContentPresenter, and
            // matches nothing if the template has no part with that name. NthChild(2, 0) matches
            // positions 2, 4, 6 and so on, which gives the alternating row shading.
            window.Styles.AddRange(new IStyle[]
            {
                Rule(x => x.OfType<Border>().Class("card"),
                    Set(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    Set(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    Set(Border.BorderThicknessProperty, new Thickness(1)),
                    Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                    Set(Decorator.PaddingProperty, new Thickness(24, 20)),
                    Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                    Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))),
                Rule(x => x.OfType<Border>().Class("divider"),
                    Set(Layoutable.HeightProperty, 1d),
                    Set(Border.BackgroundProperty, Brush.Parse("#E2E8F0"))),
                Rule(x => x.OfType<TextBlock>().Class("h1"),
                    Set(TextBlock.FontSizeProperty, 20d),
                    Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
                Rule(x => x.OfType<TextBlock>().Class("title"),
                    Set(TextBlock.FontSizeProperty, 15d),
                    Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
                Rule(x => x.OfType<TextBlock>().Class("label"),
                    Set(TextBlock.FontSizeProperty, 13d),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
                Rule(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                    Set(Visual.OpacityProperty, 0.5)),
                Rule(x => x.OfType<TextBlock>().Class("subtle"),
                    Set(TextBlock.FontSizeProperty, 13d),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
                Rule(x => x.OfType<TextBlock>().Class("hint"),
                    Set(TextBlock.FontSizeProperty, 12d),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                    Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)),
                Rule(x => x.OfType<TextBox>().Class("input"),
                    Set(Layoutable.MinHeightProperty, 36d),
                    Set(TemplatedControl.PaddingProperty, new Thickness(10, 7)),
                    Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    Set(TemplatedControl.FontSizeProperty, 14d),
                    Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)),
                Rule(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                    Set(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                    Set(Border.BorderThicknessProperty, new Thickness(1))),
                Rule(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                    Set(Visual.OpacityProperty, 0.6)),
                Rule(x => x.OfType<TextBox>().Class("multiline"),
                    Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                    Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)),
                Rule(x => x.OfType<TextBox>().Class("readonly"),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))),
                Rule(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                    Set(Border.BackgroundProperty, Brush.Parse("#F8FAFC"))),
                Rule(x => x.OfType<ComboBox>(),
                    Set(Layoutable.MinHeightProperty, 36d),
                    Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    Set(TemplatedControl.FontSizeProperty, 14d),
                    Set(TemplatedControl.PaddingProperty, new Thickness(10, 0))),
                Rule(x => x.OfType<ComboBox>().Class(":disabled"),
                    Set(Visual.OpacityProperty, 0.6)),
                Rule(x => x.OfType<NumericUpDown>(),
                    Set(Layoutable.MinHeightProperty, 36d),
                    Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    Set(TemplatedControl.FontSizeProperty, 14d)),
                Rule(x => x.OfType<NumericUpDown>().Class(":disabled"),
                    Set(Visual.OpacityProperty, 0.5)),
                Rule(x => x.OfType<CalendarDatePicker>(),
                    Set(Layoutable.WidthProperty, 170d),
                    Set(Layoutable.MinHeightProperty, 36d),
                    Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    Set(TemplatedControl.FontSizeProperty, 14d)),
                Rule(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                    Set(Visual.OpacityProperty, 0.5)),
                Rule(x => x.OfType<CheckBox>(),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    Set(TemplatedControl.FontSizeProperty, 13d),
                    Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)),
                Rule(x => x.OfType<RadioButton>(),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    Set(TemplatedControl.FontSizeProperty, 14d),
                    Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)),
                Rule(x => x.OfType<TabItem>(),
                    Set(TemplatedControl.FontSizeProperty, 14d),
                    Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    Set(Layoutable.MinHeightProperty, 40d),
                    Set(TemplatedControl.PaddingProperty, new Thickness(14, 0)),
                    Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))),
                Rule(x => x.OfType<Button>().Class("primary"),
                    Set(Layoutable.HeightProperty, 40d),
                    Set(TemplatedControl.PaddingProperty, new Thickness(28, 0)),
                    Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                    Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)),
                Rule(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                    Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))),
                Rule(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                    Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))),
                Rule(x => x.OfType<Button>().Class("secondary"),
                    Set(Layoutable.HeightProperty, 36d),
                    Set(TemplatedControl.PaddingProperty, new Thickness(16, 0)),
                    Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    Set(TemplatedControl.FontSizeProperty, 13d),
                    Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)),
                Rule(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                    Set(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                    Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))),
                Rule(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                    Set(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                    Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))),
                Rule(x => x.OfType<Button>().Class("icon"),
                    Set(Layoutable.WidthProperty, 36d),
                    Set(Layoutable.HeightProperty, 36d),
                    Set(TemplatedControl.PaddingProperty, new Thickness(0))),
                Rule(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                    Set(Layoutable.WidthProperty, 12d),
                    Set(Layoutable.HeightProperty, 12d),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#334155"))),
                Rule(x => x.OfType<Button>().Class(":disabled"),
                    Set(Visual.OpacityProperty, 0.5)),
                Rule(x => x.OfType<ToolTip>(),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                    Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    Set(TemplatedControl.PaddingProperty, new Thickness(10, 6)),
                    Set(TemplatedControl.FontSizeProperty, 12d)),
                Rule(x => x.OfType<Button>().Class("secondary").Class("danger"),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626"))),
                Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                    Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                    Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))),
                Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                    Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                    Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))),
                Rule(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                    Set(Layoutable.HeightProperty, 40d),
                    Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)),
                Rule(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                    Set(Layoutable.HeightProperty, 36d)),
                Rule(x => x.OfType<TextBlock>().Class("colhead"),
                    Set(TextBlock.FontSizeProperty, 12d),
                    Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                    Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
                Rule(x => x.OfType<TextBlock>().Class("rowhead"),
                    Set(TextBlock.FontSizeProperty, 13d),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    Set(Layoutable.MarginProperty, new Thickness(14, 0)),
                    Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)),
                Rule(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                    Set(Layoutable.MarginProperty, new Thickness(4, 0)),
                    Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)),
                Rule(x => x.OfType<DataGrid>(),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    Set(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                    Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                    Set(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6"))),
                Rule(x => x.OfType<DataGridRow>().NthChild(2, 0),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))),
                Rule(x => x.OfType<DataGridColumnHeader>(),
                    Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                    Set(TemplatedControl.FontSizeProperty, 12d),
                    Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    Set(Layoutable.MinHeightProperty, 38d),
                    Set(TemplatedControl.PaddingProperty, new Thickness(12, 0))),
                Rule(x => x.OfType<DataGridRow>(),
                    Set(Layoutable.MinHeightProperty, 36d)),
                Rule(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                    Set(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                    Set(Visual.OpacityProperty, 1d)),
                Rule(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                    Set(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                    Set(Visual.OpacityProperty, 1d)),
                Rule(x => x.OfType<DataGridRow>().Class(":selected"),
                    Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))),
                Rule(x => x.OfType<DataGridCell>(),
                    Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                    Set(TemplatedControl.PaddingProperty, new Thickness(8, 0))),
                Rule(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                    Set(TextBlock.FontSizeProperty, 13d),
                    Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")))
            });
        }

        /// <summary>
        /// Creates a text block with a single style class, which selects one of the TextBlock rules
        /// in AddStyles. For example, "label" gives 13-pixel grey text, vertically centred, on one
        /// line and cut with an ellipsis when it overflows.
        /// </summary>
        private static TextBlock Caption(string text, string styleClass)
        {
            var textBlock = new TextBlock { Text = text };
            textBlock.Classes.Add(styleClass);
            return textBlock;
        }

        /// <summary>
        /// Binds items and selection by property path against the inherited DataContext.
        /// SelectedItem binds two-way by default in Avalonia, so picking an entry writes it back to
        /// the selected path. The item template decides what each entry and the closed box display.
        /// </summary>
        private static ComboBox SelectionBox(string itemsPath, string selectedPath, IDataTemplate itemTemplate)
        {
            var comboBox = new ComboBox { VerticalAlignment = VerticalAlignment.Center };
            comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
            comboBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding(selectedPath));
            comboBox.ItemTemplate = itemTemplate;
            return comboBox;
        }

        /// <summary>
        /// Places a year box and a quarter box in one row with a caption between them. The columns
        /// give the year box 110 pixels, then a 16-pixel gap, the caption at its natural width, a
        /// 12-pixel gap, and the rest to the quarter box. In the main filter grid, when no vertical
        /// scroll bar is shown, this grid gets 760 − 56 − 2 − 48 − 190 = 464 pixels. That leaves
        /// 464 − 138 − (caption width) for the quarter box.
        /// </summary>
        private static Grid PeriodGrid(string yearsPath, string selectedYearPath, IDataTemplate yearTemplate,
            string quartersPath, string selectedQuarterPath, IDataTemplate quarterTemplate)
        {
            var grid = new Grid
            {
                VerticalAlignment = VerticalAlignment.Center,
                ColumnDefinitions = new ColumnDefinitions("110,16,Auto,12,*")
            };
            // The year box has no row or column set, so it goes to column 0, the fixed 110-pixel
            // column.
            grid.Children.Add(SelectionBox(yearsPath, selectedYearPath, yearTemplate));
            // The caption uses the "label" class, so it dims to half opacity whenever the panel
            // around it is disabled.
            var periodLabel = Caption("Отчётный период (код)", "label");
            Grid.SetColumn(periodLabel, 2);
            grid.Children.Add(periodLabel);
            var quarterBox = SelectionBox(quartersPath, selectedQuarterPath, quarterTemplate);
            Grid.SetColumn(quarterBox, 4);
            grid.Children.Add(quarterBox);
            return grid;
        }

        /// <summary>
        /// Each combo box item is a StaffPrintViewModel.ListItem and shows its Name.
        /// </summary>
        private static IDataTemplate NameTemplate() =>
            new FuncDataTemplate<object>((item, _) => new TextBlock { [!TextBlock.TextProperty] = new Binding("Name") });

        /// <summary>
        /// Each factory call creates a new template, so no two combo boxes share one template
        /// object. All seven show the same Name binding.
        /// </summary>
        private static IDataTemplate CreatePrintRangeTemplate() => NameTemplate();
        private static IDataTemplate CreateTypeInfoTemplate() => NameTemplate();
        private static IDataTemplate CreateYearTemplate() => NameTemplate();
        private static IDataTemplate CreateQuarterTemplate() => NameTemplate();
        private static IDataTemplate CreateKorrYearTemplate() => NameTemplate();
        private static IDataTemplate CreateKorrQuarterTemplate() => NameTemplate();
        private static IDataTemplate CreateSortingTemplate() => NameTemplate();

        /// <summary>
        /// Builds a two-row grid. The Auto row takes the footer's full height, and the star row
        /// gets whatever height remains under MaxHeight, so only the form in the star row scrolls.
        /// </summary>
        private static Grid BuildContent()
        {
            var root = new Grid { RowDefinitions = new RowDefinitions("*,Auto") };

            // The bottom margin is only 4 because the "card" style already adds 16 pixels below
            // each card.
            var form = new StackPanel { Margin = new Thickness(28, 24, 28, 4) };

            // The left margin of 4 lines the check box up slightly inside the cards below it.
            var printCurrentList = new CheckBox
            {
                Margin = new Thickness(4, 0, 0, 16),
                Content = "Печать текущего списка сотрудников"
            };
            // IsChecked binds two-way by default, so ticking the box sets PrintCurrentList. The
            // next binding lets the view model disable the box separately.
            printCurrentList.Bind(ToggleButton.IsCheckedProperty, new Binding("PrintCurrentList"));
            printCurrentList.Bind(InputElement.IsEnabledProperty, new Binding("PrintCurrentListEnabled"));
            form.Children.Add(printCurrentList);

            // The card gets the "card" style, which gives it a white background, rounded corners,
            // a shadow and 16 pixels of space below.
            var filtersCard = new Border();
            filtersCard.Classes.Add("card");
            // Disabling this card disables every control inside it, including the correction
            // panel. That panel is therefore usable only when both IsFiltersEnabled and
            // IsKorrEnabled are true. While the card is disabled, "label" captions dim to 0.5
            // opacity and combo boxes to 0.6 through their ":disabled" rules.
            filtersCard.Bind(InputElement.IsEnabledProperty, new Binding("IsFiltersEnabled"));
            var filters = new StackPanel { Spacing = 8 };
            filtersCard.Child = filters;

            var filtersTitle = Caption("Параметры отбора", "title");
            filtersTitle.Margin = new Thickness(0, 0, 0, 6);
            filters.Children.Add(filtersTitle);

            // Three fixed 44-pixel rows each hold a caption in the 190-pixel column and its
            // control in the star column.
            var filterGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("190,*"),
                RowDefinitions = new RowDefinitions("44,44,44")
            };
            // A child with no row or column set goes to row 0, column 0, so this first caption
            // needs no SetRow or SetColumn.
            filterGrid.Children.Add(Caption("Границы печати", "label"));
            // The print-range choices come from PrintRangeItems, and the chosen item is written
            // back to SelectedPrintRange.
            var printRangeBox = SelectionBox("PrintRangeItems", "SelectedPrintRange", CreatePrintRangeTemplate());
            Grid.SetColumn(printRangeBox, 1);
            filterGrid.Children.Add(printRangeBox);

            var typeInfoLabel = Caption("Тип сведений", "label");
            Grid.SetRow(typeInfoLabel, 1);
            filterGrid.Children.Add(typeInfoLabel);
            // The box sits in row 1, column 1, next to its caption in row 1, column 0.
            var typeInfoBox = SelectionBox("TypeInfos", "SelectedTypeInfo", CreateTypeInfoTemplate());
            Grid.SetRow(typeInfoBox, 1);
            Grid.SetColumn(typeInfoBox, 1);
            filterGrid.Children.Add(typeInfoBox);

            var yearLabel = Caption("Календарный год", "label");
            Grid.SetRow(yearLabel, 2);
            filterGrid.Children.Add(yearLabel);
            // The year and quarter pickers share a single cell of the filter grid through a nested
            // PeriodGrid.
            var periodGrid = PeriodGrid("Years", "SelectedYear", CreateYearTemplate(),
                "Quarters", "SelectedQuarter", CreateQuarterTemplate());
            Grid.SetRow(periodGrid, 2);
            Grid.SetColumn(periodGrid, 1);
            filterGrid.Children.Add(periodGrid);
            filters.Children.Add(filterGrid);

            // This panel is styled inline instead of with the "card" class, so it has no shadow
            // and no 16-pixel bottom margin inside the filters card.
            var korrPanel = new Border
            {
                Margin = new Thickness(0, 8, 0, 0),
                Padding = new Thickness(16, 12),
                Background = Brush.Parse("#F8FAFC"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(12)
            };
            // This binding can only narrow the enabled state, because the filters card around the
            // panel already controls its effective enabled state.
            korrPanel.Bind(InputElement.IsEnabledProperty, new Binding("IsKorrEnabled"));
            var korrContent = new StackPanel { Spacing = 4 };
            korrPanel.Child = korrContent;
            // The "subtle" class gives a 13-pixel grey heading that stays on one line and is cut
            // with an ellipsis.
            korrContent.Children.Add(Caption("Корректируемый / отменяемый период", "subtle"));

            // With the panel's 1-pixel border and 16-pixel padding, a first column of 174 places
            // this year box 191 pixels from the left edge of the filter stack. That is one pixel
            // off the 190 of the year box above.
            var korrGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("174,*"),
                RowDefinitions = new RowDefinitions("44")
            };
            korrGrid.Children.Add(Caption("Календарный год", "label"));
            // The Korr-prefixed collections and selections are separate from Years and Quarters,
            // so the two periods are chosen independently.
            var korrPeriodGrid = PeriodGrid("KorrYears", "SelectedKorrYear", CreateKorrYearTemplate(),
                "KorrQuarters", "SelectedKorrQuarter", CreateKorrQuarterTemplate());
            Grid.SetColumn(korrPeriodGrid, 1);
            korrGrid.Children.Add(korrPeriodGrid);
            korrContent.Children.Add(korrGrid);
            filters.Children.Add(korrPanel);
            form.Children.Add(filtersCard);

            // This card is not bound to IsFiltersEnabled, so sorting stays available whether or
            // not the filters card is enabled.
            var sortingCard = new Border();
            sortingCard.Classes.Add("card");
            var sortingGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("190,*"),
                RowDefinitions = new RowDefinitions("44")
            };
            sortingGrid.Children.Add(Caption("Сортировка", "label"));
            // The sorting choices come from SortingItems, and the selection is written back
            // two-way to SelectedSorting.
            var sortingBox = SelectionBox("SortingItems", "SelectedSorting", CreateSortingTemplate());
            Grid.SetColumn(sortingBox, 1);
            sortingGrid.Children.Add(sortingBox);
            sortingCard.Child = sortingGrid;
            form.Children.Add(sortingCard);

            // With horizontal scrolling disabled, the form is measured at the viewport's width, so
            // the fixed columns and ellipsis trimming apply instead of a sideways scroll bar. The
            // vertical bar appears only when the form is taller than the space left under
            // MaxHeight.
            var scrollViewer = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = form
            };
            // Row 0 is also the default row. Setting it explicitly pairs it with the footer's row
            // 1.
            Grid.SetRow(scrollViewer, 0);
            root.Children.Add(scrollViewer);

            // Only a 1-pixel top border separates the footer from the form above it.
            var footer = new Border
            {
                Padding = new Thickness(28, 14),
                Background = Brush.Parse("#FFFFFF"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0)
            };
            Grid.SetRow(footer, 1);

            // Children are laid out left to right, so the close button, added first, sits to the
            // left of the print button.
            var buttons = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };

            // The local Height of 40 overrides the 36 from the "secondary" style, so both footer
            // buttons match the 40-pixel height of the "primary" style.
            var closeButton = new Button { Height = 40, Content = "Закрыть" };
            closeButton.Classes.Add("secondary");
            // The button runs CloseCommand from the DataContext. When a bound command's CanExecute
            // returns false, Avalonia disables the button, and the ":disabled" rule drops it to
            // half opacity.
            closeButton.Bind(Button.CommandProperty, new Binding("CloseCommand"));
            buttons.Children.Add(closeButton);

            // MinWidth keeps the print button at least 120 pixels wide even though its label is
            // short. The "primary" style's 28-pixel side padding counts toward that width.
            var printButton = new Button { MinWidth = 120, Content = "Печать" };
            printButton.Classes.Add("primary");
            // StartCommand follows the same CanExecute rule, so the view model can disable
            // printing through the command alone.
            printButton.Bind(Button.CommandProperty, new Binding("StartCommand"));
            buttons.Children.Add(printButton);

            footer.Child = buttons;
            root.Children.Add(footer);

            return root;
        }
    }
}
