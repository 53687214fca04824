/*
 * Builds the whole RSW2014_Copy window in code. PopulateLayout first sets window-level properties,
 * then fills the window's resource dictionary with theme brush overrides, then appends a long run
 * of styles, and last assigns a three-row content tree. That tree shows a read-only summary of the
 * form being copied, an editable period, year, correction type and correction number for the new
 * form, a progress bar, and Cancel and Copy buttons. Every changing value comes from bindings
 * against the window's DataContext, which this method never sets, so it must come from elsewhere.
 * When two styles in the same collection match and set one property, the later one wins, so the
 * order of the styles shapes the result.
 */
using System;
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

namespace PU.Views.FormsRSW1_2014
{
    public partial class RSW2014_Copy : Avalonia.Controls.Window
    {
        /// <summary>
        /// Fills the given window in place and returns nothing. It adds to Resources and Styles
        /// rather than replacing them, so a second call on the same window would throw at the first
        /// duplicate resource key, after the window properties had already been reassigned.
        /// Content, by contrast, is replaced wholesale.
        /// </summary>
        internal static void PopulateLayout(IServiceProvider serviceProvider, RSW2014_Copy window)
        {
            // The heading in the content repeats this text as a separate literal, so changing one
            // leaves the other as it was.
            window.Title = "Копирование формы РСВ-1";
            // Brush.Parse reads the hex string at run time and throws on a malformed value, so a
            // typo in any colour string in this method shows up only when the window is built, not
            // at compile time.
            window.Background = Brush.Parse("#F1F5F9");
            // The avares URI points at a font embedded in the Avalonia.Fonts.Inter package.
            // FontFamily inherits down the tree, so all text here uses it unless a style sets its
            // own family, as the TextBox code style does.
            window.FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            // This base size is inherited by any control that no style or local value overrides;
            // many styles below drop to 13 or 12 for secondary text.
            window.FontSize = 14d;
            // Inherited as the default text colour; styles that set their own Foreground replace
            // it for the elements they match.
            window.Foreground = Brush.Parse("#0F172A");
            // AssetLoader.Open reads the icon from the PU assembly's embedded resources and throws
            // if it is missing, which aborts the method before any resources, styles or content
            // are added.
            window.Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Width is fixed while height follows content. With the 28-pixel side margins and each
            // card's 24-pixel padding and 1-pixel border, a card's inner grid gets about 560 − 56
            // − 48 − 2 = 454 pixels: 200 for the label column and about 254 for the value column,
            // less any vertical scrollbar.
            window.Width = 560d;
            // The window grows to fit its content height. Once content would pass the 800-pixel
            // MaxHeight set next, the window stops growing, the middle star row gets only the
            // leftover height, and its ScrollViewer starts scrolling.
            window.SizeToContent = SizeToContent.Height;
            window.MaxHeight = 800d;

            // These keys replace brushes that the theme's control templates look up by name.
            // Lookup walks from the control up through its ancestors before reaching the
            // application, so entries on this window affect only controls inside it. The checked
            // fill and stroke share one value, so the box shows no separate outline when checked.
            window.Resources.Add("CheckBoxCheckBackgroundFillChecked", new SolidColorBrush(Color.FromUInt32(4278211327U)));
            window.Resources.Add("CheckBoxCheckBackgroundStrokeChecked", new SolidColorBrush(Color.FromUInt32(4278211327U)));
            // The pointer-over and pressed pairs follow the same pattern with their own shared
            // values, giving three checked shades: resting, hovered and pressed.
            window.Resources.Add("CheckBoxCheckBackgroundFillCheckedPointerOver", new SolidColorBrush(Color.FromUInt32(4278207446U)));
            window.Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPointerOver", new SolidColorBrush(Color.FromUInt32(4278207446U)));
            window.Resources.Add("CheckBoxCheckBackgroundFillCheckedPressed", new SolidColorBrush(Color.FromUInt32(4278204339U)));
            window.Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPressed", new SolidColorBrush(Color.FromUInt32(4278204339U)));
            // For the unchecked state only the stroke keys are set, so the unchecked fill keeps
            // the theme's own brush.
            window.Resources.Add("CheckBoxCheckBackgroundStrokeUnchecked", new SolidColorBrush(Color.FromUInt32(4291548641U)));
            window.Resources.Add("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", new SolidColorBrush(Color.FromUInt32(4287931320U)));
            // The radio button entries reuse exactly the three checked values and the two
            // unchecked stroke values of the check box entries, so both controls stay in step.
            // Edit them as a set or they will drift apart.
            window.Resources.Add("RadioButtonOuterEllipseCheckedStroke", new SolidColorBrush(Color.FromUInt32(4278211327U)));
            window.Resources.Add("RadioButtonOuterEllipseCheckedFill", new SolidColorBrush(Color.FromUInt32(4278211327U)));
            window.Resources.Add("RadioButtonOuterEllipseCheckedStrokePointerOver", new SolidColorBrush(Color.FromUInt32(4278207446U)));
            window.Resources.Add("RadioButtonOuterEllipseCheckedFillPointerOver", new SolidColorBrush(Color.FromUInt32(4278207446U)));
            window.Resources.Add("RadioButtonOuterEllipseCheckedStrokePressed", new SolidColorBrush(Color.FromUInt32(4278204339U)));
            window.Resources.Add("RadioButtonOuterEllipseCheckedFillPressed", new SolidColorBrush(Color.FromUInt32(4278204339U)));
            // The unchecked outline and its hover variant match the check box unchecked strokes
            // above.
            window.Resources.Add("RadioButtonOuterEllipseStroke", new SolidColorBrush(Color.FromUInt32(4291548641U)));
            window.Resources.Add("RadioButtonOuterEllipseStrokePointerOver", new SolidColorBrush(Color.FromUInt32(4287931320U)));
            // TextControl keys feed the TextBox template. The focused border reuses the checked
            // accent value from above. The input TextBox style further down also sets a focused
            // border directly on the template part, for that class only.
            window.Resources.Add("TextControlBorderBrush", new SolidColorBrush(Color.FromUInt32(4293060848U)));
            window.Resources.Add("TextControlBorderBrushPointerOver", new SolidColorBrush(Color.FromUInt32(4291548641U)));
            window.Resources.Add("TextControlBorderBrushFocused", new SolidColorBrush(Color.FromUInt32(4278211327U)));
            // All three background states share one value, so a field does not change shade on
            // hover or focus. Only the disabled background differs.
            window.Resources.Add("TextControlBackground", new SolidColorBrush(Color.FromUInt32(4294967295U)));
            window.Resources.Add("TextControlBackgroundPointerOver", new SolidColorBrush(Color.FromUInt32(4294967295U)));
            window.Resources.Add("TextControlBackgroundFocused", new SolidColorBrush(Color.FromUInt32(4294967295U)));
            // The disabled border reuses the resting border value, so a disabled field differs
            // from an enabled one only by background and by any opacity a style adds.
            window.Resources.Add("TextControlBackgroundDisabled", new SolidColorBrush(Color.FromUInt32(4294047225U)));
            window.Resources.Add("TextControlBorderBrushDisabled", new SolidColorBrush(Color.FromUInt32(4293060848U)));
            // This placeholder value is reused below for unselected tab headers and the off-state
            // toggle knob.
            window.Resources.Add("TextControlPlaceholderForeground", new SolidColorBrush(Color.FromUInt32(4284773515U)));
            // The ComboBox style further down also sets BorderBrush and Background as properties;
            // these keys cover the template states that read resources instead, such as
            // pointer-over.
            window.Resources.Add("ComboBoxBorderBrush", new SolidColorBrush(Color.FromUInt32(4293060848U)));
            window.Resources.Add("ComboBoxBorderBrushPointerOver", new SolidColorBrush(Color.FromUInt32(4291548641U)));
            window.Resources.Add("ComboBoxBackground", new SolidColorBrush(Color.FromUInt32(4294967295U)));
            window.Resources.Add("ComboBoxBackgroundPointerOver", new SolidColorBrush(Color.FromUInt32(4294967295U)));
            // The selected tab's text and its underline both use the same accent value as the
            // checked controls, so the active tab matches them.
            window.Resources.Add("TabItemHeaderForegroundSelected", new SolidColorBrush(Color.FromUInt32(4278211327U)));
            window.Resources.Add("TabItemHeaderSelectedPipeFill", new SolidColorBrush(Color.FromUInt32(4278211327U)));
            // Unselected headers are muted; their hover variant has its own value.
            window.Resources.Add("TabItemHeaderForegroundUnselected", new SolidColorBrush(Color.FromUInt32(4284773515U)));
            window.Resources.Add("TabItemHeaderForegroundUnselectedPointerOver", new SolidColorBrush(Color.FromUInt32(4279179050U)));
            // Scroll bar thumbs reuse the unchecked outline values for resting and hover, which
            // ties them to the same neutral shades as the check box edges.
            window.Resources.Add("ScrollBarThumbFill", new SolidColorBrush(Color.FromUInt32(4291548641U)));
            window.Resources.Add("ScrollBarThumbFillPointerOver", new SolidColorBrush(Color.FromUInt32(4287931320U)));
            // The on-state fill uses the same resting, hover and pressed sequence as the checked
            // check box, so a switch that is on matches a checked box.
            window.Resources.Add("ToggleSwitchFillOn", new SolidColorBrush(Color.FromUInt32(4278211327U)));
            window.Resources.Add("ToggleSwitchFillOnPointerOver", new SolidColorBrush(Color.FromUInt32(4278207446U)));
            window.Resources.Add("ToggleSwitchFillOnPressed", new SolidColorBrush(Color.FromUInt32(4278204339U)));
            window.Resources.Add("ToggleSwitchStrokeOff", new SolidColorBrush(Color.FromUInt32(4291548641U)));
            window.Resources.Add("ToggleSwitchStrokeOffPointerOver", new SolidColorBrush(Color.FromUInt32(4287931320U)));
            // The off-state knob reuses the placeholder value; its hover variant is a separate
            // value used only here.
            window.Resources.Add("ToggleSwitchKnobFillOff", new SolidColorBrush(Color.FromUInt32(4284773515U)));
            window.Resources.Add("ToggleSwitchKnobFillOffPointerOver", new SolidColorBrush(Color.FromUInt32(4281549141U)));

            // The white rounded panel behind both sections. The 16-pixel bottom margin separates
            // stacked cards. The shadow string holds two comma-separated shadows, each written as
            // x offset, y offset, blur, spread and an eight-digit colour.
            window.Styles.Add(new Style(x => x.OfType<Border>().Class("card"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)),
                    new Setter(Border.CornerRadiusProperty, new CornerRadius(16d, 16d, 16d, 16d)),
                    new Setter(Decorator.PaddingProperty, new Thickness(24d, 20d, 24d, 20d)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0d, 0d, 0d, 16d)),
                    new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A")),
                }
            });
            // A Border with this class becomes a 1-pixel horizontal rule; its width comes from how
            // its container stretches it, since no width is set.
            window.Styles.Add(new Style(x => x.OfType<Border>().Class("divider"))
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 1d),
                    new Setter(Border.BackgroundProperty, Brush.Parse("#E2E8F0")),
                }
            });
            // NoWrap together with CharacterEllipsis keeps the heading on one line. With the
            // window width fixed, a long title is cut and ends in an ellipsis instead of wrapping
            // or widening the window.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("h1"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 20d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            // Card headings use this class. The ellipsis and centred vertical alignment match the
            // label style, so a heading can sit in a row beside other controls.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("title"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 15d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });
            // Both card grids use this class for their left-hand captions, which sit in the
            // 200-pixel column; text wider than that is cut with an ellipsis rather than wrapped.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("label"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                }
            });
            // A class name with a leading colon adds a pseudo-class condition, so this matches
            // label text blocks while disabled, including when an ancestor disables them. It sets
            // only Opacity, so it combines with the plain label style instead of competing with
            // it.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("label").Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            // Same muted size and colour as label, but without the vertical centring, so it
            // follows its container's alignment.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("subtle"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            // Unlike the other small-text classes this one wraps, and its 4-pixel top margin
            // spaces it from whatever sits directly above it.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("hint"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 12d),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(Layoutable.MarginProperty, new Thickness(0d, 4d, 0d, 0d)),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap),
                }
            });
            // MinHeight 36 with 7-pixel vertical padding sets the field height; a TextBox needs
            // this class for any of the focus, disabled or multiline variants below to apply.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class("input"))
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10d, 7d, 10d, 7d)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d, 8d, 8d, 8d)),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                }
            });
            // The template step reaches inside the TextBox's control template to the Border named
            // PART_BorderElement. The theme applies its focus border to that part, so setting
            // BorderBrush on the TextBox alone would not show while focused. If a template lacks a
            // part with this name, the style matches nothing and no error is raised.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)),
                }
            });
            // Disabled inputs fade to 0.6 rather than the 0.5 used for labels and buttons.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.6),
                }
            });
            // Meant for fields that also carry input. Both set VerticalContentAlignment, and since
            // this style comes later it wins, so text starts at the top instead of the centre.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class("multiline"))
            {
                Setters =
                {
                    new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top),
                }
            });
            // Tints the control's own Background for read-only fields.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                }
            });
            // The tint is also set on the template's border part, the same part the focus style
            // above targets, so it applies at that level as well as through the control's
            // Background.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, Brush.Parse("#F8FAFC")),
                }
            });
            // This has no class condition, so it applies to every ComboBox in the window,
            // including the three on the new-form card. The 32-pixel minimum fits inside the
            // 44-pixel rows those combos sit in.
            window.Styles.Add(new Style(x => x.OfType<ComboBox>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 32d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d, 8d, 8d, 8d)),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10d, 0d, 10d, 0d)),
                }
            });
            // A ComboBox whose IsEnabled binding turns false, such as the correction type
            // selector, drops to 0.6 opacity through this style.
            window.Styles.Add(new Style(x => x.OfType<ComboBox>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.6),
                }
            });
            // Applies to every NumericUpDown, including the correction number field; its 32-pixel
            // minimum matches the ComboBox style so the four controls in the new-form grid line
            // up.
            window.Styles.Add(new Style(x => x.OfType<NumericUpDown>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 32d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d, 8d, 8d, 8d)),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                }
            });
            // A disabled NumericUpDown fades to 0.5, slightly more than the 0.6 used for ComboBox
            // and TextBox.
            window.Styles.Add(new Style(x => x.OfType<NumericUpDown>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            // CalendarDatePicker shares the rounded corners and height of the other input
            // controls.
            window.Styles.Add(new Style(x => x.OfType<CalendarDatePicker>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 32d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d, 8d, 8d, 8d)),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                }
            });
            // Fades a disabled CalendarDatePicker to 0.5, the same as NumericUpDown.
            window.Styles.Add(new Style(x => x.OfType<CalendarDatePicker>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            // Check box text is one step smaller than the window's 14-pixel base; the box colours
            // come from the resources above.
            window.Styles.Add(new Style(x => x.OfType<CheckBox>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                }
            });
            // Radio buttons keep the 14-pixel base size, unlike check boxes.
            window.Styles.Add(new Style(x => x.OfType<RadioButton>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                }
            });
            // The right margin of 4 pixels separates neighbouring tab headers; the selected
            // colours come from the TabItem resources above.
            window.Styles.Add(new Style(x => x.OfType<TabItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 14d),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(Layoutable.MinHeightProperty, 36d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(14d, 0d, 14d, 0d)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0d, 0d, 4d, 0d)),
                }
            });
            // The filled accent button. The two content alignments centre the label inside the
            // button. The Copy button sets its own Padding, which as a local value takes
            // precedence over the 16 by 6 padding here.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("primary"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(16d, 6d, 16d, 6d)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d, 10d, 10d, 10d)),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 0d)),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                }
            });
            // The hover colour goes on the template's PART_ContentPresenter because that is where
            // the theme paints the pointer-over background; changing the Button's own Background
            // would be covered while hovered. Foreground is set through
            // TextBlock.ForegroundProperty, which the presenter's text inherits, so the label
            // stays white over the darker fill.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF")),
                }
            });
            // This pressed style comes after the pointer-over style. A pressed button is also
            // under the pointer, so both match and this later one decides the colour; with the two
            // swapped, the pressed shade would not show with a mouse.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF")),
                }
            });
            // The outlined button used by Cancel. Its 13-pixel font is smaller than primary's
            // inherited 14, and its padding is replaced by the Cancel button's local Padding.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("secondary"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12d, 6d, 12d, 6d)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10d, 10d, 10d, 10d)),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                }
            });
            // Hover changes both fill and border on the template presenter, for the same reason as
            // the primary hover style.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // Added after the hover style, so a pressed secondary button shows this darker fill
            // and not the hover one.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // A fixed 32-pixel square with no padding, so the content's own size controls the
            // inner spacing.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("icon"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 32d),
                    new Setter(Layoutable.HeightProperty, 32d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0d, 0d, 0d, 0d)),
                }
            });
            // Descendant matches a PathIcon at any depth under an icon button, not only a direct
            // child, and sizes the glyph to 12 pixels within the 32-pixel square.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>())
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 12d),
                    new Setter(Layoutable.HeightProperty, 12d),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#334155")),
                }
            });
            // This has no class condition, so it applies to every Button. When a bound command
            // cannot execute, the button is disabled and this halves its opacity; the Cancel and
            // Copy buttons get their enabled state that way.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            // Dark background with white text inverts the window's colours so tooltips stand out
            // from the light surface.
            window.Styles.Add(new Style(x => x.OfType<ToolTip>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 0d)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d, 8d, 8d, 8d)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10d, 6d, 10d, 6d)),
                    new Setter(TemplatedControl.FontSizeProperty, 12d),
                }
            });
            // Matches only buttons that carry both secondary and danger. It comes after the
            // secondary style and both set Foreground, so the later red wins; moved above it, the
            // text would go back to the secondary colour.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626")),
                }
            });
            // The hover style for danger buttons also comes after the plain secondary hover style,
            // and both match, so these red tones replace the grey ones.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C")),
                }
            });
            // The same later-wins order gives danger buttons their own pressed fill and border
            // over the plain secondary pressed style.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C")),
                }
            });
            // Child limits this to buttons that are direct children of an actions panel; buttons
            // nested deeper keep their own height. Stretch makes them fill the panel's cross axis.
            window.Styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>())
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 40d),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                }
            });
            // A panel with both actions and compact matches both styles. This one comes later, so
            // its buttons are 36 pixels high instead of 40, while the stretch from the first style
            // still applies.
            window.Styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>())
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 36d),
                }
            });
            // Centred, single-line, semibold column captions; text wider than the column ends in
            // an ellipsis.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("colhead"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 12d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            // Row captions wrap rather than trim, and the 14-pixel side margins keep them off the
            // grid's cell edges.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("rowhead"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(Layoutable.MarginProperty, new Thickness(14d, 0d, 14d, 0d)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap),
                }
            });
            // Any NumericUpDown at any depth inside a matrix grid gets 4-pixel side gaps and
            // right-aligned digits, so numbers in one column line up by their last digit.
            window.Styles.Add(new Style(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>())
            {
                Setters =
                {
                    new Setter(Layoutable.MarginProperty, new Thickness(4d, 0d, 4d, 0d)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right),
                }
            });
            // Only horizontal grid lines are drawn, in the same colour the cell border style uses
            // below, so rows are separated but columns are not.
            window.Styles.Add(new Style(x => x.OfType<DataGrid>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 0d)),
                    new Setter(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                    new Setter(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6")),
                }
            });
            // NthChild(2, 0) matches positions 2n for n = 1, 2, 3 and so on, counting from 1. Rows
            // two, four and six get the tinted background while odd rows stay white, which gives
            // the grid stripes.
            window.Styles.Add(new Style(x => x.OfType<DataGridRow>().NthChild(2, 0))
            {
                Setters = { new Setter(DataGridRow.BackgroundProperty, Brush.Parse("#F8FAFC")) }
            });
            // Header cells share the tinted shade used for even rows and a muted 12-pixel semibold
            // caption; MinHeight 38 makes them slightly taller than the 36-pixel rows.
            window.Styles.Add(new Style(x => x.OfType<DataGridColumnHeader>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(TemplatedControl.FontSizeProperty, 12d),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(Layoutable.MinHeightProperty, 38d),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12d, 0d, 12d, 0d)),
                }
            });
            // Setting only MinHeight lets a row grow taller when a cell's content needs it, such
            // as wrapped text.
            window.Styles.Add(new Style(x => x.OfType<DataGridRow>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36d),
                }
            });
            // Row hover and selection are painted by a Rectangle named BackgroundRectangle in the
            // row template. Opacity is forced to 1 so the fill shows at full strength whatever the
            // theme sets on that shape.
            window.Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                    new Setter(Visual.OpacityProperty, 1d),
                }
            });
            // The selected style comes after the hover style, so a selected row under the pointer
            // shows the selected fill.
            window.Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                    new Setter(Visual.OpacityProperty, 1d),
                }
            });
            // Keeps the text dark on the light selected fill, in place of any foreground the theme
            // would use for selection.
            window.Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // The cell border colour matches the horizontal grid lines above; padding is
            // horizontal only, so row height comes from the row style.
            window.Styles.Add(new Style(x => x.OfType<DataGridCell>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d)),
                }
            });
            // Any TextBlock inside a DataGrid gets the 13-pixel dark text, which keeps cell
            // content smaller than the window's 14-pixel base.
            window.Styles.Add(new Style(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>())
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // Field captions sit 8 pixels below the previous control and drop the Label's default
            // padding, so they line up with the control edges.
            window.Styles.Add(new Style(x => x.OfType<Label>().Class("field"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0d, 0d, 0d, 0d)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0d, 8d, 0d, 0d)),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                }
            });
            // Value cells on the source card use this class; the local SemiBold there adds weight
            // this style does not set, and long values end in an ellipsis.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("value"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            // Error text is bold red on one line, cut with an ellipsis when too long.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("error"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis),
                }
            });
            // Same colour and weight as error but with no trimming, so text that is too long is
            // clipped without an ellipsis.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("req"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13d),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                }
            });
            // The comma-separated family names form a fallback chain: the first one installed on
            // the machine is used, ending at the generic monospace family.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class("code"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.Normal),
                }
            });
            // For read-only display text: a transparent background and small padding make the
            // TextBox blend into the surface behind it.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class("viewer"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(4d, 4d, 4d, 4d)),
                }
            });
            // The border part is cleared as well, since it draws its own background and border
            // inside the template.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, Brush.Parse("Transparent")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 0d)),
                }
            });
            // A framed list box; its 12-pixel corner radius is larger than the 8 pixels used for
            // its items, so items fit inside the rounded frame.
            window.Styles.Add(new Style(x => x.OfType<ListBox>().Class("list"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(12d, 12d, 12d, 12d)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(6d, 6d, 6d, 6d)),
                }
            });
            // Item padding and corners apply to every ListBoxItem at any depth inside a list-class
            // ListBox.
            window.Styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12d, 9d, 12d, 9d)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8d, 8d, 8d, 8d)),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                }
            });
            // Item hover is painted on the template presenter, like the button hover styles,
            // because the theme draws item backgrounds there.
            window.Styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                }
            });
            // The selected style comes after the hover style, so a selected item under the pointer
            // keeps the selected fill.
            window.Styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // This covers the footer progress bar below: an accent fill over a light track with
            // slightly rounded ends.
            window.Styles.Add(new Style(x => x.OfType<ProgressBar>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4d, 4d, 4d, 4d)),
                }
            });
            // Toggle switch label text; the switch colours come from the ToggleSwitch resources
            // above.
            window.Styles.Add(new Style(x => x.OfType<ToggleSwitch>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                }
            });
            // A corner radius of half the 40-pixel side makes the button a circle.
            window.Styles.Add(new Style(x => x.OfType<Button>().Class("round"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 40d),
                    new Setter(Layoutable.HeightProperty, 40d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(20d, 20d, 20d, 20d)),
                    new Setter(TemplatedControl.FontSizeProperty, 18d),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                }
            });
            // Only a bottom border is drawn, a single line under the menu bar.
            window.Styles.Add(new Style(x => x.OfType<Menu>().Class("bar"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(8d, 0d, 8d, 0d)),
                }
            });
            // Menu items at any depth inside a bar menu, including submenu items, get 13-pixel
            // dark text.
            window.Styles.Add(new Style(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                }
            });
            // This plain Label style comes after Label.field. Both set the same FontSize and
            // Foreground today, so it changes nothing for field labels; if the values ever differ,
            // this later style would override the field values for those labels too.
            window.Styles.Add(new Style(x => x.OfType<Label>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 13d),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                }
            });
            // Fades any disabled Label to half opacity.
            window.Styles.Add(new Style(x => x.OfType<Label>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            // Value text fades by the same amount as labels when disabled.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("value").Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });
            // Title text also fades to half opacity when disabled, like label and value text.
            window.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("title").Class(":disabled"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5),
                }
            });

            // Three rows: the heading sizes to its text, the ScrollViewer takes the remaining
            // height, and the footer sizes to its buttons. The footer stays visible while the
            // cards scroll, because only the middle row is inside the ScrollViewer.
            window.Content = new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,*,Auto"),
                Children =
                {
                    new TextBlock
                    {
                        // Attached properties such as Grid.Row are set through the indexer in the
                        // initializer; a child without them defaults to row 0 and column 0.
                        [Grid.RowProperty] = 0,
                        Classes = { "h1" },
                        Margin = new Thickness(28d, 20d, 28d, 14d),
                        Text = "Копирование формы РСВ-1",
                    },
                    new ScrollViewer
                    {
                        [Grid.RowProperty] = 1,
                        HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                        VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                        Content = new StackPanel
                        {
                            Margin = new Thickness(28d, 0d, 28d, 4d),
                            Children =
                            {
                                new Border
                                {
                                    // Horizontal scrolling on the surrounding ScrollViewer is
                                    // disabled, so this StackPanel is measured to the viewport
                                    // width. That limit is what lets the NoWrap text in both cards
                                    // trim with an ellipsis instead of pushing content sideways.
                                    Classes = { "card" },
                                    Child = new StackPanel
                                    {
                                        Spacing = 8d,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // This card shows the source form. Its four value
                                                // cells are one-way text bindings to SourcePeriod,
                                                // SourceYear, SourceCorrType and SourceCorrNum. The
                                                // rows are fixed at 32 pixels, 128 in total, since
                                                // they hold only text.
                                                Classes = { "title" },
                                                Text = "Копируемая форма",
                                            },
                                            new Grid
                                            {
                                                ColumnDefinitions = new ColumnDefinitions("200,*"),
                                                RowDefinitions = new RowDefinitions("32,32,32,32"),
                                                Children =
                                                {
                                                    new TextBlock
                                                    {
                                                        // Labels set no column, so they fall into column 0,
                                                        // the 200-pixel column; each value TextBlock sets
                                                        // column 1 and the same row. If the DataContext
                                                        // lacks a bound property, the binding reports an
                                                        // error and the text stays empty rather than
                                                        // throwing.
                                                        [Grid.RowProperty] = 0,
                                                        Classes = { "label" },
                                                        Text = "Отчетный период (код)",
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.ColumnProperty] = 1,
                                                        [Grid.RowProperty] = 0,
                                                        Classes = { "value" },
                                                        FontWeight = FontWeight.SemiBold,
                                                        HorizontalAlignment = HorizontalAlignment.Left,
                                                        [!TextBlock.TextProperty] = new Binding("SourcePeriod"),
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.RowProperty] = 1,
                                                        Classes = { "label" },
                                                        Text = "Календарный год",
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.ColumnProperty] = 1,
                                                        [Grid.RowProperty] = 1,
                                                        Classes = { "value" },
                                                        FontWeight = FontWeight.SemiBold,
                                                        HorizontalAlignment = HorizontalAlignment.Left,
                                                        [!TextBlock.TextProperty] = new Binding("SourceYear"),
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.RowProperty] = 2,
                                                        Classes = { "label" },
                                                        Text = "Тип корректировки",
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.ColumnProperty] = 1,
                                                        [Grid.RowProperty] = 2,
                                                        Classes = { "value" },
                                                        FontWeight = FontWeight.SemiBold,
                                                        HorizontalAlignment = HorizontalAlignment.Left,
                                                        [!TextBlock.TextProperty] = new Binding("SourceCorrType"),
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.RowProperty] = 3,
                                                        Classes = { "label" },
                                                        Text = "Номер корректировки",
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.ColumnProperty] = 1,
                                                        [Grid.RowProperty] = 3,
                                                        Classes = { "value" },
                                                        FontWeight = FontWeight.SemiBold,
                                                        HorizontalAlignment = HorizontalAlignment.Left,
                                                        [!TextBlock.TextProperty] = new Binding("SourceCorrNum"),
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                }
                                            },
                                        }
                                    }
                                },
                                new Border
                                {
                                    Classes = { "card" },
                                    Child = new StackPanel
                                    {
                                        Spacing = 8d,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // This card collects the new form's settings. Rows
                                                // are 44 pixels, 176 in total, leaving room around
                                                // the 32-pixel minimum that the ComboBox and
                                                // NumericUpDown styles impose. In the last row the
                                                // NumericUpDown limits CorrectionNum to 0 through
                                                // 255, steps by its default increment of 1, and
                                                // shows the value with no decimals because of
                                                // FormatString "0".
                                                Classes = { "title" },
                                                Text = "Новая форма",
                                            },
                                            new Grid
                                            {
                                                ColumnDefinitions = new ColumnDefinitions("200,*"),
                                                RowDefinitions = new RowDefinitions("44,44,44,44"),
                                                Children =
                                                {
                                                    new TextBlock
                                                    {
                                                        // Each ComboBox takes its items from a list property
                                                        // and reports the chosen position through
                                                        // SelectedIndex, whose binding is two-way by
                                                        // default, so choices write back to QuarterSelInd,
                                                        // YearSelInd and CorrectionTypeSelInd. Only the
                                                        // correction type combo binds IsEnabled. When that
                                                        // turns false, the ComboBox disabled style dims it,
                                                        // but its caption keeps full opacity because the
                                                        // caption is a sibling, not a child.
                                                        [Grid.RowProperty] = 0,
                                                        Classes = { "label" },
                                                        Text = "Отчетный период (код)",
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new ComboBox
                                                    {
                                                        [Grid.ColumnProperty] = 1,
                                                        [Grid.RowProperty] = 0,
                                                        HorizontalAlignment = HorizontalAlignment.Left,
                                                        [!ItemsControl.ItemsSourceProperty] = new Binding("QuartersList"),
                                                        [!SelectingItemsControl.SelectedIndexProperty] = new Binding("QuarterSelInd"),
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                        Width = 150d,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.RowProperty] = 1,
                                                        Classes = { "label" },
                                                        Text = "Календарный год",
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new ComboBox
                                                    {
                                                        [Grid.ColumnProperty] = 1,
                                                        [Grid.RowProperty] = 1,
                                                        HorizontalAlignment = HorizontalAlignment.Left,
                                                        [!ItemsControl.ItemsSourceProperty] = new Binding("YearsList"),
                                                        [!SelectingItemsControl.SelectedIndexProperty] = new Binding("YearSelInd"),
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                        Width = 150d,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.RowProperty] = 2,
                                                        Classes = { "label" },
                                                        Text = "Тип корректировки",
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new ComboBox
                                                    {
                                                        [Grid.ColumnProperty] = 1,
                                                        [Grid.RowProperty] = 2,
                                                        HorizontalAlignment = HorizontalAlignment.Left,
                                                        [!InputElement.IsEnabledProperty] = new Binding("IsCorrectionTypeEnabled"),
                                                        [!ItemsControl.ItemsSourceProperty] = new Binding("CorrectionTypeList"),
                                                        [!SelectingItemsControl.SelectedIndexProperty] = new Binding("CorrectionTypeSelInd"),
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                        Width = 150d,
                                                    },
                                                    new TextBlock
                                                    {
                                                        [Grid.RowProperty] = 3,
                                                        Classes = { "label" },
                                                        Text = "Номер корректировки",
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                    new NumericUpDown
                                                    {
                                                        [Grid.ColumnProperty] = 1,
                                                        [Grid.RowProperty] = 3,
                                                        FormatString = "0",
                                                        HorizontalAlignment = HorizontalAlignment.Left,
                                                        Maximum = 255m,
                                                        Minimum = 0m,
                                                        [!NumericUpDown.ValueProperty] = new Binding("CorrectionNum"),
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                        Width = 150d,
                                                    },
                                                }
                                            },
                                        }
                                    }
                                },
                            }
                        }
                    },
                    new Border
                    {
                        [Grid.RowProperty] = 2,
                        Background = Brush.Parse("#FFFFFF"),
                        BorderBrush = Brush.Parse("#E2E8F0"),
                        BorderThickness = new Thickness(0d, 1d, 0d, 0d),
                        Padding = new Thickness(28d, 14d, 28d, 14d),
                        Child = new Grid
                        {
                            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                            Children =
                            {
                                new StackPanel
                                {
                                    // The footer Border has a 1-pixel top line that separates it
                                    // from the scroll area. Inside, the star column holds the
                                    // progress bar on the left and the Auto column holds the
                                    // buttons on the right, so the buttons keep their natural
                                    // width and the progress area takes the rest.
                                    Orientation = Orientation.Horizontal,
                                    Spacing = 10d,
                                    VerticalAlignment = VerticalAlignment.Center,
                                    Children =
                                    {
                                        new ProgressBar
                                        {
                                            // Minimum stays at its default of 0, so Progress is
                                            // read on a 0 to 6 scale: a value of 3 fills half of
                                            // the 200-pixel bar, 100 pixels, and values outside
                                            // the range are coerced to the nearest end.
                                            Maximum = 6d,
                                            [!RangeBase.ValueProperty] = new Binding("Progress"),
                                            VerticalAlignment = VerticalAlignment.Center,
                                            Width = 200d,
                                        },
                                    }
                                },
                                new StackPanel
                                {
                                    [Grid.ColumnProperty] = 1,
                                    Orientation = Orientation.Horizontal,
                                    Spacing = 10d,
                                    Children =
                                    {
                                        new Button
                                        {
                                            // Both buttons set Padding 6,4,6,4 locally, which
                                            // overrides the padding in the secondary and primary
                                            // styles, and MinWidth 120 keeps them the same width
                                            // for short labels. Their commands come from CancelBtn
                                            // and CopyBtn on the DataContext; a command that
                                            // cannot execute disables its button, and the Button
                                            // disabled style then halves its opacity.
                                            Classes = { "secondary" },
                                            [!Button.CommandProperty] = new Binding("CancelBtn"),
                                            Content = "Отмена",
                                            MinWidth = 120d,
                                            Padding = new Thickness(6d, 4d, 6d, 4d),
                                            VerticalAlignment = VerticalAlignment.Center,
                                        },
                                        new Button
                                        {
                                            Classes = { "primary" },
                                            [!Button.CommandProperty] = new Binding("CopyBtn"),
                                            Content = "Копировать",
                                            MinWidth = 120d,
                                            Padding = new Thickness(6d, 4d, 6d, 4d),
                                            VerticalAlignment = VerticalAlignment.Center,
                                        },
                                    }
                                },
                            }
                        }
                    },
                }
            };
        }
    }
}
