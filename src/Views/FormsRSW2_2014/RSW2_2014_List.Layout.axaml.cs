/*
 * Builds the whole window in code rather than from markup: window properties, window-level brush
 * resources and styles, and a grid holding a bound heading, a read-only table inside a card, a
 * column of command buttons and a bottom row with export and close buttons. The constructor runs
 * BuildLayout, which calls AddThemeResources, AddStyles, CreateTable and the button helpers,
 * before InitializeComponent and before the view model becomes the DataContext. Every command,
 * enabled flag, item source and selection is bound by property-name string only, so the window's
 * behaviour lives in the view model. A renamed view model property leaves its binding unresolved
 * without any compile error here.
 */
using System;
using System.Collections.Generic;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

using PU.ViewModels.FormsRSW2_2014;

namespace PU.Views.FormsRSW2_2014
{
    public partial class RSW2_2014_List : Window
    {
        /// <summary>
        /// The year is passed straight to the view model; the window itself never reads it. Layout
        /// must exist before the view model is created, because the view model receives this window
        /// as an argument.
        /// </summary>
        public RSW2_2014_List(short year)
        {
            // BuildLayout sets the title, size, styles and Content; InitializeComponent(false) then
            // finds the table in the name scope BuildLayout registered.
            BuildLayout();
            // The argument false is passed on to the generated initializer. The layout is already
            // built at this point, so this call only has to resolve the names that BuildLayout
            // registered.
            InitializeComponent(false);
            // Stored in the vm field and then set as DataContext, so every string Binding created
            // in BuildLayout resolves against this object from this point on.
            vm = new RSW2_2014_ListViewModel(this, year);
            DataContext = vm;
            // The handlers are attached after the DataContext is set, so by the time the window
            // opens or receives a key press, the view model already exists.
            Opened += Window_Shown;
            KeyDown += Window_KeyDown;
        }

        /// <summary>
        /// Must run before anything reads Content or the name scope. It creates a fresh NameScope,
        /// fills the grid, assigns Content, and only then attaches and completes the scope. Calling
        /// it twice would add every resource and style a second time.
        /// </summary>
        private void BuildLayout()
        {
            Title = "Расчеты по начисленным и уплаченным страховым взносам - Форма РСВ-2";
            Width = 1224;
            Height = 624;
            MinHeight = 580;
            // ParseBrush turns the hex string into an IBrush. The same helper feeds all the style
            // setters below, so the whole window uses one parsing path.
            Background = ParseBrush("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = ParseBrush("#0F172A");
            // The icon is loaded from an avares resource embedded in the application assembly. The
            // stream is opened when the window is built, so a missing asset fails here, inside the
            // constructor.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Resources are registered before the styles and the controls are created. The theme
            // brushes for this window are then already in place when the controls first look them
            // up.
            AddThemeResources();
            AddStyles();

            // A separate scope is used because the window is built in code. It is filled while the
            // tree is built and attached to the window at the end.
            var nameScope = new NameScope();

            // Three rows: an Auto header row sized to the heading text, then the remaining height
            // split 10:1. For example, if 550 px remain under the header, the table row gets 500
            // px and the bottom button row gets 50 px.
            var grid = new Grid { Margin = new Thickness(12) };
            grid.RowDefinitions.Add(new RowDefinition(0, GridUnitType.Auto));
            grid.RowDefinitions.Add(new RowDefinition(10, GridUnitType.Star));
            grid.RowDefinitions.Add(new RowDefinition(1, GridUnitType.Star));
            // The first column has the only star size, so its weight of 8 has no effect and it
            // takes all width left after the fixed 135 px column. At the default width of 1224,
            // the 12 px margins leave about 1200 px, and the first column gets about 1065 px.
            grid.ColumnDefinitions.Add(new ColumnDefinition(8, GridUnitType.Star));
            grid.ColumnDefinitions.Add(new ColumnDefinition(135, GridUnitType.Pixel));

            // The control has no Grid.Row or Grid.Column set, so it stays in the default cell: row
            // 0, column 0, the heading row over the table.
            var insurerText = new TextBlock
            {
                FontSize = 20,
                FontStyle = FontStyle.Normal,
                FontWeight = FontWeight.SemiBold,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(4, 0, 10, 0),
                TextAlignment = TextAlignment.Left,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Local values take precedence over style setters. The class therefore cannot change
            // FontSize 20, Wrap, the font weight or the alignment set above. It adds only the
            // foreground and the ellipsis trimming from the "title" style.
            insurerText.Classes.Add("title");
            // The heading text comes from the view model's InsurerText. Because wrapping is on, a
            // long value grows the Auto header row instead of being cut off.
            insurerText.Bind(TextBlock.TextProperty, new Binding("InsurerText"));
            grid.Children.Add(insurerText);

            // Binds the button to the SplitInsur command. The button sits in row 0, column 1,
            // beside the heading.
            var changeButton = CreateSideButton("SplitInsur", "Сменить", new Thickness(5, 10, 5, 10), "secondary");
            // Replaces the centred TextBlock that CreateSideButton set as content with one that is
            // aligned centre horizontally but keeps the same text and trimming.
            changeButton.Content = new TextBlock
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                Text = "Сменить",
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            Grid.SetColumn(changeButton, 1);
            grid.Children.Add(changeButton);

            // The local Margin and Padding override the "card" style's 0,0,0,16 margin and 24,20
            // padding. The style therefore supplies only the background, border, corner radius and
            // shadow.
            var card = new Border
            {
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(0)
            };
            card.Classes.Add("card");
            Grid.SetRow(card, 1);
            grid.Children.Add(card);

            // The table becomes the card's only child. It is registered under the same name it
            // carries in its own Name property, so the lookup by "Table1" returns this instance.
            var table = CreateTable();
            card.Child = table;
            nameScope.Register("Table1", table);

            // Aligned to the bottom, so the four buttons stack at the foot of the right column
            // beside the table. The panel has no "actions" class, so the StackPanel.actions button
            // styles do not reach these buttons; their height comes from CreateSideButton.
            var actions = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(0, 0, 5, 0),
                Orientation = Orientation.Vertical,
                VerticalAlignment = VerticalAlignment.Bottom
            };
            Grid.SetColumn(actions, 1);
            Grid.SetRow(actions, 1);
            grid.Children.Add(actions);

            // Print and edit get no IsEnabled binding, so they stay enabled whenever the window
            // is. The view model's commands decide what happens when nothing is selected.
            actions.Children.Add(CreateSideButton("printBtn", "Печать", new Thickness(5, 0, 0, 10), "secondary"));

            // This is the only side button with the "primary" class. Its enabled state follows
            // AddEnabled, the same flag that drives the matching context-menu item.
            var addButton = CreateSideButton("AddBtn", "Добавить", new Thickness(5, 0, 0, 10), "primary");
            addButton.Bind(InputElement.IsEnabledProperty, new Binding("AddEnabled"));
            actions.Children.Add(addButton);

            actions.Children.Add(CreateSideButton("EditBtn", "Изменить", new Thickness(5, 0, 0, 10), "secondary"));

            // Two classes are passed through params. The "secondary" styles apply first, and the
            // later "secondary danger" styles override the foreground and the hover and pressed
            // colours because they come further down the same collection.
            var deleteButton = CreateSideButton("DelBtn", "Удалить", new Thickness(5, 0, 0, 0), "secondary", "danger");
            deleteButton.Bind(InputElement.IsEnabledProperty, new Binding("DelEnabled"));
            actions.Children.Add(deleteButton);

            // The export button is the only button without a fixed width or MaxWidth. It sits in
            // row 2, column 0, under the table, and its label is the longest.
            var exportButton = new Button
            {
                Height = 35,
                Margin = new Thickness(5, 5, 0, 10),
                VerticalAlignment = VerticalAlignment.Center,
                Content = CreateButtonText("Запись в XML-файл")
            };
            exportButton.Classes.Add("secondary");
            // Wired to the same CreateXML command and ExportEnabled flag as the export item in the
            // table's context menu, so both entry points are enabled and disabled together.
            exportButton.Bind(Button.CommandProperty, new Binding("CreateXML"));
            exportButton.Bind(InputElement.IsEnabledProperty, new Binding("ExportEnabled"));
            Grid.SetColumn(exportButton, 0);
            Grid.SetRow(exportButton, 2);
            grid.Children.Add(exportButton);

            // Width 120 fits inside the 135 px column. Its 5 px left and right margins leave 5 px
            // of slack, so the stretch alignment has no visible effect.
            var closeButton = new Button
            {
                Height = 35,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 5, 10),
                MaxWidth = 120,
                Padding = new Thickness(6, 4, 6, 4),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 120,
                Content = CreateButtonText("Закрыть")
            };
            closeButton.Classes.Add("secondary");
            // Closing is left to the view model's CloseBtn command. No Click handler closes the
            // window here.
            closeButton.Bind(Button.CommandProperty, new Binding("CloseBtn"));
            Grid.SetColumn(closeButton, 1);
            Grid.SetRow(closeButton, 2);
            grid.Children.Add(closeButton);

            // Content is assigned before the name scope is attached. The scope is attached to the
            // window after the tree is in place, and the tree's names were already registered by
            // hand.
            Content = grid;

            // Attaching the scope to the window makes Find-style lookups from the window, such as
            // the one InitializeComponent performs, search this scope.
            NameScope.SetNameScope(this, nameScope);
            // Complete marks the scope as finished, which releases any pending name lookups. No
            // further Register calls may follow it on this scope.
            nameScope.Complete();
        }

        /// <summary>
        /// Builds the table, its context menu, a local text style and five columns. The caller
        /// registers and places the result. AutoGenerateColumns is off, so only the columns added
        /// here are shown, whatever properties the row objects have.
        /// </summary>
        private DataGrid CreateTable()
        {
            var table = new DataGrid
            {
                Name = "Table1",
                AutoGenerateColumns = false,
                IsReadOnly = true,
                Margin = new Thickness(6)
            };
            // Double-tap is handled in code-behind rather than through a command binding; the
            // handler is named PointerPressedHandlerTable1.
            table.DoubleTapped += PointerPressedHandlerTable1;
            table.Bind(DataGrid.ItemsSourceProperty, new Binding("Table1"));
            // Selection is bound twice: by index to Table1Index, and by item to Table1_Selected,
            // which is explicitly TwoWay so the user's choice reaches the view model.
            table.Bind(DataGrid.SelectedIndexProperty, new Binding("Table1Index"));
            table.Bind(DataGrid.SelectedItemProperty, new Binding("Table1_Selected") { Mode = BindingMode.TwoWay });

            // The menu items repeat the side buttons with the same command names and the same
            // enabled flags, so enabling rules only need to change in the view model.
            var addItem = new MenuItem { Header = "Добавить" };
            addItem.Bind(MenuItem.CommandProperty, new Binding("AddBtn"));
            addItem.Bind(InputElement.IsEnabledProperty, new Binding("AddEnabled"));

            var editItem = new MenuItem { Header = "Изменить" };
            editItem.Bind(MenuItem.CommandProperty, new Binding("EditBtn"));

            var deleteItem = new MenuItem { Header = "Удалить" };
            deleteItem.Bind(MenuItem.CommandProperty, new Binding("DelBtn"));
            deleteItem.Bind(InputElement.IsEnabledProperty, new Binding("DelEnabled"));

            var printItem = new MenuItem { Header = "Печать" };
            printItem.Bind(MenuItem.CommandProperty, new Binding("printBtn"));

            var exportItem = new MenuItem { Header = "Запись в XML-файл" };
            exportItem.Bind(MenuItem.CommandProperty, new Binding("CreateXML"));
            exportItem.Bind(InputElement.IsEnabledProperty, new Binding("ExportEnabled"));

            // The Separator splits the add, edit and delete group from print and export. The list
            // order is the order shown in the menu.
            table.ContextMenu = new ContextMenu
            {
                ItemsSource = new List<object> { addItem, editItem, deleteItem, new Separator(), printItem, exportItem }
            };

            // This style is added to the table's own Styles, so it reaches only TextBlocks inside
            // this table. Cell text then stays on one line and ends in an ellipsis instead of
            // making rows taller.
            table.Styles.Add(CreateStyle(x => x.OfType<TextBlock>(),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // The hidden ID column takes no space. The bound value stays available on the row
            // object for the view model.
            table.Columns.Add(new DataGridTextColumn
            {
                Binding = new Binding("ID"),
                Header = "ID",
                IsVisible = false,
                Width = DataGridLength.Auto
            });
            // The year, correction number and PFR-sum columns share the width left over after the
            // Auto column in equal star parts. The sum column never goes below 270 px, so a narrow
            // window gives the other two less.
            table.Columns.Add(new DataGridTextColumn
            {
                Binding = new Binding("Year"),
                Header = "Календарный год",
                Width = new DataGridLength(1, DataGridLengthUnitType.Star)
            });
            table.Columns.Add(new DataGridTextColumn
            {
                Binding = new Binding("CorrNum"),
                Header = "№ корр.",
                Width = new DataGridLength(1, DataGridLengthUnitType.Star)
            });
            table.Columns.Add(new DataGridTextColumn
            {
                Binding = new Binding("SumPFR"),
                Header = "Разд.1: Начислено взносов с 2014",
                MinWidth = 270,
                Width = new DataGridLength(1, DataGridLengthUnitType.Star)
            });
            // Sized to its content, so long OMS sums widen this column and shrink the three star
            // columns.
            table.Columns.Add(new DataGridTextColumn
            {
                Binding = new Binding("SumOMS"),
                Header = "Разд.1: Начислено взносов ОМС",
                Width = DataGridLength.Auto
            });

            return table;
        }

        /// <summary>
        /// Every side button gets the same fixed 120 x 35 size. Width and MaxWidth are equal, as
        /// are Height and MaxHeight, so stretch alignment cannot enlarge them. With 6 px padding on
        /// each side, about 108 px remain for the label before it is trimmed.
        /// </summary>
        private static Button CreateSideButton(string command, string text, Thickness margin, params string[] classes)
        {
            var button = new Button
            {
                Height = 35,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = margin,
                MaxHeight = 35,
                MaxWidth = 120,
                Padding = new Thickness(6, 4, 6, 4),
                Width = 120,
                Content = CreateButtonText(text)
            };
            // Calling with no classes leaves the button unstyled by the class-based button styles;
            // only the generic Button :disabled style still applies.
            button.Classes.AddRange(classes);
            // The command is bound by name against the DataContext. With a name the view model
            // lacks, the button gets no command and does nothing.
            button.Bind(Button.CommandProperty, new Binding(command));
            return button;
        }

        /// <summary>
        /// Centred, trimmed label used by every text button in this window. Text wider than the
        /// button ends in an ellipsis instead of wrapping.
        /// </summary>
        private static TextBlock CreateButtonText(string text)
        {
            return new TextBlock
            {
                TextAlignment = TextAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis,
                Text = text
            };
        }

        /// <summary>
        /// Adds to this window's Resources under keys the control theme looks up. Lookup walks from
        /// a control up to its window before reaching application resources, so inside this window
        /// these brushes take the place of the theme's. Fill and stroke share one value in each
        /// checked state.
        /// </summary>
        private void AddThemeResources()
        {
            // Each state group uses three values in order (normal, pointer over, pressed), so a
            // change to one state should be matched in its sibling keys.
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
        /// Wraps one ARGB value in a new brush and stores it under the key. Each call makes its own
        /// brush instance, even when two keys share a colour.
        /// </summary>
        private void AddBrushResource(string key, uint argb)
        {
            // FromUInt32 reads the value as 0xAARRGGBB, so the leading FF in every call makes the
            // brush fully opaque.
            Resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(argb) });
        }

        /// <summary>
        /// Styles are added in order, and when two matching styles of equal specificity set the
        /// same property, the later one wins. The "secondary danger" styles follow the plain
        /// "secondary" ones, and the ":disabled" overrides follow their base styles.
        /// </summary>
        private void AddStyles()
        {
            // The shadow string holds two shadows separated by a comma, each as x offset, y
            // offset, blur, spread and colour. For example, "0 1 2 0" is a 1 px downward offset
            // with a 2 px blur and no spread.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
                (Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                (Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1)),
                (Border.CornerRadiusProperty, new CornerRadius(16)),
                (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, ParseBrush("#E2E8F0"))));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            // Used by the heading. Only the foreground and trimming from this style reach it,
            // because the heading sets its other values locally.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // Class with a leading colon matches a pseudo-class, so this applies only while the
            // TextBlock is disabled, not when a class named ":disabled" is added.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Template() steps into the TextBox's control template, so the setter reaches the
            // inner PART_BorderElement. That border is what draws the edge, and a setter on the
            // TextBox itself would not override the theme's focus state there.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, ParseBrush("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC"))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("#F8FAFC"))));
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6)));
            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d)));
            Styles.Add(CreateStyle(x => x.OfType<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));
            // Primary buttons have no border and white text. Their hover and pressed backgrounds
            // are set on the template part below, not on the Button.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
                (TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // The theme draws hover and pressed backgrounds on PART_ContentPresenter, so the
            // override must target that part in the same pseudo-class. Setting Background on the
            // Button alone would be hidden while pointed at.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));
            // Secondary buttons have a 1 px border and size-13 text. This is the base that the
            // delete button's "danger" styles further down build on.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
                (TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.FontSizeProperty, 13d),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
                (Layoutable.WidthProperty, 32d),
                (Layoutable.HeightProperty, 32d),
                (TemplatedControl.PaddingProperty, new Thickness(0))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#334155"))));
            // This rule matches any disabled Button whatever its classes, so bound IsEnabled flags
            // such as AddEnabled and DelEnabled show as half opacity.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                (TemplatedControl.FontSizeProperty, 12d)));
            // Matches only buttons that carry both classes, like the delete button. Because it
            // comes after the plain "secondary" style, its foreground replaces the secondary one.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                (TemplatedControl.ForegroundProperty, ParseBrush("#DC2626"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
                (TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                (TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));
            // Child() matches only direct Button children of a StackPanel with class "actions";
            // buttons nested deeper are not affected.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36d)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            Styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));
            // Horizontal lines only. Because the table's own style removes wrapping, each row
            // keeps at least the 36 px minimum height set for DataGridRow below.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6"))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                (TemplatedControl.FontSizeProperty, 12d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 38d),
                (TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
                (Layoutable.MinHeightProperty, 36d)));
            // Hover and selection colour the row template's BackgroundRectangle. Opacity is forced
            // to 1 so the theme's partial opacity does not lighten the fill.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#F1F5F9")),
                (Visual.OpacityProperty, 1d)));
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#E6EEFF")),
                (Visual.OpacityProperty, 1d)));
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));
            // Applies to every TextBlock inside any DataGrid, including header text. The column
            // headers' own foreground comes from the DataGridColumnHeader style.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0)),
                (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));
            // The family string is a fallback list, used in order, so the first installed font in
            // it renders the text.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal)));
            // The transparent background is set both on the TextBox and on its template border;
            // the border part draws over the control's own background.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0))));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                (TemplatedControl.PaddingProperty, new Thickness(6))));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9"))));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));
            Styles.Add(CreateStyle(x => x.OfType<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d)));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));
            // Applies to every Label. The "field" style above adds padding and margin only to
            // labels that carry that class.
            Styles.Add(CreateStyle(x => x.OfType<Label>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                (Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Builds one Style from a selector function and a list of property and value pairs,
        /// keeping their order. With no pairs it returns a style that matches but sets nothing.
        /// </summary>
        private static Style CreateStyle(Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            var style = new Style(selector);
            // Each tuple becomes one Setter. Values are stored as given, so the double literals
            // such as 20d must match the property type.
            foreach (var (property, value) in setters)
            {
                style.Setters.Add(new Setter(property, value));
            }
            return style;
        }

        /// <summary>
        /// Accepts the "#RRGGBB" and "#AARRGGBB" hex forms and known colour names such as
        /// "Transparent", as the styles above use.
        /// </summary>
        private static IBrush ParseBrush(string color)
        {
            return Brush.Parse(color);
        }
    }
}
