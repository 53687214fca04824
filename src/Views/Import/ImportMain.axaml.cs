using System;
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

namespace PU.Views.Import {
    public partial class ImportMain : Window {
        public ImportMain() {
            this.InitializeComponent();
            // The layout binds People, Option1Enabled and Option2Enabled.
            DataContext = new PU.ViewModels.ImportMainViewModel();
#if DEBUG
            this.AttachDevTools();
#endif
        }

        private void InitializeComponent() {
            Title = "Импорт DBF";
            Width = 824;
            Height = 624;
            Background = ParseBrush("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = ParseBrush("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            AddResources();
            AddStyles();

            Content = BuildContent();
        }

        private static IBrush ParseBrush(string color) => Brush.Parse(color);

        private void AddResources() {
            var resourceColors = new (string Key, uint Color)[] {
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
            foreach (var (key, color) in resourceColors)
                Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }

        private void AddStyle(Func<Selector, Selector> selector, params (AvaloniaProperty Property, object Value)[] setters) {
            var style = new Style(selector);
            foreach (var (property, value) in setters)
                style.Setters.Add(new Setter(property, value));
            Styles.Add(style);
        }

        private void AddStyles() {
            AddStyle(x => x.OfType<Border>().Class("card"),
                (Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                (Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (Border.BorderThicknessProperty, new Thickness(1)),
                (Border.CornerRadiusProperty, new CornerRadius(16)),
                (Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                (Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));
            AddStyle(x => x.OfType<Border>().Class("divider"),
                (Layoutable.HeightProperty, 1d),
                (Border.BackgroundProperty, ParseBrush("#E2E8F0")));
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
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            AddStyle(x => x.OfType<TextBlock>().Class("label"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            AddStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<TextBlock>().Class("subtle"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            AddStyle(x => x.OfType<TextBlock>().Class("hint"),
                (TextBlock.FontSizeProperty, 12d),
                (TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                (Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                (TextBlock.TextWrappingProperty, TextWrapping.Wrap));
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
            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BorderBrushProperty, ParseBrush("#0052FF")),
                (Border.BorderThicknessProperty, new Thickness(1)));
            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                (Visual.OpacityProperty, 0.6));
            AddStyle(x => x.OfType<TextBox>().Class("multiline"),
                (TextBox.TextWrappingProperty, TextWrapping.Wrap),
                (TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));
            AddStyle(x => x.OfType<TextBox>().Class("readonly"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));
            AddStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("#F8FAFC")));
            AddStyle(x => x.OfType<ComboBox>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));
            AddStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                (Visual.OpacityProperty, 0.6));
            AddStyle(x => x.OfType<NumericUpDown>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d));
            AddStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<CalendarDatePicker>(),
                (Layoutable.MinHeightProperty, 32d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.FontSizeProperty, 14d));
            AddStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<CheckBox>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));
            AddStyle(x => x.OfType<RadioButton>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 14d));
            AddStyle(x => x.OfType<TabItem>(),
                (TemplatedControl.FontSizeProperty, 14d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (Layoutable.MinHeightProperty, 36d),
                (TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                (Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)));
            AddStyle(x => x.OfType<Button>().Class("primary"),
                (TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                (ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                (ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));
            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                (TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));
            AddStyle(x => x.OfType<Button>().Class("secondary"),
                (TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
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
            AddStyle(x => x.OfType<Button>().Class("icon"),
                (Layoutable.WidthProperty, 32d),
                (Layoutable.HeightProperty, 32d),
                (TemplatedControl.PaddingProperty, new Thickness(0)));
            AddStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                (Layoutable.WidthProperty, 12d),
                (Layoutable.HeightProperty, 12d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#334155")));
            AddStyle(x => x.OfType<Button>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<ToolTip>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                (TemplatedControl.FontSizeProperty, 12d));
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
            AddStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 40d),
                (Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            AddStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                (Layoutable.HeightProperty, 36d));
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
            AddStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                (Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                (Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                (NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));
            AddStyle(x => x.OfType<DataGrid>(),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                (DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                (DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                (DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6")));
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
            AddStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#F1F5F9")),
                (Visual.OpacityProperty, 1d));
            AddStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                (Shape.FillProperty, ParseBrush("#E6EEFF")),
                (Visual.OpacityProperty, 1d));
            AddStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));
            AddStyle(x => x.OfType<DataGridCell>(),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));
            AddStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));
            AddStyle(x => x.OfType<Label>().Class("field"),
                (TemplatedControl.PaddingProperty, new Thickness(0)),
                (Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));
            AddStyle(x => x.OfType<TextBlock>().Class("value"),
                (TextBlock.FontSizeProperty, 13d),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                (TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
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
            AddStyle(x => x.OfType<TextBox>().Class("code"),
                (TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.FontWeightProperty, FontWeight.Normal));
            AddStyle(x => x.OfType<TextBox>().Class("viewer"),
                (TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.PaddingProperty, new Thickness(4)));
            AddStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                (Border.BackgroundProperty, ParseBrush("Transparent")),
                (Border.BorderThicknessProperty, new Thickness(0)));
            AddStyle(x => x.OfType<ListBox>().Class("list"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                (TemplatedControl.PaddingProperty, new Thickness(6)));
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                (TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")));
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                (ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                (TextBlock.ForegroundProperty, ParseBrush("#0F172A")));
            AddStyle(x => x.OfType<ProgressBar>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                (TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));
            AddStyle(x => x.OfType<ToggleSwitch>(),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                (TemplatedControl.FontSizeProperty, 13d));
            AddStyle(x => x.OfType<Button>().Class("round"),
                (Layoutable.WidthProperty, 40d),
                (Layoutable.HeightProperty, 40d),
                (TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                (TemplatedControl.FontSizeProperty, 18d),
                (TemplatedControl.FontWeightProperty, FontWeight.SemiBold));
            AddStyle(x => x.OfType<Menu>().Class("bar"),
                (TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                (TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                (TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                (TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)));
            AddStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));
            AddStyle(x => x.OfType<Label>(),
                (TemplatedControl.FontSizeProperty, 13d),
                (TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));
            AddStyle(x => x.OfType<Label>().Class(":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                (Visual.OpacityProperty, 0.5));
            AddStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                (Visual.OpacityProperty, 0.5));
        }

        private static TextBlock Label(string text) {
            var textBlock = new TextBlock { Text = text };
            textBlock.Classes.Add("label");
            return textBlock;
        }

        private static ComboBox ActionComboBox(params string[] choices) {
            var comboBox = new ComboBox {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(comboBox, 3);
            Grid.SetRow(comboBox, 1);
            Grid.SetRowSpan(comboBox, 2);
            var items = new ComboBoxItem[choices.Length];
            for (int i = 0; i < choices.Length; i++)
                items[i] = new ComboBoxItem { Content = choices[i] };
            comboBox.ItemsSource = items;
            comboBox.SelectedIndex = 1;
            return comboBox;
        }

        private static Button ActionButton(string text, string styleClass) {
            var button = new Button {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Content = new TextBlock {
                    TextAlignment = TextAlignment.Center,
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    Text = text
                }
            };
            button.Classes.Add(styleClass);
            return button;
        }

        private Control BuildContent() {
            var grid = new Grid {
                Margin = new Thickness(12),
                ColumnDefinitions = new ColumnDefinitions("5*,5*,1.8*"),
                RowDefinitions = new RowDefinitions("1*,5*,5*")
            };

            var optionsPanel = new StackPanel();
            Grid.SetColumn(optionsPanel, 2);
            Grid.SetRow(optionsPanel, 2);
            var batchLabel = Label("Количество записей в транзакции");
            batchLabel.HorizontalAlignment = HorizontalAlignment.Center;
            batchLabel.Margin = new Thickness(0, 0, 0, 10);
            batchLabel.TextWrapping = TextWrapping.Wrap;
            optionsPanel.Children.Add(batchLabel);
            optionsPanel.Children.Add(new NumericUpDown {
                Margin = new Thickness(5),
                Maximum = 50,
                Minimum = 1,
                Value = 1
            });
            var encodingLabel = Label("Кодировка");
            encodingLabel.Margin = new Thickness(5, 10, 0, 0);
            optionsPanel.Children.Add(encodingLabel);
            var autoEncoding = new RadioButton { Content = "Авто", GroupName = "1 Group", Margin = new Thickness(5, 0, 0, 0) };
            autoEncoding.Bind(ToggleButton.IsCheckedProperty, new Binding("Option1Enabled"));
            optionsPanel.Children.Add(autoEncoding);
            var dosEncoding = new RadioButton { Content = "866 (ASCII)", GroupName = "1 Group", Margin = new Thickness(5, 0, 0, 0) };
            dosEncoding.Bind(ToggleButton.IsCheckedProperty, new Binding("Option2Enabled"));
            optionsPanel.Children.Add(dosEncoding);
            optionsPanel.Children.Add(new RadioButton {
                Content = "1251 (ANSI)",
                GroupName = "1 Group",
                IsChecked = true,
                Margin = new Thickness(5, 0, 0, 0)
            });
            grid.Children.Add(optionsPanel);

            var insurerText = Label("Страхователь не выбран");
            insurerText.FontSize = 12;
            insurerText.FontStyle = FontStyle.Normal;
            insurerText.HorizontalAlignment = HorizontalAlignment.Stretch;
            insurerText.Margin = new Thickness(4, 0, 10, 0);
            insurerText.TextAlignment = TextAlignment.Left;
            insurerText.VerticalAlignment = VerticalAlignment.Center;
            var insurerBorder = new Border {
                Background = ParseBrush("#FFFFFF"),
                BorderBrush = ParseBrush("#E2E8F0"),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(12),
                Height = 35,
                Margin = new Thickness(10, 0, 0, 0),
                Child = insurerText
            };
            Grid.SetColumn(insurerBorder, 0);
            Grid.SetColumnSpan(insurerBorder, 2);
            grid.Children.Add(insurerBorder);

            var insurerButton = new Button {
                Margin = new Thickness(4),
                Content = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis, Text = "Страхователь" }
            };
            insurerButton.Classes.Add("secondary");
            Grid.SetColumn(insurerButton, 2);
            grid.Children.Add(insurerButton);

            var sourcePanel = new StackPanel {
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(4, 0, 4, 4)
            };
            Grid.SetColumn(sourcePanel, 2);
            Grid.SetRow(sourcePanel, 1);
            var folderButton = ActionButton("Папка", "secondary");
            folderButton.Padding = new Thickness(6, 4, 6, 4);
            folderButton.Width = 112;
            sourcePanel.Children.Add(folderButton);
            sourcePanel.Children.Add(ActionButton("Файл", "secondary"));
            sourcePanel.Children.Add(ActionButton("Импорт", "primary"));
            grid.Children.Add(sourcePanel);

            var filesGrid = new DataGrid {
                AutoGenerateColumns = false,
                Margin = new Thickness(6)
            };
            filesGrid.Bind(DataGrid.ItemsSourceProperty, new Binding("People"));
            filesGrid.Columns.Add(new DataGridTextColumn {
                Binding = new Binding("FirstName"),
                Header = "Имя файла",
                Width = new DataGridLength(0.3, DataGridLengthUnitType.Star)
            });
            filesGrid.Columns.Add(new DataGridTextColumn {
                Binding = new Binding("LastName"),
                Header = "Тип"
            });
            var filesBorder = new Border {
                Margin = new Thickness(10, 0, 0, 0),
                Padding = new Thickness(0),
                Child = filesGrid
            };
            filesBorder.Classes.Add("card");
            Grid.SetColumn(filesBorder, 0);
            Grid.SetColumnSpan(filesBorder, 2);
            Grid.SetRow(filesBorder, 1);
            grid.Children.Add(filesBorder);

            var progressPanel = new StackPanel {
                HorizontalAlignment = HorizontalAlignment.Center,
                Orientation = Orientation.Horizontal
            };
            var processedLabel = Label("Обработано записей");
            processedLabel.HorizontalAlignment = HorizontalAlignment.Center;
            processedLabel.Margin = new Thickness(0, 0, 10, 0);
            processedLabel.TextAlignment = TextAlignment.Center;
            progressPanel.Children.Add(processedLabel);
            var processedCount = Label("0");
            processedCount.Margin = new Thickness(0, 0, 10, 0);
            progressPanel.Children.Add(processedCount);
            var ofLabel = Label("из");
            ofLabel.Margin = new Thickness(0, 0, 10, 0);
            progressPanel.Children.Add(ofLabel);
            progressPanel.Children.Add(Label("0"));
            var progressBorder = new Border {
                Background = ParseBrush("#FFFFFF"),
                BorderBrush = ParseBrush("#E2E8F0"),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(12),
                Height = 20,
                Margin = new Thickness(10, 5, 0, 0),
                VerticalAlignment = VerticalAlignment.Top,
                Child = progressPanel
            };
            Grid.SetColumn(progressBorder, 0);
            Grid.SetColumnSpan(progressBorder, 2);
            Grid.SetRow(progressBorder, 2);
            grid.Children.Add(progressBorder);

            var settingsPanel = new StackPanel { Margin = new Thickness(10, 30, 0, 0) };
            Grid.SetRow(settingsPanel, 3);
            var settingsLabel = Label("Настройки импорта");
            settingsLabel.TextWrapping = TextWrapping.Wrap;
            settingsPanel.Children.Add(settingsLabel);
            var staffLabel = Label("Действие при наличии в базе данных сведений о сотрудниках");
            staffLabel.Margin = new Thickness(0, 10, 0, 0);
            staffLabel.TextWrapping = TextWrapping.Wrap;
            settingsPanel.Children.Add(staffLabel);
            settingsPanel.Children.Add(ActionComboBox(
                "Заменять существующие данные",
                "Не загружать импортируемые данные"));
            var paymentsLabel = Label("Действие при наличии в базе данных сведений о начисленных выплатах с 2014");
            paymentsLabel.Margin = new Thickness(0, 10, 0, 0);
            paymentsLabel.TextWrapping = TextWrapping.Wrap;
            settingsPanel.Children.Add(paymentsLabel);
            settingsPanel.Children.Add(ActionComboBox(
                "Заменять существующие данные",
                "Не загружать импортируемые данные",
                "Объединять загружаемые данные"));
            var serviceLabel = Label("Действие при наличии в базе данных сведений о стаже с 2014");
            serviceLabel.Margin = new Thickness(0, 10, 0, 0);
            serviceLabel.TextWrapping = TextWrapping.Wrap;
            settingsPanel.Children.Add(serviceLabel);
            settingsPanel.Children.Add(ActionComboBox(
                "Заменять существующие данные",
                "Не загружать импортируемые данные",
                "Объединять загружаемые данные"));
            grid.Children.Add(settingsPanel);

            var datePanel = new StackPanel { Margin = new Thickness(10, 50, 0, 0) };
            Grid.SetColumn(datePanel, 1);
            Grid.SetRow(datePanel, 2);
            datePanel.Children.Add(new CheckBox {
                IsChecked = true,
                Content = "Заменять дату заполнения на текущую"
            });
            grid.Children.Add(datePanel);

            return grid;
        }
    }
}
