/*
 * Builds the payment-order edit window entirely in code rather than from markup.
 * InitializeComponent sets the window's size, colours, font and icon, fills its resource
 * dictionary with brush overrides, adds a long list of selector-based styles, and then assigns the
 * content tree. BuildContent lays out a fixed header, a scrollable body holding the two cards from
 * BuildPersonCard and BuildSumsCard, and a footer with the save button. Every field value, colour,
 * enabled flag and command is a Binding by property name, so the controls read and write whatever
 * DataContext the window is given. The only code hooks are two LostFocus handlers wired to the
 * window instance passed in.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;

using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using Avalonia.Threading;
using DynamicData;

namespace PU.Views.FormsEFS.Dsw
{
    public partial class DSW_Edit : Window
    {
        /// <summary>
        /// Static, and takes the window to fill as a parameter, so the caller must pass the
        /// instance under construction. Window properties are set first, then resources and styles
        /// are attached, and only then is Content built. This means every brush key and style is
        /// already on the window when the controls enter its tree.
        /// </summary>
        internal static void InitializeComponent(DSW_Edit dSW_Edit)
        {
            dSW_Edit.Title = "Платежное поручение";
            dSW_Edit.MaxHeight = 800d;
            dSW_Edit.SizeToContent = SizeToContent.Height;
            dSW_Edit.Width = 720d;
            dSW_Edit.Background = ParseBrush("#F1F5F9");
            dSW_Edit.FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            dSW_Edit.FontSize = 14d;
            dSW_Edit.Foreground = ParseBrush("#0F172A");
            dSW_Edit.Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            dSW_Edit.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            AddResources(dSW_Edit.Resources);
            AddStyles(dSW_Edit.Styles);
            dSW_Edit.Content = BuildContent(dSW_Edit);
        }

        /// <summary>
        /// Wraps Brush.Parse, which accepts hex strings such as "#F1F5F9" or "#FFFFFF". A malformed
        /// string throws while the window is being built, not later.
        /// </summary>
        private static IBrush ParseBrush(string color) => Brush.Parse(color);

        /// <summary>
        /// The keys here are resource names that the controls' themes look up. Resource lookup
        /// walks from the control up the logical tree, so an entry on the window is found before
        /// any application-level entry of the same name. The overrides therefore recolour controls
        /// in this window only.
        /// </summary>
        private static void AddResources(IResourceDictionary resources)
        {
            // Color.FromUInt32 reads the value as packed ARGB, with alpha in the top byte. Every
            // value passed here starts with 0xFF, so all of these brushes are fully opaque.
            void AddBrush(string key, uint color) => resources.Add(key, new SolidColorBrush { Color = Color.FromUInt32(color) });

            // The checked checkbox uses three tiers of colour: resting, pointer-over and pressed.
            // Fill and stroke get the same value in each tier. The RadioButton keys below reuse
            // the same three values, so both controls must be changed together to keep them
            // matching.
            AddBrush("CheckBoxCheckBackgroundFillChecked", 0xFF0052FF);
            AddBrush("CheckBoxCheckBackgroundStrokeChecked", 0xFF0052FF);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPointerOver", 0xFF0043D6);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPointerOver", 0xFF0043D6);
            AddBrush("CheckBoxCheckBackgroundFillCheckedPressed", 0xFF0037B3);
            AddBrush("CheckBoxCheckBackgroundStrokeCheckedPressed", 0xFF0037B3);
            // Unchecked boxes get only stroke overrides; their fill is left to the theme.
            AddBrush("CheckBoxCheckBackgroundStrokeUnchecked", 0xFFCBD5E1);
            AddBrush("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", 0xFF94A3B8);
            AddBrush("RadioButtonOuterEllipseCheckedStroke", 0xFF0052FF);
            AddBrush("RadioButtonOuterEllipseCheckedFill", 0xFF0052FF);
            AddBrush("RadioButtonOuterEllipseCheckedStrokePointerOver", 0xFF0043D6);
            AddBrush("RadioButtonOuterEllipseCheckedFillPointerOver", 0xFF0043D6);
            AddBrush("RadioButtonOuterEllipseCheckedStrokePressed", 0xFF0037B3);
            AddBrush("RadioButtonOuterEllipseCheckedFillPressed", 0xFF0037B3);
            AddBrush("RadioButtonOuterEllipseStroke", 0xFFCBD5E1);
            AddBrush("RadioButtonOuterEllipseStrokePointerOver", 0xFF94A3B8);
            // The focused text border 0xFF0052FF is the same colour as "#0052FF" used by the
            // primary button and the focus style in AddStyles. The background stays the same value
            // at rest, on hover and on focus, so editors do not change fill on hover or focus.
            AddBrush("TextControlBorderBrush", 0xFFE2E8F0);
            AddBrush("TextControlBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush("TextControlBorderBrushFocused", 0xFF0052FF);
            AddBrush("TextControlBackground", 0xFFFFFFFF);
            AddBrush("TextControlBackgroundPointerOver", 0xFFFFFFFF);
            AddBrush("TextControlBackgroundFocused", 0xFFFFFFFF);
            // The disabled background reuses the window background "#F1F5F9", so a disabled box
            // blends into the page, while its border keeps the resting colour.
            AddBrush("TextControlBackgroundDisabled", 0xFFF1F5F9);
            AddBrush("TextControlBorderBrushDisabled", 0xFFE2E8F0);
            AddBrush("TextControlPlaceholderForeground", 0xFF64748B);
            // ComboBox gets only border and background overrides. Its other states fall back to
            // the theme.
            AddBrush("ComboBoxBorderBrush", 0xFFE2E8F0);
            AddBrush("ComboBoxBorderBrushPointerOver", 0xFFCBD5E1);
            AddBrush("ComboBoxBackground", 0xFFFFFFFF);
            AddBrush("ComboBoxBackgroundPointerOver", 0xFFFFFFFF);
            // The selected tab's text and its underline pipe share the accent value. Unselected
            // headers move from the muted colour to the main text colour on hover.
            AddBrush("TabItemHeaderForegroundSelected", 0xFF0052FF);
            AddBrush("TabItemHeaderSelectedPipeFill", 0xFF0052FF);
            AddBrush("TabItemHeaderForegroundUnselected", 0xFF64748B);
            AddBrush("TabItemHeaderForegroundUnselectedPointerOver", 0xFF0F172A);
            // Scroll bar thumb colours apply to the body ScrollViewer, among others.
            AddBrush("ScrollBarThumbFill", 0xFFCBD5E1);
            AddBrush("ScrollBarThumbFillPointerOver", 0xFF94A3B8);
        }

        /// <summary>
        /// Order matters here. When two setters of equal priority match the same property, the
        /// style added later wins, which is why each state style such as :disabled or :pointerover
        /// comes after its base style. Bindings and local values set in the Build methods still
        /// outrank every setter here: SnilsColor on the SNILS box overrides the "input" border
        /// brush, for example.
        /// </summary>
        private static void AddStyles(Styles styles)
        {
            // "card" wraps both content cards. Its bottom margin of 16 spaces the cards stacked in
            // the body. BoxShadows.Parse takes a comma-separated list, so two shadows, a tight one
            // and a wide soft one, are drawn under each card.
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
                    new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))
                }
            });
            // A one-pixel-high Border filled with the divider colour, which draws a horizontal
            // rule when placed in a stack.
            styles.Add(new Style(x => x.OfType<Border>().Class("divider"))
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 1d),
                    new Setter(Border.BackgroundProperty, ParseBrush("#E2E8F0"))
                }
            });
            // NoWrap together with CharacterEllipsis cuts long text with "…" instead of wrapping
            // it, so a heading never grows taller. The header title in BuildContent sets the same
            // size, weight and trimming locally instead of using this class.
            styles.Add(new Style(x => x.OfType<TextBlock>().Class("h1"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 20d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // Used for the card headings. It is 15 points and vertically centred so it can also
            // sit in a row next to other controls.
            styles.Add(new Style(x => x.OfType<TextBlock>().Class("title"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 15d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // Applied by the Label helper to every field caption. NoWrap and ellipsis keep a long
            // caption inside the fixed 140-pixel label column instead of pushing the row taller.
            styles.Add(new Style(x => x.OfType<TextBlock>().Class("label"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // Class(":disabled") matches the pseudo-class that Avalonia sets when the element is
            // disabled, not a style class. It dims disabled captions to half opacity.
            styles.Add(new Style(x => x.OfType<TextBlock>().Class("label").Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.5) }
            });
            // A muted caption style, used for the small line above the document number in the
            // header.
            styles.Add(new Style(x => x.OfType<TextBlock>().Class("subtle"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // Unlike the other text styles, hints wrap, and they get a 4-pixel top margin to
            // separate them from the field above.
            styles.Add(new Style(x => x.OfType<TextBlock>().Class("hint"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 12d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#64748B")),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)
                }
            });
            // MinHeight 36 matches the ComboBox, NumericUpDown and CalendarDatePicker styles
            // below, so every editor has the same height and sits centred in the 44-pixel grid
            // rows.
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
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)
                }
            });
            // Template() steps into the TextBox's control template and targets its part named
            // PART_BorderElement, and only while the box has the :focus pseudo-class. This draws
            // the accent border on the focused box.
            styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BorderBrushProperty, ParseBrush("#0052FF")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1))
                }
            });
            // Disabled inputs are dimmed to 0.6 opacity, a little less dim than the 0.5 used for
            // captions and buttons.
            styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.6) }
            });
            // Meant to be combined with "input". It wraps text and aligns it to the top so that
            // multi-line content starts at the first line instead of the vertical middle.
            styles.Add(new Style(x => x.OfType<TextBox>().Class("multiline"))
            {
                Setters =
                {
                    new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)
                }
            });
            // "readonly" sets the light fill both on the TextBox itself and, in the next style, on
            // its template border part, so the fill shows whichever of the two the template
            // paints.
            styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly"))
            {
                Setters = { new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#F8FAFC")) }
            });
            styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters = { new Setter(Border.BackgroundProperty, ParseBrush("#F8FAFC")) }
            });
            // With no class condition this style applies to every ComboBox in the window. The
            // horizontal padding of 10 matches the left inset of text in the "input" boxes.
            styles.Add(new Style(x => x.OfType<ComboBox>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))
                }
            });
            styles.Add(new Style(x => x.OfType<ComboBox>().Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.6) }
            });
            // Applies to every NumericUpDown, including the two sum fields. Their border brush and
            // enabled state are bound individually in BuildSumsCard.
            styles.Add(new Style(x => x.OfType<NumericUpDown>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d)
                }
            });
            styles.Add(new Style(x => x.OfType<NumericUpDown>().Class(":disabled"))
            {
                Setters = { new Setter(Visual.OpacityProperty, 0.5) }
            });
            // The date picker gets a fixed width of 170, so it does not stretch to fill its grid
            // cell.
            styles.Add(new Style(x => x.OfType<CalendarDatePicker>())
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 170d),
                    new Setter(Layoutable.MinHeightProperty, 36d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.FontSizeProperty, 14d)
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
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)
                }
            });
            styles.Add(new Style(x => x.OfType<RadioButton>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)
                }
            });
            styles.Add(new Style(x => x.OfType<TabItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(Layoutable.MinHeightProperty, 40d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))
                }
            });
            // The save button in the footer uses this class. A height of 40 and horizontal padding
            // of 28 make it larger than the 36-pixel secondary buttons.
            styles.Add(new Style(x => x.OfType<Button>().Class("primary"))
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 40d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#0052FF")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)
                }
            });
            // Hover and press colours are set on the template's PART_ContentPresenter rather than
            // on the Button itself. Foreground is set there too, and because foreground is
            // inherited, the button text stays white while it is over the darker fill.
            styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#0043D6")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))
                }
            });
            styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#0037B3")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#FFFFFF"))
                }
            });
            // Used by the "Выбор сотрудника" button. It has a white fill with a one-pixel border
            // and is smaller than the primary style: height 36 and font size 13.
            styles.Add(new Style(x => x.OfType<Button>().Class("secondary"))
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 36d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                    new Setter(TemplatedControl.BackgroundProperty, ParseBrush("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)
                }
            });
            styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#F1F5F9")),
                    new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))
                }
            });
            styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#E2E8F0")),
                    new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#CBD5E1")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))
                }
            });
            // Square 36×36 buttons with zero padding. The next style shrinks any PathIcon inside
            // them to 12×12, so the glyph is centred in the square.
            styles.Add(new Style(x => x.OfType<Button>().Class("icon"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 36d),
                    new Setter(Layoutable.HeightProperty, 36d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0))
                }
            });
            styles.Add(new Style(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>())
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 12d),
                    new Setter(Layoutable.HeightProperty, 12d),
                    new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#334155"))
                }
            });
            // Covers every button whatever its class, for example the employee-selection button
            // when BtnEnabled is false.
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
                    new Setter(TemplatedControl.FontSizeProperty, 12d)
                }
            });
            // Matches only a button that has both "secondary" and "danger". The two styles after
            // it come later than the plain secondary hover and press styles, so the red variants
            // win on a danger button.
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
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))
                }
            });
            styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, ParseBrush("#FEE2E2")),
                    new Setter(ContentPresenter.BorderBrushProperty, ParseBrush("#FCA5A5")),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#B91C1C"))
                }
            });
            // Child() matches only buttons that are direct children of an "actions" StackPanel, so
            // the buttons stretch to the panel's width. The "compact" style right after it is
            // added later and lowers their height to 36.
            styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>())
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 40d),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)
                }
            });
            styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>())
            {
                Setters = { new Setter(Layoutable.HeightProperty, 36d) }
            });
            // Column headers: 12-point semibold text, centred, trimmed with an ellipsis when the
            // column is too narrow.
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
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // Row headers wrap instead of trimming and have a 14-pixel horizontal margin, so long
            // row captions grow the row taller.
            styles.Add(new Style(x => x.OfType<TextBlock>().Class("rowhead"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A")),
                    new Setter(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)
                }
            });
            // NumericUpDown editors anywhere inside a Grid with class "matrix" get right-aligned
            // values and a 4-pixel gap to their neighbours.
            styles.Add(new Style(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>())
            {
                Setters =
                {
                    new Setter(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)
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
                    new Setter(DataGrid.HorizontalGridLinesBrushProperty, ParseBrush("#EEF2F6"))
                }
            });
            // NthChild(2, 0) matches rows whose 1-based position is a multiple of two. With five
            // rows, rows 2 and 4 get the light fill and rows 1, 3 and 5 keep the white
            // RowBackground.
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
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))
                }
            });
            styles.Add(new Style(x => x.OfType<DataGridRow>())
            {
                Setters = { new Setter(Layoutable.MinHeightProperty, 36d) }
            });
            // The template's BackgroundRectangle draws hover and selection. Opacity is forced to 1
            // so the fill colour shows at full strength instead of any opacity the template gives
            // that state.
            styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, ParseBrush("#F1F5F9")),
                    new Setter(Visual.OpacityProperty, 1d)
                }
            });
            styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, ParseBrush("#E6EEFF")),
                    new Setter(Visual.OpacityProperty, 1d)
                }
            });
            // Keeps selected rows in the dark text colour, so the light selection fill does not
            // change the text colour.
            styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected"))
            {
                Setters = { new Setter(TemplatedControl.ForegroundProperty, ParseBrush("#0F172A")) }
            });
            styles.Add(new Style(x => x.OfType<DataGridCell>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BorderBrushProperty, ParseBrush("#EEF2F6")),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))
                }
            });
            // Any TextBlock inside a DataGrid gets 13-point text in the main text colour.
            styles.Add(new Style(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>())
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, ParseBrush("#0F172A"))
                }
            });
        }

        /// <summary>
        /// The indexer with an AvaloniaProperty sets the Grid.Row and Grid.Column attached values.
        /// They apply to whichever grid the label is added to: Label("ИНН", 0, 2) puts the caption
        /// in row 0, column 2 of the inner tabelRow grid, not the outer card grid.
        /// </summary>
        private static TextBlock Label(string text, int row, int column) => new TextBlock
        {
            [Grid.RowProperty] = row,
            [Grid.ColumnProperty] = column,
            Classes = { "label" },
            Text = text
        };

        /// <summary>
        /// Takes the window only to pass it on to BuildPersonCard for its event handlers. It
        /// returns the root, which InitializeComponent assigns as the window's Content.
        /// </summary>
        private static Control BuildContent(DSW_Edit dSW_Edit)
        {
            // Three rows: the header and footer take their natural height, and the body gets
            // whatever is left, so the header and the save button stay visible while only the
            // middle scrolls.
            var root = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };

            var header = new StackPanel
            {
                [Grid.RowProperty] = 0,
                Margin = new Thickness(28, 20, 28, 14),
                Spacing = 4
            };
            header.Children.Add(new TextBlock { Classes = { "subtle" }, Text = "Платёжное поручение" });
            // Shows the document number from the NumberOFPor property. NoWrap and ellipsis keep a
            // long value on one line so the header height does not change.
            header.Children.Add(new TextBlock
            {
                FontSize = 20,
                FontWeight = FontWeight.SemiBold,
                Foreground = ParseBrush("#0F172A"),
                [!TextBlock.TextProperty] = new Binding("NumberOFPor"),
                TextTrimming = TextTrimming.CharacterEllipsis,
                TextWrapping = TextWrapping.NoWrap
            });
            root.Children.Add(header);

            // The 28-pixel side margin matches the header margin and the footer padding, so the
            // left and right edges line up down the whole window.
            var body = new StackPanel { Margin = new Thickness(28, 0, 28, 4) };
            body.Children.Add(BuildPersonCard(dSW_Edit));
            body.Children.Add(BuildSumsCard());
            // With horizontal scrolling disabled, the body is measured at the viewport width. Star
            // columns in the cards shrink to fit instead of making the content scroll sideways.
            root.Children.Add(new ScrollViewer
            {
                [Grid.RowProperty] = 1,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = body
            });

            // The footer has a white fill and a one-pixel top border that separates it from the
            // scrolling body. Its single right-aligned button runs the SaveBtn command from the
            // DataContext.
            root.Children.Add(new Border
            {
                [Grid.RowProperty] = 2,
                Padding = new Thickness(28, 14, 28, 14),
                Background = ParseBrush("#FFFFFF"),
                BorderBrush = ParseBrush("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Child = new Button
                {
                    MinWidth = 120,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Classes = { "primary" },
                    [!Button.CommandProperty] = new Binding("SaveBtn"),
                    Content = "Сохранить"
                }
            });

            return root;
        }

        /// <summary>
        /// Builds the insured-person card: a 140-pixel label column beside the editors, with the
        /// SNILS and INN boxes wired to the window's LostFocus handlers.
        /// </summary>
        private static Border BuildPersonCard(DSW_Edit dSW_Edit)
        {
            var panel = new StackPanel { Spacing = 14 };
            panel.Children.Add(new TextBlock { Classes = { "title" }, Text = "Застрахованное лицо" });

            // Row 0 is 52 pixels and the rest are 44. Rows 0 to 4 hold, in order, the SNILS line,
            // the personnel number and INN line, then last name, first name and middle name.
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("140,*"),
                RowDefinitions = new RowDefinitions("52,44,44,44,44,44")
            };

            grid.Children.Add(Label("Страховой номер", 0, 0));

            // Column 0 holds the 180-pixel masked box, column 1 is a 10-pixel gap, column 2 holds
            // the "новый" marker, and the star column 3 is empty space. That spacer pushes the
            // selection button in the Auto column 4 to the right edge.
            var snilsRow = new Grid
            {
                [Grid.RowProperty] = 0,
                [Grid.ColumnProperty] = 1,
                VerticalAlignment = VerticalAlignment.Center,
                ColumnDefinitions = new ColumnDefinitions("180,10,Auto,*,Auto")
            };
            // In the mask, each 0 is a required digit and the hyphens and space are fixed
            // literals, so the box takes exactly eleven digits in the 3-3-3-2 grouping. The bound
            // SnilsColor border is a local value, so it replaces the "input" style's border brush.
            var snils = new MaskedTextBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                [!TemplatedControl.BorderBrushProperty] = new Binding("SnilsColor"),
                Classes = { "input" },
                Mask = "000-000-000 00",
                [!TextBox.TextProperty] = new Binding("Snils")
            };
            // Snils_LostFocus on the window runs every time the box loses focus.
            snils.LostFocus += dSW_Edit.Snils_LostFocus;
            snilsRow.Children.Add(snils);
            // A red marker shown next to the number only while NewStaffVisible is true. The star
            // column after it keeps it close to the SNILS box rather than next to the button.
            snilsRow.Children.Add(new TextBlock
            {
                [Grid.ColumnProperty] = 2,
                VerticalAlignment = VerticalAlignment.Center,
                FontSize = 12,
                FontWeight = FontWeight.SemiBold,
                Foreground = ParseBrush("#DC2626"),
                [!Visual.IsVisibleProperty] = new Binding("NewStaffVisible"),
                Text = "новый",
                TextWrapping = TextWrapping.NoWrap
            });
            // Runs the Add_Btn command. Its enabled state is bound separately to BtnEnabled, and
            // when disabled it dims through the button :disabled style.
            snilsRow.Children.Add(new Button
            {
                [Grid.ColumnProperty] = 4,
                VerticalAlignment = VerticalAlignment.Center,
                Classes = { "secondary" },
                [!Button.CommandProperty] = new Binding("Add_Btn"),
                Content = "Выбор сотрудника",
                [!InputElement.IsEnabledProperty] = new Binding("BtnEnabled")
            });
            grid.Children.Add(snilsRow);

            grid.Children.Add(Label("Табельный номер", 1, 0));

            // Columns: the first is 180 pixels, the same as the SNILS box, so the personnel-number
            // box lines up under it. Then come a 24-pixel gap, the auto-width INN caption, a
            // 12-pixel gap, and the INN box, which fills the rest.
            var tabelRow = new Grid
            {
                [Grid.RowProperty] = 1,
                [Grid.ColumnProperty] = 1,
                VerticalAlignment = VerticalAlignment.Center,
                ColumnDefinitions = new ColumnDefinitions("180,24,Auto,12,*")
            };
            tabelRow.Children.Add(new TextBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                Classes = { "input" },
                [!TextBox.TextProperty] = new Binding("TabelNumber")
            });
            tabelRow.Children.Add(Label("ИНН", 0, 2));
            var inn = new TextBox
            {
                [Grid.ColumnProperty] = 4,
                VerticalAlignment = VerticalAlignment.Center,
                Classes = { "input" },
                [!TextBox.TextProperty] = new Binding("INN")
            };
            // INN_LostFocus on the window runs every time the INN box loses focus.
            inn.LostFocus += dSW_Edit.INN_LostFocus;
            tabelRow.Children.Add(inn);
            grid.Children.Add(tabelRow);

            grid.Children.Add(Label("Фамилия", 2, 0));
            // FioReadOnly is bound on all three name boxes, so the last, first and middle names
            // become read-only or editable together. LastNameColor, like FirstNameColor below,
            // overrides the style border brush. The middle-name box has no such binding.
            grid.Children.Add(new TextBox
            {
                [Grid.RowProperty] = 2,
                [Grid.ColumnProperty] = 1,
                VerticalAlignment = VerticalAlignment.Center,
                [!TemplatedControl.BorderBrushProperty] = new Binding("LastNameColor"),
                Classes = { "input" },
                [!TextBox.IsReadOnlyProperty] = new Binding("FioReadOnly"),
                [!TextBox.TextProperty] = new Binding("LastName")
            });

            grid.Children.Add(Label("Имя", 3, 0));
            grid.Children.Add(new TextBox
            {
                [Grid.RowProperty] = 3,
                [Grid.ColumnProperty] = 1,
                VerticalAlignment = VerticalAlignment.Center,
                [!TemplatedControl.BorderBrushProperty] = new Binding("FirstNameColor"),
                Classes = { "input" },
                [!TextBox.IsReadOnlyProperty] = new Binding("FioReadOnly"),
                [!TextBox.TextProperty] = new Binding("FirstName")
            });

            grid.Children.Add(Label("Отчество", 4, 0));
            grid.Children.Add(new TextBox
            {
                [Grid.RowProperty] = 4,
                [Grid.ColumnProperty] = 1,
                VerticalAlignment = VerticalAlignment.Center,
                Classes = { "input" },
                [!TextBox.IsReadOnlyProperty] = new Binding("FioReadOnly"),
                [!TextBox.TextProperty] = new Binding("MiddleName")
            });

            panel.Children.Add(grid);
            // Both cards are wrapped in a "card" Border. Its bottom margin of 16 separates this
            // card from the sums card below it in the body stack.
            return new Border { Classes = { "card" }, Child = panel };
        }

        /// <summary>
        /// Takes no window parameter because this card wires no event handlers, only bindings.
        /// </summary>
        private static Border BuildSumsCard()
        {
            var panel = new StackPanel { Spacing = 14 };
            panel.Children.Add(new TextBlock { Classes = { "title" }, Text = "Сумма доп. взносов, перечисленных" });

            // The first column is 140 pixels, the same as the person card's label column, so the
            // captions line up across both cards. Then come two 160-pixel editor columns separated
            // by a 24-pixel gap, the auto-width second caption, and a 12-pixel gap.
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("140,160,24,Auto,12,160"),
                RowDefinitions = new RowDefinitions("44")
            };
            grid.Children.Add(Label("Сотрудником", 0, 0));
            // The format "0.00" always shows two decimals: a value of 1500 appears as 1500.00,
            // with the decimal separator of the current culture. The field is enabled only while
            // SumSotrRead is true, and its border follows SumSotrColor.
            grid.Children.Add(new NumericUpDown
            {
                [Grid.ColumnProperty] = 1,
                VerticalAlignment = VerticalAlignment.Center,
                [!TemplatedControl.BorderBrushProperty] = new Binding("SumSotrColor"),
                FormatString = "0.00",
                [!InputElement.IsEnabledProperty] = new Binding("SumSotrRead"),
                [!NumericUpDown.ValueProperty] = new Binding("SumSotr")
            });
            grid.Children.Add(Label("Страхователем", 0, 3));
            // The insurer's sum sits in column 5, to the right of its caption. Unlike the
            // employee's sum it has no border-colour binding, so it always keeps the NumericUpDown
            // style border.
            grid.Children.Add(new NumericUpDown
            {
                [Grid.ColumnProperty] = 5,
                VerticalAlignment = VerticalAlignment.Center,
                FormatString = "0.00",
                [!InputElement.IsEnabledProperty] = new Binding("SumStraxRead"),
                [!NumericUpDown.ValueProperty] = new Binding("SumStrax")
            });

            panel.Children.Add(grid);
            return new Border { Classes = { "card" }, Child = panel };
        }
    }
}
