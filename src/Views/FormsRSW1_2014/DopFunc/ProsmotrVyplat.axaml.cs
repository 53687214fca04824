/*
 * Builds the whole "Сведения о начисленных выплатах" dialog in code. Populate sets the window's
 * own properties, attaches brush overrides and styles, then assembles three rows: a header, a
 * scrollable stack of three cards and a fixed footer. The helpers AddCard, AddLabel and
 * AddPeriodSelector each append controls to a parent that the caller passes in. One NameScope is
 * passed through Populate and AddPeriodSelector so that the combo boxes and the start button are
 * registered by name. That scope is attached to the window and completed only after the last
 * registration. Every visual detail comes from class names such as card, h1, title, label, primary
 * and secondary, which match the styles AddStyles puts on the window.
 */
using System;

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
	public partial class ProsmotrVyplat : Window
	{
		/// <summary>
		/// Fills an existing window instance with its full visual tree; every control, resource and
		/// style the window shows is created in this call. Resource keys are added with Add rather
		/// than set by index, and the name scope is completed at the end, so the method runs once
		/// per window.
		/// </summary>
		internal static void Populate(ProsmotrVyplat window)
		{
			// Collects the named controls while the tree is built. It is attached to the window
			// and completed only at the end, after every Register call, including those inside
			// AddPeriodSelector.
			var nameScope = new NameScope();

			window.Title = "Сведения о начисленных выплатах";
			// The light slate background shows between the cards. The cards get their own white
			// fill from the card style, so they stand out against it.
			window.Background = ParseBrush("#F1F5F9");
			// The font is loaded from the Avalonia.Fonts.Inter assembly's embedded assets, so that
			// assembly has to be referenced for this URI to resolve.
			window.FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
			// This size is inherited by any text that sets no size of its own. Classes such as
			// label (13) and h1 (20) override it through the styles added below.
			window.FontSize = 14.0;
			window.Foreground = ParseBrush("#0F172A");
			// The icon must be packaged as an Avalonia resource of the PU assembly;
			// AssetLoader.Open throws when the URI does not resolve.
			window.Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			window.Width = 680.0;
			// Only the height follows the content, and the width stays at 680. Once the content
			// would grow past MaxHeight 800, the window stops at 800, the star row of mainGrid
			// gets whatever height is left and the ScrollViewer starts scrolling.
			window.SizeToContent = SizeToContent.Height;
			window.MaxHeight = 800.0;

			// Both resources and styles are attached to the window itself, so every control added
			// below finds them when lookup walks up the tree from the control to the window.
			AddColorResources(window);
			AddStyles(window);

			var mainGrid = new Grid();
			window.Content = mainGrid;
			// The header and footer rows take only the height their content needs, and the star
			// row in the middle gets the rest. This keeps the title and the start button on screen
			// while the cards scroll.
			mainGrid.RowDefinitions = new RowDefinitions("Auto,*,Auto");

			// The 28 px left and right margin matches the content panel's margin and the footer's
			// padding, so all three rows share one left edge.
			var header = new TextBlock
			{
				Margin = new Thickness(28.0, 20.0, 28.0, 14.0),
				Text = "Сведения о начисленных выплатах"
			};
			// The h1 class gives 20 px semibold text that never wraps. A title too long for the
			// 680 px window is cut with an ellipsis.
			header.Classes.Add("h1");
			Grid.SetRow(header, 0);
			mainGrid.Children.Add(header);

			// With horizontal scrolling disabled, the content is measured at the viewport's width.
			// Wrapping text such as the category hint therefore breaks into lines instead of
			// widening the panel.
			var scrollViewer = new ScrollViewer
			{
				HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
				VerticalScrollBarVisibility = ScrollBarVisibility.Auto
			};
			Grid.SetRow(scrollViewer, 1);
			mainGrid.Children.Add(scrollViewer);

			// Cards are appended to this panel in the order AddCard is called, so their order on
			// screen follows the order of the code below.
			var contentPanel = new StackPanel { Margin = new Thickness(28.0, 0.0, 28.0, 4.0) };
			scrollViewer.Content = contentPanel;

			// Scope of records and reporting period
			var rangeCardPanel = AddCard(contentPanel);
			// Labels sit in the fixed 180 px column 0 and controls in column 1. The three fixed 44
			// px rows hold one setting each, and the row indexes 0 to 2 passed to AddLabel and
			// AddPeriodSelector must stay within them.
			var rangeGrid = new Grid
			{
				ColumnDefinitions = new ColumnDefinitions("180,*"),
				RowDefinitions = new RowDefinitions("44,44,44")
			};
			rangeCardPanel.Children.Add(rangeGrid);

			// AddLabel sets only the row, so the label lands in column 0 by default.
			AddLabel(rangeGrid, "Границы расчета", 0);

			// Left alignment with a fixed width of 180 stops the combo from stretching across the
			// whole star column.
			var copyRangeDDL = new ComboBox
			{
				Name = "copyRangeDDL",
				HorizontalAlignment = HorizontalAlignment.Left,
				SelectedIndex = 0,
				VerticalAlignment = VerticalAlignment.Center,
				Width = 180.0
			};
			Grid.SetColumn(copyRangeDDL, 1);
			Grid.SetRow(copyRangeDDL, 0);
			rangeGrid.Children.Add(copyRangeDDL);
			// Registered under the same string as its Name, so a lookup by name on the window
			// returns this control once the scope is attached.
			nameScope.Register("copyRangeDDL", copyRangeDDL);
			// The items are, in order, current record, marked records and all records, at indexes
			// 0, 1 and 2. The SelectedIndex of 0 set above refers to the first of them.
			var rangeItems = new Avalonia.Collections.AvaloniaList<object>
			{
				new ComboBoxItem { Content = "Текущая запись" },
				new ComboBoxItem { Content = "Отмеченные записи" },
				new ComboBoxItem { Content = "Все записи" }
			};
			copyRangeDDL.ItemsSource = rangeItems;

			AddLabel(rangeGrid, "Тип сведений", 1);

			// Uses the same width and alignment as copyRangeDDL, one row lower, so both combos
			// line up under the 180 px label column.
			var copyRangeDDL2 = new ComboBox
			{
				Name = "copyRangeDDL2",
				HorizontalAlignment = HorizontalAlignment.Left,
				SelectedIndex = 0,
				VerticalAlignment = VerticalAlignment.Center,
				Width = 180.0
			};
			Grid.SetColumn(copyRangeDDL2, 1);
			Grid.SetRow(copyRangeDDL2, 1);
			rangeGrid.Children.Add(copyRangeDDL2);
			nameScope.Register("copyRangeDDL2", copyRangeDDL2);

			AddLabel(rangeGrid, "Календарный год", 2);
			// Puts the year combo, a fixed period caption and the period-code combo in column 1 of
			// row 2. The combos are registered as "Year" and "Quarter".
			AddPeriodSelector(rangeGrid, 2, "Year", "Quarter", nameScope);

			// Period for recalculated accruals
			var periodCardPanel = AddCard(contentPanel);
			// The local TextWrapping of Wrap takes precedence over the title style's NoWrap,
			// because local values beat style setters. This long heading therefore wraps instead
			// of being cut with an ellipsis.
			var periodTitle = new TextBlock
			{
				Text = "Период, за который необходимо рассчитать доначисленные суммы",
				TextWrapping = TextWrapping.Wrap
			};
			periodTitle.Classes.Add("title");
			periodCardPanel.Children.Add(periodTitle);

			// Keeps the same 180 px first column as the first card so its labels and combos line
			// up with those above. It has a single 44 px row, indexed 0 in the calls below.
			var periodGrid = new Grid
			{
				ColumnDefinitions = new ColumnDefinitions("180,*"),
				RowDefinitions = new RowDefinitions("44")
			};
			periodCardPanel.Children.Add(periodGrid);

			AddLabel(periodGrid, "Календарный год", 0);
			// These names must differ from "Year" and "Quarter" because both pairs go into the
			// same nameScope, where each name maps to exactly one control.
			AddPeriodSelector(periodGrid, 0, "Year2", "Quarter2", nameScope);

			// Payer categories
			var categoryCardPanel = AddCard(contentPanel);
			var categoryTitle = new TextBlock { Text = "Категория плательщика / Тарифы страховых взносов" };
			categoryTitle.Classes.Add("title");
			categoryCardPanel.Children.Add(categoryTitle);

			// The button row has a fixed height. The checkbox and hint rows are Auto, so the
			// wrapped hint can take as many lines as it needs.
			var categoryGrid = new Grid
			{
				ColumnDefinitions = new ColumnDefinitions("180,*"),
				RowDefinitions = new RowDefinitions("44,Auto,Auto")
			};
			categoryCardPanel.Children.Add(categoryGrid);

			var categoryButtons = new StackPanel
			{
				Orientation = Orientation.Horizontal,
				Spacing = 10.0,
				VerticalAlignment = VerticalAlignment.Center
			};
			// Spanning both columns makes the buttons start at the card's left edge instead of
			// after the 180 px label column.
			Grid.SetColumnSpan(categoryButtons, 2);
			Grid.SetRow(categoryButtons, 0);
			categoryGrid.Children.Add(categoryButtons);

			var selectCategoriesButton = new Button
			{
				Content = "По всем Категориям плательщика... Или нажмите для выбора",
				VerticalAlignment = VerticalAlignment.Center
			};
			// The secondary class gives a white button with a thin border. Its hover and pressed
			// colours come from the template styles for secondary buttons in AddStyles.
			selectCategoriesButton.Classes.Add("secondary");
			categoryButtons.Children.Add(selectCategoriesButton);

			var clearCategoriesButton = new Button
			{
				Content = "X",
				VerticalAlignment = VerticalAlignment.Center
			};
			clearCategoriesButton.Classes.Add("secondary");
			// The short "X" button uses the same secondary class and sits right after the wide
			// button, 10 px apart, because of the StackPanel's Spacing.
			categoryButtons.Children.Add(clearCategoriesButton);

			var includeAllCheckBox = new CheckBox
			{
				Content = "Включать в отчет всех сотрудников имеющих выплаты с начала года",
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Center
			};
			// Spans both columns like the buttons above, so the long checkbox text can use the
			// full card width.
			Grid.SetColumnSpan(includeAllCheckBox, 2);
			Grid.SetRow(includeAllCheckBox, 1);
			categoryGrid.Children.Add(includeAllCheckBox);

			var includeAllHint = new TextBlock
			{
				FontSize = 12.0,
				HorizontalAlignment = HorizontalAlignment.Left,
				Text = "В отчет будут включены сотрудники, у которых отсутствуют Инд.сведения за выбранный Отчетный период, но которые имеют Инд.сведения за предыдущие Отчетные периоды. К таким, например, можно отнести уволенных...",
				TextWrapping = TextWrapping.Wrap,
				VerticalAlignment = VerticalAlignment.Center
			};
			// The label class supplies the grey colour and vertical centring. The local FontSize
			// of 12 and Wrap override that class's 13 and NoWrap, which lets the long note break
			// into lines.
			includeAllHint.Classes.Add("label");
			Grid.SetColumnSpan(includeAllHint, 2);
			Grid.SetRow(includeAllHint, 2);
			categoryGrid.Children.Add(includeAllHint);

			// Footer
			var footer = new Border
			{
				Background = ParseBrush("#FFFFFF"),
				BorderBrush = ParseBrush("#E2E8F0"),
				BorderThickness = new Thickness(0.0, 1.0, 0.0, 0.0),
				Padding = new Thickness(28.0, 14.0, 28.0, 14.0)
			};
			// Row 2 of mainGrid lies outside the ScrollViewer, so the footer stays visible however
			// far the cards are scrolled. Its 1 px top-only border draws the line between footer
			// and content.
			Grid.SetRow(footer, 2);
			mainGrid.Children.Add(footer);

			// The star column takes all free width, which pushes the Auto column holding the
			// buttons to the right edge.
			var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
			footer.Child = footerGrid;

			var footerButtons = new StackPanel
			{
				Orientation = Orientation.Horizontal,
				Spacing = 10.0
			};
			Grid.SetColumn(footerButtons, 1);
			footerGrid.Children.Add(footerButtons);

			// Layout clamps Width up to MinWidth, so the button is laid out 120 px wide, not 110.
			// The local Padding of 6,4 replaces the primary style's 16,6.
			var startBtn = new Button
			{
				Name = "startBtn",
				Content = "Начать",
				HorizontalContentAlignment = HorizontalAlignment.Center,
				MinWidth = 120.0,
				Padding = new Thickness(6.0, 4.0, 6.0, 4.0),
				VerticalAlignment = VerticalAlignment.Center,
				Width = 110.0
			};
			// The primary class gives the blue fill and white semibold text. The darker shades on
			// hover and press come from the styles that target the button template's
			// PART_ContentPresenter.
			startBtn.Classes.Add("primary");
			footerButtons.Children.Add(startBtn);
			nameScope.Register("startBtn", startBtn);

			// Attaching the scope to the window lets lookups by name from the window reach the
			// registered combos and button.
			NameScope.SetNameScope(window, nameScope);
			// Complete comes last because a completed scope accepts no more registrations. No
			// Register call can follow this line.
			nameScope.Complete();
		}

		/// <summary>
		/// Wraps a vertical StackPanel in a Border with the card class and appends that Border to
		/// parent. The caller adds content to the returned inner panel, not to the Border, and its
		/// children are spaced 8 px apart.
		/// </summary>
		private static StackPanel AddCard(StackPanel parent)
		{
			var card = new Border();
			card.Classes.Add("card");
			parent.Children.Add(card);
			var panel = new StackPanel { Spacing = 8.0 };
			card.Child = panel;
			return panel;
		}

		/// <summary>
		/// Adds a grey label class TextBlock to the given row. With no column set, the label always
		/// lands in column 0.
		/// </summary>
		private static void AddLabel(Grid grid, string text, int row)
		{
			var label = new TextBlock
			{
				Text = text,
				VerticalAlignment = VerticalAlignment.Center
			};
			label.Classes.Add("label");
			Grid.SetRow(label, row);
			grid.Children.Add(label);
		}

		/// <summary>
		/// Adds a horizontal panel to column 1 of the given row, holding a 90 px year combo, a
		/// fixed "Отчетный период (код)" caption and a 130 px period combo. Both combos are named
		/// from the arguments and registered in nameScope. The scope must not be completed yet,
		/// which is why Populate calls Complete only after both calls to this method.
		/// </summary>
		private static void AddPeriodSelector(Grid grid, int row, string yearName, string quarterName, NameScope nameScope)
		{
			var panel = new StackPanel
			{
				Orientation = Orientation.Horizontal,
				Spacing = 10.0,
				VerticalAlignment = VerticalAlignment.Center
			};
			Grid.SetColumn(panel, 1);
			Grid.SetRow(panel, row);
			grid.Children.Add(panel);

			var year = new ComboBox
			{
				Name = yearName,
				VerticalAlignment = VerticalAlignment.Center,
				Width = 90.0
			};
			panel.Children.Add(year);
			nameScope.Register(yearName, year);

			var periodLabel = new TextBlock
			{
				Text = "Отчетный период (код)",
				VerticalAlignment = VerticalAlignment.Center
			};
			periodLabel.Classes.Add("label");
			panel.Children.Add(periodLabel);

			var quarter = new ComboBox
			{
				Name = quarterName,
				VerticalAlignment = VerticalAlignment.Center,
				Width = 130.0
			};
			panel.Children.Add(quarter);
			nameScope.Register(quarterName, quarter);
		}

		/// <summary>
		/// Brush.Parse accepts hex strings such as "#F1F5F9" and named colours such as
		/// "Transparent", which the viewer styles below use.
		/// </summary>
		private static IBrush ParseBrush(string color) => Brush.Parse(color);

		/// <summary>
		/// Color.FromUInt32 reads the value as ARGB. For example, 0xFF0052FF gives alpha FF, red
		/// 00, green 52 and blue FF, the same blue as the "#0052FF" string used in the button
		/// styles.
		/// </summary>
		private static void AddBrushResource(Window window, string key, uint color)
		{
			window.Resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(color) });
		}

		/// <summary>
		/// Overrides theme brushes by key. A control looks up resources from itself up through the
		/// window before the application, so these values change checked, hover, focus and
		/// scrollbar colours only inside this window. Accent states use three steps: 0xFF0052FF at
		/// rest, 0xFF0043D6 on pointer over and 0xFF0037B3 when pressed.
		/// </summary>
		private static void AddColorResources(Window window)
		{
			AddBrushResource(window, "CheckBoxCheckBackgroundFillChecked", 0xFF0052FFu);
			AddBrushResource(window, "CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FFu);
			AddBrushResource(window, "CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6u);
			AddBrushResource(window, "CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6u);
			AddBrushResource(window, "CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3u);
			AddBrushResource(window, "CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3u);
			AddBrushResource(window, "CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1u);
			AddBrushResource(window, "CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8u);
			AddBrushResource(window, "RadioButtonOuterEllipseCheckedStroke", 0xFF0052FFu);
			AddBrushResource(window, "RadioButtonOuterEllipseCheckedFill", 0xFF0052FFu);
			AddBrushResource(window, "RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6u);
			AddBrushResource(window, "RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6u);
			AddBrushResource(window, "RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3u);
			AddBrushResource(window, "RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3u);
			AddBrushResource(window, "RadioButtonOuterEllipseStroke", 0xFFCBD5E1u);
			AddBrushResource(window, "RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8u);
			AddBrushResource(window, "TextControlBorderBrush", 0xFFE2E8F0u);
			AddBrushResource(window, "TextControlBorderBrushPointerOver", 0xFFCBD5E1u);
			AddBrushResource(window, "TextControlBorderBrushFocused", 0xFF0052FFu);
			// uint.MaxValue is 0xFFFFFFFF, which is opaque white.
			AddBrushResource(window, "TextControlBackground", uint.MaxValue);
			AddBrushResource(window, "TextControlBackgroundPointerOver", uint.MaxValue);
			AddBrushResource(window, "TextControlBackgroundFocused", uint.MaxValue);
			AddBrushResource(window, "TextControlBackgroundDisabled", 0xFFF1F5F9u);
			AddBrushResource(window, "TextControlBorderBrushDisabled", 0xFFE2E8F0u);
			AddBrushResource(window, "TextControlPlaceholderForeground", 0xFF64748Bu);
			AddBrushResource(window, "ComboBoxBorderBrush", 0xFFE2E8F0u);
			AddBrushResource(window, "ComboBoxBorderBrushPointerOver", 0xFFCBD5E1u);
			AddBrushResource(window, "ComboBoxBackground", uint.MaxValue);
			AddBrushResource(window, "ComboBoxBackgroundPointerOver", uint.MaxValue);
			AddBrushResource(window, "TabItemHeaderForegroundSelected", 0xFF0052FFu);
			AddBrushResource(window, "TabItemHeaderSelectedPipeFill", 0xFF0052FFu);
			AddBrushResource(window, "TabItemHeaderForegroundUnselected", 0xFF64748Bu);
			AddBrushResource(window, "TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172Au);
			AddBrushResource(window, "ScrollBarThumbFill", 0xFFCBD5E1u);
			AddBrushResource(window, "ScrollBarThumbFillPointerOver", 0xFF94A3B8u);
			AddBrushResource(window, "ToggleSwitchFillOn", 0xFF0052FFu);
			AddBrushResource(window, "ToggleSwitchFillOnPointerOver", 0xFF0043D6u);
			AddBrushResource(window, "ToggleSwitchFillOnPressed", 0xFF0037B3u);
			AddBrushResource(window, "ToggleSwitchStrokeOff", 0xFFCBD5E1u);
			AddBrushResource(window, "ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8u);
			AddBrushResource(window, "ToggleSwitchKnobFillOff", 0xFF64748Bu);
			AddBrushResource(window, "ToggleSwitchKnobFillOffPointerOver", 0xFF334155u);
		}

		/// <summary>
		/// Builds a Style from a function that chains a selector, then turns each pair into a
		/// Setter in the order given. For example, the divider call becomes a style for Border
		/// elements with class divider and two setters: height 1 and a grey background. Each value
		/// must fit the type of its property, such as a Thickness for a margin.
		/// </summary>
		private static Style CreateStyle(Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters)
		{
			var style = new Style(selector);
			foreach (var (property, value) in setters)
			{
				style.Setters.Add(new Setter(property, value));
			}
			return style;
		}

		/// <summary>
		/// Adds the window's styles in sequence. When two matching styles set the same property,
		/// the one later in window.Styles wins. That is why each :disabled, :pointerover or
		/// :pressed style comes after the base style it refines.
		/// </summary>
		private static void AddStyles(Window window)
		{
			var styles = window.Styles;

			// The 16 px bottom margin spaces the stacked cards. The shadow string layers two slate
			// shadows whose leading alpha bytes, 0A and 0D, keep them faint.
			styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
				(Border.BackgroundProperty, ParseBrush("#FFFFFF")),
				(Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
				(Border.BorderThicknessProperty, new Thickness(1.0)),
				(Border.CornerRadiusProperty, new CornerRadius(16.0)),
				(Decorator.PaddingProperty, new Thickness(24.0, 20.0, 24.0, 20.0)),
				(Layoutable.MarginProperty, new Thickness(0.0, 0.0, 0.0, 16.0)),
				(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

			// A divider is a 1 px tall Border filled grey, used as a horizontal rule.
			styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
				(Layoutable.HeightProperty, 1.0),
				(Border.BackgroundProperty, ParseBrush("#E2E8F0"))));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
				(TextBlock.FontSizeProperty, 20.0),
				(TextBlock.FontWeightProperty, FontWeight.SemiBold),
				(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
				(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
				(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
				(TextBlock.FontSizeProperty, 15.0),
				(TextBlock.FontWeightProperty, FontWeight.SemiBold),
				(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
				(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
				(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
				(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

			// The label class keeps captions on one line and trims overflow with an ellipsis.
			// Controls that need wrapping, such as the category hint, override this locally.
			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
				(TextBlock.FontSizeProperty, 13.0),
				(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
				(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
				(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
				(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

			// A name that starts with a colon matches a pseudo-class, so this style applies only
			// while a label class TextBlock is disabled and halves its opacity.
			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
				(Visual.OpacityProperty, 0.5)));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
				(TextBlock.FontSizeProperty, 13.0),
				(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
				(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
				(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
				(TextBlock.FontSizeProperty, 12.0),
				(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
				(Layoutable.MarginProperty, new Thickness(0.0, 4.0, 0.0, 0.0)),
				(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

			// Applies only to TextBoxes that carry the input class. The vertical centring keeps
			// the text in the middle of the 36 px minimum height.
			styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
				(Layoutable.MinHeightProperty, 36.0),
				(TemplatedControl.PaddingProperty, new Thickness(10.0, 7.0, 10.0, 7.0)),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0)),
				(TemplatedControl.BorderThicknessProperty, new Thickness(1.0)),
				(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
				(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.FontSizeProperty, 14.0),
				(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

			// On focus, the blue border is set on the template's own PART_BorderElement rather
			// than on the TextBox, so the colour lands on the element that draws the frame.
			styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
				(Border.BorderBrushProperty, ParseBrush("#0052FF")),
				(Border.BorderThicknessProperty, new Thickness(1.0))));

			styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
				(Visual.OpacityProperty, 0.6)));

			styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
				(TextBox.TextWrappingProperty, TextWrapping.Wrap),
				(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

			styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
				(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC"))));

			// The read-only background is set both on the control and on the template border, so
			// the grey tint covers the whole box.
			styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
				(Border.BackgroundProperty, ParseBrush("#F8FAFC"))));

			// Has no class condition, so it styles every ComboBox in the window, including
			// copyRangeDDL, copyRangeDDL2 and the four combos made by AddPeriodSelector.
			styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
				(Layoutable.MinHeightProperty, 32.0),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0)),
				(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
				(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.FontSizeProperty, 14.0),
				(TemplatedControl.PaddingProperty, new Thickness(10.0, 0.0, 10.0, 0.0))));

			styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
				(Visual.OpacityProperty, 0.6)));

			styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
				(Layoutable.MinHeightProperty, 32.0),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0)),
				(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
				(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.FontSizeProperty, 14.0)));

			styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
				(Visual.OpacityProperty, 0.5)));

			styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
				(Layoutable.MinHeightProperty, 32.0),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0)),
				(TemplatedControl.FontSizeProperty, 14.0)));

			styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
				(Visual.OpacityProperty, 0.5)));

			styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.FontSizeProperty, 13.0)));

			styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.FontSizeProperty, 14.0)));

			styles.Add(CreateStyle(x => x.OfType<TabItem>(),
				(TemplatedControl.FontSizeProperty, 14.0),
				(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
				(Layoutable.MinHeightProperty, 36.0),
				(TemplatedControl.PaddingProperty, new Thickness(14.0, 0.0, 14.0, 0.0)),
				(Layoutable.MarginProperty, new Thickness(0.0, 0.0, 4.0, 0.0))));

			// Local values on a button override these setters. startBtn, for example, keeps its
			// own 6,4 padding rather than 16,6.
			styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
				(TemplatedControl.PaddingProperty, new Thickness(16.0, 6.0, 16.0, 6.0)),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(10.0)),
				(TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
				(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
				(TemplatedControl.BorderThicknessProperty, new Thickness(0.0)),
				(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
				(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
				(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

			// The hover fill is set on the template's PART_ContentPresenter, which is where the
			// button's background is drawn. This keeps the darker blue and white text on the
			// element the pointer-over state changes.
			styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
				(ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
				(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));

			styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
				(ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
				(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))));

			styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
				(TemplatedControl.PaddingProperty, new Thickness(12.0, 6.0, 12.0, 6.0)),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(10.0)),
				(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
				(TemplatedControl.BorderThicknessProperty, new Thickness(1.0)),
				(TemplatedControl.FontSizeProperty, 13.0),
				(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
				(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

			styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
				(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
				(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
				(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

			styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
				(ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
				(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
				(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

			styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
				(Layoutable.WidthProperty, 32.0),
				(Layoutable.HeightProperty, 32.0),
				(TemplatedControl.PaddingProperty, new Thickness(0.0))));

			styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
				(Layoutable.WidthProperty, 12.0),
				(Layoutable.HeightProperty, 12.0),
				(TemplatedControl.ForegroundProperty, ParseBrush("#334155"))));

			// Applies to any disabled Button, whatever its class, and comes after the class styles
			// so its opacity of 0.5 is not replaced.
			styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
				(Visual.OpacityProperty, 0.5)));

			styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
				(TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
				(TemplatedControl.BorderThicknessProperty, new Thickness(0.0)),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0)),
				(TemplatedControl.PaddingProperty, new Thickness(10.0, 6.0, 10.0, 6.0)),
				(TemplatedControl.FontSizeProperty, 12.0)));

			// Both classes must be present: a button with only danger gets no red text from this
			// style.
			styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
				(TemplatedControl.ForegroundProperty, ParseBrush("#DC2626"))));

			styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
				(ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
				(ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
				(TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));

			styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
				(ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
				(ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
				(TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))));

			// Child matches only direct children of a StackPanel with the actions class, so
			// buttons nested deeper are not resized. The compact variant below sets only a smaller
			// height.
			styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
				(Layoutable.HeightProperty, 40.0),
				(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

			styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
				(Layoutable.HeightProperty, 36.0)));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("colhead"),
				(TextBlock.FontSizeProperty, 12.0),
				(TextBlock.FontWeightProperty, FontWeight.SemiBold),
				(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
				(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
				(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
				(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
				(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("rowhead"),
				(TextBlock.FontSizeProperty, 13.0),
				(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
				(Layoutable.MarginProperty, new Thickness(14.0, 0.0, 14.0, 0.0)),
				(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
				(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

			// Descendant matches a NumericUpDown at any depth inside a Grid with the matrix class,
			// and right-aligns its number.
			styles.Add(CreateStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
				(Layoutable.MarginProperty, new Thickness(4.0, 0.0, 4.0, 0.0)),
				(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
				(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)));

			styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
				(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
				(TemplatedControl.BorderThicknessProperty, new Thickness(0.0)),
				(DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
				(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
				(DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6"))));
			// NthChild(2, 0) matches positions 2n, which are rows 2, 4, 6 and so on counting from
			// 1. Those rows get the light fill, while rows 1, 3 and 5 keep the white RowBackground
			// set just above.
			styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
				(DataGridRow.BackgroundProperty, ParseBrush("#F8FAFC"))));

			styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
				(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
				(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
				(TemplatedControl.FontSizeProperty, 12.0),
				(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
				(Layoutable.MinHeightProperty, 38.0),
				(TemplatedControl.PaddingProperty, new Thickness(12.0, 0.0, 12.0, 0.0))));

			styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
				(Layoutable.MinHeightProperty, 36.0)));

			// The hover and selection colours go on the row template's BackgroundRectangle. The
			// opacity is set to 1 so the fill shows at full strength.
			styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
				(Shape.FillProperty, ParseBrush("#F1F5F9")),
				(Visual.OpacityProperty, 1.0)));

			styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
				(Shape.FillProperty, ParseBrush("#E6EEFF")),
				(Visual.OpacityProperty, 1.0)));

			styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));

			styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
				(TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
				(TemplatedControl.PaddingProperty, new Thickness(8.0, 0.0, 8.0, 0.0))));

			// Sets every TextBlock inside a DataGrid, cells and headers alike, to 13 px dark text
			// unless a more specific local value is set.
			styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
				(TextBlock.FontSizeProperty, 13.0),
				(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

			styles.Add(CreateStyle(x => x.OfType<Label>().Class("field"),
				(TemplatedControl.PaddingProperty, new Thickness(0.0)),
				(Layoutable.MarginProperty, new Thickness(0.0, 8.0, 0.0, 0.0)),
				(TemplatedControl.FontSizeProperty, 13.0),
				(TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value"),
				(TextBlock.FontSizeProperty, 13.0),
				(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
				(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
				(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("error"),
				(TextBlock.FontSizeProperty, 13.0),
				(TextBlock.FontWeightProperty, FontWeight.SemiBold),
				(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
				(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
				(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("req"),
				(TextBlock.FontSizeProperty, 13.0),
				(TextBlock.FontWeightProperty, FontWeight.SemiBold),
				(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
				(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)));

			// The family string is a fallback list; the first font in it that is installed on the
			// machine is used.
			styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("code"),
				(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
				(TemplatedControl.FontSizeProperty, 13.0),
				(TemplatedControl.FontWeightProperty, FontWeight.Normal)));

			styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer"),
				(TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.PaddingProperty, new Thickness(4.0))));

			// Removes both the fill and the frame from the template border, so a viewer TextBox
			// looks like plain text on its parent's background.
			styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
				(Border.BackgroundProperty, ParseBrush("Transparent")),
				(Border.BorderThicknessProperty, new Thickness(0.0))));

			styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list"),
				(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
				(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
				(TemplatedControl.BorderThicknessProperty, new Thickness(1.0)),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(12.0)),
				(TemplatedControl.PaddingProperty, new Thickness(6.0))));

			styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
				(TemplatedControl.PaddingProperty, new Thickness(12.0, 9.0, 12.0, 9.0)),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(8.0)),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.FontSizeProperty, 13.0)));

			// Hover and selection fills on list items go to each item's PART_ContentPresenter,
			// matched at any depth under a ListBox with the list class.
			styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
				(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9"))));

			styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
				(ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
				(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))));

			styles.Add(CreateStyle(x => x.OfType<ProgressBar>(),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
				(TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(4.0))));

			styles.Add(CreateStyle(x => x.OfType<ToggleSwitch>(),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
				(TemplatedControl.FontSizeProperty, 13.0)));

			// A corner radius of 20, half the 40 px width and height, turns the button into a
			// circle.
			styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
				(Layoutable.WidthProperty, 40.0),
				(Layoutable.HeightProperty, 40.0),
				(TemplatedControl.CornerRadiusProperty, new CornerRadius(20.0)),
				(TemplatedControl.FontSizeProperty, 18.0),
				(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)));

			styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar"),
				(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
				(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
				(TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)),
				(TemplatedControl.PaddingProperty, new Thickness(8.0, 0.0, 8.0, 0.0))));

			styles.Add(CreateStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
				(TemplatedControl.FontSizeProperty, 13.0),
				(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A"))));

			// Sets the size and grey colour for every Label. Labels with the field class also get
			// the padding and top margin from their own style.
			styles.Add(CreateStyle(x => x.OfType<Label>(),
				(TemplatedControl.FontSizeProperty, 13.0),
				(TemplatedControl.ForegroundProperty, ParseBrush("#64748B"))));

			styles.Add(CreateStyle(x => x.OfType<Label>().Class(":disabled"),
				(Visual.OpacityProperty, 0.5)));

			// Dims value and title text to half opacity while disabled, the same rule used for
			// label text above.
			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
				(Visual.OpacityProperty, 0.5)));

			styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
				(Visual.OpacityProperty, 0.5)));
		}
	}
}
