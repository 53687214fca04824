/*
 * Builds the whole window in code: its properties, theme brush overrides, a shared style sheet and
 * a control tree that collects a calculation scope, an information type and two
 * year-and-reporting-period pairs, with a start button in the footer. BuildLayout sets up the
 * window first. It then copies ThemeColors into the window resources and calls AddStyles before
 * creating any controls. Next it assembles the tree, using AddLabel and AddPeriodRow for repeated
 * grid rows. Each control that has a name is registered in one NameScope, which is attached to the
 * window and completed at the very end. AddStyles turns selector and setter pairs into Style
 * objects through the small Sel, Set, ParseBrush and AddStyle helpers.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using PU.Models;
using System;
using System.Linq;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class PereschetNachVznos : Window
    {
        /// <summary>
        /// Resource keys paired with 32-bit ARGB colours: the first byte is alpha, so 0xFF0052FF is
        /// opaque with red 0x00, green 0x52 and blue 0xFF. BuildLayout adds each pair to the
        /// window's own resources. Lookups from controls inside the window reach these entries
        /// before any application-level resource with the same key, so the check boxes, radio
        /// buttons, text boxes, combo boxes, tabs, scroll bars and toggle switches pick up these
        /// colours. Every key must appear once, because the entries are added with Add rather than
        /// assigned.
        /// </summary>
        private static readonly (string Key, uint Color)[] ThemeColors =
        {
            ("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF),
            ("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF),
            ("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6),
            ("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6),
            ("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3),
            ("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3),
            ("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1),
            ("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8),
            ("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF),
            ("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF),
            ("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6),
            ("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6),
            ("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3),
            ("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3),
            ("RadioButtonOuterEllipseStroke", 0xFFCBD5E1),
            ("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8),
            ("TextControlBorderBrush", 0xFFE2E8F0),
            ("TextControlBorderBrushPointerOver", 0xFFCBD5E1),
            ("TextControlBorderBrushFocused", 0xFF0052FF),
            ("TextControlBackground", 0xFFFFFFFF),
            ("TextControlBackgroundPointerOver", 0xFFFFFFFF),
            ("TextControlBackgroundFocused", 0xFFFFFFFF),
            ("TextControlBackgroundDisabled", 0xFFF1F5F9),
            ("TextControlBorderBrushDisabled", 0xFFE2E8F0),
            ("TextControlPlaceholderForeground", 0xFF64748B),
            ("ComboBoxBorderBrush", 0xFFE2E8F0),
            ("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1),
            ("ComboBoxBackground", 0xFFFFFFFF),
            ("ComboBoxBackgroundPointerOver", 0xFFFFFFFF),
            ("TabItemHeaderForegroundSelected", 0xFF0052FF),
            ("TabItemHeaderSelectedPipeFill", 0xFF0052FF),
            ("TabItemHeaderForegroundUnselected", 0xFF64748B),
            ("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A),
            ("ScrollBarThumbFill", 0xFFCBD5E1),
            ("ScrollBarThumbFillPointerOver", 0xFF94A3B8),
            ("ToggleSwitchFillOn", 0xFF0052FF),
            ("ToggleSwitchFillOnPointerOver", 0xFF0043D6),
            ("ToggleSwitchFillOnPressed", 0xFF0037B3),
            ("ToggleSwitchStrokeOff", 0xFFCBD5E1),
            ("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8),
            ("ToggleSwitchKnobFillOff", 0xFF64748B),
            ("ToggleSwitchKnobFillOffPointerOver", 0xFF334155),
        };

        /// <summary>
        /// Must run once per window before it is shown. It fills Resources with Add, fills Styles
        /// and attaches a NameScope, and repeating those steps on the same window would add the
        /// same keys and names a second time.
        /// </summary>
        private void BuildLayout()
        {
            // Same text as the header TextBlock built below, so the title bar and the in-window
            // heading match.
            Title = "Пересчет начисленных взносов в ПФР";
            // ParseBrush accepts #RRGGBB or #AARRGGBB strings; this six-digit form has no alpha,
            // so the brush is opaque.
            Background = ParseBrush("#F1F5F9");
            // The font is loaded from the Avalonia.Fonts.Inter assembly's assets, so it does not depend on
            // fonts installed on the machine.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            // FontFamily and FontSize set on the window are inherited by descendant controls
            // unless a style or a local value overrides them, as many of the styles in AddStyles
            // do.
            FontSize = 14d;
            // The default text colour inherited by everything in the window.
            Foreground = ParseBrush("#0F172A");
            // The avares scheme loads the icon from resources embedded in the PU assembly. If the
            // asset is not embedded there, the open call fails and BuildLayout stops at this
            // point.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            // Centres on the screen only for the first placement.
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Width is fixed, while SizeToContent.Height lets the height follow the content.
            // MaxHeight caps that growth at 800. Past the cap, the star row of the root grid takes
            // the leftover space and its ScrollViewer scrolls the body, while header and footer
            // stay visible.
            Width = 680d;
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800d;

            // Done before any controls exist, so the brushes are already in place when the
            // controls first look them up. Color.FromUInt32 reads the number as ARGB, matching the
            // layout described on ThemeColors.
            foreach (var (key, color) in ThemeColors)
                Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));

            // Adds every style to the window's Styles ahead of building the tree, so the classes
            // "h1", "card", "label", "title" and "primary" used below are styled from the start.
            AddStyles();

            // One scope collects every named control in this window. It is attached to the window
            // and completed only after all registrations, so no Register call may come after the
            // Complete call at the end of this method.
            var nameScope = new NameScope();

            // Three rows: header at natural height, scrollable body taking the remaining space,
            // footer at natural height. Because the middle row is the only star row, it alone
            // shrinks when MaxHeight limits the window.
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
            Content = root;

            var header = new TextBlock
            {
                Margin = new Thickness(28d, 20d, 28d, 14d),
                Text = "Пересчет начисленных взносов в ПФР"
            };
            // The "h1" style sets 20-point semibold text on a single line; a heading wider than
            // the window is cut with an ellipsis instead of wrapping.
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // Horizontal scrolling is disabled, so the body is measured to the viewport width and
            // the label styles' character trimming can take effect. The vertical bar appears only
            // when content is taller than the row.
            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            // Row 1 is the star row, so this viewer gets all height not used by the header and
            // footer.
            Grid.SetRow(scroll, 1);
            root.Children.Add(scroll);

            // Left and right margins of 28 match the header margins, so the cards line up with the
            // heading text.
            var body = new StackPanel { Margin = new Thickness(28d, 0d, 28d, 4d) };
            scroll.Content = body;

            // First card: scope, information type, year and period
            var rangeCard = new Border();
            // The "card" style gives the border a white fill, a 16-pixel corner radius, padding, a
            // soft shadow and a 16-pixel bottom margin that separates it from the next card.
            rangeCard.Classes.Add("card");
            body.Children.Add(rangeCard);

            var rangeStack = new StackPanel { Spacing = 8d };
            rangeCard.Child = rangeStack;

            // Column 0 holds labels at a fixed 180 pixels and column 1 takes the rest for inputs.
            // Each of the three rows is 44 pixels high whatever its content.
            var rangeGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("180,*"),
                RowDefinitions = new RowDefinitions("44,44,44")
            };
            rangeStack.Children.Add(rangeGrid);

            // AddLabel never sets a column, so the label lands in column 0 by the grid's default.
            AddLabel(rangeGrid, "Границы расчета", 0);

            // Offers three scopes: current record, marked records and all records. SelectedIndex 0
            // makes "current record" the initial choice. Each item is a ComboBoxItem built here,
            // so the shown text comes straight from its Content.
            var copyRangeDDL = new ComboBox
            {
                Name = "copyRangeDDL",
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 180d,
                ItemsSource = new[]
                {
                    new ComboBoxItem { Content = "Текущая запись" },
                    new ComboBoxItem { Content = "Отмеченные записи" },
                    new ComboBoxItem { Content = "Все записи" }
                },
                SelectedIndex = 0
            };
            // Column 1 is the star column next to the 180-pixel label column. Row 0 pairs this box
            // with the "Границы расчета" label.
            Grid.SetColumn(copyRangeDDL, 1);
            Grid.SetRow(copyRangeDDL, 0);
            rangeGrid.Children.Add(copyRangeDDL);
            // The name string passed here is the one lookups through the window's scope will use.
            // It matches the Name property, and registering the same name twice in one scope is
            // rejected.
            nameScope.Register("copyRangeDDL", copyRangeDDL);

            AddLabel(rangeGrid, "Тип сведений", 1);

            // No items are supplied here, unlike copyRangeDDL, so what it lists is not set by this
            // method.
            var copyRangeDDL2 = new ComboBox
            {
                Name = "copyRangeDDL2",
                HorizontalAlignment = HorizontalAlignment.Left,
                SelectedIndex = 0,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 180d
            };
            // Sits in row 1, beside the "Тип сведений" label added just before.
            Grid.SetColumn(copyRangeDDL2, 1);
            Grid.SetRow(copyRangeDDL2, 1);
            rangeGrid.Children.Add(copyRangeDDL2);
            nameScope.Register("copyRangeDDL2", copyRangeDDL2);

            // Label and period row share row 2. AddPeriodRow fills column 1 with a year box, an
            // inner label and a reporting-period box, registered as "Year" and "Quarter".
            AddLabel(rangeGrid, "Календарный год", 2);
            // The first name pair for the period selectors; the second card uses "Year2" and
            // "Quarter2", so the two rows stay distinct in the shared scope.
            AddPeriodRow(rangeGrid, 2, "Year", "Quarter", nameScope);

            // Second card: period for which additional sums are calculated
            var periodCard = new Border();
            // Same card look as the first card, so both cards stack with identical spacing inside
            // the body.
            periodCard.Classes.Add("card");
            body.Children.Add(periodCard);

            var periodStack = new StackPanel { Spacing = 8d };
            periodCard.Child = periodStack;

            // Wrapping is set locally here, so this heading can flow onto several lines within the
            // card.
            var periodTitle = new TextBlock
            {
                Text = "Период, за который необходимо рассчитать дополнительные суммы",
                TextWrapping = TextWrapping.Wrap
            };
            // The "title" style also sets NoWrap and ellipsis trimming. The local TextWrapping
            // above takes priority over a style setter, so this long heading still wraps.
            periodTitle.Classes.Add("title");
            periodStack.Children.Add(periodTitle);

            // Same 180/star column split as the first card, so the label and input columns of the
            // two cards line up, with a single 44-pixel row.
            var periodGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("180,*"),
                RowDefinitions = new RowDefinitions("44")
            };
            periodStack.Children.Add(periodGrid);

            AddLabel(periodGrid, "Календарный год", 0);
            // Registers the second year and reporting-period pair under "Year2" and "Quarter2".
            // Reusing "Year" or "Quarter" here would clash with the registrations made for the
            // first card.
            AddPeriodRow(periodGrid, 0, "Year2", "Quarter2", nameScope);

            // Footer with the start button
            var footer = new Border
            {
                Background = ParseBrush("#FFFFFF"),
                BorderBrush = ParseBrush("#E2E8F0"),
                BorderThickness = new Thickness(0d, 1d, 0d, 0d),
                Padding = new Thickness(28d, 14d, 28d, 14d)
            };
            // Row 2 is an Auto row, so the footer keeps its natural height and stays below the
            // scrolling body.
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            // The empty star column takes all free width and pushes the Auto column, which holds
            // the actions, to the right edge.
            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footer.Child = footerGrid;

            // Horizontal stack for footer buttons with 10 pixels between them; it currently holds
            // only the start button.
            var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10d };
            Grid.SetColumn(actions, 1);
            footerGrid.Children.Add(actions);

            // MinWidth 120 is larger than Width 110, and layout clamps the size up to the minimum,
            // so the button ends up 120 pixels wide. Padding and HorizontalContentAlignment set
            // here are local values, which take priority over the "primary" style's padding of 16
            // and 6 and its alignment.
            var startBtn = new Button
            {
                Name = "startBtn",
                Content = "Начать",
                HorizontalContentAlignment = HorizontalAlignment.Center,
                MinWidth = 120d,
                Padding = new Thickness(6d, 4d, 6d, 4d),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 110d
            };
            // The "primary" class brings the blue fill, white text, 10-pixel corners and the hover
            // and pressed backgrounds defined in AddStyles.
            startBtn.Classes.Add("primary");
            actions.Children.Add(startBtn);
            nameScope.Register("startBtn", startBtn);

            // Attaching the scope to the window makes name lookups on this window and its
            // descendants resolve through it. The next call completes the scope, which closes it
            // to further registrations.
            NameScope.SetNameScope(this, nameScope);
            nameScope.Complete();
        }

        /// <summary>
        /// Adds a "label"-class TextBlock to the given row. Column is left at the default 0, which
        /// suits the 180/star grids this is called with. The row must exist in the grid's
        /// RowDefinitions; otherwise the grid places the label in its last row.
        /// </summary>
        private static void AddLabel(Grid grid, string text, int row)
        {
            var label = new TextBlock { Text = text, VerticalAlignment = VerticalAlignment.Center };
            label.Classes.Add("label");
            Grid.SetRow(label, row);
            grid.Children.Add(label);
        }

        /// <summary>
        /// Fills column 1 of the given row with a horizontal strip: a 90-pixel year box, the
        /// "Отчетный период (код)" label and a 130-pixel reporting-period box. The two boxes are
        /// registered under the caller's names, so each call needs a name pair not yet used in the
        /// scope. Neither box gets items here.
        /// </summary>
        private static void AddPeriodRow(Grid grid, int row, string yearName, string quarterName, NameScope nameScope)
        {
            var panel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10d,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Column 1 is the star column, so the strip sits to the right of the row label that
            // AddLabel put in column 0.
            Grid.SetColumn(panel, 1);
            Grid.SetRow(panel, row);
            grid.Children.Add(panel);

            var year = new ComboBox { Name = yearName, VerticalAlignment = VerticalAlignment.Center, Width = 90d };
            panel.Children.Add(year);
            // Both Name and the scope registration use yearName, keeping the property and the
            // lookup key the same.
            nameScope.Register(yearName, year);

            var periodLabel = new TextBlock { Text = "Отчетный период (код)", VerticalAlignment = VerticalAlignment.Center };
            // Uses the same "label" class as the row labels, so this inner label matches them in
            // size and colour.
            periodLabel.Classes.Add("label");
            panel.Children.Add(periodLabel);

            var quarter = new ComboBox { Name = quarterName, VerticalAlignment = VerticalAlignment.Center, Width = 130d };
            panel.Children.Add(quarter);
            // Registered under the caller's quarterName, just as the year box uses yearName.
            nameScope.Register(quarterName, quarter);
        }

        /// <summary>
        /// Appends styles to the window in call order. When two styles in the same collection set
        /// one property on one control, the one added later wins. That is why combined selectors
        /// such as "secondary danger" come after "secondary". Many rules style classes and control
        /// types this window does not create.
        /// </summary>
        private void AddStyles()
        {
            // BoxShadows.Parse takes comma-separated shadows of the form "x y blur spread colour".
            // The colours are #AARRGGBB, so the leading 0A and 0D bytes make both shadows mostly
            // transparent.
            AddStyle(Sel<Border>().Class("card"),
                Set(Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1d)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16d)),
                Set(Decorator.PaddingProperty, new Thickness(24d, 20d, 24d, 20d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 0d, 0d, 16d)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

            // A one-pixel-high filled border acts as a horizontal rule wherever the "divider"
            // class is used.
            AddStyle(Sel<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, ParseBrush("#E2E8F0")));

            // NoWrap together with CharacterEllipsis keeps the heading on one line and ends
            // overlong text with an ellipsis.
            AddStyle(Sel<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(Sel<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            AddStyle(Sel<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            // Class(":disabled") matches a pseudo-class, not a style class, so this applies only
            // while the label is disabled; the opacity halves its look.
            AddStyle(Sel<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Sel<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // Unlike most text classes here, "hint" wraps, and its top margin of 4 separates it
            // from the control above.
            AddStyle(Sel<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0d, 4d, 0d, 0d)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // VerticalContentAlignment centres the text inside the 36-pixel minimum height.
            AddStyle(Sel<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 7d, 10d, 7d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Template() steps into the TextBox's control template, and Name selects the template
            // part called PART_BorderElement. The rule has an effect only while the control has
            // focus and only if its template contains a Border with that name.
            AddStyle(Sel<TextBox>().Class("input").Class(":focus").Template().OfType(typeof(Border)).Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, ParseBrush("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1d)));

            AddStyle(Sel<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));

            AddStyle(Sel<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

            // This rule sets the control's background, while the next rule also paints the
            // template's inner border the same colour.
            AddStyle(Sel<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));

            AddStyle(Sel<TextBox>().Class("readonly").Template().OfType(typeof(Border)).Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, ParseBrush("#F8FAFC")));

            // Applies to every ComboBox in the window, including the five built in BuildLayout.
            // Their local Width and alignment values still win over anything a style sets.
            AddStyle(Sel<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 0d, 10d, 0d)));

            // While disabled, a combo box is drawn at 60 percent opacity.
            AddStyle(Sel<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));

            AddStyle(Sel<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d));

            AddStyle(Sel<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            // Targets only the outer picker control; its internal template parts are not styled
            // here.
            AddStyle(Sel<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.FontSizeProperty, 14d));

            AddStyle(Sel<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Sel<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));

            AddStyle(Sel<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d));

            AddStyle(Sel<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14d, 0d, 14d, 0d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 0d, 4d, 0d)));

            // Base look for "primary" buttons. Foreground is inherited by the content, so the
            // label text is white unless something closer overrides it.
            AddStyle(Sel<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16d, 6d, 16d, 6d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Targets the template's PART_ContentPresenter only while the pointer is over the
            // button, giving a darker blue. The foreground is set again here so the text stays
            // white in that state.
            AddStyle(Sel<Button>().Class("primary").Class(":pointerover").Template().OfType(typeof(ContentPresenter)).Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

            // Same template part in the pressed state, with the darkest of the three blues.
            AddStyle(Sel<Button>().Class("primary").Class(":pressed").Template().OfType(typeof(ContentPresenter)).Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

            AddStyle(Sel<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 6d, 12d, 6d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Hover state for secondary buttons: a light grey fill and a slightly darker border on
            // the presenter.
            AddStyle(Sel<Button>().Class("secondary").Class(":pointerover").Template().OfType(typeof(ContentPresenter)).Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            AddStyle(Sel<Button>().Class("secondary").Class(":pressed").Template().OfType(typeof(ContentPresenter)).Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            AddStyle(Sel<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0d)));

            // Descendant() matches any PathIcon at any depth under an "icon" button and shrinks it
            // to 12 by 12 inside the 32-pixel button.
            AddStyle(Sel<Button>().Class("icon").Descendant().OfType(typeof(PathIcon)),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#334155")));

            // Covers every Button, whatever its class, so primary and secondary buttons alike fade
            // to half opacity when disabled.
            AddStyle(Sel<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Sel<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 6d, 10d, 6d)),
                Set(TemplatedControl.FontSizeProperty, 12d));

            // Declared after the plain "secondary" rules, so its red foreground wins over their
            // dark foreground on buttons that carry both classes.
            AddStyle(Sel<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#DC2626")));

            // More specific hover rule for danger buttons, added after the plain secondary hover
            // rule so its pink fill and red text take priority.
            AddStyle(Sel<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType(typeof(ContentPresenter)).Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

            AddStyle(Sel<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType(typeof(ContentPresenter)).Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

            // Child() matches only direct Button children of an "actions" StackPanel. The footer
            // stack in BuildLayout has no "actions" class, so its button is not resized by this
            // rule.
            AddStyle(Sel<StackPanel>().Class("actions").Child().OfType(typeof(Button)),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

            // Requires both "actions" and "compact". It comes after the plain rule, so its height
            // of 36 replaces 40.
            AddStyle(Sel<StackPanel>().Class("actions").Class("compact").Child().OfType(typeof(Button)),
                Set(Layoutable.HeightProperty, 36d));

            AddStyle(Sel<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(Sel<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14d, 0d, 14d, 0d)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // Any NumericUpDown nested at any depth in a "matrix" grid gets side margins and
            // right-aligned content.
            AddStyle(Sel<Grid>().Class("matrix").Descendant().OfType(typeof(NumericUpDown)),
                Set(Layoutable.MarginProperty, new Thickness(4d, 0d, 4d, 0d)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

            AddStyle(Sel<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6")));
            // NthChild(2, 0) matches positions 2n+0, that is the 2nd, 4th, 6th row and so on.
            // Those rows get a light fill, which stripes the grid.
            AddStyle(Sel<DataGridRow>().NthChild(2, 0),
                Set(DataGridRow.BackgroundProperty, ParseBrush("#F8FAFC")));

            AddStyle(Sel<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 0d, 12d, 0d)));

            AddStyle(Sel<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d));

            // Sets the row template's BackgroundRectangle to a fixed fill at full opacity while
            // hovered.
            AddStyle(Sel<DataGridRow>().Class(":pointerover").Template().OfType(typeof(Rectangle)).Name("BackgroundRectangle"),
                Set(Shape.FillProperty, ParseBrush("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d));

            // Selected rows use the same template rectangle with a pale blue fill. Because this
            // rule comes after the hover rule, a row that is both hovered and selected shows the
            // selected colour.
            AddStyle(Sel<DataGridRow>().Class(":selected").Template().OfType(typeof(Rectangle)).Name("BackgroundRectangle"),
                Set(Shape.FillProperty, ParseBrush("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d));

            AddStyle(Sel<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));

            AddStyle(Sel<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d)));

            // Reaches every TextBlock inside any DataGrid, including header and cell text, so the
            // 13-point size applies throughout the grid.
            AddStyle(Sel<DataGrid>().Descendant().OfType(typeof(TextBlock)),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            AddStyle(Sel<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 8d, 0d, 0d)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));

            AddStyle(Sel<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(Sel<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(Sel<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap));

            // A fallback list: the first family found on the machine is used, ending with the
            // generic monospace family.
            AddStyle(Sel<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal));

            // "Transparent" is a named colour that Brush.Parse accepts alongside hex strings.
            AddStyle(Sel<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4d)));

            // Removes the border width and background from the template's inner border, so a
            // "viewer" TextBox shows only its text.
            AddStyle(Sel<TextBox>().Class("viewer").Template().OfType(typeof(Border)).Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, ParseBrush("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0d)));

            AddStyle(Sel<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6d)));

            AddStyle(Sel<ListBox>().Class("list").Descendant().OfType(typeof(ListBoxItem)),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 9d, 12d, 9d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));

            // Hover fill for items of a "list" ListBox, applied to each item's template content
            // presenter.
            AddStyle(Sel<ListBox>().Class("list").Descendant().OfType(typeof(ListBoxItem)).Class(":pointerover").Template().OfType(typeof(ContentPresenter)).Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")));

            AddStyle(Sel<ListBox>().Class("list").Descendant().OfType(typeof(ListBoxItem)).Class(":selected").Template().OfType(typeof(ContentPresenter)).Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            AddStyle(Sel<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4d)));

            AddStyle(Sel<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));

            AddStyle(Sel<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20d)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold));

            AddStyle(Sel<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d)));

            // Text size and colour for menu items at any depth under a "bar" menu.
            AddStyle(Sel<Menu>().Class("bar").Descendant().OfType(typeof(MenuItem)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));

            // Applies to every Label with no class needed, while the earlier "field" rule adds
            // padding and margin on top for that class.
            AddStyle(Sel<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));

            AddStyle(Sel<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            // These disabled rules extend the half-opacity treatment to the "value" and "title"
            // text classes.
            AddStyle(Sel<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));

            AddStyle(Sel<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
        }

        /// <summary>
        /// Every call appends one Style at the end of the window's Styles, so the order of calls in
        /// AddStyles is the order of precedence among them.
        /// </summary>
        private void AddStyle(Selector selector, params Setter[] setters)
        {
            var style = new Style { Selector = selector };
            foreach (var setter in setters)
                style.Setters.Add(setter);
            Styles.Add(style);
        }

        /// <summary>
        /// Passing null as the previous selector makes the type match the first step of the chain.
        /// Calls such as Class, Template, Name, Child and Descendant then extend it.
        /// </summary>
        private static Selector Sel<T>() => Selectors.OfType(null, typeof(T));

        /// <summary>
        /// The value is passed as object, so the compiler does not check it against the property's
        /// type; a mismatch only shows up when the style is applied.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// A string that is neither a valid hex colour nor a known colour name fails at run time,
        /// not at compile time.
        /// </summary>
        private static IBrush ParseBrush(string color) => Brush.Parse(color);
    }
}
