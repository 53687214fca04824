/*
 * Builds the whole window in code: a header with a bound insurer line and a change button, two
 * card sections that each hold a read-only DataGrid with a column of action buttons beside it, and
 * a footer with one primary button. Window-level brush resources and a long list of styles are
 * installed first, so every control created afterwards picks them up. Every displayed value and
 * every button action is a binding path that resolves against the view model, which becomes the
 * DataContext only after the control tree and its name scope are complete. Double-tapping a row in
 * either table runs that table's edit command on the same view model.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Platform;
using Avalonia.Styling;
using Avalonia.Threading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using PU.Models;
using PU.Services;
using PU.ViewModels;
using ReactiveUI;
using Splat;
using File = System.IO.File;


namespace PU.Views.FormsADW_2
{
    public partial class FormsADW2_List : Window
    {
        /// <summary>
        /// Holds the view model created in the constructor. The two double-tap handlers read
        /// DataContext rather than this property, so replacing only one of the two would leave the
        /// handlers and this property pointing at different objects.
        /// </summary>
        public ViewModels.FormsADW2_ListViewModel vm { get; set; }
        public FormsADW2_List()
        {
            InitializeComponent();
            // The view model receives this window once the named tables exist (moved here from
            // FormsADW2_List.axaml.cs, whose XAML loader has no layout).
            vm = new ViewModels.FormsADW2_ListViewModel(this);
            // Every Binding created during InitializeComponent, including the Command bindings on
            // the buttons, has no source until this assignment. Only from here on do the tables,
            // the header text and the button commands resolve against the view model.
            this.DataContext = vm;
        }
        
        /// <summary>
        /// Attached to Table1's DoubleTapped event rather than to a pointer press. Execute() on a
        /// ReactiveCommand returns an observable that does nothing until it is subscribed, so the
        /// Subscribe() call is what actually runs Edit_Btn. The cast throws if DataContext holds
        /// another type, and the local vm hides the property of the same name.
        /// </summary>
        public void PointerPressedHandler(object s, RoutedEventArgs args)
        {
            FormsADW2_ListViewModel vm = (FormsADW2_ListViewModel) this.DataContext;
            vm.Edit_Btn.Execute().Subscribe();
        }
        /// <summary>
        /// Same pattern as the handler above, but attached to Table2's DoubleTapped event and
        /// running Edit_Btn_A instead.
        /// </summary>
        public void PointerPressedHandler2(object s, RoutedEventArgs args)
        {
            FormsADW2_ListViewModel vm = (FormsADW2_ListViewModel) this.DataContext;
            vm.Edit_Btn_A.Execute().Subscribe();
        }

        /// <summary>
        /// Builds the window in a fixed order. Resources and styles are added before any control
        /// exists, and every named control is registered in a fresh NameScope while it is being
        /// created. That scope is attached to the window and completed only after the tree is
        /// assembled. The root grid rows are "Auto,*,*,Auto": the header and footer take their
        /// natural height, and the two table sections split the remaining height equally. For
        /// example, a 660-pixel window with a 70-pixel header and a 70-pixel footer gives each
        /// section about 260 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "АДВ-2";
            Width = 1200;
            Height = 660;
            MinHeight = 450;
            Background = Hex("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Hex("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            AddBrushResources();
            AddStyles();

            var nameScope = new NameScope();

            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,*,Auto") };
            root.Children.Add(CreateHeader());
            root.Children.Add(CreateStaffSection(nameScope));
            root.Children.Add(CreateApplicationsSection(nameScope));
            root.Children.Add(CreateFooter());
            Content = root;

            NameScope.SetNameScope(this, nameScope);
            nameScope.Complete();
        }

        /// <summary>
        /// Parses a "#RRGGBB" string into a brush through Avalonia's Brush.Parse. Every call
        /// returns its own brush instance.
        /// </summary>
        private static IBrush Hex(string color) => Brush.Parse(color);

        /// <summary>
        /// Stores solid brushes in the window's Resources under the listed keys. Theme templates
        /// that look up a key of the same name by resource lookup find the window entry before any
        /// application-level one, so these keys restyle the built-in controls without replacing
        /// their templates.
        /// </summary>
        private void AddBrushResources()
        {
            // Color.FromUInt32 reads the value as 0xAARRGGBB, so the leading FF on every entry
            // below means fully opaque. Assigning through the indexer replaces an existing key
            // instead of throwing on a duplicate.
            void Add(string key, uint color) => Resources[key] = new SolidColorBrush(Color.FromUInt32(color));

            // For the checked states, fill and stroke get the same value so the box and its
            // outline read as one shape. The plain, pointer-over and pressed variants each get
            // their own color.
            Add("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            Add("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            Add("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            Add("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            Add("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            Add("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            Add("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            Add("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            // The radio button keys mirror the checkbox group above, so a checked radio and a
            // checked checkbox share the same color in each interaction state.
            Add("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            Add("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            Add("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            Add("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            Add("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            Add("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            Add("RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            Add("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            // These text-control keys cover the border, background and placeholder for the normal,
            // pointer-over, focused and disabled states. The "input" class style below sets some
            // of the same properties directly on TextBox.
            Add("TextControlBorderBrush", 0xFFE2E8F0);
            Add("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            Add("TextControlBorderBrushFocused", 0xFF0052FF);
            Add("TextControlBackground", 0xFFFFFFFF);
            Add("TextControlBackgroundPointerOver", 0xFFFFFFFF);
            Add("TextControlBackgroundFocused", 0xFFFFFFFF);
            Add("TextControlBackgroundDisabled", 0xFFF1F5F9);
            Add("TextControlBorderBrushDisabled", 0xFFE2E8F0);
            Add("TextControlPlaceholderForeground", 0xFF64748B);
            Add("ComboBoxBorderBrush", 0xFFE2E8F0);
            Add("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            Add("ComboBoxBackground", 0xFFFFFFFF);
            Add("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            Add("TabItemHeaderForegroundSelected", 0xFF0052FF);
            Add("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            Add("TabItemHeaderForegroundUnselected", 0xFF64748B);
            Add("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            Add("ScrollBarThumbFill", 0xFFCBD5E1);
            Add("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
        }

        /// <summary>
        /// Creates a Style from a selector builder and appends the setters in the order they are
        /// given. Every style in AddStyles and the per-table style in CreateTable go through this
        /// helper.
        /// </summary>
        private static Style CreateStyle(Func<Selector, Selector> selector, params SetterBase[] setters)
        {
            var style = new Style(selector);
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        /// <summary>
        /// Extends a button selector down into the button's template, onto the ContentPresenter
        /// named PART_ContentPresenter. The hover and pressed colors are therefore written to the
        /// element that actually paints the button's background, instead of to the Button's own
        /// Background, which the template's state styles would cover.
        /// </summary>
        private static Func<Selector, Selector> TemplatePresenter(Func<Selector, Selector> button)
        {
            return x => button(x).Template().OfType<ContentPresenter>().Name("PART_ContentPresenter");
        }

        /// <summary>
        /// Appends window-level styles. When two styles match the same control with the same
        /// property, the one added later wins, so order matters here. For example, the "danger"
        /// rules come after the "secondary" rules and override their foreground and hover colors.
        /// </summary>
        private void AddStyles()
        {
            // The "card" look supplies padding and a bottom margin. CreateCard sets Margin and
            // Padding locally to 0, and local values take precedence over style setters, so those
            // two setters do not affect the cards built there.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
                new Setter(Border.BackgroundProperty, Hex("#FFFFFF")),
                new Setter(Border.BorderBrushProperty, Hex("#E2E8F0")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                new Setter(Border.CornerRadiusProperty, new CornerRadius(16)),
                new Setter(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))));

            // A one-pixel horizontal rule. CreateApplicationsSection uses it inside the action
            // column to separate the editing buttons from the print button.
            Styles.Add(CreateStyle(x => x.OfType<Border>().Class("divider"),
                new Setter(Layoutable.HeightProperty, 1d),
                new Setter(Border.BackgroundProperty, Hex("#E2E8F0"))));

            // None of the controls built in this file carry the "h1" class, so this rule has no
            // visible effect unless such an element is added.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("h1"),
                new Setter(TextBlock.FontSizeProperty, 20d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Hex("#0F172A")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
                new Setter(TextBlock.FontSizeProperty, 15d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Hex("#0F172A")),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label"),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Hex("#64748B")),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            // Class(":disabled") matches the pseudo-class that Avalonia sets when the control is
            // disabled, not a user class. The same applies to ":focus", ":pointerover", ":pressed"
            // and ":selected" further down.
            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("subtle"),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Hex("#64748B")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("hint"),
                new Setter(TextBlock.FontSizeProperty, 12d),
                new Setter(TextBlock.ForegroundProperty, Hex("#64748B")),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            // Base look for TextBoxes with the "input" class. The focused border is set by the
            // template-level rule that follows, because the theme paints focus on the inner
            // PART_BorderElement.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input"),
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                new Setter(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Targets the template part PART_BorderElement inside a focused input, so the focus
            // border color lands on the element the theme itself changes on focus.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                new Setter(Border.BorderBrushProperty, Hex("#0052FF")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.6)));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("multiline"),
                new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)));

            // Read-only boxes need both this rule and the next one: this rule sets the control's
            // Background, and the next rule sets the inner template border, whose own background
            // would otherwise show through.
            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly"),
                new Setter(TemplatedControl.BackgroundProperty, Hex("#F8FAFC"))));

            Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                new Setter(Border.BackgroundProperty, Hex("#F8FAFC"))));

            // Applies to every ComboBox and NumericUpDown in the window, with no class needed,
            // unlike the TextBox rules above.
            Styles.Add(CreateStyle(x => x.OfType<ComboBox>(),
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                new Setter(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))));

            Styles.Add(CreateStyle(x => x.OfType<ComboBox>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.6)));

            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>(),
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                new Setter(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<NumericUpDown>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            // Fixes every CalendarDatePicker at 170 pixels wide, which overrides any stretch
            // alignment a parent would otherwise give it.
            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>(),
                new Setter(Layoutable.WidthProperty, 170d),
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.FontSizeProperty, 14d)));

            Styles.Add(CreateStyle(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<CheckBox>(),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(CreateStyle(x => x.OfType<RadioButton>(),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(CreateStyle(x => x.OfType<TabItem>(),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(Layoutable.MinHeightProperty, 40d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))));

            // The "primary" button fill is set here. Its hover and pressed colors come from the
            // two template-presenter rules that follow, because the Button-level Background alone
            // does not change with those states.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("primary"),
                new Setter(Layoutable.HeightProperty, 40d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                new Setter(TemplatedControl.BackgroundProperty, Hex("#0052FF")),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // Sets the text foreground on the presenter together with its background, so the label
            // stays readable after the fill changes on hover.
            Styles.Add(CreateStyle(TemplatePresenter(x => x.OfType<Button>().Class("primary").Class(":pointerover")),
                new Setter(ContentPresenter.BackgroundProperty, Hex("#0043D6")),
                new Setter(TextBlock.ForegroundProperty, Hex("#FFFFFF"))));

            Styles.Add(CreateStyle(TemplatePresenter(x => x.OfType<Button>().Class("primary").Class(":pressed")),
                new Setter(ContentPresenter.BackgroundProperty, Hex("#0037B3")),
                new Setter(TextBlock.ForegroundProperty, Hex("#FFFFFF"))));

            // The "secondary" base style. Its height and font size differ from "primary", but
            // buttons inside an "actions" panel are forced to a height of 40 by a later rule.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary"),
                new Setter(Layoutable.HeightProperty, 36d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                new Setter(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#0F172A")),
                new Setter(TemplatedControl.BorderBrushProperty, Hex("#E2E8F0")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            Styles.Add(CreateStyle(TemplatePresenter(x => x.OfType<Button>().Class("secondary").Class(":pointerover")),
                new Setter(ContentPresenter.BackgroundProperty, Hex("#F1F5F9")),
                new Setter(ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
                new Setter(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            Styles.Add(CreateStyle(TemplatePresenter(x => x.OfType<Button>().Class("secondary").Class(":pressed")),
                new Setter(ContentPresenter.BackgroundProperty, Hex("#E2E8F0")),
                new Setter(ContentPresenter.BorderBrushProperty, Hex("#CBD5E1")),
                new Setter(TextBlock.ForegroundProperty, Hex("#0F172A"))));

            // Square, padding-free buttons for icons. The following rule sizes any PathIcon inside
            // them to 12 by 12.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon"),
                new Setter(Layoutable.WidthProperty, 36d),
                new Setter(Layoutable.HeightProperty, 36d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0))));

            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                new Setter(Layoutable.WidthProperty, 12d),
                new Setter(Layoutable.HeightProperty, 12d),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#334155"))));

            // Dims every disabled Button, whatever its other classes.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class(":disabled"),
                new Setter(Visual.OpacityProperty, 0.5)));

            Styles.Add(CreateStyle(x => x.OfType<ToolTip>(),
                new Setter(TemplatedControl.BackgroundProperty, Hex("#0F172A")),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                new Setter(TemplatedControl.FontSizeProperty, 12d)));

            // "danger" is combined with "secondary" and only recolors the text. Its hover and
            // pressed colors below come later in the list than the secondary ones, so they win on
            // buttons that carry both classes.
            Styles.Add(CreateStyle(x => x.OfType<Button>().Class("secondary").Class("danger"),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#DC2626"))));

            Styles.Add(CreateStyle(TemplatePresenter(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover")),
                new Setter(ContentPresenter.BackgroundProperty, Hex("#FEF2F2")),
                new Setter(ContentPresenter.BorderBrushProperty, Hex("#FECACA")),
                new Setter(TextBlock.ForegroundProperty, Hex("#B91C1C"))));

            Styles.Add(CreateStyle(TemplatePresenter(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed")),
                new Setter(ContentPresenter.BackgroundProperty, Hex("#FEE2E2")),
                new Setter(ContentPresenter.BorderBrushProperty, Hex("#FCA5A5")),
                new Setter(TextBlock.ForegroundProperty, Hex("#B91C1C"))));

            // Child() matches only direct children of an "actions" panel. Every button there
            // stretches to the 150-pixel action column and gets a height of 40, while the divider
            // Border in that panel is not a Button and keeps its own height.
            Styles.Add(CreateStyle(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                new Setter(Layoutable.HeightProperty, 40d),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)));

            // The horizontal grid-line brush and the row background apply to both tables. The
            // rules that follow add zebra striping, hover and selection colors.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>(),
                new Setter(TemplatedControl.BackgroundProperty, Hex("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(DataGrid.RowBackgroundProperty, Hex("#FFFFFF")),
                new Setter(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                new Setter(DataGrid.HorizontalGridLinesBrushProperty, Hex("#EEF2F6"))));

            // NthChild(2, 0) matches positions 2n, so the 2nd, 4th, 6th and later even rows get
            // the alternate background.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().NthChild(2, 0),
                new Setter(DataGridRow.BackgroundProperty, Hex("#F8FAFC"))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridColumnHeader>(),
                new Setter(TemplatedControl.BackgroundProperty, Hex("#F8FAFC")),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#64748B")),
                new Setter(TemplatedControl.FontSizeProperty, 12d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(Layoutable.MinHeightProperty, 38d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>(),
                new Setter(Layoutable.MinHeightProperty, 36d)));

            // Hover and selection are painted on the row template's BackgroundRectangle. Opacity
            // is forced to 1 so the chosen fill shows at full strength rather than through the
            // template's own opacity for these states.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                new Setter(Shape.FillProperty, Hex("#F1F5F9")),
                new Setter(Visual.OpacityProperty, 1d)));

            // This selected-row fill is added after the hover rule, so a selected row under the
            // pointer shows the selected color.
            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"),
                new Setter(Shape.FillProperty, Hex("#E6EEFF")),
                new Setter(Visual.OpacityProperty, 1d)));

            Styles.Add(CreateStyle(x => x.OfType<DataGridRow>().Class(":selected"),
                new Setter(TemplatedControl.ForegroundProperty, Hex("#0F172A"))));

            Styles.Add(CreateStyle(x => x.OfType<DataGridCell>(),
                new Setter(TemplatedControl.BorderBrushProperty, Hex("#EEF2F6")),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))));

            // Sets the size and color of any TextBlock inside a DataGrid, which includes cell text
            // and column header text.
            Styles.Add(CreateStyle(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Hex("#0F172A"))));
        }

        /// <summary>
        /// Uses the same "*,16,150" column layout as CreateSection, so the change button sits
        /// directly above the action-button columns of both sections.
        /// </summary>
        private static Grid CreateHeader()
        {
            var header = new Grid
            {
                Margin = new Thickness(28, 20, 28, 14),
                ColumnDefinitions = new ColumnDefinitions("*,16,150")
            };
            Grid.SetRow(header, 0);

            var insurer = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                FontSize = 18,
                FontWeight = FontWeight.SemiBold,
                Foreground = Hex("#0F172A"),
                TextWrapping = TextWrapping.Wrap
            };
            // The insurer text comes from the view model's InsurerText, and TextWrapping.Wrap lets
            // a long value take several lines.
            insurer.Bind(TextBlock.TextProperty, new Binding("InsurerText"));
            header.Children.Add(insurer);

            // Bound to the SplitInsur command. Its column is set to 2, the 150-pixel column.
            var change = CreateButton("Сменить", "SplitInsur", "secondary");
            Grid.SetColumn(change, 2);
            change.HorizontalAlignment = HorizontalAlignment.Stretch;
            change.VerticalAlignment = VerticalAlignment.Center;
            header.Children.Add(change);

            return header;
        }

        /// <summary>
        /// Builds the employees section in row 1 of the root grid. The table and the three edit
        /// buttons are registered under names in the shared scope, so they can be found by name
        /// once the scope is completed.
        /// </summary>
        private Grid CreateStaffSection(INameScope nameScope)
        {
            // Binds Table1 to ADW_Insurer_Staff for its rows, SelectedFileIndex for the selected
            // index and SelectedFile_Staff for the selected item.
            var table = CreateTable("Table1", nameScope, "ADW_Insurer_Staff", "SelectedFileIndex", "SelectedFile_Staff");
            // Double-clicking an employee row runs the same edit command as the "Изменить" button
            // next to the table.
            table.DoubleTapped += PointerPressedHandler;
            // The tick marks the employee for the XML pack (checkGrid, read by CreateXML_Click).
            table.Columns.Add(new DataGridTemplateColumn { Width = DataGridLength.Auto, Header = "", IsReadOnly = false,
                CellTemplate = new FuncDataTemplate<object>((item, ns) => new CheckBox { HorizontalAlignment = HorizontalAlignment.Center, [!ToggleButton.IsCheckedProperty] = new Binding("checkGrid") { Mode = BindingMode.TwoWay } }) });
            // The ID column is bound but hidden, passing false for visible, so the ID value stays
            // on each row without being displayed.
            table.Columns.Add(CreateColumn("ID", "ID", DataGridLength.Auto, false));
            table.Columns.Add(CreateColumn("FIO", "Фамилия Имя Отчество", new DataGridLength(2, DataGridLengthUnitType.Star)));
            table.Columns.Add(CreateColumn("SNILS", "СНИЛС", new DataGridLength(1, DataGridLengthUnitType.Star)));
            table.Columns.Add(CreateColumn("INN", "ИНН", DataGridLength.Auto));
            table.Columns.Add(CreateColumn("TabelNumber", "Табел. №", DataGridLength.Auto));
            table.Columns.Add(CreateColumn("Sex", "Пол", DataGridLength.Auto));
            table.Columns.Add(CreateColumn("Dismissed", "Уволен", DataGridLength.Auto));
            table.Columns.Add(CreateColumn("DateBirth", "Дата рождения", DataGridLength.Auto));

            // The buttons bind to the Add_Btn, Edit_Btn and Del_Btn commands. Only this section
            // registers its buttons under names, through CreateNamedButton.
            var actions = CreateActions(
                CreateNamedButton(nameScope, "EFS_Edit_Add", "Добавить", "Add_Btn", "primary"),
                CreateNamedButton(nameScope, "EFS_Edit_Edit", "Изменить", "Edit_Btn", "secondary"),
                CreateNamedButton(nameScope, "EFS_Edit_Del", "Удалить", "Del_Btn", "secondary", "danger"));

            return CreateSection(1, new Thickness(28, 0, 28, 16), CreateCard("Сотрудники", table), actions);
        }

        /// <summary>
        /// Builds the applications section in row 2. It mirrors the employees section, but its
        /// buttons are not named, its hidden-ID table is Table2, and a print button sits below a
        /// divider.
        /// </summary>
        private Grid CreateApplicationsSection(INameScope nameScope)
        {
            // Binds Table2 to ADW_Insurer for its rows, SelectedFileIndex2 for the selected index
            // and SelectedFile for the selected item.
            var table = CreateTable("Table2", nameScope, "ADW_Insurer", "SelectedFileIndex2", "SelectedFile");
            table.DoubleTapped += PointerPressedHandler2;
            table.Columns.Add(CreateColumn("ID", "ID", DataGridLength.Auto, false));
            table.Columns.Add(CreateColumn("DispatchPFR", "ПФ", new DataGridLength(1, DataGridLengthUnitType.Star)));
            table.Columns.Add(CreateColumn("Num", "Номер", new DataGridLength(1, DataGridLengthUnitType.Star)));
            table.Columns.Add(CreateColumn("DateFilling", "Дата", new DataGridLength(1, DataGridLengthUnitType.Star)));
            table.Columns.Add(CreateColumn("DateUpdate", "Последние изменения", new DataGridLength(1, DataGridLengthUnitType.Star)));

            var divider = new Border { Margin = new Thickness(0, 8, 0, 8), Classes = { "divider" } };

            var print = CreateButton("Печать", "Print", "secondary");
            print.IsEnabled = true;

            // The controls appear top to bottom in this order. The "actions" child rule stretches
            // the four buttons but not the divider.
            var actions = CreateActions(
                CreateButton("Добавить", "Add_Btn_A", "primary"),
                CreateButton("Изменить", "Edit_Btn_A", "secondary"),
                CreateButton("Удалить", "Del_Btn_A", "secondary", "danger"),
                divider,
                print);

            // The bottom margin of 20 here, against 16 for the employees section, leaves the
            // larger gap before the footer.
            return CreateSection(2, new Thickness(28, 0, 28, 20), CreateCard("Заявления АДВ-2", table), actions);
        }

        /// <summary>
        /// A white strip in row 3 with only a top border. The "*,Auto" columns push its single
        /// button to the right edge.
        /// </summary>
        private static Border CreateFooter()
        {
            var layout = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };

            // Bound to the CreateXML command, which is the action that writes the XML file.
            var save = CreateButton("Запись в XML-файл", "CreateXML", "primary");
            Grid.SetColumn(save, 1);
            layout.Children.Add(save);

            var footer = new Border
            {
                Padding = new Thickness(28, 14, 28, 14),
                Background = Hex("#FFFFFF"),
                BorderBrush = Hex("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Child = layout
            };
            Grid.SetRow(footer, 3);
            return footer;
        }

        /// <summary>
        /// Places the card in column 0 by default and the action panel in column 2, which
        /// CreateActions has already set. The 16-pixel column 1 is left empty as a gap.
        /// </summary>
        private static Grid CreateSection(int row, Thickness margin, Border card, StackPanel actions)
        {
            var section = new Grid
            {
                Margin = margin,
                ColumnDefinitions = new ColumnDefinitions("*,16,150")
            };
            Grid.SetRow(section, row);
            section.Children.Add(card);
            section.Children.Add(actions);
            return section;
        }

        /// <summary>
        /// Wraps a table in a "card" border with a caption above it. The local zero Margin and
        /// Padding override the "card" style's spacing, and the DataGrid's own margin supplies the
        /// inset instead.
        /// </summary>
        private static Border CreateCard(string title, DataGrid table)
        {
            var caption = new TextBlock
            {
                Margin = new Thickness(20, 16, 20, 12),
                Classes = { "title" },
                Text = title
            };
            // Docking the caption to the top lets the table, added last, fill the remaining space,
            // because a DockPanel fills with its last child by default.
            DockPanel.SetDock(caption, Dock.Top);

            var panel = new DockPanel();
            panel.Children.Add(caption);
            panel.Children.Add(table);

            return new Border
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Classes = { "card" },
                Child = panel
            };
        }

        private static DataGrid CreateTable(string name, INameScope nameScope, string items, string selectedIndex, string selectedItem)
        {
            var table = new DataGrid
            {
                Name = name,
                Margin = new Thickness(12, 0, 12, 12),
                AutoGenerateColumns = false,
                IsReadOnly = true
            };
            nameScope.Register(name, table);

            table.Bind(DataGrid.ItemsSourceProperty, new Binding(items));
            table.Bind(DataGrid.SelectedIndexProperty, new Binding(selectedIndex));
            // SelectedItem is bound TwoWay, so a row clicked in the grid is written back to the
            // view model, and setting the property in the view model moves the grid's selection.
            table.Bind(DataGrid.SelectedItemProperty, new Binding(selectedItem) { Mode = BindingMode.TwoWay });

            // This style lives on the table itself, so it reaches only TextBlocks inside this grid
            // and keeps each cell on one line with an ellipsis when the text is too long.
            table.Styles.Add(CreateStyle(x => x.OfType<TextBlock>(),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));

            return table;
        }

        /// <summary>
        /// The path is resolved against each row's item. The visible parameter defaults to true,
        /// and only the ID columns pass false.
        /// </summary>
        private static DataGridTextColumn CreateColumn(string path, string header, DataGridLength width, bool visible = true)
        {
            return new DataGridTextColumn
            {
                Width = width,
                Binding = new Binding(path),
                Header = header,
                IsVisible = visible
            };
        }

        /// <summary>
        /// Puts the controls into a top-aligned vertical panel in grid column 2, with 8 pixels
        /// between them. The "actions" class is what the window style uses to size the buttons.
        /// </summary>
        private static StackPanel CreateActions(params Control[] children)
        {
            var actions = new StackPanel
            {
                VerticalAlignment = VerticalAlignment.Top,
                Classes = { "actions" },
                Spacing = 8
            };
            Grid.SetColumn(actions, 2);
            actions.Children.AddRange(children);
            return actions;
        }

        /// <summary>
        /// The command path is resolved on the inherited DataContext, so it stays unresolved until
        /// the constructor assigns the view model.
        /// </summary>
        private static Button CreateButton(string content, string command, params string[] classes)
        {
            var button = new Button { Content = content };
            button.Classes.AddRange(classes);
            button.Bind(Button.CommandProperty, new Binding(command));
            return button;
        }

        /// <summary>
        /// Builds the button through CreateButton and then registers it under its name in the scope
        /// that the constructor later attaches to the window.
        /// </summary>
        private static Button CreateNamedButton(INameScope nameScope, string name, string content, string command, params string[] classes)
        {
            var button = CreateButton(content, command, classes);
            button.Name = name;
            nameScope.Register(name, button);
            return button;
        }
    }
}
