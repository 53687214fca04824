/*
 * Builds and drives a window for viewing employees' work-experience records. The user picks a
 * record scope, a calendar year and a reporting period, and the start button passes them to
 * RSW2014_DopFunc, which fills a ProsmotrStajGrid and shows it. The constructor fills the combo
 * boxes through RSW2014_DopFunc and wires the click handler, which checks the chosen period first
 * and stops with a message if none is set. BuildLayout assembles the window in code: window
 * properties, overridden theme brushes, a long list of styles, then the control tree, registering
 * each named control in a NameScope that is attached to the window last. The helpers Of, Set and
 * AddStyle turn each style into one call, and CreateComboBox and CreatePeriodPanel keep control
 * names and the scope in step.
 */
using Avalonia;
using Avalonia.Controls;
using System;
using System.Linq;
using Avalonia.Platform;
using Avalonia.Interactivity;
using Avalonia.ReactiveUI;
using PU.Models;
using System.Collections.Generic;
using Avalonia.Threading;
using MimeKit;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using PU.Helpers;
using System.Text.Json;
using MailKit;
using MailKit.Net.Smtp;
using MailKit.Security;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Immutable;
using System.Reactive.Concurrency;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class ProsmotrStaj : Window
    {
        /// <summary>
        /// Fills the selectors and wires the start button. The period is read only when the button
        /// is clicked, so choices the user makes after construction are what get used.
        /// </summary>
        public ProsmotrStaj()
        {
            InitializeComponent();
            // Whatever index the user leaves selected in this scope selector is passed unchanged
            // to RSW2014_DopFunc.Staff in the click handler below.
            RSW2014_DopFunc.FillScope(copyRangeDDL);
            RSW2014_DopFunc.FillTypeInfo(copyRangeDDL2, true);
            RSW2014_DopFunc.FillPeriods(Year, Quarter);
            // The second year and period pair gets the same fill as the first, so both offer the
            // same choices.
            RSW2014_DopFunc.FillPeriods(Year2, Quarter2);
            startBtn.Click += (s, e) =>
            {
                // RSW2014_DopFunc.Period turns the two selections into an object carrying Year and
                // Kvartal, or null. The next line treats null as nothing chosen.
                var p = RSW2014_DopFunc.Period(Year, Quarter);
                // On null the handler shows a message that the calendar year or reporting period
                // is not selected and returns. ProsmotrStaj and ShowGrid are therefore never
                // reached without a period.
                if (p == null) { RSW2014_DopFunc.Message(this, "Не выбран календарный год или отчетный период"); return; }
                // Staff maps the scope index first, then ProsmotrStaj is called with that value
                // plus p.Year and p.Kvartal, and only then does ShowGrid receive this window, a
                // new ProsmotrStajGrid and the result. A fresh grid object is created on every
                // click.
                RSW2014_DopFunc.ShowGrid(this, new GridResults.ProsmotrStajGrid(), RSW2014_DopFunc.ProsmotrStaj(RSW2014_DopFunc.Staff(copyRangeDDL.SelectedIndex), p.Year, p.Kvartal));
            };
        }

        /// <summary>
        /// Creates the window's whole appearance in code. Resources and styles are set before
        /// BuildContent adds the controls, and the name scope is attached only after every control
        /// has been registered in it.
        /// </summary>
        private void BuildLayout()
        {
            // One scope collects every named control from BuildContent, CreateComboBox and the
            // start button. Names such as Year and Year2 must therefore differ, or Register
            // throws.
            var nameScope = new NameScope();

            Title = "Просмотр Стажа работы сотрудников";
            Background = Brush.Parse("#F1F5F9");
            // FontFamily, FontSize and Foreground are inherited properties, so these values reach
            // each text element that no style below overrides. The font is loaded from the
            // Avalonia.Fonts.Inter assembly's resources.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Brush.Parse("#0F172A");
            // The icon is read from an avares resource in the PU assembly. AssetLoader.Open throws
            // if that resource is missing, which would stop the window from being built.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Width stays fixed at 680, while SizeToContent.Height lets the height follow the
            // content up to MaxHeight 800. Beyond that, the middle star row of the root grid
            // shrinks and its ScrollViewer scrolls.
            Width = 680;
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            // Theme brushes go into the window's resources under their usual keys, so the theme
            // templates of the controls built later find these colours instead of the defaults.
            AddThemeResources();
            AddStyles();
            BuildContent(nameScope);

            // Attaching the scope makes the registered names findable from the window. Complete
            // then closes the scope, so every Register call has to happen in BuildContent, before
            // this line.
            NameScope.SetNameScope(this, nameScope);
            nameScope.Complete();
        }

        /// <summary>
        /// Replaces theme brushes by key for check boxes, radio buttons, text boxes, combo boxes,
        /// tab headers, scroll bars and toggle switches inside this window. A key only takes effect
        /// if it matches the name the theme looks up exactly.
        /// </summary>
        private void AddThemeResources()
        {
            // Values are 0xAARRGGBB. For example, 0xFF0052FF is opaque (alpha 0xFF) with red 0x00,
            // green 0x52 and blue 0xFF. The darker 0x0043D6 and 0x0037B3 follow as the
            // pointer-over and pressed shades, and this pattern recurs across the keys below.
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
        /// Wraps the uint in a SolidColorBrush through Color.FromUInt32. Resources.Add throws on a
        /// key that is already present, so each key can be added once and AddThemeResources can run
        /// only once per window.
        /// </summary>
        private void AddBrush(string key, uint color)
        {
            Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }

        /// <summary>
        /// Registers all window styles in order. When two matching styles set the same property,
        /// the later one in Styles wins, which is why the combined secondary-and-danger styles come
        /// after plain secondary. Pseudo-classes such as :disabled, :focus, :pointerover, :pressed
        /// and :selected are passed through Class with their leading colon.
        /// </summary>
        private void AddStyles()
        {
            // A card is a white rounded panel with a 1 px border, 24 by 20 padding and a 16 px
            // bottom margin that spaces stacked cards apart. The shadow colours are 8-digit hex
            // with alpha first, so #0A0F172A is slate #0F172A at alpha 0x0A.
            AddStyle(Of<Border>().Class("card"),
                Set(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

            AddStyle(Of<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1.0),
                Set(Border.BackgroundProperty, Brush.Parse("#E2E8F0")));

            AddStyle(Of<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(Of<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            AddStyle(Of<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            // Chaining Class twice requires both to match: a TextBlock with class label that is
            // also disabled fades to half opacity.
            AddStyle(Of<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Of<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(Of<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12.0),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            AddStyle(Of<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Template() steps into the TextBox's control template and matches the Border named
            // PART_BorderElement, the element that draws the frame, so the focus colour lands
            // there. The name must match the template part, or this style matches nothing.
            AddStyle(Of<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1)));

            AddStyle(Of<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));

            AddStyle(Of<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

            // The readonly fill is set both on the TextBox and, in the next style, on its template
            // border, because the template border is what paints the visible background.
            AddStyle(Of<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")));

            AddStyle(Of<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Brush.Parse("#F8FAFC")));

            // This unclassed style applies to every ComboBox in the window, including the four
            // created through CreateComboBox.
            AddStyle(Of<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));

            AddStyle(Of<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));

            AddStyle(Of<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0));

            AddStyle(Of<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Of<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14.0));

            AddStyle(Of<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Of<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13.0));

            AddStyle(Of<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0));

            AddStyle(Of<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));

            // Primary buttons get a solid blue fill, white semibold text and centred content.
            // Local values set on a button, such as the start button's padding, override these
            // setters.
            AddStyle(Of<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Pointer-over and pressed colours are set on the template's PART_ContentPresenter,
            // the element that paints in those states, rather than on the Button. They step darker
            // from 0x0052FF to 0x0043D6 and then 0x0037B3.
            AddStyle(Of<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF")));

            AddStyle(Of<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF")));

            AddStyle(Of<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            AddStyle(Of<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(Of<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(Of<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32.0),
                Set(Layoutable.HeightProperty, 32.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)));

            // Descendant matches any PathIcon at any depth inside an icon button, sizing it to 12
            // px within the 32 px square.
            AddStyle(Of<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12.0),
                Set(Layoutable.HeightProperty, 12.0),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#334155")));

            // Matches any disabled Button, whatever its classes.
            AddStyle(Of<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Of<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12.0));

            // Needs both the secondary and danger classes. Because it is declared after the
            // secondary styles, its red foreground overrides the slate one on the same button.
            AddStyle(Of<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626")));

            AddStyle(Of<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C")));

            AddStyle(Of<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C")));

            // Child() matches only Buttons placed directly inside an actions StackPanel, not
            // deeper ones. These get 40 px height, or 36 px when the panel also has class compact,
            // because that style comes later.
            AddStyle(Of<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40.0),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

            AddStyle(Of<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36.0));

            AddStyle(Of<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(Of<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // NumericUpDowns at any depth inside a matrix Grid get 4 px side margins and
            // right-aligned content.
            AddStyle(Of<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

            AddStyle(Of<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6")));
            // NthChild(2, 0) matches positions 2n, that is rows 2, 4, 6 and so on, giving every
            // second DataGrid row a light fill for striping.
            AddStyle(Of<DataGridRow>().NthChild(2, 0),
                Set(DataGridRow.BackgroundProperty, Brush.Parse("#F8FAFC")));

            AddStyle(Of<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));

            AddStyle(Of<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36.0));

            // Row hover recolours the template Rectangle named BackgroundRectangle and forces its
            // opacity to 1.0, so the fill shows at full strength. The selected style below does
            // the same.
            AddStyle(Of<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                Set(Visual.OpacityProperty, 1.0));

            AddStyle(Of<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                Set(Visual.OpacityProperty, 1.0));

            AddStyle(Of<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(Of<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            // Any TextBlock inside a DataGrid gets 13 pt slate text, whether it sits in a cell or
            // elsewhere in the grid.
            AddStyle(Of<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(Of<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")));

            AddStyle(Of<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(Of<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(Of<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap));

            // The font family is a fallback list: the first installed family among Cascadia Mono,
            // Consolas and Menlo is used, and generic monospace otherwise.
            AddStyle(Of<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal));

            AddStyle(Of<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4)));

            // A viewer clears both the control background and the template border's background and
            // thickness, so the TextBox draws no box around its text.
            AddStyle(Of<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Brush.Parse("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0)));

            AddStyle(Of<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6)));

            AddStyle(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13.0));

            // List item hover and selection colours go on the item template's
            // PART_ContentPresenter, following the same pattern as the buttons.
            AddStyle(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")));

            AddStyle(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(Of<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));

            AddStyle(Of<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13.0));

            AddStyle(Of<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40.0),
                Set(Layoutable.HeightProperty, 40.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold));

            AddStyle(Of<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            AddStyle(Of<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")));

            AddStyle(Of<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")));

            AddStyle(Of<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Of<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Of<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
        }

        /// <summary>
        /// Starts a selector chain. The null previous selector means matching begins at type T, and
        /// the StyledElement constraint limits T to types that styles can target.
        /// </summary>
        private static Selector Of<T>() where T : StyledElement
        {
            return Selectors.OfType<T>(null);
        }

        /// <summary>
        /// Pairs a property with a value for one Setter. Because value is typed as object, there is
        /// no compile-time type check, which is why double properties are given double literals
        /// such as 20.0 and 1.0.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value)
        {
            return new Setter(property, value);
        }

        /// <summary>
        /// Builds one Style from the selector and the setters in the order given, then appends it
        /// to the window's Styles. The call order in AddStyles is therefore the precedence order.
        /// Called with no setters, the style is still added but changes nothing.
        /// </summary>
        private void AddStyle(Selector selector, params Setter[] setters)
        {
            var style = new Style { Selector = selector };
            foreach (var setter in setters)
            {
                style.Setters.Add(setter);
            }
            Styles.Add(style);
        }

        /// <summary>
        /// Builds the header, the scrolling body and the footer into a three-row grid. Rows
        /// Auto,*,Auto keep the header and footer at their natural height and give the remaining
        /// height to the middle row. Every named control is registered in nameScope here.
        /// </summary>
        private void BuildContent(INameScope nameScope)
        {
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
            Content = root;

            var header = new TextBlock
            {
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Просмотр стажа работы сотрудников"
            };
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // Disabling horizontal scrolling makes the body measure to the window width. Vertical
            // scrolling appears only when the content is taller than the middle row.
            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            Grid.SetRow(scroll, 1);
            root.Children.Add(scroll);

            var body = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
            scroll.Content = body;

            // Calculation settings
            var rangeCard = new Border();
            rangeCard.Classes.Add("card");
            body.Children.Add(rangeCard);

            var rangePanel = new StackPanel { Spacing = 8 };
            rangeCard.Child = rangePanel;

            // Column 0 is 180 px wide for labels, and the three 44 px rows hold scope, information
            // type and period.
            var rangeGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("180,*"),
                RowDefinitions = new RowDefinitions("44,44,44")
            };
            rangePanel.Children.Add(rangeGrid);

            var rangeLabel = CreateLabel("Границы расчета");
            Grid.SetRow(rangeLabel, 0);
            rangeGrid.Children.Add(rangeLabel);

            var copyRangeDDL = CreateComboBox(nameScope, "copyRangeDDL", 180);
            // Left alignment keeps the combo at its 180 px width instead of stretching across
            // column 1.
            copyRangeDDL.HorizontalAlignment = HorizontalAlignment.Left;
            // Items is cast to IList so ComboBoxItems can be added to it directly.
            var copyRangeItems = (System.Collections.IList)copyRangeDDL.Items;
            // The order of these three items sets the index passed to RSW2014_DopFunc.Staff on
            // click: 0 is the current record, 1 the marked records, 2 all records. Reordering them
            // changes which input Staff receives for each choice.
            copyRangeItems.Add(new ComboBoxItem { Content = "Текущая запись" });
            copyRangeItems.Add(new ComboBoxItem { Content = "Отмеченные записи" });
            copyRangeItems.Add(new ComboBoxItem { Content = "Все записи" });
            // The current record is the default scope.
            copyRangeDDL.SelectedIndex = 0;
            Grid.SetColumn(copyRangeDDL, 1);
            Grid.SetRow(copyRangeDDL, 0);
            rangeGrid.Children.Add(copyRangeDDL);

            var typeLabel = CreateLabel("Тип сведений");
            Grid.SetRow(typeLabel, 1);
            rangeGrid.Children.Add(typeLabel);

            var copyRangeDDL2 = CreateComboBox(nameScope, "copyRangeDDL2", 180);
            copyRangeDDL2.HorizontalAlignment = HorizontalAlignment.Left;
            copyRangeDDL2.SelectedIndex = 0;
            Grid.SetColumn(copyRangeDDL2, 1);
            Grid.SetRow(copyRangeDDL2, 1);
            rangeGrid.Children.Add(copyRangeDDL2);

            var yearLabel = CreateLabel("Календарный год");
            Grid.SetRow(yearLabel, 2);
            rangeGrid.Children.Add(yearLabel);

            // CreatePeriodPanel registers the names Year and Quarter. The second card uses Year2
            // and Quarter2 because names in the one scope must be unique.
            var periodPanel = CreatePeriodPanel(nameScope, "Year", "Quarter");
            Grid.SetColumn(periodPanel, 1);
            Grid.SetRow(periodPanel, 2);
            rangeGrid.Children.Add(periodPanel);

            // Period for additionally accrued amounts
            var accrualCard = new Border();
            accrualCard.Classes.Add("card");
            body.Children.Add(accrualCard);

            var accrualPanel = new StackPanel { Spacing = 8 };
            accrualCard.Child = accrualPanel;

            // TextWrapping set here is a local value, so it beats the NoWrap setter of the title
            // class and lets this long heading wrap.
            var accrualTitle = new TextBlock
            {
                Text = "Период, за который необходимо рассчитать доначисленные суммы",
                TextWrapping = TextWrapping.Wrap
            };
            accrualTitle.Classes.Add("title");
            accrualPanel.Children.Add(accrualTitle);

            var accrualGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("180,*"),
                RowDefinitions = new RowDefinitions("44")
            };
            accrualPanel.Children.Add(accrualGrid);

            var year2Label = CreateLabel("Календарный год");
            Grid.SetRow(year2Label, 0);
            accrualGrid.Children.Add(year2Label);

            var period2Panel = CreatePeriodPanel(nameScope, "Year2", "Quarter2");
            Grid.SetColumn(period2Panel, 1);
            Grid.SetRow(period2Panel, 0);
            accrualGrid.Children.Add(period2Panel);

            // Footer
            var footer = new Border
            {
                Background = Brush.Parse("#FFFFFF"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14)
            };
            // The footer sits in the last Auto row, with a white background and a top border only,
            // separating it from the scrolling body.
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            // The star column takes the leftover width, which pushes the Auto column holding the
            // actions to the right edge.
            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footer.Child = footerGrid;

            var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
            Grid.SetColumn(actions, 1);
            footerGrid.Children.Add(actions);

            // MinWidth 120 outranks Width 110 in layout, so the button measures 120 px wide. The
            // local Padding of 6,4 overrides the primary style's 16,6.
            var startBtn = new Button
            {
                Content = "Начать",
                HorizontalContentAlignment = HorizontalAlignment.Center,
                MinWidth = 120,
                Name = "startBtn",
                Padding = new Thickness(6, 4, 6, 4),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 110
            };
            startBtn.Classes.Add("primary");
            // Setting Name alone does not make the button findable through the scope; registering
            // it here does. This has to happen before Complete runs in BuildLayout.
            nameScope.Register("startBtn", startBtn);
            actions.Children.Add(startBtn);
        }

        /// <summary>
        /// Lays out one horizontal row: a 90 px year combo, a label, then a 130 px period combo.
        /// Both names are registered, so calling it twice with the same names throws.
        /// </summary>
        private static StackPanel CreatePeriodPanel(INameScope nameScope, string yearName, string quarterName)
        {
            var panel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                VerticalAlignment = VerticalAlignment.Center
            };
            panel.Children.Add(CreateComboBox(nameScope, yearName, 90));
            panel.Children.Add(CreateLabel("Отчетный период (код)"));
            panel.Children.Add(CreateComboBox(nameScope, quarterName, 130));
            return panel;
        }

        /// <summary>
        /// The label class gives 13 pt grey text, no wrapping and ellipsis trimming. Centring it
        /// vertically lines it up with the combo boxes in the 44 px rows.
        /// </summary>
        private static TextBlock CreateLabel(string text)
        {
            var label = new TextBlock { Text = text, VerticalAlignment = VerticalAlignment.Center };
            label.Classes.Add("label");
            return label;
        }

        /// <summary>
        /// The control's Name and its scope registration use the same string, so a lookup by name
        /// finds this combo. If the name is already registered to another control, Register throws.
        /// </summary>
        private static ComboBox CreateComboBox(INameScope nameScope, string name, double width)
        {
            var comboBox = new ComboBox
            {
                Name = name,
                VerticalAlignment = VerticalAlignment.Center,
                Width = width
            };
            nameScope.Register(name, comboBox);
            return comboBox;
        }
    }
}
