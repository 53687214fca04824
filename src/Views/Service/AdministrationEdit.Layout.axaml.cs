/*
 * Builds the administration window entirely in code: BuildLayout sets the window's own properties,
 * fills its resources and styles, then creates a two-row grid with a card of labelled fields on
 * top and a button footer below. The three text boxes, the role combo box and the save button get
 * their values through bindings to the paths nameTextBox, loginTextBox, passwordTextBox, roleDDL
 * and Add_Btn. Those paths resolve against whatever DataContext the window is given, so this file
 * only shapes and styles the view. AddResources and AddStyles change the window's Resources and
 * Styles collections, which are the only state the helpers share.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using System;
using System.Reactive;

namespace PU.Views.Service
{
    // класс представления администрирования
    // Выполняет назначение роли пользователю
    public partial class AdministrationEdit : Window
    {
        /// <summary>
        /// Assembles the window in one pass: window properties first, then resources and styles,
        /// then the control tree assigned to Content. Each call adds every resource key again, so a
        /// second call on the same window would make the resource dictionary reject the duplicate
        /// keys. It would also append a second copy of every style.
        /// </summary>
        private void BuildLayout()
        {
            Title = "Администрирование";
            MaxHeight = 800;
            // Height follows the content but is capped by MaxHeight at 800, while Width stays
            // fixed at 480. With CanResize off, the user cannot change either value.
            SizeToContent = SizeToContent.Height;
            Width = 480;
            // ParseBrush reads "#RRGGBB" strings. Here red F1, green F5 and blue F9 give a light
            // grey window background that shows around the card's 20-unit margin.
            Background = ParseBrush("#F1F5F9");
            CanResize = false;
            // The "#Inter" fragment names the font family inside the Avalonia.Fonts.Inter assets.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = ParseBrush("#0F172A");
            // AssetLoader.Open throws if no asset is embedded at this avares URI, so a missing
            // icon stops the window from being built.
            Icon = new WindowIcon(AssetLoader
                .Open(new Uri("avares://PU/Assets/Logo_DORLATO.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Both helpers run before any control exists, so the brushes and styles are already in
            // the window when the tree is attached. AddResources comes first, but neither call
            // reads what the other adds.
            AddResources();
            AddStyles();

            // The star row takes the space left after the Auto footer row has its natural height.
            // With SizeToContent.Height, the window height works out to the card plus the footer,
            // up to the 800 cap.
            var root = new Grid { RowDefinitions = new RowDefinitions("*,Auto") };
            Content = root;

            // карточка с полями пользователя
            var card = new Border
            {
                Margin = new Thickness(20),
                VerticalAlignment = VerticalAlignment.Top
            };
            // The "card" style also sets Margin to (0,0,0,16). In Avalonia a local value outranks
            // a style setter, so the Margin of 20 set just above stays in force. Only the style's
            // background, border, corner radius, padding and shadow take effect.
            card.Classes.Add("card");
            Grid.SetRow(card, 0);
            root.Children.Add(card);

            // The first column is a fixed 90 units for the captions and the second takes the rest
            // of the card's width. The four 48-unit rows hold the fields, and the fifth Auto row
            // has no children, so it takes no height.
            var fields = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("90,*"),
                RowDefinitions = new RowDefinitions("48,48,48,48,Auto")
            };
            Grid.SetRow(fields, 0);
            Grid.SetColumn(fields, 0);
            card.Child = fields;

            // CreateLabel sets only the row, so every caption stays in column 0, the attached
            // property's default. The order of these calls has no effect on placement because each
            // row is given explicitly.
            fields.Children.Add(CreateLabel("Имя", 0));
            fields.Children.Add(CreateLabel("Логин", 1));
            fields.Children.Add(CreateLabel("Пароль", 2));
            fields.Children.Add(CreateLabel("Роль", 3));

            // Each text box lands in column 1 of the same row as its caption. It is bound to a
            // property of that name on the DataContext.
            fields.Children.Add(CreateInput("nameTextBox", 0));
            fields.Children.Add(CreateInput("loginTextBox", 1));
            fields.Children.Add(CreateInput("passwordTextBox", 2));

            // The combo box is built inline rather than through CreateInput because it binds
            // SelectedIndex, not Text. It does not take the "input" class; the type-wide ComboBox
            // style further down gives it the same 36-unit height, 8-unit corners and colours as
            // the text boxes.
            var roleComboBox = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetRow(roleComboBox, 3);
            Grid.SetColumn(roleComboBox, 1);
            // SelectedIndex binds two-way by default, so roleDDL carries a zero-based position in
            // the list below, not a role name. A value of -1 leaves nothing selected.
            roleComboBox.Bind(SelectingItemsControl.SelectedIndexProperty, new Binding("roleDDL"));
            // Item order defines the value sent to roleDDL: 0 selects the first entry, 1 the
            // second and 2 the third. Inserting or reordering items changes what every stored
            // index means.
            roleComboBox.ItemsSource = new[]
            {
                new ComboBoxItem { Content = "Администратор" },
                new ComboBoxItem { Content = "Менеджер" },
                new ComboBoxItem { Content = "Пользователь" }
            };
            fields.Children.Add(roleComboBox);

            // нижняя панель с кнопками
            var footer = new Border
            {
                Padding = new Thickness(20, 14, 20, 14),
                Background = ParseBrush("#FFFFFF"),
                BorderBrush = ParseBrush("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0)
            };
            // The Thickness order is left, top, right, bottom, so (0,1,0,0) draws only a one-unit
            // line along the top edge. That line separates the footer from the card area.
            Grid.SetRow(footer, 1);
            root.Children.Add(footer);

            // Right alignment packs the buttons against the footer's right padding. Spacing puts
            // 10 units between neighbouring buttons.
            var buttons = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };
            footer.Child = buttons;

            var cancelButton = new Button { Content = "Отмена", IsVisible = false };
            cancelButton.Classes.Add("secondary");
            buttons.Children.Add(cancelButton);

            // The "primary" style fixes the height at 40 with 28-unit side padding, and MinWidth
            // keeps the button at least 120 wide whatever its caption.
            var saveButton = new Button { MinWidth = 120 };
            saveButton.Classes.Add("primary");
            // The Command comes from the Add_Btn path. When the bound command reports it cannot
            // execute, the button is disabled and the Button ":disabled" style fades it to half
            // opacity.
            saveButton.Bind(Button.CommandProperty, new Binding("Add_Btn"));
            saveButton.Content = "Сохранить";
            buttons.Children.Add(saveButton);
        }

        /// <summary>
        /// Builds a caption TextBlock for a given grid row. Its "label" class gives 13-point grey
        /// text with no wrapping and ellipsis trimming, so a caption wider than the 90-unit column
        /// ends in "…" instead of spilling into the input column.
        /// </summary>
        private static TextBlock CreateLabel(string text, int row)
        {
            var label = new TextBlock { Text = text };
            label.Classes.Add("label");
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Builds a TextBox in column 1 of the given row, styled by the "input" class and bound by
        /// name. The caller supplies the binding path, so the method works for any string property
        /// on the DataContext.
        /// </summary>
        private static TextBox CreateInput(string bindingPath, int row)
        {
            var input = new TextBox { VerticalAlignment = VerticalAlignment.Center };
            Grid.SetRow(input, row);
            Grid.SetColumn(input, 1);
            input.Classes.Add("input");
            // TextBox.Text binds two-way by default in Avalonia. Typing therefore writes back to
            // the named property, and changes to that property update the box.
            input.Bind(TextBox.TextProperty, new Binding(bindingPath));
            return input;
        }

        /// <summary>
        /// Thin wrapper over Brush.Parse that accepts "#RRGGBB", "#AARRGGBB" or a named colour such
        /// as "Transparent". A string it cannot read as a colour throws instead of producing a
        /// default brush.
        /// </summary>
        private static IBrush ParseBrush(string color) => Brush.Parse(color);

        /// <summary>
        /// Stores a solid brush under a resource key in this window. Controls inside the window
        /// find it before any application-level resource with the same key, because resource lookup
        /// walks up from the control to the window first.
        /// </summary>
        private void AddBrushResource(string key, uint argb)
        {
            // FromUInt32 reads the value as 0xAARRGGBB. For example, 0xFF0052FF gives alpha FF
            // (fully opaque), red 00, green 52 and blue FF.
            Resources.Add(key, new SolidColorBrush(Color.FromUInt32(argb)));
        }

        /// <summary>
        /// Turns a selector builder and a list of property/value pairs into one Style. Each value
        /// must suit the property it is paired with, which is why sizes are written as doubles such
        /// as 36d.
        /// </summary>
        private void AddStyle(Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters)
        {
            // Style invokes the selector function itself to build the Selector, starting from an
            // empty selector. The lambdas below therefore always begin with OfType.
            var style = new Style(selector);
            foreach (var (property, value) in setters)
                style.Setters.Add(new Setter(property, value));
            // Each style is appended to the window's Styles. When two styles match the same
            // control and set the same property, the one added later wins. This is why the
            // combined styles such as "secondary danger" are added after their base classes.
            Styles.Add(style);
        }

        /// <summary>
        /// Registers brushes under resource keys, in a palette of blue for checked or active
        /// states, darker blues for hover and press, and greys for borders and unchecked strokes. A
        /// control theme that looks up these keys inside this window gets these brushes in place of
        /// its own.
        /// </summary>
        private void AddResources()
        {
            // The blues step from 0xFF0052FF at rest to 0xFF0043D6 on pointer-over and 0xFF0037B3
            // when pressed. The same three steps recur for radio buttons and toggle switches, so a
            // colour change has to be made at each key.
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
            // These TextControl keys cover text-box borders and backgrounds per state. The "input"
            // style below also sets a local-style border and background, and the focus border is
            // set again on PART_BorderElement.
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
        /// Adds styles for many control types and class names in one place. Whether a style takes
        /// effect depends only on a control's type and the classes it carries, so adding a class
        /// such as "primary" or "card" to a new control is enough to restyle it.
        /// </summary>
        private void AddStyles()
        {
            // "card" draws a white panel with a one-unit light border, 16-unit rounded corners and
            // 24/20 inner padding. The shadow string lists two shadows as offsetX offsetY blur
            // spread colour, with colours in #AARRGGBB form, so 0A and 0D are low alpha values.
            AddStyle(x => x.OfType<Border>().Class("card"),
                (Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                (Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1)),
                (Border.CornerRadiusProperty, new CornerRadius(16)),
                (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));

            // A "divider" border is a one-unit-high bar filled with the border grey. It renders as
            // a thin horizontal rule when stretched across its container.
            AddStyle(x => x.OfType<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, ParseBrush("#E2E8F0")));

            // "h1" and "title" differ only in size (20 and 15) and in title's vertical centring.
            // Both refuse to wrap and trim with an ellipsis, so long headings stay on one line.
            AddStyle(x => x.OfType<TextBlock>().Class("h1"),
                (TextBlock.FontSizeProperty, 20d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(x => x.OfType<TextBlock>().Class("title"),
                (TextBlock.FontSizeProperty, 15d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(x => x.OfType<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // Class(":disabled") matches the disabled pseudo-class. Labels inside a disabled
            // container drop to half opacity on top of the base "label" style.
            AddStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            AddStyle(x => x.OfType<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // Unlike the other text classes, "hint" wraps. It also adds a 4-unit top margin to sit
            // just below the field it describes.
            AddStyle(x => x.OfType<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // MinHeight 36 keeps every input box the same height, and the padding of (10,7,10,7)
            // with centred content keeps the single line of text vertically centred inside it.
            AddStyle(x => x.OfType<TextBox>().Class("input"),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Template() reaches into the TextBox's own template and targets the Border named
            // PART_BorderElement. If the active theme's template has no element by that name, this
            // focus colour simply matches nothing.
            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, ParseBrush("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1)));

            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6));

            AddStyle(x => x.OfType<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));

            // Read-only boxes are tinted in two places: on the TextBox itself and on its template
            // border. The template rule covers the case where that border paints its own
            // background instead of the control's.
            AddStyle(x => x.OfType<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));

            AddStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("#F8FAFC")));

            // This ComboBox style has no class filter, so it reaches every ComboBox in the window,
            // including the role selector. Its horizontal padding of 10 and no vertical padding
            // line the text up with the input boxes.
            AddStyle(x => x.OfType<ComboBox>(),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));

            AddStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6));

            AddStyle(x => x.OfType<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d));

            AddStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            // Date pickers get a fixed width of 170 rather than stretching. Their disabled state
            // fades to 0.5, while text boxes and combo boxes fade to 0.6.
            AddStyle(x => x.OfType<CalendarDatePicker>(),
                (Layoutable.WidthProperty, 170d),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.FontSizeProperty, 14d));

            AddStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            // Check boxes use 13-point text and radio buttons 14-point. Both are vertically
            // centred so they line up with neighbouring inputs in a grid row.
            AddStyle(x => x.OfType<CheckBox>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            AddStyle(x => x.OfType<RadioButton>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));

            // Tab headers are at least 40 high with 14-unit side padding and a 4-unit gap on the
            // right between neighbouring tabs.
            AddStyle(x => x.OfType<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 40d),
                (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));

            // "primary" buttons are filled blue with white semibold text and no border, 40 high
            // with 10-unit corners.
            AddStyle(x => x.OfType<Button>().Class("primary"),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            // Hover and press colours are set on the template's ContentPresenter named
            // PART_ContentPresenter, the element these selectors reach through Template(). Setting
            // TextBlock.Foreground there, an inherited property, keeps the caption white inside
            // it.
            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));

            // "secondary" buttons are white with a one-unit grey border, 36 high and 13-point.
            // They are slightly shorter than primary ones.
            AddStyle(x => x.OfType<Button>().Class("secondary"),
                (Layoutable.HeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.FontSizeProperty, 13d),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            // "icon" buttons are 36 units square with no padding. The next rule shrinks any
            // PathIcon nested at any depth inside one to 12 by 12 in a dark grey.
            AddStyle(x => x.OfType<Button>().Class("icon"),
                (Layoutable.WidthProperty, 36d),
                (Layoutable.HeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(0)));

            AddStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#334155")));

            // This applies to every disabled Button whatever its classes. It fades primary,
            // secondary and icon buttons alike to half opacity.
            AddStyle(x => x.OfType<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));

            // Tooltips are inverted, with white 12-point text on the darkest text colour, no
            // border and 8-unit corners.
            AddStyle(x => x.OfType<ToolTip>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                (TemplatedControl.FontSizeProperty, 12d));

            // "danger" only changes colours when combined with "secondary". A button needs both
            // classes, and because this style is added after the plain secondary one, its red
            // foreground overrides the dark one.
            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                (TemplatedControl.ForegroundProperty, ParseBrush("#DC2626")));

            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
                (TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                (ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                (TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));

            // Child() matches only buttons that sit directly in a StackPanel with class "actions",
            // not buttons nested deeper. Such buttons are 40 high and stretch across the panel.
            AddStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));

            // A panel with both "actions" and "compact" matches this rule as well as the previous
            // one. It comes later, so its height of 36 replaces 40.
            AddStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36d));

            // "colhead" is centred, semibold 12-point grey text, and "rowhead" is left-margined
            // 13-point text that wraps. These are for column and row captions in a grid of values.
            AddStyle(x => x.OfType<TextBlock>().Class("colhead"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            // Descendant() reaches NumericUpDown controls at any depth inside a Grid classed
            // "matrix". It gives each one 4-unit side margins and right-aligned numbers.
            AddStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

            // DataGrids draw only horizontal grid lines in a very light grey and no outer border,
            // on a white background.
            AddStyle(x => x.OfType<DataGrid>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6")));

            // NthChild(2, 0) matches rows at positions 2n, so the 2nd, 4th and 6th rows get the
            // light tint, while odd rows keep the white RowBackground set above.
            AddStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));

            AddStyle(x => x.OfType<DataGridColumnHeader>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                (TemplatedControl.FontSizeProperty, 12d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 38d),
                (TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)));

            AddStyle(x => x.OfType<DataGridRow>(),
                (Layoutable.MinHeightProperty, 36d));

            // Hover and selection colour the row template's Rectangle named BackgroundRectangle.
            // Opacity is forced to 1 so the fill shows at full strength.
            AddStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Avalonia.Controls.Shapes.Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#F1F5F9")),
                (Visual.OpacityProperty, 1d));

            AddStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Avalonia.Controls.Shapes.Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#E6EEFF")),
                (Visual.OpacityProperty, 1d));

            AddStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));

            AddStyle(x => x.OfType<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            // Every TextBlock inside a DataGrid, in cells and headers alike, gets 13-point dark
            // text unless a later or more specific style overrides it.
            AddStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            // "field" labels have no padding and an 8-unit top margin, giving a gap above each
            // caption when they are stacked in a column.
            AddStyle(x => x.OfType<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0)),
                (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));

            AddStyle(x => x.OfType<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            // "error" and "req" share the red semibold 13-point look. Only "error" trims long text
            // with an ellipsis.
            AddStyle(x => x.OfType<TextBlock>().Class("error"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));

            AddStyle(x => x.OfType<TextBlock>().Class("req"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.FontWeightProperty, FontWeight.SemiBold),
                (TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap));

            // The font family string is a fallback list. The first of these fonts installed on the
            // machine is used, ending in the generic monospace family.
            AddStyle(x => x.OfType<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal));

            // "viewer" makes a TextBox look like plain text. Both the control background and its
            // template border are made transparent, and the border thickness drops to 0.
            AddStyle(x => x.OfType<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4)));

            AddStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0)));

            // "list" ListBoxes get the same white, bordered, 16-unit-rounded panel look as cards.
            // Their items get 12/9 padding and 8-unit corners.
            AddStyle(x => x.OfType<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(16)),
                (TemplatedControl.PaddingProperty, new Thickness(6)));

            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));

            // Hover and selection backgrounds for list items go on each item's
            // PART_ContentPresenter. They use the same light grey and light blue as the DataGrid
            // rows.
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")));

            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));

            // Progress bars fill in the primary blue on a grey track with 4-unit corners.
            AddStyle(x => x.OfType<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));

            AddStyle(x => x.OfType<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));

            // Width and height of 40 with a corner radius of 20, exactly half the side, make a
            // "round" button a circle.
            AddStyle(x => x.OfType<Button>().Class("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold));

            // A "bar" menu is white with only a one-unit bottom border. Its items take 13-point
            // dark text through the Descendant rule that follows.
            AddStyle(x => x.OfType<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));

            AddStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));
        }
    }
}
