/*
 * Builds the RW-3 (2015) list window entirely in code. It has an insurer caption with a switch
 * button, a read-only grid of forms with a context menu, side action buttons, an export button and
 * a close button. Every command and enable flag is bound by name to the DataContext. Window-level
 * brush resources recolour the theme's checkboxes, inputs, tabs and switches, and AddStyles
 * registers class-based styles through the AddStyle, Set and ParseBrush helpers. Double-tapping a
 * row calls the view model's EditBtn, but only when a row is selected and editing is enabled.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using PU.ViewModels.FormsRW3_2015;
using System.Xml.Serialization;
using PU.Models;

namespace PU.Views.FormsRW3_2015
{
    public partial class RW3_2015_List : Window
    {
        /// <summary>
        /// Each key replaces the Fluent theme resource of the same name, for controls in this
        /// window only. A key must match the theme's name exactly, or the colour is simply never
        /// used. The keys must also be unique, since a repeated key would make Resources.Add fail
        /// while the window is being built.
        /// </summary>
        private static readonly (string Key, string Color)[] BrushResources =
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
            ("ToggleSwitchFillOn", "#0052FF"),
            ("ToggleSwitchFillOnPointerOver", "#0043D6"),
            ("ToggleSwitchFillOnPressed", "#0037B3"),
            ("ToggleSwitchStrokeOff", "#CBD5E1"),
            ("ToggleSwitchStrokeOffPointerOver", "#94A3B8"),
            ("ToggleSwitchKnobFillOff", "#64748B"),
            ("ToggleSwitchKnobFillOffPointerOver", "#334155"),
        };

        /// <summary>
        /// Builds the whole window in code. Every binding resolves against DataContext, which the
        /// handler below requires to be a RW3_2015_ListViewModel.
        /// </summary>
        /// <summary>
        /// Order matters here. Resources and window styles are added before any control exists, and
        /// the name scope is attached and completed only after Table1 has been registered, so a
        /// lookup by that name finds the grid. Escape runs CloseBtn, the same command as the Close
        /// button. The "8*,135" columns give the side buttons a fixed 135 px: 120 px of button plus
        /// its 5 px left margin. The "Auto,10*,*" rows split the space left after the header row
        /// 10:1. For example, 624 minus the 24 px grid margin leaves 600. The header row takes 55
        /// (a 35 px button plus 10+10 margin), and the remaining 545 gives roughly 495 to the table
        /// and 50 to the bottom row, which just fits a 35 px button with 5+10 margin.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = new NameScope();

            Title = "Расчет взносов на дополнительное социальное обеспечение - Форма РВ-3 (2015)";
            Width = 1224d;
            Height = 624d;
            MinHeight = 580d;
            Background = ParseBrush("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14d;
            Foreground = ParseBrush("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            foreach (var (key, color) in BrushResources)
                Resources.Add(key, new SolidColorBrush(Color.Parse(color)));

            AddStyles();

            KeyBindings.Add(new KeyBinding
            {
                [!KeyBinding.CommandProperty] = new Binding("DataContext.CloseBtn") { Source = this },
                Gesture = KeyGesture.Parse("Escape")
            });

            var grid = new Grid
            {
                Margin = new Thickness(12d),
                RowDefinitions = new RowDefinitions("Auto,10*,*"),
                ColumnDefinitions = new ColumnDefinitions("8*,135")
            };
            Content = grid;

            var insurerText = new TextBlock
            {
                FontSize = 20d,
                FontStyle = FontStyle.Normal,
                FontWeight = FontWeight.SemiBold,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(4d, 0d, 10d, 0d),
                [!TextBlock.TextProperty] = new Binding("InsurerText"),
                TextAlignment = TextAlignment.Left,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            insurerText.Classes.Add("title");
            grid.Children.Add(insurerText);

            var splitInsurButton = new Button
            {
                [!Button.CommandProperty] = new Binding("SplitInsur"),
                Height = 35d,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5d, 10d, 5d, 10d),
                MaxHeight = 35d,
                MaxWidth = 120d,
                Padding = new Thickness(6d, 4d, 6d, 4d),
                Width = 120d,
                Content = new TextBlock
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = "Сменить",
                    TextTrimming = TextTrimming.CharacterEllipsis
                }
            };
            splitInsurButton.Classes.Add("secondary");
            Grid.SetColumn(splitInsurButton, 1);
            grid.Children.Add(splitInsurButton);

            var tableBorder = new Border
            {
                Margin = new Thickness(5d, 0d, 0d, 0d),
                Padding = new Thickness(0d)
            };
            tableBorder.Classes.Add("card");
            Grid.SetRow(tableBorder, 1);
            grid.Children.Add(tableBorder);

            var table1 = new DataGrid
            {
                Name = "Table1",
                AutoGenerateColumns = false,
                IsReadOnly = true,
                [!DataGrid.ItemsSourceProperty] = new Binding("Table1"),
                Margin = new Thickness(6d),
                [!DataGrid.SelectedIndexProperty] = new Binding("Table1Index"),
                [!DataGrid.SelectedItemProperty] = new Binding("Table1_Selected") { Mode = BindingMode.TwoWay },
                ContextMenu = new ContextMenu
                {
                    ItemsSource = new object[]
                    {
                        new MenuItem
                        {
                            [!MenuItem.CommandProperty] = new Binding("AddBtn"),
                            Header = "Добавить",
                            [!IsEnabledProperty] = new Binding("AddEnabled")
                        },
                        new MenuItem
                        {
                            [!MenuItem.CommandProperty] = new Binding("EditBtn"),
                            Header = "Изменить"
                        },
                        new MenuItem
                        {
                            [!MenuItem.CommandProperty] = new Binding("DelBtn"),
                            Header = "Удалить",
                            [!IsEnabledProperty] = new Binding("DelEnabled")
                        },
                        new Separator(),
                        new MenuItem
                        {
                            [!MenuItem.CommandProperty] = new Binding("PrintBtn"),
                            Header = "Печать",
                            [!IsEnabledProperty] = new Binding("PrintEnabled")
                        },
                        new MenuItem
                        {
                            [!MenuItem.CommandProperty] = new Binding("ExportBtn"),
                            Header = "Запись в XML-файл",
                            [!IsEnabledProperty] = new Binding("ExportEnabled")
                        }
                    }
                },
                Styles =
                {
                    new Style(x => x.OfType<TextBlock>())
                    {
                        Setters =
                        {
                            Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                            Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                        }
                    }
                },
                Columns =
                {
                    new DataGridTextColumn { Binding = new Binding("ID"), Header = "ID", IsVisible = false, Width = DataGridLength.Auto },
                    new DataGridTextColumn { Binding = new Binding("Year"), Header = "Календарный год", Width = StarWidth() },
                    new DataGridTextColumn { Binding = new Binding("Period"), Header = "Отчетный период", Width = StarWidth() },
                    new DataGridTextColumn { Binding = new Binding("CorrNum"), Header = "№ корр.", Width = StarWidth() },
                    new DataGridTextColumn { Binding = new Binding("CodeTar"), Header = "Тариф", Width = StarWidth() },
                    new DataGridTextColumn { Binding = new Binding("Sum"), Header = "Сумма взносов по дополнительному тарифу", Width = DataGridLength.Auto }
                }
            };
            table1.DoubleTapped += PointerPressedHandlerTable1;
            nameScope.Register("Table1", table1);
            tableBorder.Child = table1;

            var sideButtons = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(0d, 0d, 5d, 0d),
                Orientation = Orientation.Vertical,
                VerticalAlignment = VerticalAlignment.Bottom
            };
            Grid.SetColumn(sideButtons, 1);
            Grid.SetRow(sideButtons, 1);
            grid.Children.Add(sideButtons);

            sideButtons.Children.Add(CreateSideButton("Печать", "PrintBtn", "PrintEnabled", new Thickness(5d, 0d, 0d, 10d), "secondary"));
            sideButtons.Children.Add(CreateSideButton("Добавить", "AddBtn", "AddEnabled", new Thickness(5d, 0d, 0d, 10d), "primary"));
            sideButtons.Children.Add(CreateSideButton("Изменить", "EditBtn", null, new Thickness(5d, 0d, 0d, 10d), "secondary"));
            sideButtons.Children.Add(CreateSideButton("Удалить", "DelBtn", "DelEnabled", new Thickness(5d, 0d, 0d, 0d), "secondary", "danger"));

            var exportButton = new Button
            {
                [!Button.CommandProperty] = new Binding("ExportBtn"),
                Height = 35d,
                HorizontalAlignment = HorizontalAlignment.Left,
                [!IsEnabledProperty] = new Binding("ExportEnabled"),
                Margin = new Thickness(5d, 5d, 0d, 10d),
                VerticalAlignment = VerticalAlignment.Center,
                Content = CreateCaption("Запись в XML-файл")
            };
            exportButton.Classes.Add("secondary");
            Grid.SetColumn(exportButton, 0);
            Grid.SetRow(exportButton, 2);
            grid.Children.Add(exportButton);

            var closeButton = new Button
            {
                [!Button.CommandProperty] = new Binding("CloseBtn"),
                Height = 35d,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5d, 5d, 5d, 10d),
                VerticalAlignment = VerticalAlignment.Center,
                Content = CreateCaption("Закрыть")
            };
            closeButton.Classes.Add("secondary");
            Grid.SetColumn(closeButton, 1);
            Grid.SetRow(closeButton, 2);
            grid.Children.Add(closeButton);

            NameScope.SetNameScope(this, nameScope);
            nameScope.Complete();
        }

        /// <summary>
        /// Styles are appended to the window in call order. When two styles set the same property
        /// on the same control, the one added later wins, so keep the order when inserting new
        /// entries. A style reaches any control in this window that carries its class, including
        /// controls that have none of these classes yet.
        /// </summary>
        private void AddStyles()
        {
            // The table's border sets Margin and Padding locally, and local values beat style
            // setters. It therefore keeps 5,0,0,0 and 0 instead of this style's 16 px bottom
            // margin and 24/20 padding. Only the background, border, corner radius and shadow come
            // from here. In the shadow colours the first hex pair is alpha: 0A is 10/255, about 4
            // %, and 0D is 13/255, about 5 %.
            AddStyle(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(Border.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1d)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16d)),
                Set(Decorator.PaddingProperty, new Thickness(24d, 20d, 24d, 20d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 0d, 0d, 16d)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")));
            // A 1 px high strip whose background forms the line. A Height set locally on the
            // border would override it.
            AddStyle(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, ParseBrush("#E2E8F0")));
            // Heading text stays on one line and ends with an ellipsis when it is too long.
            AddStyle(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            // The insurer caption carries this class but sets FontSize 20 and TextWrapping.Wrap
            // locally, so those win over the 15 and NoWrap given here.
            AddStyle(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            // Muted field caption, vertically centred so it lines up with the input beside it.
            AddStyle(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            // A class name starting with ':' is matched as a pseudo-class. This style therefore
            // follows the control's enabled state rather than a class added in code.
            AddStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            // Same size and colour as "label", but without vertical centring.
            AddStyle(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            // Unlike the other text classes, hints wrap. The 4 px top margin keeps them just below
            // the field they describe.
            AddStyle(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0d, 4d, 0d, 0d)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
            // A TextBox needs the "input" class to get this look; a TextBox without it keeps the
            // theme defaults.
            AddStyle(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 7d, 10d, 7d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // Template() reaches into the control's own template part by name. If the theme's
            // template has no part called PART_BorderElement, this style quietly matches nothing.
            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, ParseBrush("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1d)));
            // Disabled inputs use 0.6 opacity, while disabled labels use 0.5.
            AddStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));
            // Added after "input", so a TextBox with both classes gets Top content alignment
            // instead of Center.
            AddStyle(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top));
            // The read-only background is set on the control here, and below it is set on the
            // template border as well.
            AddStyle(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")));
            // If the template has no part named PART_BorderElement, only the control-level
            // background from the previous style applies.
            AddStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, ParseBrush("#F8FAFC")));
            // Has no class condition, so it styles every ComboBox in the window.
            AddStyle(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 0d, 10d, 0d)));
            // Matches on the :disabled pseudo-class, so it follows IsEnabled without any code.
            AddStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6));
            // Applies to every NumericUpDown, with the same height, corners and colours as the
            // ComboBox style.
            AddStyle(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d));
            // Disabled number boxes use 0.5 opacity, compared with 0.6 for combo boxes.
            AddStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            // Only the size, corners and font are set; the date picker keeps its theme colours.
            AddStyle(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.FontSizeProperty, 14d));
            // Dims the date picker when it is disabled.
            AddStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            // The checked and unchecked box colours come from the CheckBox keys in BrushResources,
            // not from this style.
            AddStyle(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));
            // The circle colours come from the RadioButton keys in BrushResources.
            AddStyle(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d));
            // The 4 px right margin spaces the tab headers apart. Header colours come from the
            // TabItemHeader resources.
            AddStyle(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14d, 0d, 14d, 0d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 0d, 4d, 0d)));
            // Used by the Add side button. That button sets Padding locally, so it keeps 6,4,6,4
            // rather than 16,6 from here.
            AddStyle(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16d, 6d, 16d, 6d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // The hover and pressed colours are set on the template's content presenter, because
            // the Fluent button template sets those states on this presenter itself. A Background
            // set on the Button would not show while hovering or pressing. Foreground is set as
            // the inherited TextBlock foreground, so the caption TextBlock picks it up.
            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));
            // Added after the pointerover style, so when a pressed button is also under the
            // pointer, this darker colour wins.
            AddStyle(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF")));
            // The insurer switch button and the side buttons set Padding locally and keep 6,4,6,4.
            // Only the export and close buttons take the 12,6 padding from here.
            AddStyle(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 6d, 12d, 6d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d)),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // The hover state lightens the background and darkens the border, drawn on the
            // template presenter.
            AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));
            // Added after hover, so the pressed colours win while the button is held.
            AddStyle(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));
            // Makes a 32 px square button. A Width or Height set locally on the button would win
            // over it.
            AddStyle(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0d)));
            // Descendant() reaches an icon at any depth inside the button, including inside its
            // content.
            AddStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#334155")));
            // Dims the side buttons and the export button whenever their IsEnabled binding
            // (AddEnabled, DelEnabled and so on) is false.
            AddStyle(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            // Tooltips get a dark background with white text and no border.
            AddStyle(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10d, 6d, 10d, 6d)),
                Set(TemplatedControl.FontSizeProperty, 12d));
            // The Delete button carries both "secondary" and "danger". These styles come after the
            // "secondary" ones so that their foreground and hover/pressed colours win. Moving them
            // above would give Delete the plain secondary look.
            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#DC2626")));
            // The danger hover turns the background and border red-tinted and darkens the red
            // text.
            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#FECACA")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));
            // Added after the danger hover style, so these colours show while the button is
            // pressed.
            AddStyle(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#B91C1C")));
            // Child() matches only buttons placed directly in the panel; buttons nested deeper
            // keep their own height.
            AddStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            // Added after the "actions" style, so a panel with both classes gives its buttons 36
            // px instead of 40.
            AddStyle(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d));
            // Column-header text is centred on both axes and kept to one line.
            AddStyle(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            // Row-header text wraps, with a 14 px margin on each side.
            AddStyle(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14d, 0d, 14d, 0d)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
            // Descendant() reaches number boxes at any depth inside a "matrix" grid and aligns
            // their numbers to the right.
            AddStyle(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4d, 0d, 4d, 0d)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));
            // Has no class condition, so Table1 gets a white background with horizontal grid lines
            // only.
            AddStyle(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d)),
                Set(DataGrid.RowBackgroundProperty, ParseBrush("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6")));
            // Styles Table1's column headers without any class being added to them.
            AddStyle(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 0d, 12d, 0d)));
            // Rows are at least 36 px high.
            AddStyle(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d));
            // Opacity is forced to 1 so the hover and selection fills show at their full colour,
            // whatever opacity the theme gives this rectangle.
            AddStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, ParseBrush("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d));
            // Added after the pointerover fill, so a selected row keeps its selection colour when
            // the pointer is over it.
            AddStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                Set(Shape.FillProperty, ParseBrush("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d));
            // Keeps selected-row text dark, because the selection fill set above is a light
            // colour.
            AddStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));
            // Cell borders use the same colour as the horizontal grid lines, with 8 px side
            // padding.
            AddStyle(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d)));
            // Reaches every TextBlock inside any DataGrid at any depth, including Table1's cell
            // text. It sets size and colour only, so it works together with Table1's own NoWrap
            // and ellipsis style.
            AddStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));
            // A "field" Label also matches the plain Label style added later. Both set the same
            // size and colour, so only the padding and margin come from here alone.
            AddStyle(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0d)),
                Set(Layoutable.MarginProperty, new Thickness(0d, 8d, 0d, 0d)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));
            // Values stay on one line and are cut with an ellipsis.
            AddStyle(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            // Error text is red and semi-bold, on one line.
            AddStyle(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            // Same red as "error" but without trimming, for short required-field marks.
            AddStyle(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, ParseBrush("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap));
            // The first installed font in this list is used, with the generic monospace family as
            // the last fallback.
            AddStyle(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal));
            // "Transparent" is parsed as a colour name, so the text shows directly on whatever is
            // behind it.
            AddStyle(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("Transparent")),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4d)));
            // Also removes the template border, so a viewer box shows no frame.
            AddStyle(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, ParseBrush("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0d)));
            // Gives the list a rounded, bordered card look.
            AddStyle(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6d)));
            // Descendant() styles every item of a "list" ListBox, however deep it is nested.
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12d, 9d, 12d, 9d)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d)),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));
            // The hover fill goes on the item's template presenter.
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")));
            // Added after hover, so a selected item keeps its selection fill while the pointer is
            // over it.
            AddStyle(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, ParseBrush("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, ParseBrush("#0F172A")));
            // The bar fill is the blue accent and the track is light grey.
            AddStyle(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4d)));
            // The on and off colours come from the ToggleSwitch keys in BrushResources.
            AddStyle(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d));
            // A corner radius of 20 is half of the 40 px side, which makes the button a circle.
            AddStyle(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20d)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold));
            // Only the bottom border is 1 px thick, which draws a line under the menu bar.
            AddStyle(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d)));
            // Styles items at any depth in the bar, including those in submenus.
            AddStyle(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")));
            // Applies to every Label, with or without a class.
            AddStyle(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, ParseBrush("#64748B")));
            // Dims any disabled Label.
            AddStyle(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            // Dims "value" text whose control is disabled.
            AddStyle(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
            // The insurer caption carries "title", so it would dim if it were disabled.
            AddStyle(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5));
        }

        /// <summary>
        /// The order of calls decides the order in Styles and so which setter wins on a conflict. A
        /// style with no setters is still added and has no effect.
        /// </summary>
        private void AddStyle(Func<Selector, Selector> selector, params Setter[] setters)
        {
            // The selector function is given the starting selector, and the chain it returns
            // decides which controls the style matches.
            var style = new Style(selector);
            // Setters keep the order given. If two of them set the same property, the one added
            // later wins within this style.
            foreach (var setter in setters)
                style.Setters.Add(setter);
            // Added to the window's own Styles, so these styles reach only this window and the
            // controls inside it.
            Styles.Add(style);
        }

        /// <summary>
        /// Each call makes a new Setter. Every ParseBrush call also makes a new brush, so no two
        /// setters share a brush object.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Brush.Parse takes #RRGGBB, #AARRGGBB or a colour name such as "Transparent". A string it
        /// cannot read throws while the window is being constructed.
        /// </summary>
        private static IBrush ParseBrush(string color) => Brush.Parse(color);

        /// <summary>
        /// Returns a new 1* length on each call. The four star columns share equally whatever the
        /// Auto sum column leaves, e.g. 800 px left gives 200 px each. The hidden ID column takes
        /// no width.
        /// </summary>
        private static DataGridLength StarWidth() => new DataGridLength(1d, DataGridLengthUnitType.Star);

        /// <summary>
        /// Centred caption that is cut with an ellipsis, so a long label stays inside a fixed-width
        /// button instead of overflowing it.
        /// </summary>
        private static TextBlock CreateCaption(string text) => new TextBlock
        {
            TextAlignment = TextAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
            Text = text
        };

        /// <summary>
        /// Same 120x35 size as the insurer switch button, so the buttons fit the 135 px column.
        /// When enabledPath is null, no IsEnabled binding is made; Edit uses this, as does its
        /// context-menu entry. Classes are added in the order given, e.g. "secondary" then
        /// "danger".
        /// </summary>
        private static Button CreateSideButton(string text, string command, string enabledPath, Thickness margin, params string[] classes)
        {
            // The command binding has no source, so it resolves against the DataContext the button
            // inherits once it is in the tree.
            var button = new Button
            {
                [!Button.CommandProperty] = new Binding(command),
                Height = 35d,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = margin,
                MaxHeight = 35d,
                MaxWidth = 120d,
                Padding = new Thickness(6d, 4d, 6d, 4d),
                Width = 120d,
                Content = CreateCaption(text)
            };
            // Bind is called separately because the IsEnabled binding is made only when a path is
            // given.
            if (enabledPath != null)
                button.Bind(IsEnabledProperty, new Binding(enabledPath));
            // The order of classes does not decide which style wins; the order of the styles in
            // Styles does.
            foreach (var cls in classes)
                button.Classes.Add(cls);
            // The button is returned outside the tree; the caller adds it to the side panel.
            return button;
        }

        /// <summary>
        /// Attached to DoubleTapped on the grid, despite the name. Table1_Selected is bound
        /// two-way, so it holds the row the user last picked. EditBtn is called directly, bypassing
        /// any command enable state, which is why EditEnabled is checked here.
        /// </summary>
        public void PointerPressedHandlerTable1(object sender, RoutedEventArgs e)
        {
            // Does nothing when no row is selected, for example when the table is empty. The casts
            // require DataContext to be a RW3_2015_ListViewModel; any other value, including null, makes
            // this throw.
            if (((RW3_2015_ListViewModel)DataContext).Table1_Selected != null 
                && (((RW3_2015_ListViewModel)DataContext).EditEnabled))
                ((RW3_2015_ListViewModel)DataContext).EditBtn();
        }
    }
}
