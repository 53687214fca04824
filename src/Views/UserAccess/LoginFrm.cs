/*
 * Builds a fixed-size login window entirely in code, with no markup. BuildLayout sets the
 * window-level properties and then calls AddThemeResources, AddStyles and BuildContent in that
 * order. AddThemeResources replaces theme brush keys with a blue and slate palette. AddStyles
 * registers selector-based styles that controls opt into through their Classes, and BuildContent
 * builds the control grid. The controls hold no logic: their text, the checkbox, the error
 * visibility and both button commands are bound by property path to whatever DataContext the
 * window is given. Three controls are registered in a NameScope attached to the window so they can
 * be looked up by name.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Styling;
using System;

namespace PU.Views.UserAccess
{
    public partial class LoginFrm : Window
    {
        /// <summary>
        /// Configures the window itself and then fills it. Because OpenAsset is used for the icon
        /// here, this method can only run once the Avalonia application is up.
        /// </summary>
        private void BuildLayout()
        {
            Title = "Авторизация";
            // The window is 380 by 560 device-independent pixels. The content grid is laid out for
            // this width: its 44-pixel side margins leave 380 − 88 = 292 pixels for the input
            // column.
            Width = 380.0;
            Height = 560.0;
            // Brush.Parse reads "#RRGGBB" strings into solid brushes. A string it cannot parse
            // makes it throw while the window is being built.
            Background = Brush.Parse("#F1F5F9");
            // The font is loaded from the Avalonia.Fonts.Inter assembly's embedded assets.
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14.0;
            Foreground = Brush.Parse("#0F172A");
            // The icon stream comes from OpenAsset, so this line fails if no asset is embedded
            // under that path.
            Icon = new WindowIcon(OpenAsset("/Assets/Logo_DORLATO.ico"));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WindowState = WindowState.Normal;

            // Resources and styles are attached before BuildContent creates the controls and sets
            // Content. The controls therefore find them as soon as they join the window's tree.
            AddThemeResources();
            AddStyles();
            BuildContent();
        }

        private static System.IO.Stream OpenAsset(string path)
        {
            // The asset loader works only once Avalonia has been initialised.
            return AssetLoader.Open(new Uri("avares://PU" + path));
        }

        /// <summary>
        /// The keys are brush names the theme looks up by resource. Adding them to this window's
        /// Resources shadows the theme's values for every control inside the window. Colours are
        /// written as 0xAARRGGBB: in 0xFF0052FF the alpha is 0xFF (opaque), red 0x00, green 0x52
        /// and blue 0xFF. ResourceDictionary.Add throws on a key already present, so calling this
        /// twice on one window fails.
        /// </summary>
        private void AddThemeResources()
        {
            // Checked and on states follow one accent ramp: 0052FF at rest, 0043D6 under the
            // pointer and 0037B3 when pressed. AddStyles repeats these same three values for the
            // primary button, so changing the accent means editing both methods.
            Resources.Add("CheckBoxCheckBackgroundFillChecked", new SolidColorBrush(Color.FromUInt32(0xFF0052FF)));
            Resources.Add("CheckBoxCheckBackgroundStrokeChecked", new SolidColorBrush(Color.FromUInt32(0xFF0052FF)));
            Resources.Add("CheckBoxCheckBackgroundFillCheckedPointerOver", new SolidColorBrush(Color.FromUInt32(0xFF0043D6)));
            Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPointerOver", new SolidColorBrush(Color.FromUInt32(0xFF0043D6)));
            Resources.Add("CheckBoxCheckBackgroundFillCheckedPressed", new SolidColorBrush(Color.FromUInt32(0xFF0037B3)));
            Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPressed", new SolidColorBrush(Color.FromUInt32(0xFF0037B3)));
            // Unchecked outlines use a lighter slate at rest and a darker one under the pointer.
            // The same two-step pattern is reused for radio buttons, scrollbars and the toggle
            // switch below.
            Resources.Add("CheckBoxCheckBackgroundStrokeUnchecked", new SolidColorBrush(Color.FromUInt32(0xFFCBD5E1)));
            Resources.Add("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", new SolidColorBrush(Color.FromUInt32(0xFF94A3B8)));
            Resources.Add("RadioButtonOuterEllipseCheckedStroke", new SolidColorBrush(Color.FromUInt32(0xFF0052FF)));
            Resources.Add("RadioButtonOuterEllipseCheckedFill", new SolidColorBrush(Color.FromUInt32(0xFF0052FF)));
            Resources.Add("RadioButtonOuterEllipseCheckedStrokePointerOver", new SolidColorBrush(Color.FromUInt32(0xFF0043D6)));
            Resources.Add("RadioButtonOuterEllipseCheckedFillPointerOver", new SolidColorBrush(Color.FromUInt32(0xFF0043D6)));
            Resources.Add("RadioButtonOuterEllipseCheckedStrokePressed", new SolidColorBrush(Color.FromUInt32(0xFF0037B3)));
            Resources.Add("RadioButtonOuterEllipseCheckedFillPressed", new SolidColorBrush(Color.FromUInt32(0xFF0037B3)));
            Resources.Add("RadioButtonOuterEllipseStroke", new SolidColorBrush(Color.FromUInt32(0xFFCBD5E1)));
            Resources.Add("RadioButtonOuterEllipseStrokePointerOver", new SolidColorBrush(Color.FromUInt32(0xFF94A3B8)));
            // The focused border brush here matches the colour that AddStyles sets on the TextBox
            // template part for the "input" class, so both routes give the same focus outline.
            Resources.Add("TextControlBorderBrush", new SolidColorBrush(Color.FromUInt32(0xFFE2E8F0)));
            Resources.Add("TextControlBorderBrushPointerOver", new SolidColorBrush(Color.FromUInt32(0xFFCBD5E1)));
            Resources.Add("TextControlBorderBrushFocused", new SolidColorBrush(Color.FromUInt32(0xFF0052FF)));
            // Rest, pointer-over and focused backgrounds are all white, so hovering or focusing a
            // text box changes only its border, never its fill.
            Resources.Add("TextControlBackground", new SolidColorBrush(Color.FromUInt32(0xFFFFFFFF)));
            Resources.Add("TextControlBackgroundPointerOver", new SolidColorBrush(Color.FromUInt32(0xFFFFFFFF)));
            Resources.Add("TextControlBackgroundFocused", new SolidColorBrush(Color.FromUInt32(0xFFFFFFFF)));
            // Disabled text controls take the window's own background colour and the plain resting
            // border.
            Resources.Add("TextControlBackgroundDisabled", new SolidColorBrush(Color.FromUInt32(0xFFF1F5F9)));
            Resources.Add("TextControlBorderBrushDisabled", new SolidColorBrush(Color.FromUInt32(0xFFE2E8F0)));
            Resources.Add("TextControlPlaceholderForeground", new SolidColorBrush(Color.FromUInt32(0xFF64748B)));
            Resources.Add("ComboBoxBorderBrush", new SolidColorBrush(Color.FromUInt32(0xFFE2E8F0)));
            Resources.Add("ComboBoxBorderBrushPointerOver", new SolidColorBrush(Color.FromUInt32(0xFFCBD5E1)));
            Resources.Add("ComboBoxBackground", new SolidColorBrush(Color.FromUInt32(0xFFFFFFFF)));
            Resources.Add("ComboBoxBackgroundPointerOver", new SolidColorBrush(Color.FromUInt32(0xFFFFFFFF)));
            // Selected tab headers and their underline use the accent. Unselected headers are grey
            // and darken to the main text colour under the pointer.
            Resources.Add("TabItemHeaderForegroundSelected", new SolidColorBrush(Color.FromUInt32(0xFF0052FF)));
            Resources.Add("TabItemHeaderSelectedPipeFill", new SolidColorBrush(Color.FromUInt32(0xFF0052FF)));
            Resources.Add("TabItemHeaderForegroundUnselected", new SolidColorBrush(Color.FromUInt32(0xFF64748B)));
            Resources.Add("TabItemHeaderForegroundUnselectedPointerOver", new SolidColorBrush(Color.FromUInt32(0xFF0F172A)));
            Resources.Add("ScrollBarThumbFill", new SolidColorBrush(Color.FromUInt32(0xFFCBD5E1)));
            Resources.Add("ScrollBarThumbFillPointerOver", new SolidColorBrush(Color.FromUInt32(0xFF94A3B8)));
            // The toggle switch uses the accent ramp when on. When off it shows a slate outline
            // and knob, both of which darken under the pointer.
            Resources.Add("ToggleSwitchFillOn", new SolidColorBrush(Color.FromUInt32(0xFF0052FF)));
            Resources.Add("ToggleSwitchFillOnPointerOver", new SolidColorBrush(Color.FromUInt32(0xFF0043D6)));
            Resources.Add("ToggleSwitchFillOnPressed", new SolidColorBrush(Color.FromUInt32(0xFF0037B3)));
            Resources.Add("ToggleSwitchStrokeOff", new SolidColorBrush(Color.FromUInt32(0xFFCBD5E1)));
            Resources.Add("ToggleSwitchStrokeOffPointerOver", new SolidColorBrush(Color.FromUInt32(0xFF94A3B8)));
            Resources.Add("ToggleSwitchKnobFillOff", new SolidColorBrush(Color.FromUInt32(0xFF64748B)));
            Resources.Add("ToggleSwitchKnobFillOffPointerOver", new SolidColorBrush(Color.FromUInt32(0xFF334155)));
        }

        /// <summary>
        /// Each style applies only to controls whose type matches and whose Classes contain the
        /// named class. Entries starting with ":" are pseudo-classes that the control sets on
        /// itself, such as :disabled or :pointerover. When two matching styles set the same
        /// property, the one added later wins. For this reason, combined selectors such as
        /// "secondary danger" and "actions compact" are added after their base styles. Selectors
        /// that reach into a template with Template() depend on the theme's template containing the
        /// named part. If it does not, they match nothing and raise no error.
        /// </summary>
        private void AddStyles()
        {
            // Used by the background Border in BuildContent. That Border sets its own Margin of
            // 20, and a local value beats a style setter, so the 16-pixel bottom margin here does
            // not apply to it. The two box shadows use low alpha in their leading byte, giving a
            // faint edge and a softer, wider blur.
            Styles.Add(new Style(x => x.OfType<Border>().Class("card"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                    new Setter(Border.CornerRadiusProperty, new CornerRadius(16)),
                    new Setter(Decorator.PaddingProperty, new Thickness(24, 20, 24, 20)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                    new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")),
                }
            });
            // A one-pixel-high rule. Its length comes from the control's alignment and container
            // rather than from this style.
            Styles.Add(new Style(x => x.OfType<Border>().Class("divider"))
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 1.0),
                    new Setter(Border.BackgroundProperty, Brush.Parse("#E2E8F0")),
                }
            });
            // Single-line heading: text that does not fit is cut with a trailing ellipsis instead
            // of wrapping. The title, label, subtle, value and error classes below follow the same
            // single-line rule.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("h1"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 20.0),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("title"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 15.0),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("label"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            // Matches only a "label" TextBlock that is also disabled, dimming it to half opacity.
            // Enabled labels keep the style above unchanged.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("label").Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("subtle"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            // Unlike the other text classes, hints wrap, and their 4-pixel top margin separates
            // them from the field above.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("hint"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 12.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap),
                }
            });
            // Applied to the login and password boxes. A MinHeight of 36 keeps them from shrinking
            // below that height. The padding is 10 pixels left and right and 7 top and bottom.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("input"))
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36.0),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14.0),
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                }
            });
            // Focus colour is set on the Border named PART_BorderElement inside the TextBox
            // template, the element that draws the outline. Setting BorderBrush on the TextBox
            // itself would not reach it while focused.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.6),
                }
            });
            // Multiline boxes wrap text and anchor it to the top, overriding the vertical centring
            // from the "input" class when both classes are present.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("multiline"))
            {
                Setters =
                {
                    new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top),
                }
            });
            // The read-only tint is set both on the TextBox and on its template border. The part
            // that draws the fill then shows the same colour as the control's own Background.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, Brush.Parse("#F8FAFC")),
                }
            });
            // No class is required, so every ComboBox in this window gets these values. The
            // horizontal padding of 10 lines its text up with the "input" text boxes.
            Styles.Add(new Style(x => x.OfType<ComboBox>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36.0),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14.0),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)),
                }
            });
            Styles.Add(new Style(x => x.OfType<ComboBox>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.6),
                }
            });
            Styles.Add(new Style(x => x.OfType<NumericUpDown>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36.0),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14.0),
                }
            });
            Styles.Add(new Style(x => x.OfType<NumericUpDown>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            // Every date picker in the window gets a fixed width of 170. Any wider layout would
            // need a local Width to override it.
            Styles.Add(new Style(x => x.OfType<CalendarDatePicker>())
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 170.0),
                    new Setter(Layoutable.MinHeightProperty, 36.0),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.FontSizeProperty, 14.0),
                }
            });
            Styles.Add(new Style(x => x.OfType<CalendarDatePicker>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            // Styles the remember-login checkbox. Its box colours come from the CheckBox keys in
            // AddThemeResources, not from here.
            Styles.Add(new Style(x => x.OfType<CheckBox>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });
            Styles.Add(new Style(x => x.OfType<RadioButton>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14.0),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });
            // Tab headers are at least 40 pixels high, with a 4-pixel gap to the right of each.
            Styles.Add(new Style(x => x.OfType<TabItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 14.0),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(Layoutable.MinHeightProperty, 40.0),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0)),
                }
            });
            // Applied to the Enter button. This fixes its height at 40 and fills it with the
            // accent colour and white text.
            Styles.Add(new Style(x => x.OfType<Button>().Class("primary"))
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 40.0),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                }
            });
            // The theme's own hover and pressed looks are set on the template's
            // PART_ContentPresenter, so these overrides must target that same part to take effect.
            // Foreground is set through TextBlock.ForegroundProperty, which is inherited, so the
            // text inside the presenter stays white.
            Styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF")),
                }
            });
            Styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF")),
                }
            });
            // Applied to the Cancel button. That button sets a local Height of 40, which beats the
            // 36 here, so both buttons in the bottom row end up the same height.
            Styles.Add(new Style(x => x.OfType<Button>().Class("secondary"))
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 36.0),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                }
            });
            Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // A 36-pixel square button with no padding. Its PathIcon, matched at any depth by
            // Descendant(), is drawn at 12 by 12.
            Styles.Add(new Style(x => x.OfType<Button>().Class("icon"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 36.0),
                    new Setter(Layoutable.HeightProperty, 36.0),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                }
            });
            Styles.Add(new Style(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>())
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 12.0),
                    new Setter(Layoutable.HeightProperty, 12.0),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#334155")),
                }
            });
            // Applies to all buttons. A button bound to a command whose CanExecute returns false
            // is disabled by Avalonia, so it dims to half opacity through this style.
            Styles.Add(new Style(x => x.OfType<Button>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            Styles.Add(new Style(x => x.OfType<ToolTip>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                    new Setter(TemplatedControl.FontSizeProperty, 12.0),
                }
            });
            // Requires both classes. Because it is added after the plain "secondary" style, its
            // red foreground replaces the dark one.
            Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626")),
                }
            });
            Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C")),
                }
            });
            Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C")),
                }
            });
            // Child() matches only buttons directly inside the "actions" panel, stretching them to
            // 40 pixels high. The "compact" variant that follows is added later and so lowers them
            // to 36.
            Styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>())
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 40.0),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                }
            });
            Styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>())
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 36.0),
                }
            });
            // Column and row header text classes for grid-like layouts. Column heads are centred
            // and trimmed, while row heads wrap and sit 14 pixels in from each side.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("colhead"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 12.0),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("rowhead"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap),
                }
            });
            // NumericUpDown controls anywhere inside a Grid with the "matrix" class get 4-pixel
            // side gaps and right-aligned numbers.
            Styles.Add(new Style(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>())
            {
                Setters =
                {
                    new Setter(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right),
                }
            });
            // Data grids draw only horizontal lines, in a very light grey, on a white background.
            Styles.Add(new Style(x => x.OfType<DataGrid>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    new Setter(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                    new Setter(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6")),
                }
            });
            // NthChild(2, 0) selects positions 2n: with 1-based positions, n = 1, 2, 3 gives rows
            // 2, 4 and 6. Every second row is therefore tinted, producing alternating stripes.
            Styles.Add(new Style(x => x.OfType<DataGridRow>().NthChild(2, 0))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                }
            });
            Styles.Add(new Style(x => x.OfType<DataGridColumnHeader>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(TemplatedControl.FontSizeProperty, 12.0),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(Layoutable.MinHeightProperty, 38.0),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0)),
                }
            });
            Styles.Add(new Style(x => x.OfType<DataGridRow>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36.0),
                }
            });
            // Hover and selection fills go on the row template's BackgroundRectangle, and Opacity
            // is forced to 1 so the fill shows at full strength. The selected style comes later,
            // so a selected row under the pointer shows the selection colour.
            Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                    new Setter(Visual.OpacityProperty, 1.0),
                }
            });
            Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                    new Setter(Visual.OpacityProperty, 1.0),
                }
            });
            Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // Cell borders share the light line colour, and cell content gets 8 pixels of
            // horizontal padding.
            Styles.Add(new Style(x => x.OfType<DataGridCell>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)),
                }
            });
            // Any TextBlock inside a DataGrid, at any depth, uses 13-pixel dark text.
            Styles.Add(new Style(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>())
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // Used by the Login and Password labels. The 8-pixel top margin adds to the
            // StackPanel's 6-pixel spacing, so each label after the first sits 14 pixels below the
            // control above it.
            Styles.Add(new Style(x => x.OfType<Label>().Class("field"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("value"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            // Applied to the login error message: red, semibold and trimmed to one line.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("error"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("req"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                }
            });
            // The font family is a fallback list; the first font found on the system is used,
            // ending with the generic monospace.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("code"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.Normal),
                }
            });
            // Viewer text boxes lose both their fill and their border. The template border is
            // changed as well, because it is the part that draws them.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("viewer"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(4)),
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, Brush.Parse("Transparent")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(0)),
                }
            });
            // Lists with the "list" class are drawn as a rounded, bordered panel matching the
            // 16-pixel corners of "card".
            Styles.Add(new Style(x => x.OfType<ListBox>().Class("list"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(16)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(6)),
                }
            });
            Styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                }
            });
            // List item hover and selection fills go on each item's template presenter, with the
            // selected style added last.
            Styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                }
            });
            Styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // Progress bars show the accent colour on a light grey track with 4-pixel rounded
            // corners.
            Styles.Add(new Style(x => x.OfType<ProgressBar>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)),
                }
            });
            Styles.Add(new Style(x => x.OfType<ToggleSwitch>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                }
            });
            // The radius of 20 is half of the 40-pixel size, so the button is drawn as a circle.
            Styles.Add(new Style(x => x.OfType<Button>().Class("round"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 40.0),
                    new Setter(Layoutable.HeightProperty, 40.0),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                    new Setter(TemplatedControl.FontSizeProperty, 18.0),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                }
            });
            // Only the bottom edge of a "bar" menu has a border (thickness 0,0,0,1), separating it
            // from the content below.
            Styles.Add(new Style(x => x.OfType<Menu>().Class("bar"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0)),
                }
            });
            Styles.Add(new Style(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
        }

        /// <summary>
        /// Lays out a 2-column, 6-row grid: the logo in rows 0–1, the fields in row 2, a star row 3
        /// that absorbs spare height, the error in row 4 and the buttons in row 5. Only row 5 uses
        /// the two equal columns separately; every other element spans both.
        /// </summary>
        private void BuildContent()
        {
            // Names are collected here and attached to the window at the end. Any control that
            // must be found by name has to be registered before Complete is called.
            NameScope nameScope = new NameScope();

            Grid grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,*"),
                RowDefinitions = new RowDefinitions("Auto,Auto,Auto,*,Auto,Auto"),
            };
            Content = grid;

            // The local Margin of 20 overrides the 16-pixel bottom margin from the "card" style.
            Border card = new Border
            {
                Margin = new Thickness(20),
            };
            // Spanning all six rows and both columns makes the card a backdrop for the whole form.
            // It is added as the first child, and with equal ZIndex later children draw on top of
            // it.
            Grid.SetRow(card, 0);
            Grid.SetRowSpan(card, 6);
            Grid.SetColumn(card, 0);
            Grid.SetColumnSpan(card, 2);
            card.Classes.Add("card");
            grid.Children.Add(card);

            // The logo is 150 pixels tall with 44 above and 12 below, so the two Auto rows it
            // spans together take at least 206 pixels.
            Image logo = new Image
            {
                Width = 150.0,
                Height = 150.0,
                Margin = new Thickness(0, 44, 0, 12),
                Source = new Bitmap(OpenAsset("/Assets/Logo_DORLATO_Text.ico")),
            };
            Grid.SetRow(logo, 0);
            Grid.SetRowSpan(logo, 2);
            Grid.SetColumnSpan(logo, 2);
            grid.Children.Add(logo);

            // The 44-pixel sides match the outer margins of the two buttons, so the fields and the
            // button row share the same left and right edges.
            StackPanel fields = new StackPanel
            {
                Margin = new Thickness(44, 4, 44, 0),
                Spacing = 6.0,
            };
            Grid.SetRow(fields, 2);
            Grid.SetColumnSpan(fields, 2);
            grid.Children.Add(fields);

            Label loginLabel = new Label { Content = "Логин" };
            loginLabel.Classes.Add("field");
            fields.Children.Add(loginLabel);

            TextBox loginBox = new TextBox { Watermark = "Введите логин" };
            loginBox.Classes.Add("input");
            // The Binding has a path and no source, so it resolves against the window's
            // DataContext, which this method does not set. TextBox.Text binds two-way by default,
            // so typing writes back to that property.
            loginBox.Bind(TextBox.TextProperty, new Binding("loginTextBox"));
            fields.Children.Add(loginBox);

            Label passwordLabel = new Label { Content = "Пароль" };
            passwordLabel.Classes.Add("field");
            fields.Children.Add(passwordLabel);

            // PasswordChar only masks what is drawn. The Text property, and the property bound to
            // it, hold the typed characters as entered.
            TextBox passwordBox = new TextBox
            {
                Name = "password",
                PasswordChar = '*',
                VerticalContentAlignment = VerticalAlignment.Center,
                Watermark = "Пароль по умолчанию:111",
            };
            // Setting Name alone does not add the control to the scope created in this method;
            // Register does. After that, "password" can be found through the window's name scope.
            nameScope.Register("password", passwordBox);
            passwordBox.Classes.Add("input");
            passwordBox.Bind(TextBox.TextProperty, new Binding("passwordTextBox"));
            fields.Children.Add(passwordBox);

            CheckBox rememberBox = new CheckBox
            {
                Margin = new Thickness(0, 6, 0, 0),
                Content = "Запомнить логин",
            };
            // IsChecked binds two-way by default, so ticking the box updates the DataContext
            // property.
            rememberBox.Bind(ToggleButton.IsCheckedProperty, new Binding("remember"));
            fields.Children.Add(rememberBox);

            // The message text is fixed; whether it shows depends only on the IsVisibleErr
            // binding. If that path cannot be resolved, IsVisible keeps its default of true. Row 4
            // comes after the star row, so the message sits just above the buttons.
            TextBlock errorText = new TextBlock
            {
                Margin = new Thickness(44, 10, 44, 0),
                Text = "Ошибка входа!",
            };
            Grid.SetRow(errorText, 4);
            Grid.SetColumnSpan(errorText, 2);
            errorText.Classes.Add("error");
            errorText.Bind(Visual.IsVisibleProperty, new Binding("IsVisibleErr"));
            grid.Children.Add(errorText);

            // With each column 190 pixels wide, margins of 44 on the left and 6 on the right give
            // this button a width of 140. The Cancel button mirrors these margins, leaving a
            // 12-pixel gap centred on the column boundary. The Enter HotKey fires the button from
            // anywhere in the window, including while a text box has focus.
            Button enterButton = new Button
            {
                Name = "EnterApp",
                Margin = new Thickness(44, 16, 6, 44),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Top,
                Content = "Вход",
                HotKey = KeyGesture.Parse("Enter"),
            };
            nameScope.Register("EnterApp", enterButton);
            Grid.SetRow(enterButton, 5);
            Grid.SetColumn(enterButton, 0);
            enterButton.Classes.Add("primary");
            // The command comes from the EnterApp path on the DataContext. If its CanExecute
            // returns false, the button disables itself, the Enter hotkey does nothing, and the
            // disabled style dims it.
            enterButton.Bind(Button.CommandProperty, new Binding("EnterApp"));
            grid.Children.Add(enterButton);

            // The local Height of 40 replaces the 36 from the "secondary" style, matching the
            // primary button. The command is bound to the Close path on the DataContext.
            Button closeButton = new Button
            {
                Name = "CloseApp",
                Height = 40.0,
                Margin = new Thickness(6, 16, 44, 44),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Top,
                Content = "Отмена",
            };
            nameScope.Register("CloseApp", closeButton);
            Grid.SetRow(closeButton, 5);
            Grid.SetColumn(closeButton, 1);
            closeButton.Classes.Add("secondary");
            closeButton.Bind(Button.CommandProperty, new Binding("Close"));
            grid.Children.Add(closeButton);

            // Attaching the scope makes the window the root for name lookups on these three
            // controls. Complete then marks the scope finished, and any later Register call on it
            // is rejected with an exception.
            NameScope.SetNameScope(this, nameScope);
            nameScope.Complete();
        }
    }
}
