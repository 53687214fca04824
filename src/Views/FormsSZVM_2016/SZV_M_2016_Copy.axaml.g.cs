using System;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.FormsSZVM_2016
{
    partial class SZV_M_2016_Copy : Window
    {
        private static readonly Uri LayoutBaseUri = new Uri("avares://PU/Views/FormsSZVM_2016/SZV_M_2016_Copy.axaml");

        internal static void PopulateLayout(IServiceProvider serviceProvider, SZV_M_2016_Copy window)
        {
            window.BeginInit();

            window.Title = "Копирование СЗВ-М";
            window.Width = 480;
            window.Background = ParseBrush("#F1F5F9");
            window.CanResize = false;
            window.FontFamily = new FontFamily(LayoutBaseUri, "avares://Avalonia.Fonts.Inter/Assets#Inter");
            window.FontSize = 14;
            window.Foreground = ParseBrush("#0F172A");
            window.Icon = new WindowIcon(AssetLoader.Open(new Uri(LayoutBaseUri, "/Assets/Logo_SFR.ico")));
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.SizeToContent = SizeToContent.Height;
            window.MaxHeight = 800;

            AddResources(window);
            AddStyles(window);

            window.Content = CreateContent();

            window.EndInit();

            var nameScope = new NameScope();
            NameScope.SetNameScope(window, nameScope);
            nameScope.Complete();
        }

        private static IBrush ParseBrush(string value) => Brush.Parse(value);

        private static void AddBrush(Window window, string key, uint color)
        {
            window.Resources.Add(key, new SolidColorBrush(Color.FromUInt32(color)));
        }

        private static void AddResources(Window window)
        {
            AddBrush(window, "CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            AddBrush(window, "CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            AddBrush(window, "CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            AddBrush(window, "CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            AddBrush(window, "RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            AddBrush(window, "RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            AddBrush(window, "RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            AddBrush(window, "RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            AddBrush(window, "RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            AddBrush(window, "RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            AddBrush(window, "RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            AddBrush(window, "RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            AddBrush(window, "TextControlBorderBrush", 0xFFE2E8F0);
            AddBrush(window, "TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush(window, "TextControlBorderBrushFocused", 0xFF0052FF);
            AddBrush(window, "TextControlBackground", 0xFFFFFFFF);
            AddBrush(window, "TextControlBackgroundPointerOver", 0xFFFFFFFF);
            AddBrush(window, "TextControlBackgroundFocused", 0xFFFFFFFF);
            AddBrush(window, "TextControlBackgroundDisabled", 0xFFF1F5F9);
            AddBrush(window, "TextControlBorderBrushDisabled", 0xFFE2E8F0);
            AddBrush(window, "TextControlPlaceholderForeground", 0xFF64748B);
            AddBrush(window, "ComboBoxBorderBrush", 0xFFE2E8F0);
            AddBrush(window, "ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush(window, "ComboBoxBackground", 0xFFFFFFFF);
            AddBrush(window, "ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            AddBrush(window, "TabItemHeaderForegroundSelected", 0xFF0052FF);
            AddBrush(window, "TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            AddBrush(window, "TabItemHeaderForegroundUnselected", 0xFF64748B);
            AddBrush(window, "TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            AddBrush(window, "ScrollBarThumbFill", 0xFFCBD5E1);
            AddBrush(window, "ScrollBarThumbFillPointerOver", 0xFF94A3B8);
            AddBrush(window, "ToggleSwitchFillOn", 0xFF0052FF);
            AddBrush(window, "ToggleSwitchFillOnPointerOver", 0xFF0043D6);
            AddBrush(window, "ToggleSwitchFillOnPressed", 0xFF0037B3);
            AddBrush(window, "ToggleSwitchStrokeOff", 0xFFCBD5E1);
            AddBrush(window, "ToggleSwitchStrokeOffPointerOver", 0xFF94A3B8);
            AddBrush(window, "ToggleSwitchKnobFillOff", 0xFF64748B);
            AddBrush(window, "ToggleSwitchKnobFillOffPointerOver", 0xFF334155);
        }

        private static void AddStyles(Window window)
        {
            var styles = window.Styles;

            styles.Add(new Style(x => x.OfType<Border>().Class("card"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                    new Setter(Border.CornerRadiusProperty, new CornerRadius(16)),
                    new Setter(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                    new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")),
                }
            });

            styles.Add(new Style(x => x.OfType<Border>().Class("divider"))
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 1d),
                    new Setter(Border.BackgroundProperty, ParseBrush("#E2E8F0")),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("h1"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 20d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("title"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 15d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("label"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("label").Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.5) }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("subtle"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("hint"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 12d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBox>().Class("input"))
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BorderBrushProperty, ParseBrush("#0052FF")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.6) }
            });

            styles.Add(new Style(x => x.OfType<TextBox>().Class("multiline"))
            {
                Setters =
                {
                    new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly"))
            {
                Setters = { new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")) }
            });

            styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters = { new Setter(Border.BackgroundProperty, ParseBrush("#F8FAFC")) }
            });

            styles.Add(new Style(x => x.OfType<ComboBox>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 32d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)),
                }
            });

            styles.Add(new Style(x => x.OfType<ComboBox>().Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.6) }
            });

            styles.Add(new Style(x => x.OfType<NumericUpDown>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 32d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                }
            });

            styles.Add(new Style(x => x.OfType<NumericUpDown>().Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.5) }
            });

            styles.Add(new Style(x => x.OfType<CalendarDatePicker>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 32d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                }
            });

            styles.Add(new Style(x => x.OfType<CalendarDatePicker>().Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.5) }
            });

            styles.Add(new Style(x => x.OfType<CheckBox>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                }
            });

            styles.Add(new Style(x => x.OfType<RadioButton>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                }
            });

            styles.Add(new Style(x => x.OfType<TabItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(Layoutable.MinHeightProperty, 36d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("primary"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("secondary"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                    new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                    new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("icon"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 32d),
                    new Setter(Layoutable.HeightProperty, 32d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>())
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 12d),
                    new Setter(Layoutable.HeightProperty, 12d),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#334155")),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.5) }
            });

            styles.Add(new Style(x => x.OfType<ToolTip>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                    new Setter(TemplatedControl.FontSizeProperty, 12d),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger"))
            {
                Setters = { new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#DC2626")) }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
                    new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                    new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")),
                }
            });

            styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>())
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 40d),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                }
            });

            styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>())
            {
                Setters = { new Setter(Layoutable.HeightProperty, 36d) }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("colhead"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 12d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("rowhead"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap),
                }
            });

            styles.Add(new Style(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>())
            {
                Setters =
                {
                    new Setter(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right),
                }
            });

            styles.Add(new Style(x => x.OfType<DataGrid>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    new Setter(DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                    new Setter(DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6")),
                }
            });
            styles.Add(new Style(x => x.OfType<DataGridRow>().NthChild(2, 0))
            {
                Setters = { new Setter(DataGridRow.BackgroundProperty, ParseBrush("#F8FAFC")) }
            });

            styles.Add(new Style(x => x.OfType<DataGridColumnHeader>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                    new Setter(TemplatedControl.FontSizeProperty, 12d),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(Layoutable.MinHeightProperty, 38d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)),
                }
            });

            styles.Add(new Style(x => x.OfType<DataGridRow>())
            {
                Setters = { new Setter(Layoutable.MinHeightProperty, 36d) }
            });

            styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, ParseBrush("#F1F5F9")),
                    new Setter(Visual.OpacityProperty, 1d),
                }
            });

            styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, ParseBrush("#E6EEFF")),
                    new Setter(Visual.OpacityProperty, 1d),
                }
            });

            styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected"))
            {
                Setters = { new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")) }
            });

            styles.Add(new Style(x => x.OfType<DataGridCell>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)),
                }
            });

            styles.Add(new Style(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>())
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                }
            });

            styles.Add(new Style(x => x.OfType<Label>().Class("field"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("value"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("error"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("req"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBox>().Class("code"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontFamilyProperty, new FontFamily(LayoutBaseUri, "Cascadia Mono, Consolas, Menlo, monospace")),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.Normal),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBox>().Class("viewer"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(4)),
                }
            });

            styles.Add(new Style(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, ParseBrush("Transparent")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(0)),
                }
            });

            styles.Add(new Style(x => x.OfType<ListBox>().Class("list"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(6)),
                }
            });

            styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                }
            });

            styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters = { new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")) }
            });

            styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                }
            });

            styles.Add(new Style(x => x.OfType<ProgressBar>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)),
                }
            });

            styles.Add(new Style(x => x.OfType<ToggleSwitch>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                }
            });

            styles.Add(new Style(x => x.OfType<Button>().Class("round"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 40d),
                    new Setter(Layoutable.HeightProperty, 40d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                    new Setter(TemplatedControl.FontSizeProperty, 18d),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                }
            });

            styles.Add(new Style(x => x.OfType<Menu>().Class("bar"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)),
                }
            });

            styles.Add(new Style(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                }
            });

            styles.Add(new Style(x => x.OfType<Label>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                }
            });

            styles.Add(new Style(x => x.OfType<Label>().Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.5) }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("value").Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.5) }
            });

            styles.Add(new Style(x => x.OfType<TextBlock>().Class("title").Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.5) }
            });
        }

        private static T Place<T>(T control, int row, int column) where T : Control
        {
            Grid.SetRow(control, row);
            Grid.SetColumn(control, column);
            return control;
        }

        private static TextBlock CreateFieldLabel(string text, int row)
        {
            return Place(new TextBlock
            {
                Classes = { "label" },
                Text = text,
                VerticalAlignment = VerticalAlignment.Center,
            }, row, 0);
        }

        private static TextBlock CreateFieldValue(string bindingPath, int row)
        {
            var value = Place(new TextBlock
            {
                Classes = { "value" },
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
            }, row, 1);
            value.Bind(TextBlock.TextProperty, new Binding(bindingPath));
            return value;
        }

        private static Control CreateContent()
        {
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

            root.Children.Add(Place(new TextBlock
            {
                Classes = { "h1" },
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Копирование СЗВ-М",
            }, 0, 0));

            var cards = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
            cards.Children.Add(CreateSourceCard());
            cards.Children.Add(CreateTargetCard());

            root.Children.Add(Place(new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = cards,
            }, 1, 0));

            root.Children.Add(CreateFooter());

            return root;
        }

        private static Control CreateSourceCard()
        {
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("150,*"),
                RowDefinitions = new RowDefinitions("32,32,32"),
            };
            grid.Children.Add(CreateFieldLabel("Год", 0));
            grid.Children.Add(CreateFieldValue("CurrentYear", 0));
            grid.Children.Add(CreateFieldLabel("Месяц", 1));
            grid.Children.Add(CreateFieldValue("CurrentMonth", 1));
            grid.Children.Add(CreateFieldLabel("Тип формы", 2));
            grid.Children.Add(CreateFieldValue("CurrentTypeInfo", 2));

            var panel = new StackPanel { Spacing = 8 };
            panel.Children.Add(new TextBlock { Classes = { "title" }, Text = "Копируемая форма" });
            panel.Children.Add(grid);

            return new Border { Classes = { "card" }, Child = panel };
        }

        private static Control CreateTargetCard()
        {
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("150,*"),
                RowDefinitions = new RowDefinitions("44,44,44"),
            };

            grid.Children.Add(CreateFieldLabel("Год", 0));
            var year = Place(new NumericUpDown
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                Minimum = 2016,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 150,
            }, 0, 1);
            year.Bind(NumericUpDown.ValueProperty, new Binding("Year"));
            grid.Children.Add(year);

            grid.Children.Add(CreateFieldLabel("Месяц", 1));
            var month = Place(new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 180,
                ItemsSource = new AvaloniaList<object>
                {
                    new ComboBoxItem(),
                    new ComboBoxItem { Content = "01 - Январь" },
                    new ComboBoxItem { Content = "02 - Февраль" },
                    new ComboBoxItem { Content = "03 - Март" },
                    new ComboBoxItem { Content = "04 - Апрель" },
                    new ComboBoxItem { Content = "05 - Май" },
                    new ComboBoxItem { Content = "06 - Июнь" },
                    new ComboBoxItem { Content = "07 - Июль" },
                    new ComboBoxItem { Content = "08 - Август" },
                    new ComboBoxItem { Content = "09 - Сентябрь" },
                    new ComboBoxItem { Content = "10 - Октябрь" },
                    new ComboBoxItem { Content = "11 - Ноябрь" },
                    new ComboBoxItem { Content = "12 - Декабрь" },
                },
            }, 1, 1);
            month.Bind(SelectingItemsControl.SelectedIndexProperty, new Binding("Month"));
            grid.Children.Add(month);

            grid.Children.Add(CreateFieldLabel("Тип формы", 2));
            var typeInfo = Place(new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 180,
                ItemsSource = new AvaloniaList<object>
                {
                    new ComboBoxItem { Content = "Исходная" },
                    new ComboBoxItem { Content = "Дополняющая" },
                    new ComboBoxItem { Content = "Отменяющая" },
                },
            }, 2, 1);
            typeInfo.Bind(SelectingItemsControl.SelectedIndexProperty, new Binding("TypeInfo"));
            grid.Children.Add(typeInfo);

            var panel = new StackPanel { Spacing = 8 };
            panel.Children.Add(new TextBlock { Classes = { "title" }, Text = "Новая форма" });
            panel.Children.Add(grid);

            return new Border { Classes = { "card" }, Child = panel };
        }

        private static Control CreateFooter()
        {
            var copyButton = new Button
            {
                Classes = { "primary" },
                MinWidth = 120,
                VerticalAlignment = VerticalAlignment.Center,
                Content = new TextBlock
                {
                    Text = "Копировать",
                    TextTrimming = TextTrimming.CharacterEllipsis,
                },
            };
            copyButton.Bind(Button.CommandProperty, new Binding("SaveBtn"));

            var buttons = Place(new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10,
            }, 0, 1);
            buttons.Children.Add(copyButton);

            var footerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            footerGrid.Children.Add(buttons);

            return Place(new Border
            {
                Background = ParseBrush("#FFFFFF"),
                BorderBrush = ParseBrush("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14),
                Child = footerGrid,
            }, 2, 0);
        }
    }
}
