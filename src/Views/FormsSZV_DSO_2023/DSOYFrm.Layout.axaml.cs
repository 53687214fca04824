/*
 * Builds a fixed-width dialog window entirely in code. It has a heading, a scrollable card and a
 * footer. The card holds three mutually exclusive radio options and two date rows, and the footer
 * holds a single save button. Every input and the button are wired by binding path to properties
 * and a command on the window's DataContext. InitializeLayout drives the build: it first fills the
 * window's Resources and Styles, then constructs the control tree and calls CreateDatePicker once
 * per date row. CreateStyle, Set, Paint and AddBrushResource are small helpers that let the long
 * colour and style tables be written as nested expressions.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsSZV_DSO_2023 {
    public partial class DSOYFrm : Avalonia.Controls.Window {
        /// <summary>
        /// Sets window properties, registers resources and styles, and builds the control tree in
        /// one pass. Call it once per window: AddBrushResources uses Resources.Add, which, like
        /// dictionary Add, rejects a key already present. The bindings created here resolve against
        /// whatever DataContext the window gets.
        /// </summary>
        private void InitializeLayout() {
            Title = "ДСОУ";
            Width = 700;
            // Background and Foreground are given as hex strings through Paint. Foreground is
            // inherited, so text that sets no colour of its own uses this value.
            Background = Paint("#F1F5F9");
            // The avares URI points into the assets of the Avalonia.Fonts.Inter package, and the
            // part after '#' names the family to load from that folder.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Paint("#0F172A");
            // AssetLoader.Open reads an asset embedded in the PU assembly. A missing icon fails
            // here, while the window is being constructed.
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Width stays at 700 and only height follows content. MaxHeight caps it, so if the
            // content wants 1000 the window stops at 800, and the star-sized middle row shrinks
            // and scrolls.
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            // Brush resources and styles are registered on the window itself, so every control
            // built below finds them by key or selector while walking up the tree.
            AddBrushResources();
            AddWindowStyles();

            // Header and footer rows are Auto and only row 1 is star-sized. When MaxHeight limits
            // the window, only the scrolling body loses space and the footer button stays visible.
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
            Content = root;

            // The 28-unit side margin matches the body's outer margin and the footer's padding, so
            // the left edges of header, card and footer line up.
            var header = new TextBlock {
                Margin = new Thickness(28, 20, 28, 14),
                Text = "ДСОУ"
            };
            // The "h1" class picks up the window style: 20 units, semibold, one line with an
            // ellipsis when the title is too long.
            header.Classes.Add("h1");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // Disabling horizontal scrolling makes the ScrollViewer measure its content at the
            // viewport width. Without this, the wrapping text of the third radio option would grow
            // sideways instead of wrapping.
            var scroll = new ScrollViewer {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            Grid.SetRow(scroll, 1);
            root.Children.Add(scroll);

            var outerPanel = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
            scroll.Content = outerPanel;

            // The "card" class (see AddWindowStyles) gives this border its white fill, rounded
            // border, padding, shadow and 16-unit bottom margin.
            var card = new Border();
            card.Classes.Add("card");
            outerPanel.Children.Add(card);

            var cardPanel = new StackPanel { Spacing = 8 };
            card.Child = cardPanel;

            // Column 0 is fixed at 80 for the short date labels and column 1 takes the rest for
            // the pickers. The three Auto rows hold the radio options, and the two fixed 44-unit
            // rows give both date rows equal height.
            var grid = new Grid {
                ColumnDefinitions = new ColumnDefinitions("80,*"),
                RowDefinitions = new RowDefinitions("Auto,Auto,Auto,44,44")
            };
            cardPanel.Children.Add(grid);

            // All three radio buttons share GroupName "punkt", so checking one clears the others.
            var leading = new RadioButton {
                Content = "в ведущих профессиях",
                GroupName = "punkt",
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center
            };
            // Spanning both columns keeps the option text from being squeezed into the 80-unit
            // label column.
            Grid.SetColumnSpan(leading, 2);
            Grid.SetRow(leading, 0);
            // IsChecked binds two-way by default, so each option's state is read from and written
            // back to its own property (ISCHECKED1, ISCHECKED2, ISCHECKED3). Exclusivity comes
            // from the group, not from the view model.
            leading.Bind(ToggleButton.IsCheckedProperty, new Binding("ISCHECKED1"));
            grid.Children.Add(leading);

            var nonLeading = new RadioButton {
                Content = "в неведущих профессиях",
                GroupName = "punkt",
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center
            };
            Grid.SetColumnSpan(nonLeading, 2);
            Grid.SetRow(nonLeading, 1);
            nonLeading.Bind(ToggleButton.IsCheckedProperty, new Binding("ISCHECKED2"));
            grid.Children.Add(nonLeading);

            // Unlike the first two options, the long caption is a wrapping TextBlock. The bottom
            // margin of 8 separates it from the first date row.
            var miningList = new RadioButton {
                GroupName = "punkt",
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 8),
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Content = new TextBlock {
                    TextWrapping = TextWrapping.Wrap,
                    Text = "по Списку N 1 (раздел I \"Горные работы\", подраздел 1, пункты \"а\", \"б\", \"г\" \"д\", \"е\")'"
                }
            };
            Grid.SetColumnSpan(miningList, 2);
            Grid.SetRow(miningList, 2);
            miningList.Bind(ToggleButton.IsCheckedProperty, new Binding("ISCHECKED3"));
            grid.Children.Add(miningList);

            // No column is set, so this label sits in column 0 of row 3, next to the "datefrom"
            // picker.
            var fromLabel = new TextBlock {
                Text = "С",
                VerticalAlignment = VerticalAlignment.Center
            };
            // The "label" style makes it 13 units, grey, single-line with an ellipsis, and
            // vertically centred within the 44-unit row.
            fromLabel.Classes.Add("label");
            Grid.SetRow(fromLabel, 3);
            grid.Children.Add(fromLabel);

            // CreateDatePicker puts the picker in column 1 of the given row. The row passed here
            // must match the row of its label.
            grid.Children.Add(CreateDatePicker(3, "datefrom"));

            var toLabel = new TextBlock {
                Text = "По",
                VerticalAlignment = VerticalAlignment.Center
            };
            toLabel.Classes.Add("label");
            Grid.SetRow(toLabel, 4);
            grid.Children.Add(toLabel);

            // Same construction as the first picker, for row 4 and the "dateto" property.
            grid.Children.Add(CreateDatePicker(4, "dateto"));

            // Only the top edge has a border, which draws one line between the scrolling body and
            // the footer.
            var footer = new Border {
                Background = Paint("#FFFFFF"),
                BorderBrush = Paint("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14)
            };
            // The footer sits in root row 2, outside the ScrollViewer, so it does not scroll with
            // the card.
            Grid.SetRow(footer, 2);
            root.Children.Add(footer);

            // The empty star column takes the spare width and pushes the Auto column, and so the
            // buttons, to the right edge.
            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footer.Child = footerGrid;

            var buttons = new StackPanel {
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };
            Grid.SetColumn(buttons, 1);
            footerGrid.Children.Add(buttons);

            // MinWidth keeps the button at least 120 wide even though its caption is shorter.
            var saveButton = new Button {
                Content = "Сохранить",
                MinWidth = 120,
                VerticalAlignment = VerticalAlignment.Center
            };
            // The "primary" class supplies the filled accent colour, and its pointer-over and
            // pressed colours come from the template-level styles in AddWindowStyles.
            saveButton.Classes.Add("primary");
            // The command comes from the SaveToDB property of the DataContext. When that command
            // reports CanExecute false, the button becomes disabled and the Button ":disabled"
            // style dims it to 0.5 opacity.
            saveButton.Bind(Button.CommandProperty, new Binding("SaveToDB"));
            buttons.Children.Add(saveButton);
        }

        /// <summary>
        /// Builds one date picker for the given grid row, bound to bindingPath. Each call creates
        /// its own style objects and its own theme include, so the two pickers share no style
        /// instances.
        /// </summary>
        private CalendarDatePicker CreateDatePicker(int row, string bindingPath) {
            // Left alignment keeps the picker at its natural width rather than stretching across
            // column 1. The watermark shows the expected date format while SelectedDate is empty.
            var picker = new CalendarDatePicker {
                Background = Paint("Transparent"),
                BorderBrush = Paint("#E2E8F0"),
                BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Watermark = "дд.мм.гггг"
            };
            Grid.SetColumn(picker, 1);
            Grid.SetRow(picker, row);
            // SelectedDate is a nullable DateTime, so a null source value leaves the picker empty
            // with its watermark shown.
            picker.Bind(CalendarDatePicker.SelectedDateProperty, new Binding(bindingPath));

            picker.Styles.Add(new StyleInclude(new Uri("avares://PU/")) {
                Source = new Uri("avares://Citrus.Avalonia/Citrus.xaml")
            });
            // The styles below are added after the include. When matching styles have the same
            // priority, Avalonia applies the later one, so these settings take effect over the
            // theme's. Child() limits the match to a Grid that is the direct child of the button
            // named PART_Button.
            picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>(),
                Set(Layoutable.MarginProperty, new Thickness(2)),
                Set(Layoutable.MinWidthProperty, 25.0),
                Set(Layoutable.MinHeightProperty, 30.0)));
            // Giving the button itself the same minimum size as its inner grid keeps both at least
            // 25 by 30.
            picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button"),
                Set(Layoutable.MinWidthProperty, 25.0),
                Set(Layoutable.MinHeightProperty, 30.0)));
            // Descendant() matches text blocks at any depth inside that grid and centres them both
            // ways.
            picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<TextBlock>(),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // Only the Border named "Background" inside the button's grid is painted white.
            picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Border>().Name("Background"),
                Set(Border.BackgroundProperty, Paint("White"))));
            // This selector is not scoped to PART_Button: it matches any Border named "Background"
            // within the picker's style scope.
            picker.Styles.Add(CreateStyle(x => x.OfType<Border>().Name("Background"),
                Set(Border.BorderThicknessProperty, new Thickness(14))));
            // Rectangles inside the picker's button are filled with the same accent value used for
            // primary buttons and checked controls.
            picker.Styles.Add(CreateStyle(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Rectangle>(),
                Set(Shape.FillProperty, Paint("#0052FF"))));
            return picker;
        }

        /// <summary>
        /// Registers solid brushes under resource keys that theme control templates look up, so
        /// controls in this window find these entries before application-level ones. Keys are
        /// grouped by control: check box, radio button, text controls, combo box, tab item, scroll
        /// bar and toggle switch. Within a group they cover rest, pointer-over, pressed, checked
        /// and disabled states. Each value is a 32-bit ARGB number with alpha in the top byte. For
        /// example, 0xFF0052FF splits into alpha FF (opaque), red 00, green 52 and blue FF.
        /// </summary>
        private void AddBrushResources() {
            // Fill and stroke of the checked box share one value, so the border merges into the
            // fill and the box reads as one solid square.
            AddBrushResource("CheckBoxCheckBackgroundFillChecked", 0xFF0052FFu);
            AddBrushResource("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FFu);
            AddBrushResource("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6u);
            AddBrushResource("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6u);
            AddBrushResource("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3u);
            AddBrushResource("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3u);
            // The unchecked states set only stroke colours, so the unchecked box keeps the theme's
            // own fill.
            AddBrushResource("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1u);
            AddBrushResource("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8u);
            // As with the check box, checked stroke and fill of the outer ellipse share one value
            // in each state.
            AddBrushResource("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FFu);
            AddBrushResource("RadioButtonOuterEllipseCheckedFill", 0xFF0052FFu);
            AddBrushResource("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6u);
            AddBrushResource("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6u);
            AddBrushResource("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3u);
            AddBrushResource("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3u);
            AddBrushResource("RadioButtonOuterEllipseStroke", 0xFFCBD5E1u);
            AddBrushResource("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8u);
            // The text-control border steps through separate values for rest, pointer-over and
            // focus. The focused border uses the same accent as checked controls.
            AddBrushResource("TextControlBorderBrush", 0xFFE2E8F0u);
            AddBrushResource("TextControlBorderBrushPointerOver", 0xFFCBD5E1u);
            AddBrushResource("TextControlBorderBrushFocused", 0xFF0052FFu);
            // The background stays the same opaque value at rest, under the pointer and when
            // focused, so hovering or focusing changes only the border.
            AddBrushResource("TextControlBackground", 0xFFFFFFFFu);
            AddBrushResource("TextControlBackgroundPointerOver", 0xFFFFFFFFu);
            AddBrushResource("TextControlBackgroundFocused", 0xFFFFFFFFu);
            AddBrushResource("TextControlBackgroundDisabled", 0xFFF1F5F9u);
            AddBrushResource("TextControlBorderBrushDisabled", 0xFFE2E8F0u);
            AddBrushResource("TextControlPlaceholderForeground", 0xFF64748Bu);
            AddBrushResource("ComboBoxBorderBrush", 0xFFE2E8F0u);
            AddBrushResource("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1u);
            AddBrushResource("ComboBoxBackground", 0xFFFFFFFFu);
            AddBrushResource("ComboBoxBackgroundPointerOver", 0xFFFFFFFFu);
            // The selected tab header's text and its pipe share one value. The unselected header
            // uses a muted foreground that changes on pointer-over.
            AddBrushResource("TabItemHeaderForegroundSelected", 0xFF0052FFu);
            AddBrushResource("TabItemHeaderSelectedPipeFill", 0xFF0052FFu);
            AddBrushResource("TabItemHeaderForegroundUnselected", 0xFF64748Bu);
            AddBrushResource("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172Au);
            AddBrushResource("ScrollBarThumbFill", 0xFFCBD5E1u);
            AddBrushResource("ScrollBarThumbFillPointerOver", 0xFF94A3B8u);
            // Toggle-switch "on" fills follow the same three-step rest, pointer-over and pressed
            // sequence as the checked check-box and radio-button entries.
            AddBrushResource("ToggleSwitchFillOn", 0xFF0052FFu);
            AddBrushResource("ToggleSwitchFillOnPointerOver", 0xFF0043D6u);
            AddBrushResource("ToggleSwitchFillOnPressed", 0xFF0037B3u);
            AddBrushResource("ToggleSwitchStrokeOff", 0xFFCBD5E1u);
            AddBrushResource("ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8u);
            AddBrushResource("ToggleSwitchKnobFillOff", 0xFF64748Bu);
            AddBrushResource("ToggleSwitchKnobFillOffPointerOver", 0xFF334155u);
        }

        /// <summary>
        /// Adds window-wide styles keyed by control type, class and pseudoclass; any control in
        /// this window matching a selector receives the setters. The layout above assigns the
        /// classes card, h1, label and primary, and the type-only rules apply to every control of
        /// that type. Where two rules match the same control and property, the one added later here
        /// takes effect.
        /// </summary>
        private void AddWindowStyles() {
            // Border.Padding is set through Decorator.PaddingProperty because Border derives from
            // Decorator. BoxShadows.Parse reads a comma-separated list of two shadows, each given
            // as offset x, offset y, blur, spread and an 8-digit colour with alpha first.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, Paint("#FFFFFF")),
                Set(Border.BorderBrushProperty, Paint("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));
            // Fixes height at 1, so a Border with class "divider" draws a single horizontal rule.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1.0),
                Set(Border.BackgroundProperty, Paint("#E2E8F0"))));
            // NoWrap together with CharacterEllipsis keeps headings on one line and cuts overflow
            // with an ellipsis instead of pushing the layout wider.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // Labels are smaller and muted compared with the window's 14-unit body text, and they
            // stay on one line with an ellipsis.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            // A selector can combine a class with a pseudoclass. This one matches only TextBlocks
            // that both have class "label" and are currently disabled, for example inside a
            // disabled parent.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            // "hint" is the only TextBlock class here that wraps, and its small top margin sets it
            // apart from the field above.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12.0),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Class "input" gives TextBoxes a 36-unit minimum height, rounded corners and
            // vertically centred text.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Template() steps into the TextBox's control template. The focus border colour is
            // applied to PART_BorderElement, the part that draws the border.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Paint("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));
            // Wrapping with top alignment makes multi-line text start at the upper edge rather
            // than floating in the middle.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));
            // The read-only tint is set both on the TextBox and on its template border, so the
            // template's own background does not hide it.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Paint("#F8FAFC"))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Paint("#F8FAFC"))));
            // The type-only selector styles every ComboBox in the window without needing a class.
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)));
            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0)));
            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            // Matches both pickers built by CreateDatePicker. Their per-picker styles set other
            // properties, so both sets apply.
            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14.0)));
            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            // Check boxes use 13 units while radio buttons use 14, the same as the window font.
            Styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13.0)));
            Styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14.0)));
            Styles.Add(CreateStyle(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));
            // Gives buttons with class "primary" an accent fill, white semibold text, no border
            // and centred content.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Paint("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            // Pointer-over and pressed colours are set on the template's PART_ContentPresenter,
            // the element the template paints, rather than on the Button. Foreground is repeated
            // there so the text stays white in those states.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#0043D6")),
                Set(TextBlock.ForegroundProperty, Paint("#FFFFFF"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#0037B3")),
                Set(TextBlock.ForegroundProperty, Paint("#FFFFFF"))));
            // A secondary button is a white outlined variant with smaller text and padding.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))));
            // Icon buttons are fixed squares with no padding. The following rule shrinks any
            // PathIcon inside them to 12 by 12.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32.0),
                Set(Layoutable.HeightProperty, 32.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(0))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12.0),
                Set(Layoutable.HeightProperty, 12.0),
                Set(TemplatedControl.ForegroundProperty, Paint("#334155"))));
            // Any disabled button, whatever its class, drops to half opacity.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12.0)));
            // The danger selector requires both "secondary" and "danger". It changes only the text
            // colour, and the next two rules recolour the hover and pressed states.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Paint("#DC2626"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#FECACA")),
                Set(TextBlock.ForegroundProperty, Paint("#B91C1C"))));
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Paint("#B91C1C"))));
            // Child() limits this to buttons directly inside a StackPanel with class "actions",
            // stretching them across its width at a height of 40.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40.0),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));
            // This rule is added after the plain "actions" rule, so a panel that also has
            // "compact" gets 36 instead of 40.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36.0)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));
            // Number boxes anywhere inside a Grid with class "matrix" get side margins and
            // right-aligned values.
            Styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));
            // Only horizontal grid lines are shown, and every row starts on a white background.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, Paint("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Paint("#EEF2F6"))));
            // NthChild(2, 0) matches rows whose position is a multiple of 2. Rows 2, 4 and 6 get
            // the tinted background, while rows 1, 3 and 5 keep the white RowBackground, which
            // produces stripes.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                Set(DataGridRow.BackgroundProperty, Paint("#F8FAFC"))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Paint("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Paint("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38.0),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36.0)));
            // On hover the row template's BackgroundRectangle is filled and its opacity set to 1,
            // so the fill shows at full strength.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Paint("#F1F5F9")),
                Set(Visual.OpacityProperty, 1.0)));
            // Selected rows use the same fill value as selected list items further down.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, Paint("#E6EEFF")),
                Set(Visual.OpacityProperty, 1.0)));
            // Keeps the text of a selected row in the normal dark foreground.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Paint("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));
            // Sets size and colour for every TextBlock inside a DataGrid, which covers plain cell
            // text.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))));
            // A Label with class "field" loses its padding and gains a top margin. It shares size
            // and colour with the type-wide Label rule added further down.
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.ForegroundProperty, Paint("#64748B"))));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            // Error text and required markers share the same red colour and weight. Only error
            // text also trims with an ellipsis.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));
            // The font family string is a fallback list: the first installed face is used, ending
            // with the generic monospace.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal)));
            // A "viewer" TextBox is made transparent both on the control and on its template
            // border, and the border thickness is removed, so the text reads like plain content.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, Paint("Transparent")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4))));
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Paint("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0))));
            // Class "list" turns a ListBox into a rounded white panel. The following rules pad its
            // items and recolour their hover and selected states through each item's template
            // presenter.
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6))));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13.0)));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#F1F5F9"))));
            Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))));
            Styles.Add(CreateStyle(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4))));
            Styles.Add(CreateStyle(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13.0)));
            // The corner radius of 20 is half the 40-unit size, which makes round buttons full
            // circles.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40.0),
                Set(Layoutable.HeightProperty, 40.0),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18.0),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));
            // A Menu with class "bar" gets a single bottom border line separating it from the
            // content beneath.
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));
            Styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A"))));
            // This type-wide Label rule is added after the "field" rule. Both set the same size
            // and colour, so the order makes no visible difference.
            Styles.Add(CreateStyle(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13.0),
                Set(TemplatedControl.ForegroundProperty, Paint("#64748B"))));
            // These last rules dim disabled labels, values and titles to half opacity, like the
            // disabled Button and NumericUpDown rules.
            Styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)));
        }

        /// <summary>
        /// Color.FromUInt32 reads the value as AARRGGBB. Resources.Add rejects a key already
        /// present, so each key may be registered only once per window.
        /// </summary>
        private void AddBrushResource(string key, uint color) {
            Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }

        /// <summary>
        /// The selector function is given a starting selector and returns the chained selector for
        /// the new Style. Setters are added in the order passed, and an empty setter list yields a
        /// style that matches but changes nothing.
        /// </summary>
        private static Style CreateStyle(Func<Selector, Selector> selector, params Setter[] setters) {
            var style = new Style(selector);
            foreach (var setter in setters) {
                style.Setters.Add(setter);
            }
            return style;
        }

        /// <summary>
        /// Values are passed as object. The style tables write literals such as 20.0 as doubles to
        /// match the double-typed size and font properties.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) {
            return new Setter(property, value);
        }

        /// <summary>
        /// Brush.Parse accepts hex forms such as "#RRGGBB" and "#AARRGGBB" as well as known colour
        /// names such as "Transparent" and "White". An unrecognised string throws instead of
        /// producing a default brush.
        /// </summary>
        private static IBrush Paint(string color) {
            return Brush.Parse(color);
        }
    }
}
