/*
 * A window that checks service-record entries for a chosen information type and reporting period,
 * and builds its whole visual tree in code instead of loading markup. InitializeComponent sets
 * window properties, adds brush resources and styles, then creates the controls. It registers the
 * type box, both year/quarter pairs and the start button under fixed names in a NameScope attached
 * to the window. The constructor finds those controls by the same names and fills them through
 * RSW2014_DopFunc helpers. On a click it validates the first period, runs the check and shows
 * either a success text or the list of returned names.
 */
using System;
using System.Data;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Models;
using System.Linq;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Platform;
using Avalonia.Styling;


namespace PU.Views.FormsRSW1_2014.DopFunc
{
    public partial class ProverkaNalStaj : Window
    {
        #region Vars

        #region Window
        private readonly ComboBox Year;
        private readonly ComboBox Quarter;
        private readonly Button startBtn;//Кнопка начала обработки

        private readonly ComboBox Year2;
        private readonly ComboBox Quarter2;
        #endregion


        #endregion Vars

        #region Handlers

        #endregion Handlers

        #region Constructor

        /// <summary>
        /// Control setup and the click wiring both live here. Every control is found by name, so
        /// the construction order below matters.
        /// </summary>
        public ProverkaNalStaj()
        {
            // Must come first: the FindControl calls below resolve through the NameScope that
            // InitializeComponent attaches to the window, and before that they would find nothing.
            InitializeComponent();
            // The lookup strings must match the names passed to Named in InitializeComponent
            // exactly, or FindControl returns null and the fill calls receive null.
            var type = this.FindControl<ComboBox>("copyRangeDDL2");
            // These locals, not the readonly fields, are what the click handler captures, so the
            // handler reads each combo box's selection at the moment of the click.
            ComboBox year = this.FindControl<ComboBox>("Year"), quarter = this.FindControl<ComboBox>("Quarter"), year2 = this.FindControl<ComboBox>("Year2"), quarter2 = this.FindControl<ComboBox>("Quarter2");
            // The same false flag is passed to TypeInfoID in the click handler, so the filling
            // call and the reading call work with the same setting.
            RSW2014_DopFunc.FillTypeInfo(type, false);
            // The reporting-period pair and the additional-sums pair are filled by the same
            // helper, so both offer the same years and period codes.
            RSW2014_DopFunc.FillPeriods(year, quarter);
            RSW2014_DopFunc.FillPeriods(year2, quarter2);
            // The lambda is the only click logic; each click builds a fresh period and a fresh
            // result list, and no state is kept between runs.
            this.FindControl<Button>("startBtn").Click += (s, e) =>
            {
                // Period combines the selected year and quarter into one object with Year and
                // Kvartal, or returns null when it cannot form a period.
                var p = RSW2014_DopFunc.Period(year, quarter);
                // With no first period the check is never started; the user gets a message and the
                // handler returns early.
                if (p == null) { RSW2014_DopFunc.Message(this, "Не выбран календарный год или отчетный период"); return; }
                // The first period is passed as separate Year and Kvartal values, while the second
                // period is passed as the whole object returned by Period, without a null check of
                // its own.
                var names = RSW2014_DopFunc.ProverkaNalStaj(RSW2014_DopFunc.TypeInfoID(type, false), p.Year, p.Kvartal, RSW2014_DopFunc.Period(year2, quarter2));
                // An empty result gives the all-present text; otherwise each name goes on its own
                // line after a header, e.g. names A and B give the header, CRLF, A, CRLF, B.
                RSW2014_DopFunc.Message(this, names.Count == 0 ? "У всех сотрудников есть записи о стаже за выбранный период" : "Нет записей о стаже:\r\n" + string.Join("\r\n", names));
            };
        }
        #endregion Constructor

        #region Layout

        /// <summary>
        /// Builds the window: a fixed width of 680, a height that follows content up to 800, and a
        /// three-row root grid (Auto, star, Auto) holding the header, a vertically scrolling body
        /// and a footer. The body holds two cards, one for the type and reporting period and one
        /// for the additional-sums period. Named controls are registered in a fresh NameScope, and
        /// that scope is set on the window and completed only after every control exists. Resources
        /// and styles are added before the controls are created.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = new NameScope();

            Title = "Проверка наличия записей о Стаже";
            Background = Hex("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14d;
            Foreground = Hex("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Width = 680d;
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800d;

            AddThemeBrushes();
            AddStyles();

            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
            Content = root;

            var header = new TextBlock
            {
                Classes = { "h1" },
                Margin = new Thickness(28d, 20d, 28d, 14d),
                Text = "Проверка наличия записей о стаже"
            };
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            Grid.SetRow(scroll, 1);
            root.Children.Add(scroll);

            var body = new StackPanel { Margin = new Thickness(28d, 0d, 28d, 4d) };
            scroll.Content = body;

            // Карточка выбора типа сведений и отчетного периода
            var checkCard = new Border { Classes = { "card" } };
            body.Children.Add(checkCard);

            var checkPanel = new StackPanel { Spacing = 8d };
            checkCard.Child = checkPanel;

            var checkGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("180,*"),
                RowDefinitions = new RowDefinitions("Auto,44,44")
            };
            checkPanel.Children.Add(checkGrid);

            var notice = new TextBlock
            {
                Classes = { "label" },
                Foreground = Hex("#0052FF"),
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0d, 0d, 0d, 4d),
                Text = "Будут отмечены сотрудники, у которых отсутствуют записи о Стаже по выбранному Отчетному периоду",
                TextAlignment = TextAlignment.Left,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumnSpan(notice, 2);
            Grid.SetRow(notice, 0);
            checkGrid.Children.Add(notice);

            var typeLabel = new TextBlock
            {
                Classes = { "label" },
                Text = "Тип сведений",
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetRow(typeLabel, 1);
            checkGrid.Children.Add(typeLabel);

            var typeBox = Named(nameScope, new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                SelectedIndex = 0,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 180d
            }, "copyRangeDDL2");
            Grid.SetColumn(typeBox, 1);
            Grid.SetRow(typeBox, 1);
            checkGrid.Children.Add(typeBox);

            var yearLabel = new TextBlock
            {
                Classes = { "label" },
                Text = "Календарный год",
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetRow(yearLabel, 2);
            checkGrid.Children.Add(yearLabel);

            var periodPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10d,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(periodPanel, 1);
            Grid.SetRow(periodPanel, 2);
            checkGrid.Children.Add(periodPanel);

            periodPanel.Children.Add(Named(nameScope, new ComboBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                Width = 90d
            }, "Year"));
            periodPanel.Children.Add(new TextBlock
            {
                Classes = { "label" },
                Text = "Отчетный период (код)",
                VerticalAlignment = VerticalAlignment.Center
            });
            periodPanel.Children.Add(Named(nameScope, new ComboBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                Width = 130d
            }, "Quarter"));

            // Карточка периода для расчета дополнительных сумм
            var sumCard = new Border { Classes = { "card" } };
            body.Children.Add(sumCard);

            var sumPanel = new StackPanel { Spacing = 8d };
            sumCard.Child = sumPanel;

            sumPanel.Children.Add(new TextBlock
            {
                Classes = { "title" },
                Text = "Период, за который необходимо рассчитать дополнительные суммы",
                TextWrapping = TextWrapping.Wrap
            });

            var sumGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("180,*"),
                RowDefinitions = new RowDefinitions("44")
            };
            sumPanel.Children.Add(sumGrid);

            var year2Label = new TextBlock
            {
                Classes = { "label" },
                Text = "Календарный год",
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetRow(year2Label, 0);
            sumGrid.Children.Add(year2Label);

            var period2Panel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10d,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(period2Panel, 1);
            Grid.SetRow(period2Panel, 0);
            sumGrid.Children.Add(period2Panel);

            period2Panel.Children.Add(Named(nameScope, new ComboBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                Width = 90d
            }, "Year2"));
            period2Panel.Children.Add(new TextBlock
            {
                Classes = { "label" },
                Text = "Отчетный период (код)",
                VerticalAlignment = VerticalAlignment.Center
            });
            period2Panel.Children.Add(Named(nameScope, new ComboBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                Width = 130d
            }, "Quarter2"));

            // Нижняя панель с кнопкой запуска
            var footer = new Border
            {
                Background = Hex("#FFFFFF"),
                BorderBrush = Hex("#E2E8F0"),
                BorderThickness = new Thickness(0d, 1d, 0d, 0d),
                Padding = new Thickness(28d, 14d, 28d, 14d)
            };
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footer.Child = footerGrid;

            var buttonsPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10d
            };
            Grid.SetColumn(buttonsPanel, 1);
            footerGrid.Children.Add(buttonsPanel);

            buttonsPanel.Children.Add(Named(nameScope, new Button
            {
                Classes = { "primary" },
                Content = "Начать",
                HorizontalContentAlignment = HorizontalAlignment.Center,
                MinWidth = 120d,
                Padding = new Thickness(6d, 4d, 6d, 4d),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 110d
            }, "startBtn"));

            NameScope.SetNameScope(this, nameScope);
            nameScope.Complete();
        }

        /// <summary>
        /// Adds window-level brush resources. Resource lookup walks up from each control, so these
        /// keys take precedence over same-named resources at application level for controls in this
        /// window.
        /// </summary>
        private void AddThemeBrushes()
        {
            // Colors are 0xAARRGGBB values; 0xFF0052FF is fully opaque with red 00, green 52, blue
            // FF. Checked, pointer-over and pressed states step darker in that order (52, then 43,
            // then 37 in the green byte). Keys must be unique, because each is added with Add.
            var themeBrushes = new (string Key, uint Color)[]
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

            // Each tuple is deconstructed and stored as a new SolidColorBrush. Calling this method
            // a second time on the same window would try to add the same keys again.
            foreach (var (key, color) in themeBrushes)
                Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }

        /// <summary>
        /// Registers the window's styles in order. When two matching rules set the same property,
        /// the one added later wins, so the pseudo-class rules are added after their base rules.
        /// </summary>
        private void AddStyles()
        {
            // Card look used by both body cards: a white rounded panel, padding inside and a 16
            // bottom margin that spaces the stacked cards. It carries two faint shadows whose
            // colors are #AARRGGBB with low alpha.
            Styles.Add(Rule(Of<Border>().Class("card"),
                Set(Border.BackgroundProperty, Hex("#FFFFFF")),
                Set(Border.BorderBrushProperty, Hex("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1d)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16d)),
                Set(Decorator.PaddingProperty, new Thickness(24d, 20d, 24d, 20d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 0d, 0d, 16d)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            // Borders with the divider class become a 1-high horizontal line.
            Styles.Add(Rule(Of<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, Hex("#E2E8F0"))));

            // Header text stays on one line and is cut with an ellipsis instead of wrapping when
            // the window is narrow.
            Styles.Add(Rule(Of<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Card title style. The title in the sums card sets TextWrapping itself, and that
            // local value overrides this style's NoWrap.
            Styles.Add(Rule(Of<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // Label style: small grey single-line text. The notice in the first card overrides
            // Foreground and TextWrapping locally, so only size and alignment come from here.
            Styles.Add(Rule(Of<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // Class(":disabled") targets the pseudo-class, so disabled labels are dimmed to half
            // opacity without any code toggling classes.
            Styles.Add(Rule(Of<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // Grey secondary text that does not wrap.
            Styles.Add(Rule(Of<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Hint text wraps and sits 4 below the element above it.
            Styles.Add(Rule(Of<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0d, 4d, 0d, 0d)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Base look for text boxes with the input class; the rules that follow refine it for
            // focus and disabled states.
            Styles.Add(Rule(Of<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 7d, 10d, 7d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Template() reaches into the TextBox's control template, so this focus color applies
            // only if the template contains a Border named PART_BorderElement.
            Styles.Add(Rule(Of<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Hex("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1d))));

            // Disabled input boxes fade to 0.6 opacity.
            Styles.Add(Rule(Of<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            // Multiline boxes wrap text and align content to the top instead of the centre.
            Styles.Add(Rule(Of<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // The readonly background is set both on the TextBox and on its template border in the
            // next rule, so the tint shows whichever of the two draws the background.
            Styles.Add(Rule(Of<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Hex("#F8FAFC"))));

            // Template part rule matching the readonly background above.
            Styles.Add(Rule(Of<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Hex("#F8FAFC"))));

            // Applies to every ComboBox in the window, including the type, year and period boxes,
            // without any class.
            Styles.Add(Rule(Of<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 0d, 10d, 0d))));

            // Disabled combo boxes fade to 0.6 opacity.
            Styles.Add(Rule(Of<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));

            // NumericUpDown base look, using the same radius and brushes as the combo boxes.
            Styles.Add(Rule(Of<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            // Disabled numeric boxes fade to half opacity.
            Styles.Add(Rule(Of<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // Date pickers get only height, radius and font size; their colors stay with the
            // theme.
            Styles.Add(Rule(Of<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            // Disabled date pickers fade to half opacity.
            Styles.Add(Rule(Of<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // Checkbox text color and size; the check colors themselves come from the brush
            // resources.
            Styles.Add(Rule(Of<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            // Radio button text color and size; the circle colors come from the brush resources.
            Styles.Add(Rule(Of<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)));

            // Tab headers are semibold with 4 of spacing between neighbours.
            Styles.Add(Rule(Of<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14d, 0d, 14d, 0d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 0d, 4d, 0d))));

            // Primary button, used by the start button. Background is set on the Button itself;
            // hover and pressed colors follow in separate template rules.
            Styles.Add(Rule(Of<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16d, 6d, 16d, 6d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                Set(TemplatedControl.BackgroundProperty, Hex("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Hover and pressed colors are set on the template's content presenter, so they apply
            // only if the template has a ContentPresenter named PART_ContentPresenter. The
            // inherited TextBlock foreground keeps the caption white.
            Styles.Add(Rule(Of<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#0043D6")),
                Set(TextBlock.ForegroundProperty, Hex("#FFFFFF"))));

            // Pressed state uses the darkest shade, matching the pressed brush resources.
            Styles.Add(Rule(Of<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#0037B3")),
                Set(TextBlock.ForegroundProperty, Hex("#FFFFFF"))));

            // Secondary button: white with a thin border and smaller text.
            Styles.Add(Rule(Of<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 6d, 12d, 6d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Secondary hover changes the presenter's background and border, not the Button's own
            // properties.
            Styles.Add(Rule(Of<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            // Secondary pressed state, one shade darker than hover.
            Styles.Add(Rule(Of<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            // Square 32 by 32 icon button with no padding.
            Styles.Add(Rule(Of<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0d))));

            // Descendant() matches PathIcons at any depth inside an icon button, not only direct
            // children.
            Styles.Add(Rule(Of<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, Hex("#334155"))));

            // Applies to every button regardless of class, so a disabled primary button is also
            // dimmed.
            Styles.Add(Rule(Of<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // Dark tooltip with white text.
            Styles.Add(Rule(Of<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 6d, 10d, 6d)),
                Set(TemplatedControl.FontSizeProperty, 12d)));

            // Both classes must be present, so danger alone on a button has no effect.
            Styles.Add(Rule(Of<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Hex("#DC2626"))));

            // Red hover state for secondary danger buttons.
            Styles.Add(Rule(Of<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#FECACA")),
                Set(TextBlock.ForegroundProperty, Hex("#B91C1C"))));

            // Red pressed state for secondary danger buttons.
            Styles.Add(Rule(Of<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Hex("#B91C1C"))));

            // Child() limits this to buttons that are direct children of an actions panel; buttons
            // nested deeper keep their own height.
            Styles.Add(Rule(Of<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            // Added after the plain actions rule, so panels that also carry compact get height 36
            // instead of 40.
            Styles.Add(Rule(Of<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d)));

            // Column header text is centred and kept to one line.
            Styles.Add(Rule(Of<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Row header text wraps and has 14 of side margin.
            Styles.Add(Rule(Of<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14d, 0d, 14d, 0d)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Numeric boxes anywhere inside a matrix grid are right-aligned with 4 of side margin.
            Styles.Add(Rule(Of<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4d, 0d, 4d, 0d)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

            // DataGrid with horizontal lines only.
            Styles.Add(Rule(Of<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(DataGrid.RowBackgroundProperty, Hex("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Hex("#EEF2F6"))));
            // NthChild(2, 0) matches rows at positions 2, 4, 6 and so on, giving alternate
            // striping over the white RowBackground.
            Styles.Add(Rule(Of<DataGridRow>().NthChild(2, 0),
                Set(DataGridRow.BackgroundProperty, Hex("#F8FAFC"))));

            // Column headers are grey, semibold, with a minimum height of 38.
            Styles.Add(Rule(Of<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Hex("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Hex("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 0d, 12d, 0d))));

            // Minimum row height for all data grid rows.
            Styles.Add(Rule(Of<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d)));

            // Hover fill goes on the row template's BackgroundRectangle at full opacity, so it
            // applies only where the template has that named rectangle.
            Styles.Add(Rule(Of<DataGridRow>().Class(":pointerover").Template().OfType<Avalonia.Controls.Shapes.Rectangle>().Name("BackgroundRectangle"),
                Set(Avalonia.Controls.Shapes.Shape.FillProperty, Hex("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d)));

            // Selected rows get a light blue fill on the same template rectangle.
            Styles.Add(Rule(Of<DataGridRow>().Class(":selected").Template().OfType<Avalonia.Controls.Shapes.Rectangle>().Name("BackgroundRectangle"),
                Set(Avalonia.Controls.Shapes.Shape.FillProperty, Hex("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d)));

            // Keeps selected-row text dark on the light selection fill.
            Styles.Add(Rule(Of<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A"))));

            // Cell borders use the same color as the grid lines.
            Styles.Add(Rule(Of<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Hex("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d))));

            // Every TextBlock inside a DataGrid gets 13 size and dark text, including header text
            // unless a rule closer to it overrides this.
            Styles.Add(Rule(Of<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            // Field labels have no padding and 8 of space above.
            Styles.Add(Rule(Of<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 8d, 0d, 0d)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Hex("#64748B"))));

            // Value text is dark, single-line and ellipsis-trimmed.
            Styles.Add(Rule(Of<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Error text is red and semibold on one line.
            Styles.Add(Rule(Of<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Required markers are red and semibold, without trimming.
            Styles.Add(Rule(Of<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

            // The font family string is a fallback list; the first family available on the machine
            // is used.
            Styles.Add(Rule(Of<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal)));

            // Viewer boxes are transparent here and on their template border in the next rule, so
            // no box is drawn around the text.
            Styles.Add(Rule(Of<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, Hex("Transparent")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4d))));

            // Removes the border as well as the background of the viewer template part.
            Styles.Add(Rule(Of<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Hex("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0d))));

            // List boxes with the list class become a rounded white panel.
            Styles.Add(Rule(Of<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6d))));

            // Item padding and text for list items at any depth inside such a list.
            Styles.Add(Rule(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 9d, 12d, 9d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            // Item hover color, set on the item template's content presenter.
            Styles.Add(Rule(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#F1F5F9"))));

            // Selected item color, set on the same presenter.
            Styles.Add(Rule(Of<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            // Progress bar uses the primary blue on a light track.
            Styles.Add(Rule(Of<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4d))));

            // Toggle switch label text; the switch colors come from the brush resources.
            Styles.Add(Rule(Of<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)));

            // A 40 by 40 button with radius 20, which is half its size, so it draws as a circle.
            Styles.Add(Rule(Of<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20d)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

            // Menu bar with a bottom border only.
            Styles.Add(Rule(Of<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d))));

            // Menu items inside a bar menu.
            Styles.Add(Rule(Of<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A"))));

            // Plain labels get grey 13 text; the field class rule above adds padding and margin on
            // top.
            Styles.Add(Rule(Of<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Hex("#64748B"))));

            // Disabled labels fade to half opacity.
            Styles.Add(Rule(Of<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // Disabled value text fades to half opacity.
            Styles.Add(Rule(Of<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));

            // Disabled title text fades to half opacity.
            Styles.Add(Rule(Of<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Root of every selector chain here. OfType matches the exact type only, so a subclass of
        /// Button, for example, does not receive these styles.
        /// </summary>
        private static Selector Of<T>() where T : StyledElement => Selectors.OfType<T>(null);

        /// <summary>
        /// Brush.Parse accepts #RRGGBB, #AARRGGBB and named colors such as Transparent, and throws
        /// on text it cannot parse.
        /// </summary>
        private static IBrush Hex(string color) => Brush.Parse(color);

        /// <summary>
        /// The boxed value must suit the property's type, which is why the numbers are written as
        /// 13d, 0.5 and similar double literals.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Produces one style from a selector and any number of setters, kept in the order given.
        /// </summary>
        private static Style Rule(Selector selector, params Setter[] setters)
        {
            var style = new Style { Selector = selector };
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        /// <summary>
        /// Returns the control itself, so it can wrap a control initializer inline. It must run
        /// before nameScope.Complete(), since a completed scope accepts no more registrations, and
        /// each name may be used only once in the scope.
        /// </summary>
        private static T Named<T>(INameScope nameScope, T control, string name) where T : StyledElement
        {
            control.Name = name;
            // This registration is what FindControl in the constructor resolves through, once the
            // scope has been set on the window.
            nameScope.Register(name, control);
            return control;
        }

        #endregion Layout
    }
}
