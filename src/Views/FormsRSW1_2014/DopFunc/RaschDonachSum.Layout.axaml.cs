/*
 * Builds in code a window that takes a calculation range, a first year and reporting period, and a
 * second year and period, then runs the additional-sums calculation for section 6.6. The
 * constructor builds the layout, theme brushes and styles through InitializeComponent, fills the
 * combo boxes through RSW2014_DopFunc and wires the start button. Controls are registered by name
 * in one NameScope attached to the window. On click both periods are read. If either is null, a
 * message is shown and nothing is calculated; otherwise the count of written rows is reported.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class RaschDonachSum : Window
    {
        /// <summary>
        /// The layout is built first because the fill calls and the click handler work on controls
        /// it creates. The handler reads the combo boxes and the check box only at click time, so
        /// any selection change made before clicking is used.
        /// </summary>
        public RaschDonachSum()
        {
            InitializeComponent();
            InitializeComponent(false);
            // Fills the range combo box. Its SelectedIndex is later passed to
            // RSW2014_DopFunc.Staff, so the item order set here decides what each index means.
            RSW2014_DopFunc.FillScope(copyRangeDDL2);
            // Both year/quarter pairs are filled by the same call, so they offer the same choices.
            // Which pair is the first period and which is the second is decided only by argument
            // order in the click handler.
            RSW2014_DopFunc.FillPeriods(Year, Quarter);
            RSW2014_DopFunc.FillPeriods(Year2, Quarter2);
            // Takes the first CheckBox in the window's logical tree instead of a named control.
            // The layout built in this class adds one CheckBox: the option not to update section
            // 6.6 when there are no additional sums. First throws if no CheckBox is found.
            var skipZero = Avalonia.LogicalTree.LogicalExtensions.GetLogicalDescendants(this).OfType<CheckBox>().First();
            startBtn.Click += (s, e) =>
            {
                // A null from Period is treated as an unselected year or reporting period, as the
                // message below states. Otherwise the result supplies Year and Kvartal.
                var p = RSW2014_DopFunc.Period(Year, Quarter);
                var p2 = RSW2014_DopFunc.Period(Year2, Quarter2);
                // A null for either period stops the handler before any calculation. The user sees
                // a message that the calendar year or reporting period is not selected, and
                // nothing is written.
                if (p == null || p2 == null) { RSW2014_DopFunc.Message(this, "Не выбран календарный год или отчетный период"); return; }
                // The first pair's year and period are passed before the second pair's. IsChecked
                // is a nullable bool, so comparing it with true turns both unchecked and
                // indeterminate into false. The returned n is only shown; for example, 12 produces
                // the message that 12 rows of section 6.6 were written.
                int n = RSW2014_DopFunc.RaschDonachSum(RSW2014_DopFunc.Staff(copyRangeDDL2.SelectedIndex), p.Year, p.Kvartal, p2.Year, p2.Kvartal, skipZero.IsChecked == true);
                RSW2014_DopFunc.Message(this, "Записано строк раздела 6.6: " + n);
            };
        }

        /// <summary>
        /// Sets the window properties first. It then adds resources and styles so they are in place
        /// for the controls created afterwards. Next comes a three-row root grid: the header
        /// (Auto), a scrolling body (*) and a footer holding the start button (Auto). Width is
        /// fixed at 680, and SizeToContent grows the height up to MaxHeight 800; past that, the
        /// body's ScrollViewer scrolls vertically. Named controls go into one NameScope, which is
        /// attached to the window and then completed.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Расчет доначисленных сумм для Раздела 6.6";
            Background = Paint("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Paint("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Width = 680;
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            InitializeResources();
            InitializeStyles();

            var nameScope = new NameScope();

            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
            Content = root;

            var header = new TextBlock
            {
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Расчет доначисленных сумм для раздела 6.6"
            };
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            Grid.SetRow(scroll, 1);
            root.Children.Add(scroll);

            var body = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
            scroll.Content = body;

            // Calculation range and source period
            var rangeCard = new Border();
            rangeCard.Classes.Add("card");
            body.Children.Add(rangeCard);

            var rangePanel = new StackPanel { Spacing = 8 };
            rangeCard.Child = rangePanel;

            var rangeGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("180,*"),
                RowDefinitions = new RowDefinitions("Auto,44,44")
            };
            rangePanel.Children.Add(rangeGrid);

            var info = new TextBlock
            {
                Foreground = Paint("#0052FF"),
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0, 0, 0, 4),
                Text = "Будут рассчитаны доначисленные и доуплаченные суммы страховых взносов, которые определяются как разность между поданными ранее в ПФР исходными сведениями и текущими корректирующими\\отменяющими сведениями",
                TextAlignment = TextAlignment.Left,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            info.Classes.Add("label");
            Grid.SetColumnSpan(info, 2);
            Grid.SetRow(info, 0);
            rangeGrid.Children.Add(info);

            var rangeLabel = CreateLabel("Границы расчета");
            Grid.SetRow(rangeLabel, 1);
            rangeGrid.Children.Add(rangeLabel);

            var copyRangeDDL2 = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                Name = "copyRangeDDL2",
                SelectedIndex = 0,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 180
            };
            nameScope.Register("copyRangeDDL2", copyRangeDDL2);
            Grid.SetColumn(copyRangeDDL2, 1);
            Grid.SetRow(copyRangeDDL2, 1);
            rangeGrid.Children.Add(copyRangeDDL2);

            var yearLabel = CreateLabel("Календарный год");
            Grid.SetRow(yearLabel, 2);
            rangeGrid.Children.Add(yearLabel);

            var periodPanel = CreatePeriodPanel(nameScope, "Year", "Quarter");
            Grid.SetColumn(periodPanel, 1);
            Grid.SetRow(periodPanel, 2);
            rangeGrid.Children.Add(periodPanel);

            // Target period
            var targetCard = new Border();
            targetCard.Classes.Add("card");
            body.Children.Add(targetCard);

            var targetPanel = new StackPanel { Spacing = 8 };
            targetCard.Child = targetPanel;

            var targetTitle = new TextBlock
            {
                Text = "Период, за который необходимо рассчитать дополнительные суммы",
                TextWrapping = TextWrapping.Wrap
            };
            targetTitle.Classes.Add("title");
            targetPanel.Children.Add(targetTitle);

            var targetGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("180,*"),
                RowDefinitions = new RowDefinitions("44,Auto")
            };
            targetPanel.Children.Add(targetGrid);

            var year2Label = CreateLabel("Календарный год");
            Grid.SetRow(year2Label, 0);
            targetGrid.Children.Add(year2Label);

            var period2Panel = CreatePeriodPanel(nameScope, "Year2", "Quarter2");
            Grid.SetColumn(period2Panel, 1);
            Grid.SetRow(period2Panel, 0);
            targetGrid.Children.Add(period2Panel);

            var skipCheck = new CheckBox
            {
                Content = "Не обновлять данные в Разделе 6.6 если отсутствуют доначисленные суммы",
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0, 4, 0, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumnSpan(skipCheck, 2);
            Grid.SetRow(skipCheck, 1);
            targetGrid.Children.Add(skipCheck);

            // Footer
            var footer = new Border
            {
                Background = Paint("#FFFFFF"),
                BorderBrush = Paint("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14)
            };
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footer.Child = footerGrid;

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
            Grid.SetColumn(buttons, 1);
            footerGrid.Children.Add(buttons);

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
            nameScope.Register("startBtn", startBtn);
            buttons.Children.Add(startBtn);

            NameScope.SetNameScope(this, nameScope);
            nameScope.Complete();
        }

        /// <summary>
        /// The "label" class gives 13pt grey text on one line, trimmed with an ellipsis. A long
        /// caption in the 180-wide first grid column is therefore cut, not wrapped.
        /// </summary>
        private static TextBlock CreateLabel(string text)
        {
            var label = new TextBlock { Text = text, VerticalAlignment = VerticalAlignment.Center };
            label.Classes.Add("label");
            return label;
        }

        /// <summary>
        /// Builds one horizontal row: a year combo box (90 wide), a caption and a quarter combo box
        /// (130 wide). Both combo boxes are registered in the given scope under the names passed
        /// in. Registering a name already used by another element throws, so each call needs fresh
        /// names; the window passes Year/Quarter and Year2/Quarter2.
        /// </summary>
        private static StackPanel CreatePeriodPanel(NameScope nameScope, string yearName, string quarterName)
        {
            var panel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                VerticalAlignment = VerticalAlignment.Center
            };

            var year = new ComboBox { Name = yearName, VerticalAlignment = VerticalAlignment.Center, Width = 90 };
            nameScope.Register(yearName, year);
            panel.Children.Add(year);

            panel.Children.Add(CreateLabel("Отчетный период (код)"));

            var quarter = new ComboBox { Name = quarterName, VerticalAlignment = VerticalAlignment.Center, Width = 130 };
            nameScope.Register(quarterName, quarter);
            panel.Children.Add(quarter);

            return panel;
        }

        /// <summary>
        /// Adds window-level brushes under theme resource keys, so themed check boxes, radio
        /// buttons, text boxes, combo boxes, tabs, scroll bars and toggle switches use this palette
        /// inside the window. Values are 32-bit ARGB: 0xFF0052FF is alpha FF, red 00, green 52 and
        /// blue FF, the same colour as "#0052FF" used in the styles.
        /// </summary>
        private void InitializeResources()
        {
            var brushes = new (string Key, uint Color)[]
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
                ("ToggleSwitchKnobFillOffPointerOver", 0xFF334155)
            };

            // Resources.Add throws if the key is already present, so each key may appear only once
            // in the table. A separate brush is created for every entry.
            foreach (var (key, color) in brushes)
                Resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(color) });
        }

        /// <summary>
        /// Adds the window's styles in a fixed order through AddStyle. When two matching styles set
        /// the same property, the one added later wins. That is why the danger variants come after
        /// the secondary button styles they change. The classes the layout assigns are card, h1,
        /// title, label and primary.
        /// </summary>
        private void InitializeStyles()
        {
            var ellipsis = TextTrimming.CharacterEllipsis;

            // Card look for the two section panels. The 16 bottom margin spaces the stacked cards.
            // BoxShadows.Parse takes a comma-separated list; here there are two shadows, each
            // given as x offset, y offset, blur, spread and an eight-digit ARGB colour.
            AddStyle(Is<Border>().Class("card"),
                (Border.BackgroundProperty, Paint("#FFFFFF")),
                (Border.BorderBrushProperty, Paint("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1)),
                (Border.CornerRadiusProperty, new CornerRadius(16)),
                (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

            AddStyle(Is<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, Paint("#E2E8F0")));

            // Header style. NoWrap with an ellipsis keeps the heading on one line; with the
            // header's 28 side margins, text is trimmed once it passes about 680 - 56 = 624 units.
            AddStyle(Is<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, ellipsis));

            // The target card's title sets TextWrapping to Wrap locally. A local value takes
            // precedence over a style setter, so that title wraps despite the NoWrap here.
            AddStyle(Is<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, ellipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            // The blue info text also carries this class but sets TextWrapping and Foreground
            // locally. It keeps its wrapping and blue colour and takes only the font size and
            // alignment from here.
            AddStyle(Is<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, ellipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            // A selector class that starts with a colon matches the pseudo-class, so this applies
            // only while the control is disabled.
            AddStyle(Is<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            AddStyle(Is<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, ellipsis));

            AddStyle(Is<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // Text box class "input" sets a 36 minimum height and rounded 1px border. The focus
            // style below changes that border's colour inside the template.
            AddStyle(Is<TextBox>().Class("input"),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Template() steps into the TextBox's control template, here to the Border named
            // PART_BorderElement. The focus colour is therefore set on the element that draws the
            // border, not on the TextBox.
            AddStyle(Is<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, Paint("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1)));

            AddStyle(Is<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6));

            AddStyle(Is<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

            AddStyle(Is<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, Paint("#F8FAFC")));

            AddStyle(Is<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Paint("#F8FAFC")));

            // Applies to every ComboBox with no class needed, including the range box and the four
            // year/quarter boxes. MinHeight 32 fits inside the 44-high grid rows that hold them.
            AddStyle(Is<ComboBox>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));

            AddStyle(Is<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6));

            AddStyle(Is<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d));

            AddStyle(Is<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            AddStyle(Is<CalendarDatePicker>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.FontSizeProperty, 14d));

            AddStyle(Is<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            AddStyle(Is<CheckBox>(),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));

            AddStyle(Is<RadioButton>(),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d));

            AddStyle(Is<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));

            // Used by the start button, which sets Padding (6,4,6,4) locally. That local value
            // replaces the 16,6 padding given here.
            AddStyle(Is<Button>().Class("primary"),
                (TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Paint("#0052FF")),
                (TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Hover and pressed colours are set on the template's PART_ContentPresenter. Setting
            // TextBlock.Foreground there as well keeps the text white, because that property is
            // inherited by the content.
            AddStyle(Is<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#0043D6")),
                (TextBlock.ForegroundProperty, Paint("#FFFFFF")));

            AddStyle(Is<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#0037B3")),
                (TextBlock.ForegroundProperty, Paint("#FFFFFF")));

            AddStyle(Is<Button>().Class("secondary"),
                (TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.FontSizeProperty, 13d),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            AddStyle(Is<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                (TextBlock.ForegroundProperty, Paint("#0F172A")));

            AddStyle(Is<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                (TextBlock.ForegroundProperty, Paint("#0F172A")));

            AddStyle(Is<Button>().Class("icon"),
                (Layoutable.WidthProperty, 32d),
                (Layoutable.HeightProperty, 32d),
                (TemplatedControl.PaddingProperty, new Thickness(0)));

            AddStyle(Is<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, Paint("#334155")));

            // Applies to any Button while it is disabled, whatever its class, and halves its
            // opacity.
            AddStyle(Is<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            AddStyle(Is<ToolTip>(),
                (TemplatedControl.BackgroundProperty, Paint("#0F172A")),
                (TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                (TemplatedControl.FontSizeProperty, 12d));

            // The danger variant requires both classes. Such a button also matches the secondary
            // styles, and these later entries replace its text colour and its hover and pressed
            // colours.
            AddStyle(Is<Button>().Class("secondary").Class("danger"),
                (TemplatedControl.ForegroundProperty, Paint("#DC2626")));

            AddStyle(Is<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, Paint("#FECACA")),
                (TextBlock.ForegroundProperty, Paint("#B91C1C")));

            AddStyle(Is<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, Paint("#FCA5A5")),
                (TextBlock.ForegroundProperty, Paint("#B91C1C")));

            // Child() matches only Buttons that are direct children of an "actions" panel. The
            // compact style below requires both classes and lowers the height from 40 to 36 while
            // keeping the stretch.
            AddStyle(Is<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

            AddStyle(Is<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36d));

            AddStyle(Is<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, ellipsis));

            AddStyle(Is<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // Descendant() reaches NumericUpDown controls at any depth inside a "matrix" grid.
            // Right-aligned content lines up numbers by their last digit.
            AddStyle(Is<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

            AddStyle(Is<DataGrid>(),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (DataGrid.RowBackgroundProperty, Paint("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, Paint("#EEF2F6")));
            // NthChild(2, 0) matches rows at positions 2n, that is the 2nd, 4th, 6th and so on.
            // Those rows get the light fill, while the 1st, 3rd and other odd rows keep the white
            // RowBackground, giving alternating stripes.
            AddStyle(Is<DataGridRow>().NthChild(2, 0),
                (DataGridRow.BackgroundProperty, Paint("#F8FAFC")));

            AddStyle(Is<DataGridColumnHeader>(),
                (TemplatedControl.BackgroundProperty, Paint("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, Paint("#64748B")),
                (TemplatedControl.FontSizeProperty, 12d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 38d),
                (TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));

            AddStyle(Is<DataGridRow>(),
                (Layoutable.MinHeightProperty, 36d));

            // Hover and selection paint the Rectangle named BackgroundRectangle in the row
            // template. Opacity 1 shows that fill at full strength.
            AddStyle(Is<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Paint("#F1F5F9")),
                (Visual.OpacityProperty, 1d));

            AddStyle(Is<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, Paint("#E6EEFF")),
                (Visual.OpacityProperty, 1d));

            AddStyle(Is<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")));

            AddStyle(Is<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, Paint("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            // Any TextBlock below a DataGrid, at any depth, gets 13pt dark text.
            AddStyle(Is<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#0F172A")));

            AddStyle(Is<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0)),
                (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Paint("#64748B")));

            AddStyle(Is<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, Paint("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, ellipsis));

            AddStyle(Is<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, ellipsis));

            AddStyle(Is<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, Paint("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap));

            // FontFamily takes a comma-separated fallback list, and the first family that is
            // available is used.
            AddStyle(Is<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal));

            AddStyle(Is<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, Paint("Transparent")),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4)));

            // Together with the style above, this clears both the TextBox background and its
            // template border. A "viewer" text box then shows as bare text on whatever lies behind
            // it.
            AddStyle(Is<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, Paint("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0)));

            AddStyle(Is<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                (TemplatedControl.PaddingProperty, new Thickness(6)));

            AddStyle(Is<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));

            // The chain narrows step by step: a "list" ListBox, then any ListBoxItem inside it,
            // then that item while hovered, then the ContentPresenter in the item's template. Only
            // that presenter's background changes.
            AddStyle(Is<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#F1F5F9")));

            AddStyle(Is<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, Paint("#E6EEFF")),
                (TextBlock.ForegroundProperty, Paint("#0F172A")));

            AddStyle(Is<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, Paint("#0052FF")),
                (TemplatedControl.BackgroundProperty, Paint("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));

            AddStyle(Is<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));

            AddStyle(Is<Button>().Class("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold));

            AddStyle(Is<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            AddStyle(Is<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Paint("#0F172A")));

            AddStyle(Is<Label>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, Paint("#64748B")));

            AddStyle(Is<Label>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            AddStyle(Is<TextBlock>().Class("value").Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            AddStyle(Is<TextBlock>().Class("title").Class(":disabled"),
                (Visual.OpacityProperty, 0.5));
        }

        /// <summary>
        /// Wraps one selector and its property/value pairs in a Style and appends it to the
        /// window's Styles, so call order is precedence order. Values are passed as object; the
        /// calls supply doubles as 13d or 20d for double-typed properties such as FontSize and
        /// MinHeight.
        /// </summary>
        private void AddStyle(Selector selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            var style = new Style { Selector = selector };
            foreach (var (property, value) in setters)
                style.Setters.Add(new Setter(property, value));
            Styles.Add(style);
        }

        /// <summary>
        /// Starts a selector chain from null. Avalonia's selector extension methods accept a null
        /// previous selector, so this yields a root type selector that the style calls chain on. T
        /// must be a StyledElement.
        /// </summary>
        private static Selector Is<T>() where T : StyledElement => ((Selector)null).OfType<T>();

        /// <summary>
        /// Parses a colour string into a new brush on each call. The strings used here are the
        /// #RRGGBB form and the named colour "Transparent".
        /// </summary>
        private static IBrush Paint(string color) => Brush.Parse(color);
    }
}
