/*
 * Builds the whole ISV_Edit window in code rather than from markup. Populate sets the window's
 * size, font and icon, adds the ThemeColors brushes to the window resources and the PageStyles
 * rules to its styles, and then assembles a three-row grid: a header, a scrolling body of three
 * cards (InsurerCard, PaymentsCard, TariffCard) and a Footer. The fields are not kept in members.
 * Each control is tied to its data by a string Binding path such as "regnumBox", "allSpin" or
 * "saveBtn", which is resolved against whatever DataContext the window is given. Small helpers
 * (Cell, Caption, Card, Input, Amount, Rate, Hex, Set, Rule) keep the construction compact.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsEFS.Oss
{
    public partial class ISV_Edit : Window
    {

        /// <summary>
        /// Pairs of theme resource key and colour string. Populate parses each colour into a
        /// SolidColorBrush and adds it to the window resources under its key, so any theme template
        /// that looks up one of these keys gets this brush instead of the theme default. Keys must
        /// stay unique because they go through Resources.Add, and each colour must be a string
        /// Color.Parse accepts.
        /// </summary>
        static readonly (string Key, string Color)[] ThemeColors =
        {
            ("CheckBoxCheckBackgroundFillChecked", "#0052FF"),
            ("CheckBoxCheckBackgroundStrokeChecked", "#0052FF"),
            ("CheckBoxCheckBackgroundFillCheckedPointerOver", "#0043D6"),
            ("CheckBoxCheckBackgroundStrokeCheckedPointerOver", "#0043D6"),
            ("CheckBoxCheckBackgroundFillCheckedPressed", "#0037B3"),
            ("CheckBoxCheckBackgroundStrokeCheckedPressed", "#0037B3"),
            ("CheckBoxCheckBackgroundStrokeUnchecked", "#CBD5E1"),
            ("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", "#94A3B8"),
            ("RadioButtonOuterEllipseCheckedStroke", "#0052FF"),
            ("RadioButtonOuterEllipseCheckedFill", "#0052FF"),
            ("RadioButtonOuterEllipseCheckedStrokePointerOver", "#0043D6"),
            ("RadioButtonOuterEllipseCheckedFillPointerOver", "#0043D6"),
            ("RadioButtonOuterEllipseCheckedStrokePressed", "#0037B3"),
            ("RadioButtonOuterEllipseCheckedFillPressed", "#0037B3"),
            ("RadioButtonOuterEllipseStroke", "#CBD5E1"),
            ("RadioButtonOuterEllipseStrokePointerOver", "#94A3B8"),
            ("TextControlBorderBrush", "#E2E8F0"),
            ("TextControlBorderBrushPointerOver", "#CBD5E1"),
            ("TextControlBorderBrushFocused", "#0052FF"),
            ("TextControlBackground", "#FFFFFF"),
            ("TextControlBackgroundPointerOver", "#FFFFFF"),
            ("TextControlBackgroundFocused", "#FFFFFF"),
            ("TextControlBackgroundDisabled", "#F1F5F9"),
            ("TextControlBorderBrushDisabled", "#E2E8F0"),
            ("TextControlPlaceholderForeground", "#64748B"),
            ("ComboBoxBorderBrush", "#E2E8F0"),
            ("ComboBoxBorderBrushPointerOver", "#CBD5E1"),
            ("ComboBoxBackground", "#FFFFFF"),
            ("ComboBoxBackgroundPointerOver", "#FFFFFF"),
            ("TabItemHeaderForegroundSelected", "#0052FF"),
            ("TabItemHeaderSelectedPipeFill", "#0052FF"),
            ("TabItemHeaderForegroundUnselected", "#64748B"),
            ("TabItemHeaderForegroundUnselectedPointerOver", "#0F172A"),
            ("ScrollBarThumbFill", "#CBD5E1"),
            ("ScrollBarThumbFillPointerOver", "#94A3B8"),
        };

        /// <summary>
        /// Fills an already created window with properties, resources, styles and content, in that
        /// order. Calling it twice on the same window would hit Resources.Add with keys already
        /// present.
        /// </summary>
        internal static void Populate(IServiceProvider serviceProvider, ISV_Edit window)
        {
            window.Title = "ИСВ";
            window.MaxHeight = 800;
            // The height follows the content up to MaxHeight 800, and the width is fixed. Once the
            // cards need more than the space left, the star row holding the ScrollViewer takes the
            // remainder and scrolls.
            window.SizeToContent = SizeToContent.Height;
            window.Width = 920;
            window.Background = Hex("#F1F5F9");
            // An avares font URI. It resolves only if the Avalonia.Fonts.Inter assembly is
            // referenced by the app.
            window.FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            window.FontSize = 14;
            window.Foreground = Hex("#0F172A");
            // This throws if the icon asset cannot be opened.
            window.Icon = new WindowIcon(AssetLoader
                .Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Each pair becomes a new brush. A duplicate key or a colour string that cannot be
            // parsed throws here, before any content is built.
            foreach (var (key, color) in ThemeColors)
                window.Resources.Add(key, new SolidColorBrush(Color.Parse(color)));
            // PageStyles is an iterator, so each Style is created only as this loop pulls it, and
            // the styles are added in the order they are yielded. That order matters where two
            // rules set the same property.
            foreach (var style in PageStyles())
                window.Styles.Add(style);

            // Three rows: the header and footer take their natural height, and the middle star row
            // takes what is left. This keeps the Save button visible while the cards scroll.
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

            // The "h1" class keeps the heading on one line and trims it with an ellipsis when it
            // is too wide.
            var header = Caption("h1", "Исчисление страховых взносов");
            header.Margin = new Thickness(28, 20, 28, 14);
            root.Children.Add(Cell(header, 0, 0));

            // The cards stack vertically. Each card draws its own 16-pixel bottom margin through
            // the "card" style, so the panel itself has no spacing.
            var body = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
            body.Children.Add(InsurerCard());
            body.Children.Add(PaymentsCard());
            body.Children.Add(TariffCard());

            // Horizontal scrolling is disabled so the body is measured at the viewport width. That
            // lets the star columns stretch and the long row headings wrap instead of widening the
            // content. The vertical bar appears only when the body is taller than the viewport.
            var scroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = body
            };
            root.Children.Add(Cell(scroll, 1, 0));

            root.Children.Add(Cell(Footer(), 2, 0));

            window.Content = root;

            // No control built here is given a Name, so the scope is attached and completed with
            // no entries, and lookups by name in it find nothing.
            var nameScope = new NameScope();
            NameScope.SetNameScope(window, nameScope);
            nameScope.Complete();
        }

        /// <summary>
        /// Builds the insurer card as a two-pair form grid. Columns 0 and 4 hold labels, columns 2
        /// and 6 hold editors, and columns 1, 3 and 5 are fixed 12-, 32- and 12-pixel gaps. Each of
        /// the three 44-pixel rows carries two label/field pairs.
        /// </summary>
        static Border InsurerCard()
        {
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("Auto,12,*,32,Auto,12,*"),
                RowDefinitions = new RowDefinitions("44,44,44")
            };

            grid.Children.Add(Cell(Caption("label", "Рег. номер"), 0, 0));
            // Input binds both the text and the border brush, so the view-model path
            // "regnumBox_Color" decides this box's border colour.
            grid.Children.Add(Cell(Input("regnumBox", "regnumBox_Color"), 0, 2));
            grid.Children.Add(Cell(Caption("label", "Код по ОКВЭД"), 0, 4));

            // A nested grid puts the text box and the picker button in one cell. The text box
            // takes the star width, then comes an 8-pixel gap, then the button at its natural
            // width.
            var okwed = new Grid
            {
                VerticalAlignment = VerticalAlignment.Center,
                ColumnDefinitions = new ColumnDefinitions("*,8,Auto")
            };
            okwed.Children.Add(Input("okwedDDL", "okwedDDL_Color"));
            var okwedButton = new Button
            {
                Content = new PathIcon
                {
                    Data = Geometry.Parse("M1,7 A1.6,1.6 0 1 0 4.2,7 A1.6,1.6 0 1 0 1,7 Z M5.4,7 A1.6,1.6 0 1 0 8.6,7 A1.6,1.6 0 1 0 5.4,7 Z M9.8,7 A1.6,1.6 0 1 0 13,7 A1.6,1.6 0 1 0 9.8,7 Z")
                }
            };
            // "secondary" supplies the colours and border. "icon" makes the button a 36-by-36
            // square with no padding, and its descendant rule shrinks the PathIcon inside to 12 by
            // 12.
            okwedButton.Classes.AddRange(new[] { "secondary", "icon" });
            // Clicking runs whatever command the DataContext exposes at "okwedBtn". If that path
            // resolves to nothing, the button has no command.
            okwedButton.Bind(Button.CommandProperty, new Binding("okwedBtn"));
            ToolTip.SetTip(okwedButton, "Выбрать из справочника ОКВЭД");
            okwed.Children.Add(Cell(okwedButton, 0, 2));
            grid.Children.Add(Cell(okwed, 0, 6));

            grid.Children.Add(Cell(Caption("label", "ИНН"), 1, 0));
            grid.Children.Add(Cell(Input("innTextBox", "innTextBox_Color"), 1, 2));
            grid.Children.Add(Cell(Caption("label", "Общая численность работников"), 1, 4));
            // Minimum and Maximum limit the worker count to the range 0 to 100. The value itself
            // comes from the "allSpin" binding.
            var allCount = new NumericUpDown { VerticalAlignment = VerticalAlignment.Center, Maximum = 100, Minimum = 0 };
            allCount.Bind(NumericUpDown.ValueProperty, new Binding("allSpin"));
            grid.Children.Add(Cell(allCount, 1, 6));

            grid.Children.Add(Cell(Caption("label", "КПП"), 2, 0));
            // Passing null as the border path leaves this box on the styled border brush, with no
            // colour binding.
            grid.Children.Add(Cell(Input("kppTextBox", null), 2, 2));
            grid.Children.Add(Cell(Caption("label", "Численность инвалидов"), 2, 4));
            // Text is preset to "0", and Value is then bound to "invSpin" with the same 0 to 100
            // range as the total count.
            var invalidCount = new NumericUpDown { VerticalAlignment = VerticalAlignment.Center, Maximum = 100, Minimum = 0, Text = "0" };
            invalidCount.Bind(NumericUpDown.ValueProperty, new Binding("invSpin"));
            grid.Children.Add(Cell(invalidCount, 2, 6));

            return Card(Caption("title", "Страхователь"), grid);
        }

        /// <summary>
        /// Builds a payment matrix. The first column is twice as wide as each of the four period
        /// columns. Row 0 is a 40-pixel header, and rows 1 and 2 are 68-pixel rows holding one
        /// heading and four amount editors each.
        /// </summary>
        static Border PaymentsCard()
        {
            var matrix = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("2*,*,*,*,*"),
                RowDefinitions = new RowDefinitions("40,68,68")
            };
            // The "matrix" class activates the rule that gives every NumericUpDown inside this
            // grid side margins, vertical centring and right-aligned text.
            matrix.Classes.Add("matrix");

            // A background strip spanning all five columns of row 0. It is added before the column
            // headings, so it is drawn underneath them.
            matrix.Children.Add(Cell(new Border
            {
                Background = Hex("#F8FAFC"),
                BorderBrush = Hex("#E2E8F0"),
                BorderThickness = new Thickness(0, 0, 0, 1)
            }, 0, 0, 5));
            matrix.Children.Add(Cell(Caption("colhead", "С начала"), 0, 1));
            matrix.Children.Add(Cell(Caption("colhead", "Первый месяц"), 0, 2));
            matrix.Children.Add(Cell(Caption("colhead", "Второй месяц"), 0, 3));
            matrix.Children.Add(Cell(Caption("colhead", "Третий месяц"), 0, 4));

            // A bottom border spanning row 1 separates the two data rows. Row 2 has no such line
            // because the outer frame closes the table.
            matrix.Children.Add(Cell(new Border
            {
                BorderBrush = Hex("#EEF2F6"),
                BorderThickness = new Thickness(0, 0, 0, 1)
            }, 1, 0, 5));
            // The "rowhead" style wraps this long heading within the first column. The row height
            // stays fixed at 68.
            matrix.Children.Add(Cell(Caption("rowhead", "Выплаты в пользу работников, временно направленных по договору, с которых начислены страховые взносы"), 1, 0));
            // Each amount binds to its own path. The suffix Rab marks row 1 and Inv marks row 2,
            // and the prefixes FromStart, First, Second and Third follow the column order.
            matrix.Children.Add(Cell(Amount("FromStartRab"), 1, 1));
            matrix.Children.Add(Cell(Amount("FirstRab"), 1, 2));
            matrix.Children.Add(Cell(Amount("SecondRab"), 1, 3));
            matrix.Children.Add(Cell(Amount("ThirdRab"), 1, 4));

            matrix.Children.Add(Cell(Caption("rowhead", "Выплаты в пользу работающих инвалидов, временно направленных по договору, с которых начислены страховые взносы"), 2, 0));
            matrix.Children.Add(Cell(Amount("FromStartInv"), 2, 1));
            matrix.Children.Add(Cell(Amount("FirstInv"), 2, 2));
            matrix.Children.Add(Cell(Amount("SecondInv"), 2, 3));
            matrix.Children.Add(Cell(Amount("ThirdInv"), 2, 4));

            // The frame draws the outer 1-pixel border and rounded corners around the matrix.
            // ClipToBounds keeps the header strip's fill inside the frame.
            var frame = new Border
            {
                BorderBrush = Hex("#E2E8F0"),
                BorderThickness = new Thickness(1),
                ClipToBounds = true,
                CornerRadius = new CornerRadius(12),
                Child = matrix
            };

            return Card(Caption("title", "Выплаты работникам, временно направленным по договору"), frame);
        }

        /// <summary>
        /// Builds the tariff card. Editors sit in fixed 170-pixel columns, so the fields line up
        /// regardless of label width. The first three rates are editable, and the fourth only
        /// displays a bound result.
        /// </summary>
        static Border TariffCard()
        {
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("Auto,12,170,24,Auto,12,170"),
                RowDefinitions = new RowDefinitions("44,44")
            };

            grid.Children.Add(Cell(Caption("label", "Страховой тариф (%)"), 0, 0));
            grid.Children.Add(Cell(Rate("tarifSpinEditor"), 0, 2));
            grid.Children.Add(Cell(Caption("label", "Надбавка (%)"), 0, 4));
            grid.Children.Add(Cell(Rate("raiseSpinEditor"), 0, 6));
            grid.Children.Add(Cell(Caption("label", "Скидка (%)"), 1, 0));
            grid.Children.Add(Cell(Rate("discSpinEditor"), 1, 2));
            grid.Children.Add(Cell(Caption("label", "Тариф с учётом скидки (надбавки) (%)"), 1, 4));

            // The result field is read-only and not hit-testable, so it cannot be focused, typed
            // into or spun. Its value arrives only through "finalSpinEditor". It shows three
            // decimals where the other rates show two; for example, 12.3456 displays as 12.346
            // here and as 12.35 in a Rate field.
            var final = new NumericUpDown
            {
                VerticalAlignment = VerticalAlignment.Center,
                Background = Hex("#F1F5F9"),
                FontWeight = FontWeight.SemiBold,
                FormatString = "0.000",
                IsHitTestVisible = false,
                IsReadOnly = true,
                Maximum = 100,
                Minimum = 0
            };
            final.Bind(NumericUpDown.ValueProperty, new Binding("finalSpinEditor"));
            grid.Children.Add(Cell(final, 1, 6));

            return Card(Caption("title", "Тариф"), grid);
        }

        /// <summary>
        /// Builds the bottom bar with its buttons pushed to the right. The top border line
        /// separates it from the scrolling area above.
        /// </summary>
        static Border Footer()
        {
            // The local Height of 40 overrides the 36 that the "secondary" style sets, because
            // local values take precedence over style setters. The button starts hidden, and a
            // hidden control takes no layout space, so Save alone sits at the right edge.
            var close = new Button { Height = 40, Content = "Закрыть", IsVisible = false };
            close.Classes.Add("secondary");
            close.Bind(Button.CommandProperty, new Binding("closeBtn"));

            // The "primary" style fixes the height at 40 and the padding. MinWidth keeps a short
            // caption from making the button narrower than 120.
            var save = new Button { MinWidth = 120, Content = "Сохранить" };
            save.Classes.Add("primary");
            save.Bind(Button.CommandProperty, new Binding("saveBtn"));

            var buttons = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };
            buttons.Children.Add(close);
            buttons.Children.Add(save);

            return new Border
            {
                Padding = new Thickness(28, 14, 28, 14),
                Background = Hex("#FFFFFF"),
                BorderBrush = Hex("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Child = buttons
            };
        }

        /// <summary>
        /// Yields one Style per rule, each built with Rule and Set. A selector part such as
        /// Class(":disabled") matches a pseudo-class. Template() reaches into a control's template,
        /// and those rules then pick a part by type and by the name given in the rule, such as
        /// PART_BorderElement or PART_ContentPresenter. Such a rule only takes effect if the active
        /// theme's template contains a part of that type with that name.
        /// </summary>
        static IEnumerable<IStyle> PageStyles()
        {
            // The look of every Card: a white rounded panel with padding, a bottom margin that
            // spaces the cards apart, and a two-layer box shadow. Eight-digit colours here put the
            // alpha byte first.
            yield return Rule(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, Hex("#FFFFFF")),
                Set(Border.BorderBrushProperty, Hex("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));
            yield return Rule(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, Hex("#E2E8F0")));
            yield return Rule(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            yield return Rule(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            yield return Rule(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            // Chaining Class("label") and Class(":disabled") means both must hold: only disabled
            // TextBlocks with the "label" class are dimmed.
            yield return Rule(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            yield return Rule(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            yield return Rule(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
            yield return Rule(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // On focus, the border colour is set on the template's border part rather than on the
            // TextBox, so it applies to the element the template actually draws.
            yield return Rule(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Hex("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1)));
            yield return Rule(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));
            yield return Rule(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));
            yield return Rule(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Hex("#F8FAFC")));
            yield return Rule(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Hex("#F8FAFC")));
            // These type-only selectors style every ComboBox, NumericUpDown and CalendarDatePicker
            // in the window, with no class needed.
            yield return Rule(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));
            yield return Rule(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));
            yield return Rule(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d));
            yield return Rule(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            yield return Rule(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.WidthProperty, 170d),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14d));
            yield return Rule(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            yield return Rule(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            yield return Rule(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            yield return Rule(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 40d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));
            yield return Rule(x => x.OfType<Button>().Class("primary"),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Hex("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // Hover and pressed colours for primary buttons are set on the template's content
            // presenter. The foreground is set there as well, so the caption stays the same colour
            // in those states.
            yield return Rule(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#0043D6")),
                Set(TextBlock.ForegroundProperty, Hex("#FFFFFF")));
            yield return Rule(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#0037B3")),
                Set(TextBlock.ForegroundProperty, Hex("#FFFFFF")));
            yield return Rule(x => x.OfType<Button>().Class("secondary"),
                Set(Layoutable.HeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            yield return Rule(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")));
            yield return Rule(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")));
            // Used together with "secondary" on the picker button. Both rules set Height to 36,
            // and this one also fixes the Width, which makes the button square.
            yield return Rule(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 36d),
                Set(Layoutable.HeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)));
            // Descendant() matches a PathIcon at any depth inside an icon button, including inside
            // the button's template content.
            yield return Rule(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, Hex("#334155")));
            yield return Rule(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            yield return Rule(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Hex("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12d));
            // Requires both "secondary" and "danger" on the same button. The hover and pressed
            // rules that follow add the ":pointerover" or ":pressed" state on top of both classes.
            yield return Rule(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Hex("#DC2626")));
            yield return Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#FECACA")),
                Set(TextBlock.ForegroundProperty, Hex("#B91C1C")));
            yield return Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Hex("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Hex("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Hex("#B91C1C")));
            // Child() matches only direct children, so buttons nested deeper inside an "actions"
            // panel keep their own height.
            yield return Rule(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            yield return Rule(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d));
            yield return Rule(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Hex("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            yield return Rule(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
            // Amount sets no VerticalAlignment locally, so this rule supplies it. Rate sets
            // VerticalAlignment itself, and a local value outranks a style setter.
            yield return Rule(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));
            yield return Rule(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, Hex("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Hex("#EEF2F6")));
            // NthChild(2, 0) matches rows at 1-based positions 2, 4, 6 and so on, which shades
            // every second row.
            yield return Rule(x => x.OfType<DataGridRow>().NthChild(2, 0),
                Set(DataGridRow.BackgroundProperty, Hex("#F8FAFC")));
            yield return Rule(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Hex("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Hex("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));
            yield return Rule(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d));
            yield return Rule(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Hex("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d));
            // This rule comes after the pointer-over rule. When a row is both hovered and
            // selected, the later matching style is the one that sets Fill and Opacity.
            yield return Rule(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Hex("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d));
            yield return Rule(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Hex("#0F172A")));
            yield return Rule(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Hex("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));
            yield return Rule(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Hex("#0F172A")));
        }

        /// <summary>
        /// Parses a colour string into a brush. It is called afresh for each use, so every setter
        /// gets its own brush object. A string that cannot be parsed throws.
        /// </summary>
        static IBrush Hex(string color) => Brush.Parse(color);

        /// <summary>
        /// The value is stored as object, so it must already have the property's type. That is why
        /// doubles are written as 36d or 1d and never as integer literals.
        /// </summary>
        static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Style invokes the selector function starting from no selector, and the chain inside the
        /// lambda builds on it. The setters are added in the order given.
        /// </summary>
        static Style Rule(Func<Selector?, Selector> selector, params Setter[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        /// <summary>
        /// Sets the 0-based grid row and column and returns the same control, so it can be added
        /// inline. The span is written only when it is above 1, because 1 is already the default;
        /// for example, Cell(border, 0, 0, 5) covers columns 0 through 4.
        /// </summary>
        static T Cell<T>(T control, int row, int column, int columnSpan = 1) where T : Control
        {
            Grid.SetRow(control, row);
            Grid.SetColumn(control, column);
            if (columnSpan > 1)
                Grid.SetColumnSpan(control, columnSpan);
            return control;
        }

        /// <summary>
        /// The class name selects one of the TextBlock rules in PageStyles, such as "h1", "title",
        /// "label", "colhead" or "rowhead".
        /// </summary>
        static TextBlock Caption(string cssClass, string text)
        {
            var block = new TextBlock { Text = text };
            block.Classes.Add(cssClass);
            return block;
        }

        /// <summary>
        /// Stacks the given children vertically 14 pixels apart inside a Border with the "card"
        /// class. Every card here passes a title Caption first and then its content.
        /// </summary>
        static Border Card(params Control[] children)

        {
            var panel = new StackPanel { Spacing = 14 };
            panel.Children.AddRange(children);
            var card = new Border { Child = panel };
            card.Classes.Add("card");
            return card;
        }

        /// <summary>
        /// Text binds through textPath, and TextBox.Text binds two-way by default, so edits flow
        /// back to the source. When borderPath is given, the bound brush is a local value and
        /// outranks the BorderBrush set by the "input" style.
        /// </summary>
        static TextBox Input(string textPath, string? borderPath)
        {
            var box = new TextBox { VerticalAlignment = VerticalAlignment.Center };
            if (borderPath != null)
                box.Bind(TemplatedControl.BorderBrushProperty, new Binding(borderPath));
            box.Classes.Add("input");
            box.Bind(TextBox.TextProperty, new Binding(textPath));
            return box;
        }

        /// <summary>
        /// Shows two decimals, so 1234.5 displays as 1234.50. No range is set, so the control's
        /// defaults apply. Alignment and margins come from the "matrix" rule.
        /// </summary>
        static NumericUpDown Amount(string valuePath)
        {
            var number = new NumericUpDown { FormatString = "0.00" };
            number.Bind(NumericUpDown.ValueProperty, new Binding(valuePath));
            return number;
        }

        /// <summary>
        /// Like Amount, but centred vertically on its own, because these editors sit in a plain
        /// form grid with no "matrix" rule.
        /// </summary>
        static NumericUpDown Rate(string valuePath)
        {
            var number = new NumericUpDown { VerticalAlignment = VerticalAlignment.Center, FormatString = "0.00" };
            number.Bind(NumericUpDown.ValueProperty, new Binding(valuePath));
            return number;
        }
    }
}
