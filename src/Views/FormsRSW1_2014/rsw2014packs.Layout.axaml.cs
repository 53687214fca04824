/*
 * Builds the whole visual tree of the document-packs window in code. InitializeComponent sets the
 * window's size, font, colours and icon, then fills its resource dictionary with brush overrides,
 * appends a long list of styles, and finally assigns the grid returned by CreateLayout as Content.
 * Every control gets its data only through path-only Binding objects with no source of their own,
 * so they all resolve against the window's DataContext, and the layout keeps no references to the
 * controls it creates. Styles are matched by class strings that CreateLayout attaches through
 * Classes.Add, so a class name there must match a selector in AddStyles exactly for its look to
 * apply.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Platform;
using SkiaSharp;
using System;
using System.Linq;
using PU.ViewModels;
using PU.Models;
using Avalonia.Controls.Shapes;
using Avalonia.Styling;
using Avalonia.Data;
using ReactiveUI;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace PU.Views.FormsRSW1_2014
{
    public partial class rsw2014packs : Window
    {
        /// <summary>
        /// Must run before the window is shown, since it is the only place here that sets Content.
        /// Width 1020 and Height 524 are only starting sizes; MinHeight stops the window at 400 px
        /// tall, and no minimum width is set.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Сформированные пачки документов";
            Width = 1020;
            Height = 524;
            MinHeight = 400;
            Background = Brush.Parse("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Brush.Parse("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            AddThemeResources();
            AddStyles();
            Content = CreateLayout();
        }

        /// <summary>
        /// Wraps a 32-bit ARGB value in a SolidColorBrush and stores it under key in the window's
        /// own resource dictionary. Color.FromUInt32 reads the top byte as alpha, so 0xFF0052FF
        /// gives alpha 0xFF, red 0x00, green 0x52 and blue 0xFF. Each key is passed only once by
        /// AddThemeResources.
        /// </summary>
        private void AddBrush(string key, uint color)
        {
            Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }

        /// <summary>
        /// Overrides brush keys by name so that checkboxes, radio buttons, text boxes, combo boxes,
        /// tabs, scroll bars and toggle switches share the blue accent and slate greys used in
        /// AddStyles without their templates being restyled. Checked, pointer-over and pressed
        /// variants step from 0xFF0052FF through 0xFF0043D6 to 0xFF0037B3, the same steps as the
        /// primary button states. A misspelt key is simply never looked up, so a typo here changes
        /// nothing instead of throwing.
        /// </summary>
        private void AddThemeResources()
        {
            // Checked boxes give fill and stroke the same colour in each state, so no separate
            // outline shows around the tick area.
            AddBrush("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            AddBrush("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            // Unchecked boxes get only a stroke, grey at rest and a darker grey under the pointer;
            // no unchecked fill key is set here.
            AddBrush("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            AddBrush("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            // Radio buttons reuse the checkbox accent steps, so both kinds of choice look alike
            // when checked, hovered or pressed.
            AddBrush("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            AddBrush("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            AddBrush("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            AddBrush("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            AddBrush("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            AddBrush("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            AddBrush("RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            AddBrush("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            // Text box border is light grey at rest, darker under the pointer and accent blue on
            // focus, while the background stays white in every state but disabled.
            AddBrush("TextControlBorderBrush", 0xFFE2E8F0);
            AddBrush("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush("TextControlBorderBrushFocused", 0xFF0052FF);
            AddBrush("TextControlBackground", 0xFFFFFFFF);
            AddBrush("TextControlBackgroundPointerOver", 0xFFFFFFFF);
            AddBrush("TextControlBackgroundFocused", 0xFFFFFFFF);
            AddBrush("TextControlBackgroundDisabled", 0xFFF1F5F9);
            AddBrush("TextControlBorderBrushDisabled", 0xFFE2E8F0);
            AddBrush("TextControlPlaceholderForeground", 0xFF64748B);
            // Combo boxes follow the same white fill and grey border steps as the text boxes
            // above.
            AddBrush("ComboBoxBorderBrush", 0xFFE2E8F0);
            AddBrush("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush("ComboBoxBackground", 0xFFFFFFFF);
            AddBrush("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            // The selected tab header text and its underline pipe share the accent blue;
            // unselected headers are grey and darken to the body text colour under the pointer.
            AddBrush("TabItemHeaderForegroundSelected", 0xFF0052FF);
            AddBrush("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            AddBrush("TabItemHeaderForegroundUnselected", 0xFF64748B);
            AddBrush("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            AddBrush("ScrollBarThumbFill", 0xFFCBD5E1);
            AddBrush("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
            // Switches that are on use the accent steps; when off they show a grey stroke and a
            // grey knob, each of which darkens under the pointer.
            AddBrush("ToggleSwitchFillOn", 0xFF0052FF);
            AddBrush("ToggleSwitchFillOnPointerOver", 0xFF0043D6);
            AddBrush("ToggleSwitchFillOnPressed", 0xFF0037B3);
            AddBrush("ToggleSwitchStrokeOff", 0xFFCBD5E1);
            AddBrush("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
            AddBrush("ToggleSwitchKnobFillOff", 0xFF64748B);
            AddBrush("ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
        }

        /// <summary>
        /// Turns a selector builder and a set of setters into one Style. The lambda chains onto the
        /// selector it is given, so x =&gt; x.OfType&lt;Border&gt;().Class("card") describes Border
        /// elements carrying the card class.
        /// </summary>
        private static Style CreateStyle(Func<Selector, Selector> selector, params Setter[] setters)
        {
            var style = new Style(selector);
            // Setters keep the order of the params array and are neither merged nor checked for
            // duplicates; an empty array yields a style that matches controls but changes nothing.
            foreach (var setter in setters)
            {
                style.Setters.Add(setter);
            }
            return style;
        }

        /// <summary>
        /// Avalonia applies matching styles in collection order and a later match wins for the same
        /// property, which is why refinements such as danger buttons and compact action stacks come
        /// after their base styles. A value set directly on a control in CreateLayout outranks any
        /// setter here, so local Margin and Padding values there replace the ones these styles
        /// give.
        /// </summary>
        private void AddStyles()
        {
            // Card borders get a white fill, 1 px border, 16 px corners and two faint shadows
            // whose colours carry alpha bytes of 0x0A and 0x0D. The 24/20 padding and 16 px bottom
            // margin are only defaults: both cards in CreateLayout set their own Margin and a zero
            // Padding, which win.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
                new Setter(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                new Setter(Border.CornerRadiusProperty, new CornerRadius(16)),
                new Setter(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));
            // A divider is a 1 px tall filled border; with no width setter it stretches across its
            // container.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
                new Setter(Layoutable.HeightProperty, 1d),
                new Setter(Border.BackgroundProperty, Brush.Parse("#E2E8F0"))));
            // Text styles that refuse to wrap use CharacterEllipsis, so text wider than its slot
            // is cut and ends in an ellipsis instead of growing the row.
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
            // Class(":disabled") matches the pseudo-class rather than a class string, so this
            // fades a label TextBlock to half opacity while it is disabled.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            // Hints are the one plain text style here that wraps, and they get a 4 px top margin
            // to leave a small gap above them.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
                new Setter(TextBlock.FontSizeProperty, 12d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // pathBox carries this input class; MinHeight 36 with 7 px vertical padding and
            // centred content keeps a single line of text in the middle of the box.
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
            // The focus colour goes on the template's PART_BorderElement, the inner border named
            // in the selector, rather than on the TextBox itself. pathBox is disabled, so it never
            // takes focus and never shows this.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                new Setter(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1))));
            // Disabled inputs fade to 0.6; pathBox is created disabled, so it always shows this
            // faded look together with the readonly background.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.6)));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
                new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));
            // The readonly fill is set both on the TextBox and on its template border, so the pale
            // background shows whichever of the two paints in the current state.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                new Setter(Border.BackgroundProperty, Brush.Parse("#F8FAFC"))));
            // From here down many styles have no class at all, so they reach every control of that
            // type in the window; for example every ComboBox gets 8 px corners and 10 px side
            // padding.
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
            // Date pickers only get the shared height, corners and font size; their colours are
            // left to the brush keys above.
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
            // Primary buttons draw an accent fill with white semibold text and no border. The
            // hover and pressed styles that follow set the fill on the template's
            // PART_ContentPresenter, stepping from #0052FF to #0043D6 and #0037B3, and pair each
            // fill with an explicit white foreground.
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
            // Every button CreateLayout creates carries this secondary class: white with a 1 px
            // grey border, 13 px text and centred content.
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
            // Hover greys the presenter background and darkens its border, and pressed goes one
            // step darker. The danger styles further down also match a secondary danger button and
            // come later, so they win on that button for the same properties.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            // Icon buttons are fixed at 32 x 32 with no padding. selectPathButton carries both
            // secondary and icon; icon comes later, so its zero padding replaces the secondary
            // 12,6 padding while the secondary colours stay.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
                new Setter(Layoutable.WidthProperty, 32d),
                new Setter(Layoutable.HeightProperty, 32d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0))));
            // Descendant() reaches the PathIcon inside the button's content, shrinking the glyph
            // to 12 x 12 and tinting it slate.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                new Setter(Layoutable.WidthProperty, 12d),
                new Setter(Layoutable.HeightProperty, 12d),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#334155"))));
            // A button bound to a command is disabled while that command cannot execute, so this
            // halves the opacity of any action the view model currently refuses.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));
            // Tooltips, such as the one on selectPathButton, are dark with white 12 px text and 8
            // px corners.
            Styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                new Setter(TemplatedControl.FontSizeProperty, 12d)));
            // Danger only takes effect together with secondary, as on deleteButton: the text turns
            // red at rest, and the next two styles give pale red hover and pressed fills with a
            // darker red text.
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
            // Child() matches only direct Button children of a StackPanel with the actions class,
            // giving them a 40 px height and full width; the compact variant after it lowers that
            // height to 36.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                new Setter(Layoutable.HeightProperty, 40d),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                new Setter(Layoutable.HeightProperty, 36d)));
            // Column heads are centred and trimmed with an ellipsis; row heads instead wrap and
            // get 14 px side margins.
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
            // Inside any Grid with the matrix class, number boxes get 4 px side gaps and
            // right-aligned digits.
            Styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                new Setter(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));
            // Tables draw only horizontal grid lines in a very light grey on white, with no outer
            // border; the card around each table in CreateLayout supplies the frame.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                new Setter(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6"))));
            // NthChild(2, 0) matches positions 2n for n = 1, 2, 3 and so on, that is rows 2, 4 and
            // 6, giving every second row a pale stripe over the white RowBackground.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                new Setter(DataGridRow.BackgroundProperty, Brush.Parse("#F8FAFC"))));
            // Column headers use small grey semibold text on the same pale fill as the stripes,
            // with a 38 px minimum height.
            Styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(TemplatedControl.FontSizeProperty, 12d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(Layoutable.MinHeightProperty, 38d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
                new Setter(Layoutable.MinHeightProperty, 36d)));
            // Hover and selection are painted on the row template's BackgroundRectangle, with
            // Opacity set to 1 alongside each fill so the colour shows at full strength. A row
            // that is both hovered and selected matches both styles, and the selected one, added
            // later, wins.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                new Setter(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                new Setter(Visual.OpacityProperty, 1d)));
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                new Setter(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                new Setter(Visual.OpacityProperty, 1d)));
            // Keeps selected row text in the normal dark colour against the pale blue selection
            // fill.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))));
            // Cells get 8 px side padding, and their border brush matches the horizontal grid line
            // colour.
            Styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));
            // Every TextBlock anywhere inside a DataGrid is set to 13 px dark text directly on the
            // TextBlock, not through inheritance from its cell.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))));
            // Field labels get no padding and an 8 px top gap. The type-wide Label style further
            // down sets the same font size and colour, so its later position changes nothing for
            // those two properties.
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
            // Error and required-marker text share the red #DC2626 and semibold weight; only error
            // text is trimmed with an ellipsis.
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
            // The family string lists several monospace faces as fallbacks; the first one
            // available is used, ending with the generic monospace.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
                new Setter(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.Normal)));
            // Viewer text boxes lose both background and border, on the control and on its
            // template border, so their text reads like plain content on the surface behind it.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(4))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                new Setter(Border.BackgroundProperty, Brush.Parse("Transparent")),
                new Setter(Border.BorderThicknessProperty, new Thickness(0))));
            // List boxes with the list class get a rounded white frame; their items are padded and
            // rounded, grey under the pointer and pale blue when selected, with the selected style
            // added last so it wins over hover.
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
            // Round buttons are 40 x 40 with a corner radius of 20, half the side, which turns the
            // rectangle into a circle.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
                new Setter(Layoutable.WidthProperty, 40d),
                new Setter(Layoutable.HeightProperty, 40d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                new Setter(TemplatedControl.FontSizeProperty, 18d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));
            // Menu bars with the bar class draw only a 1 px bottom border, separating them from
            // the content below.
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
            // Disabled dimming for labels and for value and title text sits at the end, after the
            // styles that give the same controls their normal look.
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Builds a three-row, three-column grid and returns it for InitializeComponent to use as
        /// Content. Column 0 takes all width left after the two fixed 190 px columns: at the
        /// starting width of 1020 with a 12 px margin on each side, 996 - 380 leaves 616 px for the
        /// tables.
        /// </summary>
        private Grid CreateLayout()
        {
            var grid = new Grid { Margin = new Thickness(12) };
            // Row 0 sizes to its tallest child, the path box or its button. Rows 1 and 2 have
            // equal star weights, so they split the remaining height evenly; only the ratio 8 : 8
            // matters, not the number 8.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            // Both side columns are fixed in pixels, so widening the window only grows column 0;
            // at a window width of 404 px (380 fixed plus 24 margin) column 0 has nothing left.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(190, GridUnitType.Pixel) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(190, GridUnitType.Pixel) });

            // The save path is shown, not typed: IsEnabled false blocks editing, the text comes
            // from PATH, and the watermark shows while that text is empty or null.
            var pathBox = new TextBox
            {
                IsEnabled = false,
                Margin = new Thickness(5, 10, 0, 5),
                Watermark = "Необходимо указать путь сохранения"
            };
            pathBox.Classes.Add("input");
            pathBox.Classes.Add("readonly");
            // Spans columns 0 and 1 and sits in row 0 by default, leaving column 2 of that row for
            // the select button.
            Grid.SetColumn(pathBox, 0);
            Grid.SetColumnSpan(pathBox, 2);
            // The binding reads PATH from the window's DataContext; with no DataContext set, the
            // box stays empty and the watermark shows.
            pathBox.Bind(TextBox.TextProperty, new Binding("PATH"));
            grid.Children.Add(pathBox);

            // Small icon-only button beside the path box; its glyph is given as path geometry
            // rather than text.
            var selectPathButton = new Button
            {
                Margin = new Thickness(10, 2, 0, 0),
                Content = new PathIcon
                {
                    Data = Geometry.Parse("M1,7 A1.6,1.6 0 1 0 4.2,7 A1.6,1.6 0 1 0 1,7 Z M5.4,7 A1.6,1.6 0 1 0 8.6,7 A1.6,1.6 0 1 0 5.4,7 Z M9.8,7 A1.6,1.6 0 1 0 13,7 A1.6,1.6 0 1 0 9.8,7 Z")
                }
            };
            selectPathButton.Classes.Add("secondary");
            selectPathButton.Classes.Add("icon");
            Grid.SetColumn(selectPathButton, 2);
            // Clicking runs the SelectPath command; the tooltip is the only text label this button
            // has.
            selectPathButton.Bind(Button.CommandProperty, new Binding("SelectPath"));
            ToolTip.SetTip(selectPathButton, "Выбрать");
            grid.Children.Add(selectPathButton);

            // IsReadOnly false allows editing at grid level, but every text column below sets its
            // own IsReadOnly true, so only the check box column accepts edits.
            var packsGrid = new DataGrid
            {
                AutoGenerateColumns = false,
                IsReadOnly = false,
                Margin = new Thickness(6)
            };
            packsGrid.Bind(Grid.ColumnSpanProperty, new Binding("GridSpan"));
            // Rows come from the packsGrid property. SelectedItem is bound TwoWay to
            // SelectedTable, so a row click reaches the view model and the view model can also
            // pick the row; SelectedIndex is bound to IndexTable1 alongside it.
            packsGrid.Bind(DataGrid.ItemsSourceProperty, new Binding("packsGrid"));
            packsGrid.Bind(DataGrid.SelectedIndexProperty, new Binding("IndexTable1"));
            packsGrid.Bind(DataGrid.SelectedItemProperty, new Binding("SelectedTable") { Mode = BindingMode.TwoWay });
            // The check box column writes each tick into the row's chkBox and has an empty header,
            // so its column head shows no text.
            packsGrid.Columns.Add(new DataGridCheckBoxColumn { Binding = new Binding("chkBox"), Header = "", IsReadOnly = false });
            // The ID column is hidden but still bound, so the value stays on the row without
            // taking width. The remaining columns size to their content.
            packsGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("id"), Header = "ID", IsReadOnly = true, IsVisible = false, Width = DataGridLength.Auto });
            packsGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("num"), Header = "Номер", IsReadOnly = true, Width = DataGridLength.Auto });
            packsGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("cntDocs"), Header = "Кол-во документов", IsReadOnly = true, Width = DataGridLength.Auto });
            packsGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("cntStaff"), Header = "Кол-во ЗЛ", IsReadOnly = true, Width = DataGridLength.Auto });
            packsGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("type"), Header = "Тип", IsReadOnly = true, Width = DataGridLength.Auto });
            packsGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("period"), Header = "Отчетный период", IsReadOnly = true, Width = DataGridLength.Auto });
            packsGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("korrPer"), Header = "Корр. период", IsReadOnly = true, Width = DataGridLength.Auto });
            packsGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("dateCreated"), Header = "Сформирован", IsReadOnly = true, Width = DataGridLength.Auto });

            // The table sits inside a card border for its frame and shadow. The local Margin and
            // zero Padding replace the card style's 16 px bottom margin and 24/20 padding, so the
            // table reaches the card's edges.
            var packsBorder = new Border
            {
                Margin = new Thickness(5, 10, 0, 0),
                Padding = new Thickness(0),
                Child = packsGrid
            };
            packsBorder.Classes.Add("card");
            // Only the row is set, so the card stays in column 0 of row 1, beside the stacks in
            // columns 1 and 2.
            Grid.SetRow(packsBorder, 1);
            grid.Children.Add(packsBorder);

            // Column 1 of row 1 holds the three save-mode buttons, top-aligned. The whole stack is
            // shown or hidden by IsActiveDelete; when hidden, column 1 keeps its fixed 190 px, so
            // that space stays empty.
            var savePanel = new StackPanel
            {
                Margin = new Thickness(5),
                VerticalAlignment = VerticalAlignment.Top
            };
            Grid.SetColumn(savePanel, 1);
            Grid.SetRow(savePanel, 1);
            savePanel.Bind(Visual.IsVisibleProperty, new Binding("IsActiveDelete"));
            // Each button binds to its own command, All_Docs_Btn, Selected_Docs_Btn and
            // Cur_Docs_Btn, and the order added is the top-to-bottom order on screen.
            savePanel.Children.Add(CreateSaveModeButton("All_Docs_Btn", "Все пачки документов"));
            savePanel.Children.Add(CreateSaveModeButton("Selected_Docs_Btn", "Отмеченные пачки документов"));
            savePanel.Children.Add(CreateSaveModeButton("Cur_Docs_Btn", "Текущую пачку документов"));
            grid.Children.Add(savePanel);

            // Column 2 of row 1 stacks the save, delete and XML-view buttons top to bottom, each
            // stretched to the 190 px column less its margins.
            var actionsPanel = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5),
                Orientation = Orientation.Vertical,
                VerticalAlignment = VerticalAlignment.Top
            };
            Grid.SetColumn(actionsPanel, 2);
            Grid.SetRow(actionsPanel, 1);

            // The save caption is bound to btntext, so the view model sets the label; long
            // captions are cut with an ellipsis rather than wrapping.
            var saveText = new TextBlock
            {
                TextAlignment = TextAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            saveText.Bind(TextBlock.TextProperty, new Binding("btntext"));
            var saveButton = new Button
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5),
                Content = saveText
            };
            saveButton.Classes.Add("secondary");
            // Save_Btn runs the save, and the Button:disabled style fades the button whenever that
            // command cannot execute.
            saveButton.Bind(Button.CommandProperty, new Binding("Save_Btn"));
            actionsPanel.Children.Add(saveButton);

            // Carries secondary and danger, so it draws red text with red hover and pressed fills;
            // its caption is fixed and it runs the delBtn command.
            var deleteButton = new Button
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5),
                Content = new TextBlock
                {
                    Text = "Удалить все",
                    TextAlignment = TextAlignment.Center,
                    TextTrimming = TextTrimming.CharacterEllipsis
                }
            };
            deleteButton.Classes.Add("secondary");
            deleteButton.Classes.Add("danger");
            deleteButton.Bind(Button.CommandProperty, new Binding("delBtn"));
            actionsPanel.Children.Add(deleteButton);

            // Fixed at 50 px tall so its caption has room to wrap. It shows only while
            // ShowXMLVisible is true, and a hidden child takes no space in the StackPanel, so the
            // stack then ends after the delete button.
            var showXmlButton = new Button
            {
                Height = 50,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5),
                Content = new TextBlock
                {
                    TextAlignment = TextAlignment.Center,
                    TextWrapping = TextWrapping.Wrap,
                    Text = "Просмотр XML-файла"
                }
            };
            showXmlButton.Classes.Add("secondary");
            Grid.SetColumn(showXmlButton, 1);
            Grid.SetRow(showXmlButton, 5);
            showXmlButton.Bind(Button.CommandProperty, new Binding("ShowXML"));
            showXmlButton.Bind(Visual.IsVisibleProperty, new Binding("ShowXMLVisible"));
            actionsPanel.Children.Add(showXmlButton);
            grid.Children.Add(actionsPanel);

            // The lower table lists rows from staffGrid and is fully read-only. Its selection is
            // bound like the packs table: SelectedItem TwoWay to SelectedTable2 and SelectedIndex
            // to IndexTable2.
            var staffGrid = new DataGrid
            {
                AutoGenerateColumns = false,
                IsReadOnly = true,
                Margin = new Thickness(6)
            };
            staffGrid.Bind(DataGrid.ItemsSourceProperty, new Binding("staffGrid"));
            staffGrid.Bind(DataGrid.SelectedIndexProperty, new Binding("IndexTable2"));
            staffGrid.Bind(DataGrid.SelectedItemProperty, new Binding("SelectedTable2") { Mode = BindingMode.TwoWay });
            // All four columns have star weight 1, but the ID column is hidden, so the three
            // visible ones share the table width in equal thirds.
            staffGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("id"), Header = "ID", IsVisible = false, Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            staffGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("num"), Header = "№ в пачке", Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            staffGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("fio"), Header = "ФИО", Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            staffGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("insNum"), Header = "№ Страховой", Width = new DataGridLength(1, DataGridLengthUnitType.Star) });

            // Spans columns 0 and 1 of row 2, so this table is 190 px wider than the packs table
            // above; the local margin and zero padding replace the card defaults as on the upper
            // card.
            var staffBorder = new Border
            {
                Margin = new Thickness(5, 10, 0, 5),
                Padding = new Thickness(0),
                Child = staffGrid
            };
            staffBorder.Classes.Add("card");
            Grid.SetColumnSpan(staffBorder, 2);
            Grid.SetRow(staffBorder, 2);
            grid.Children.Add(staffBorder);

            // Holds the close button at the bottom of its cell. Grid clamps a column index beyond
            // its three columns to the last one, so column 5 places this panel in column 2, the
            // one cell of row 2 the staff card leaves free.
            var closePanel = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5),
                Orientation = Orientation.Vertical,
                VerticalAlignment = VerticalAlignment.Bottom
            };
            Grid.SetColumn(closePanel, 5);
            Grid.SetRow(closePanel, 2);

            // Starts with IsVisible false, so it takes no space and cannot be clicked until it is
            // made visible; its Close_Btn command binding is already in place.
            var closeButton = new Button
            {
                Height = 35,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                IsVisible = false,
                Margin = new Thickness(5, 0, 0, 0),
                Content = new TextBlock
                {
                    TextAlignment = TextAlignment.Center,
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    Text = "Закрыть"
                }
            };
            closeButton.Classes.Add("secondary");
            closeButton.Bind(Button.CommandProperty, new Binding("Close_Btn"));
            closePanel.Children.Add(closeButton);
            grid.Children.Add(closePanel);

            // Every child has been added by this point; nothing is measured until the window lays
            // the grid out.
            return grid;
        }

        /// <summary>
        /// Builds one save-mode button: a stretched secondary button whose caption wraps and whose
        /// command is the DataContext property named by command. A misspelt name resolves to no
        /// command, so clicking that button does nothing.
        /// </summary>
        private static Button CreateSaveModeButton(string command, string text)
        {
            var button = new Button
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5),
                Content = new TextBlock
                {
                    Text = text,
                    TextAlignment = TextAlignment.Center,
                    TextWrapping = TextWrapping.Wrap
                }
            };
            // The secondary class gives it the same look as the other action buttons.
            button.Classes.Add("secondary");
            Grid.SetColumn(button, 1);
            Grid.SetColumnSpan(button, 1);
            // The command path is passed in, so each call wires the same button layout to a
            // different command.
            button.Bind(Button.CommandProperty, new Binding(command));
            return button;
        }
    }

}
