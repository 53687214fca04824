/*
 * Builds the ДСВ-3 pack-creation window entirely in code and keeps its settings in direct Avalonia
 * properties. The constructor builds the layout first, then assigns defaults through the setters,
 * and finally sets the DataContext to DSW3_CreateXMLViewModel. Bindings that give only a path
 * resolve against that DataContext. The setters of sortingDDL and splitChkBox both end by calling
 * spinCountEnabled, so the batch-size flag always reflects the two current inputs. ThemeBrushes
 * overrides named Fluent resources, and PageStyles supplies class-based rules. The layout refers
 * to both only through resource keys and style classes, not through direct references.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Avalonia.Markup.Xaml;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Interactivity;
using Avalonia.Input;
using Avalonia.Styling;
using ReactiveUI;
using System.Reactive.Linq;
using System.Reactive;
using Avalonia.Markup.Xaml.Styling;

using PU.Reports.Pereplata;


using System.Data;
using PU.Classes;
using PU.Formats.Errors;

namespace PU.Views.FormsDSW3
{
    public partial class DSW3_CreateXML : Window
    {
        Error errFormat = new Error();

        /// <summary>
        /// Direct properties keep their values in the plain backing fields below, not in Avalonia's
        /// value store. Every setter must go through SetAndRaise, or bound controls never see the
        /// change. SetAndRaise raises only when the new value differs from the stored one.
        /// </summary>
        public static readonly DirectProperty<DSW3_CreateXML, int> sortingDDLProperty =
            AvaloniaProperty.RegisterDirect<DSW3_CreateXML, int>(nameof(sortingDDL), o => o.sortingDDL, (o, v) => o.sortingDDL = v);

        /// <summary>
        /// The getter and setter lambdas route Avalonia's reads and writes of PachkaProperty
        /// through the CLR property, so a SetValue call also ends in SetAndRaise on _Pachka.
        /// </summary>
        public static readonly DirectProperty<DSW3_CreateXML, int> PachkaProperty =
            AvaloniaProperty.RegisterDirect<DSW3_CreateXML, int>(nameof(Pachka), o => o.Pachka, (o, v) => o.Pachka = v);

        /// <summary>
        /// Typed as a non-nullable int, so the property itself has no empty state.
        /// </summary>
        public static readonly DirectProperty<DSW3_CreateXML, int> numFromProperty =
            AvaloniaProperty.RegisterDirect<DSW3_CreateXML, int>(nameof(numFrom), o => o.numFrom, (o, v) => o.numFrom = v);

        /// <summary>
        /// Nullable, so a cleared spinner value can be stored as null.
        /// </summary>
        public static readonly DirectProperty<DSW3_CreateXML, int?> splitCntSpinEditorProperty =
            AvaloniaProperty.RegisterDirect<DSW3_CreateXML, int?>(nameof(splitCntSpinEditor), o => o.splitCntSpinEditor, (o, v) => o.splitCntSpinEditor = v);

        /// <summary>
        /// Writes made through SetValue go through the splitChkBox setter and therefore also
        /// recompute the spinner flag.
        /// </summary>
        public static readonly DirectProperty<DSW3_CreateXML, bool> splitChkBoxProperty =
            AvaloniaProperty.RegisterDirect<DSW3_CreateXML, bool>(nameof(splitChkBox), o => o.splitChkBox, (o, v) => o.splitChkBox = v);

        /// <summary>
        /// Derived flag. spinCountEnabled is its only writer here, and it recomputes the flag from
        /// splitChkBox and sortingDDL. A value set from anywhere else is overwritten on the next
        /// change of either input.
        /// </summary>
        public static readonly DirectProperty<DSW3_CreateXML, bool> splitCntSpinEditorEnableProperty =
            AvaloniaProperty.RegisterDirect<DSW3_CreateXML, bool>(nameof(splitCntSpinEditorEnable), o => o.splitCntSpinEditorEnable, (o, v) => o.splitCntSpinEditorEnable = v);

        /// <summary>
        /// Nothing in this class writes dsw3Number after construction, so it keeps the field
        /// initializer's value unless outside code sets it.
        /// </summary>
        public static readonly DirectProperty<DSW3_CreateXML, int?> dsw3NumberProperty =
            AvaloniaProperty.RegisterDirect<DSW3_CreateXML, int?>(nameof(dsw3Number), o => o.dsw3Number, (o, v) => o.dsw3Number = v);

        /// <summary>
        /// InitializeComponent runs first so the controls and their bindings exist. The defaults
        /// are then assigned through the setters, which raise change notifications.
        /// </summary>
        public DSW3_CreateXML()
        {
            InitializeComponent();

            this.date = new DateTime(DateTime.Now.Year - 2000, DateTime.Now.Month, 1);
            // Starts from whatever Pereplata_calcs.GetPrevMonthEnd returns for the current moment.
            // The date picker in row 4 is bound to this property.
            DateUnderwrite = Pereplata_calcs.GetPrevMonthEnd(DateTime.Now);
            // Selects the second sort item. This setter also runs spinCountEnabled, which leaves
            // the spinner disabled because splitChkBox is still false.
            sortingDDL = 1;

            // _numFrom already starts at 1, so SetAndRaise finds an equal value and raises no
            // change here; the assignment has an effect only if the initializer differs.
            numFrom = 1;
            // The layout binds to the view model, which writes the XML.
            DataContext = new PU.ViewModels.DSW3_CreateXMLViewModel(this);
        }

        DateTime date;
        /// <summary>
        /// A plain auto-property: unlike the direct properties, it raises no change notification,
        /// so an assignment made in code after the binding has read it does not reach the date
        /// picker.
        /// </summary>
        public DateTime DateUnderwrite { get; set; }

        /// <summary>
        /// Holds 0 until the constructor assigns 1, so while InitializeComponent builds the
        /// controls the stored index is 0.
        /// </summary>
        private int _sortingDDL;
        /// <summary>
        /// Holds the sort combo's SelectedIndex: 0 is full name, 1 insurance number, 2 personnel
        /// number. It is -1 when no item is selected, and that value also disables the spinner.
        /// </summary>
        public int sortingDDL
        {
            get => _sortingDDL;
            set
            {
                // SetAndRaise skips the notification when the value is unchanged, but
                // spinCountEnabled below still runs on every call, so setting the same index again
                // still recomputes the flag.
                SetAndRaise(sortingDDLProperty, ref _sortingDDL, value);
                // Runs after SetAndRaise so spinCountEnabled reads the new index. Without it,
                // changing the sort order would leave the spinner's enabled state stale.
                spinCountEnabled();
            }
        }

        /// <summary>
        /// Starts at 0; the constructor does not assign it.
        /// </summary>
        private int _Pachka;
        public int Pachka
        {
            get => _Pachka;
            // Only stores the value and notifies; unlike sortingDDL and splitChkBox, changing it
            // triggers no recomputation.
            set => SetAndRaise(PachkaProperty, ref _Pachka, value);
        }

        /// <summary>
        /// The initializer matches the spinner's Minimum of 1, so batch numbering starts at 1 until
        /// the user changes it.
        /// </summary>
        private int _numFrom = 1;
        /// <summary>
        /// The setter does no range check, so 0 or a negative number written in code is stored as
        /// it is; only the spinner's Minimum keeps typed values at 1 or more.
        /// </summary>
        public int numFrom
        {
            get => _numFrom;
            set => SetAndRaise(numFromProperty, ref _numFrom, value);
        }

        /// <summary>
        /// Starts at 300, inside the 20 to 500 range the bound spinner allows.
        /// </summary>
        private int? _splitCntSpinEditor = 300;
        public int? splitCntSpinEditor
        {
            get => _splitCntSpinEditor;
            // SetAndRaise compares the old and new values, so writing 300 while 300 is stored
            // raises nothing, and writing null after 300 raises a change.
            set => SetAndRaise(splitCntSpinEditorProperty, ref _splitCntSpinEditor, value);
        }

        /// <summary>
        /// Defaults to false; together with the constructor's sortingDDL = 1 this leaves the
        /// spinner disabled at startup.
        /// </summary>
        private bool _splitChkBox;
        public bool splitChkBox
        {
            get => _splitChkBox;
            set
            {
                // Example: with sortingDDL at 2, ticking the box stores true here and
                // spinCountEnabled computes true && true, which enables the spinner; unticking
                // stores false and disables it again.
                SetAndRaise(splitChkBoxProperty, ref _splitChkBox, value);
                // Same reason as in sortingDDL: the enabled state depends on both inputs, so each
                // setter must recompute it after storing its value.
                spinCountEnabled();
            }
        }

        /// <summary>
        /// Stored in a field rather than computed in the getter, so bound controls learn of a
        /// change only through the SetAndRaise in the setter below.
        /// </summary>
        private bool _splitCntSpinEditorEnable;
        public bool splitCntSpinEditorEnable
        {
            get => _splitCntSpinEditorEnable;
            // Raises only when the computed flag actually changes. For example, with the box
            // ticked, switching sortingDDL from 0 to 1 computes false both times and raises
            // nothing.
            set => SetAndRaise(splitCntSpinEditorEnableProperty, ref _splitCntSpinEditorEnable, value);
        }

        /// <summary>
        /// Call this whenever splitChkBox or sortingDDL changes. It goes through the property
        /// setter so the bound spinner's IsEnabled is notified.
        /// </summary>
        void spinCountEnabled()
        {
            // The batch-size spinner is editable only while the limit checkbox is ticked and the
            // sort combo is on index 2, its third item. With any other sort order the spinner
            // stays disabled even when the box is ticked.
            splitCntSpinEditorEnable = splitChkBox && sortingDDL == 2;
        }

        /// <summary>
        /// Shown read-only in row 0 as the payment order number, in the accent colour.
        /// </summary>
        private int? _dsw3Number = 1;
        public int? dsw3Number
        {
            get => _dsw3Number;
            // Same pattern as the other direct properties: stores the value, and raises the change
            // only if it differs.
            set => SetAndRaise(dsw3NumberProperty, ref _dsw3Number, value);
        }

        /// <summary>
        /// Each key is a resource name from the Fluent theme, added to this window's Resources so
        /// the theme's own templates pick up these colours for checked, hover, focus and disabled
        /// states. Colours are 0xAARRGGBB: 0xFF0052FF is fully opaque #0052FF, the same accent blue
        /// the styles below use. A key may appear only once, because Resources.Add throws on a
        /// duplicate key. A misspelt key is never looked up, so it changes nothing.
        /// </summary>
        private static readonly (string Key, uint Color)[] ThemeBrushes =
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
            ("ToggleSwitchKnobFillOffPointerOver", 0xFF334155),
        };

        /// <summary>
        /// Brush.Parse accepts hex strings such as "#0052FF" and known colour names such as
        /// "Transparent". An unparsable string throws while the styles are built, that is, when the
        /// window is constructed. Each call returns a new brush.
        /// </summary>
        private static IBrush Paint(string color) => Avalonia.Media.Brush.Parse(color);

        /// <summary>
        /// Shorthand used by every rule in this class; the value is passed straight to the Setter
        /// with no conversion or check here.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value) => new Setter(property, value);

        /// <summary>
        /// Wraps one selector and its setters in a Style. The setters are added in the order given.
        /// </summary>
        private static Style Rule(Func<Selector, Selector> selector, params Setter[] setters)
        {
            // The selector function goes straight to Style's constructor, which builds the actual
            // Selector from it.
            var style = new Style(selector);
            // A rule given no setters yields a style that matches its targets but changes nothing.
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        /// <summary>
        /// Builds a new array on every call. The styles are added to Window.Styles in this order,
        /// and where two rules of equal specificity set the same property, the later one wins. That
        /// is why the "danger" rules come after the plain "secondary" ones. A class name beginning
        /// with ':' matches the pseudo-class, so the ":disabled", ":focus", ":pointerover",
        /// ":pressed" and ":selected" rules follow control state. Template() rules reach named
        /// parts inside the theme's control templates (PART_BorderElement, PART_ContentPresenter,
        /// BackgroundRectangle). Button hover and pressed colours are set on the presenter rather
        /// than the Button, because the theme's state styles paint that presenter. If a template
        /// has no part with the given name, the rule has no effect and nothing reports it.
        /// </summary>
        private static Style[] PageStyles() => new[]
        {
            Rule(x => x.OfType<Border>().Class("card"),
                Set(Border.BackgroundProperty, Paint("#FFFFFF")),
                Set(Border.BorderBrushProperty, Paint("#E2E8F0")),
                Set(Border.BorderThicknessProperty, new Thickness(1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(16)),
                Set(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                Set(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))),
            Rule(x => x.OfType<Border>().Class("divider"),
                Set(Layoutable.HeightProperty, 1d),
                Set(Border.BackgroundProperty, Paint("#E2E8F0"))),
            Rule(x => x.OfType<TextBlock>().Class("h1"),
                Set(TextBlock.FontSizeProperty, 20d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
            Rule(x => x.OfType<TextBlock>().Class("title"),
                Set(TextBlock.FontSizeProperty, 15d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)),
            Rule(x => x.OfType<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)),
            Rule(x => x.OfType<TextBlock>().Class("label").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)),
            Rule(x => x.OfType<TextBlock>().Class("subtle"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
            Rule(x => x.OfType<TextBlock>().Class("hint"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)),
            Rule(x => x.OfType<TextBox>().Class("input"),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)),
            Rule(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BorderBrushProperty, Paint("#0052FF")),
                Set(Border.BorderThicknessProperty, new Thickness(1))),
            Rule(x => x.OfType<TextBox>().Class("input").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)),
            Rule(x => x.OfType<TextBox>().Class("multiline"),
                Set(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                Set(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)),
            Rule(x => x.OfType<TextBox>().Class("readonly"),
                Set(TemplatedControl.BackgroundProperty, Paint("#F8FAFC"))),
            Rule(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Paint("#F8FAFC"))),
            Rule(x => x.OfType<ComboBox>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))),
            Rule(x => x.OfType<ComboBox>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.6)),
            Rule(x => x.OfType<NumericUpDown>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)),
            Rule(x => x.OfType<NumericUpDown>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)),
            Rule(x => x.OfType<CalendarDatePicker>(),
                Set(Layoutable.MinHeightProperty, 32d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.FontSizeProperty, 14d)),
            Rule(x => x.OfType<CalendarDatePicker>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)),
            Rule(x => x.OfType<CheckBox>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)),
            Rule(x => x.OfType<RadioButton>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 14d)),
            Rule(x => x.OfType<TabItem>(),
                Set(TemplatedControl.FontSizeProperty, 14d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 36d),
                Set(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))),
            Rule(x => x.OfType<Button>().Class("primary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(16, 6, 16, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Paint("#0052FF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)),
            Rule(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#0043D6")),
                Set(TextBlock.ForegroundProperty, Paint("#FFFFFF"))),
            Rule(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#0037B3")),
                Set(TextBlock.ForegroundProperty, Paint("#FFFFFF"))),
            Rule(x => x.OfType<Button>().Class("secondary"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 6, 12, 6)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                Set(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)),
            Rule(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#F1F5F9")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))),
            Rule(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#E2E8F0")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#CBD5E1")),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))),
            Rule(x => x.OfType<Button>().Class("icon"),
                Set(Layoutable.WidthProperty, 32d),
                Set(Layoutable.HeightProperty, 32d),
                Set(TemplatedControl.PaddingProperty, new Thickness(0))),
            Rule(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>(),
                Set(Layoutable.WidthProperty, 12d),
                Set(Layoutable.HeightProperty, 12d),
                Set(TemplatedControl.ForegroundProperty, Paint("#334155"))),
            Rule(x => x.OfType<Button>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)),
            Rule(x => x.OfType<ToolTip>(),
                Set(TemplatedControl.BackgroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.ForegroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                Set(TemplatedControl.FontSizeProperty, 12d)),
            Rule(x => x.OfType<Button>().Class("secondary").Class("danger"),
                Set(TemplatedControl.ForegroundProperty, Paint("#DC2626"))),
            Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#FEF2F2")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#FECACA")),
                Set(TextBlock.ForegroundProperty, Paint("#B91C1C"))),
            Rule(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#FEE2E2")),
                Set(ContentPresenter.BorderBrushProperty, Paint("#FCA5A5")),
                Set(TextBlock.ForegroundProperty, Paint("#B91C1C"))),
            Rule(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 40d),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)),
            Rule(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>(),
                Set(Layoutable.HeightProperty, 36d)),
            Rule(x => x.OfType<TextBlock>().Class("colhead"),
                Set(TextBlock.FontSizeProperty, 12d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#64748B")),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
            Rule(x => x.OfType<TextBlock>().Class("rowhead"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)),
            Rule(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>(),
                Set(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                Set(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)),
            Rule(x => x.OfType<DataGrid>(),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                Set(DataGrid.RowBackgroundProperty, Paint("#FFFFFF")),
                Set(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                Set(DataGrid.HorizontalGridLinesBrushProperty, Paint("#EEF2F6"))),
            Rule(x => x.OfType<DataGridRow>().NthChild(2, 0),
                Set(DataGridRow.BackgroundProperty, Paint("#F8FAFC"))),
            Rule(x => x.OfType<DataGridColumnHeader>(),
                Set(TemplatedControl.BackgroundProperty, Paint("#F8FAFC")),
                Set(TemplatedControl.ForegroundProperty, Paint("#64748B")),
                Set(TemplatedControl.FontSizeProperty, 12d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.MinHeightProperty, 38d),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))),
            Rule(x => x.OfType<DataGridRow>(),
                Set(Layoutable.MinHeightProperty, 36d)),
            Rule(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Avalonia.Controls.Shapes.Rectangle>().Name("BackgroundRectangle"),
                Set(Avalonia.Controls.Shapes.Shape.FillProperty, Paint("#F1F5F9")),
                Set(Visual.OpacityProperty, 1d)),
            Rule(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Avalonia.Controls.Shapes.Rectangle>().Name("BackgroundRectangle"),
                Set(Avalonia.Controls.Shapes.Shape.FillProperty, Paint("#E6EEFF")),
                Set(Visual.OpacityProperty, 1d)),
            Rule(x => x.OfType<DataGridRow>().Class(":selected"),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A"))),
            Rule(x => x.OfType<DataGridCell>(),
                Set(TemplatedControl.BorderBrushProperty, Paint("#EEF2F6")),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))),
            Rule(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>(),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))),
            Rule(x => x.OfType<Label>().Class("field"),
                Set(TemplatedControl.PaddingProperty, new Thickness(0)),
                Set(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Paint("#64748B"))),
            Rule(x => x.OfType<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
            Rule(x => x.OfType<TextBlock>().Class("error"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                Set(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)),
            Rule(x => x.OfType<TextBlock>().Class("req"),
                Set(TextBlock.FontSizeProperty, 13d),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(TextBlock.ForegroundProperty, Paint("#DC2626")),
                Set(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)),
            Rule(x => x.OfType<TextBox>().Class("code"),
                Set(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.Normal)),
            Rule(x => x.OfType<TextBox>().Class("viewer"),
                Set(TemplatedControl.BackgroundProperty, Paint("Transparent")),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.PaddingProperty, new Thickness(4))),
            Rule(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"),
                Set(Border.BackgroundProperty, Paint("Transparent")),
                Set(Border.BorderThicknessProperty, new Thickness(0))),
            Rule(x => x.OfType<ListBox>().Class("list"),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(12)),
                Set(TemplatedControl.PaddingProperty, new Thickness(6))),
            Rule(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>(),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)),
            Rule(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#F1F5F9"))),
            Rule(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                Set(ContentPresenter.BackgroundProperty, Paint("#E6EEFF")),
                Set(TextBlock.ForegroundProperty, Paint("#0F172A"))),
            Rule(x => x.OfType<ProgressBar>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0052FF")),
                Set(TemplatedControl.BackgroundProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(4))),
            Rule(x => x.OfType<ToggleSwitch>(),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A")),
                Set(TemplatedControl.FontSizeProperty, 13d)),
            Rule(x => x.OfType<Button>().Class("round"),
                Set(Layoutable.WidthProperty, 40d),
                Set(Layoutable.HeightProperty, 40d),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                Set(TemplatedControl.FontSizeProperty, 18d),
                Set(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)),
            Rule(x => x.OfType<Menu>().Class("bar"),
                Set(TemplatedControl.BackgroundProperty, Paint("#FFFFFF")),
                Set(TemplatedControl.BorderBrushProperty, Paint("#E2E8F0")),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))),
            Rule(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Paint("#0F172A"))),
            Rule(x => x.OfType<Label>(),
                Set(TemplatedControl.FontSizeProperty, 13d),
                Set(TemplatedControl.ForegroundProperty, Paint("#64748B"))),
            Rule(x => x.OfType<Label>().Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)),
            Rule(x => x.OfType<TextBlock>().Class("value").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)),
            Rule(x => x.OfType<TextBlock>().Class("title").Class(":disabled"),
                Set(Visual.OpacityProperty, 0.5)),
        };

        /// <summary>
        /// Builds the whole window in code. Theme brushes and page styles are registered before any
        /// control is created. The window is 700 wide and sizes to its content height up to 800;
        /// past that, the ScrollViewer in the star row scrolls vertically, and the footer row with
        /// the buttons stays visible. The settings grid has a 300-pixel label column and five
        /// 44-pixel rows, so it is 220 pixels tall. The batch-size spinner accepts 20 to 500, and
        /// the first batch number accepts 1 upwards.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Реестры сотрудников, за которых перечисленны доп. взносы - Форма ДСВ-3";
            Width = 700;
            Background = Paint("#F1F5F9");
            FontFamily = FontFamily.Parse("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Paint("#0F172A");
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SizeToContent = SizeToContent.Height;
            MaxHeight = 800;

            foreach (var (key, color) in ThemeBrushes)
                Resources.Add(key, new SolidColorBrush(color));

            foreach (var style in PageStyles())
                Styles.Add(style);

            var datePicker = new CalendarDatePicker
            {
                [Grid.ColumnProperty] = 1,
                [Grid.RowProperty] = 4,
                Background = Paint("Transparent"),
                BorderBrush = Paint("#E2E8F0"),
                BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                [!CalendarDatePicker.SelectedDateProperty] = new Binding("DateUnderwrite"),
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Watermark = "дд.мм.гггг",
            };
            datePicker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>(),
                Set(Layoutable.MarginProperty, new Thickness(2)),
                Set(Layoutable.MinWidthProperty, 25d),
                Set(Layoutable.MinHeightProperty, 30d)));
            datePicker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button"),
                Set(Layoutable.MinWidthProperty, 25d),
                Set(Layoutable.MinHeightProperty, 30d)));
            datePicker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<TextBlock>(),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));
            datePicker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Border>().Name("Background"),
                Set(Border.BackgroundProperty, Paint("White"))));
            datePicker.Styles.Add(Rule(x => x.OfType<Border>().Name("Background"),
                Set(Border.BorderThicknessProperty, new Thickness(14))));
            datePicker.Styles.Add(Rule(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Avalonia.Controls.Shapes.Rectangle>(),
                Set(Avalonia.Controls.Shapes.Shape.FillProperty, Paint("#0052FF"))));

            var settingsGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("300,*"),
                RowDefinitions = new RowDefinitions("44,44,44,44,44"),
            };
            settingsGrid.Children.Add(new TextBlock
            {
                [Grid.RowProperty] = 0,
                Classes = { "label" },
                Text = "Платежное поручение",
                VerticalAlignment = VerticalAlignment.Center,
            });
            settingsGrid.Children.Add(new TextBlock
            {
                [Grid.ColumnProperty] = 1,
                [Grid.RowProperty] = 0,
                Classes = { "value" },
                Foreground = Paint("#0052FF"),
                HorizontalAlignment = HorizontalAlignment.Left,
                [!TextBlock.TextProperty] = new Binding("dsw3Number"),
                VerticalAlignment = VerticalAlignment.Center,
            });
            settingsGrid.Children.Add(new TextBlock
            {
                [Grid.RowProperty] = 1,
                Classes = { "label" },
                Text = "Сортировка",
                VerticalAlignment = VerticalAlignment.Center,
            });
            settingsGrid.Children.Add(new ComboBox
            {
                [Grid.ColumnProperty] = 1,
                [Grid.RowProperty] = 1,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new ComboBoxItem { Content = "Фамилия Имя Отчество" },
                    new ComboBoxItem { Content = "Страховой номер" },
                    new ComboBoxItem { Content = "Табельный номер" },
                },
                [!SelectingItemsControl.SelectedIndexProperty] = new Binding("sortingDDL"),
                VerticalAlignment = VerticalAlignment.Center,
            });
            settingsGrid.Children.Add(new StackPanel
            {
                [Grid.ColumnSpanProperty] = 2,
                [Grid.RowProperty] = 2,
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                VerticalAlignment = VerticalAlignment.Center,
                Children =
                {
                    new CheckBox
                    {
                        [!ToggleButton.IsCheckedProperty] = new Binding("splitChkBox"),
                        VerticalAlignment = VerticalAlignment.Center,
                        Content = new TextBlock
                        {
                            Text = "Установить ограничение на количество сотрудников в пачке",
                            TextWrapping = TextWrapping.Wrap,
                        },
                    },
                    new NumericUpDown
                    {
                        [!InputElement.IsEnabledProperty] = new Binding("splitCntSpinEditorEnable"),
                        Maximum = 500,
                        Minimum = 20,
                        [!NumericUpDown.ValueProperty] = new Binding("splitCntSpinEditor"),
                        VerticalAlignment = VerticalAlignment.Center,
                        Width = 150,
                    },
                },
            });
            settingsGrid.Children.Add(new TextBlock
            {
                [Grid.RowProperty] = 3,
                Classes = { "label" },
                Text = "Начать нумерацию пачек с",
                VerticalAlignment = VerticalAlignment.Center,
            });
            settingsGrid.Children.Add(new NumericUpDown
            {
                [Grid.ColumnProperty] = 1,
                [Grid.RowProperty] = 3,
                HorizontalAlignment = HorizontalAlignment.Left,
                Minimum = 1,
                [!NumericUpDown.ValueProperty] = new Binding("numFrom"),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 150,
            });
            settingsGrid.Children.Add(new TextBlock
            {
                [Grid.RowProperty] = 4,
                Classes = { "label" },
                Text = "Дата формирования пачек (описи) документов",
                VerticalAlignment = VerticalAlignment.Center,
            });
            settingsGrid.Children.Add(datePicker);

            var footerGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            };
            footerGrid.Children.Add(new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                VerticalAlignment = VerticalAlignment.Center,
                Children =
                {
                    new Button
                    {
                        Classes = { "secondary" },
                        [!Button.CommandProperty] = new Binding("Pachka"),
                        VerticalAlignment = VerticalAlignment.Center,
                        Content = new TextBlock
                        {
                            TextTrimming = TextTrimming.CharacterEllipsis,
                            Text = "Просмотр пачек",
                        },
                    },
                },
            });
            footerGrid.Children.Add(new StackPanel
            {
                [Grid.ColumnProperty] = 1,
                Orientation = Orientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    new Button
                    {
                        Classes = { "primary" },
                        [!Button.CommandProperty] = new Binding("Start_Btn"),
                        MinWidth = 120,
                        VerticalAlignment = VerticalAlignment.Center,
                        Content = new TextBlock
                        {
                            TextTrimming = TextTrimming.CharacterEllipsis,
                            Text = "Начать",
                        },
                    },
                },
            });

            var root = new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,*,Auto"),
            };
            root.Children.Add(new TextBlock
            {
                [Grid.RowProperty] = 0,
                Classes = { "h1" },
                Margin = new Thickness(28, 20, 28, 14),
                Text = "Реестр по доп.взносам: форма ДСВ-3",
            });
            root.Children.Add(new ScrollViewer
            {
                [Grid.RowProperty] = 1,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new StackPanel
                {
                    Margin = new Thickness(28, 0, 28, 4),
                    Children =
                    {
                        new Border
                        {
                            Classes = { "card" },
                            Child = new StackPanel
                            {
                                Spacing = 8,
                                Children = { settingsGrid },
                            },
                        },
                    },
                },
            });
            root.Children.Add(new Border
            {
                [Grid.RowProperty] = 2,
                Background = Paint("#FFFFFF"),
                BorderBrush = Paint("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(28, 14, 28, 14),
                Child = footerGrid,
            });

            Content = root;
        }
    }
}
