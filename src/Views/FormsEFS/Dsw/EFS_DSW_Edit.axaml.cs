/*
 * Builds this window's whole interface in code: window settings, brush resources that override
 * theme keys, a class-based style sheet, and a four-row grid holding a header, a payment-details
 * card, a staff table card and a footer. InitializeLayout is the entry point and runs the steps in
 * a fixed order: resources and styles first, then the control tree, then the name scope. Each
 * builder returns a detached part that already carries its own Grid.Row, and the builders share no
 * fields. Every data-driven control binds by path or command name to the window's DataContext,
 * which is not assigned here, so those bindings resolve only once a data context is set.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using PU.Models;

namespace PU.Views.FormsEFS.Dsw;

public partial class EFS_DSW_Edit : Window
{
    /// <summary>
    /// Sets window-level properties, then assembles the resources, styles and content in the order
    /// the tree needs. Calling it a second time on the same window would add duplicate resource
    /// keys, so it is meant to run once per instance.
    /// </summary>
    private void InitializeLayout()
    {
        // The title uses the same text as the header TextBlock built in BuildRoot, so a change to
        // one should usually be made to the other.
        Title = "Заполнение ДСВ";
        Width = 980;
        Height = 720;
        // Brush.Parse accepts #RRGGBB and #AARRGGBB hex strings and named colours, and throws
        // FormatException on text it cannot read, so a mistyped literal fails at window
        // construction time rather than at first render.
        Background = Brush.Parse("#F1F5F9");
        // The Inter font is loaded from the Avalonia.Fonts.Inter assembly's embedded assets, so that

        // assembly must be available at run time.
        FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
        // Window-level FontSize and Foreground are inherited by every descendant text element that
        // does not set its own value or get one from a style in AddStyles.
        FontSize = 14;
        Foreground = Brush.Parse("#0F172A");
        // AssetLoader.Open throws if the avares resource is not embedded in the PU assembly, so a
        // missing or renamed icon file stops the window from opening at all.
        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
        WindowStartupLocation = WindowStartupLocation.CenterScreen;

        // Resources and styles are attached before Content is assigned, so the controls built next
        // find the overriding theme keys and class styles as soon as they join the tree.
        AddThemeResources();
        AddStyles();

        // The scope is filled while the tree is built (BuildStaffCard registers the data grid in
        // it), so it has to exist before BuildRoot runs and is passed down explicitly.
        var nameScope = new NameScope();
        Content = BuildRoot(nameScope);
        // Attaching the scope to the window after the content exists makes the registered names
        // reachable from the window, so a lookup such as FindControl for "Table1" resolves to the
        // grid built in BuildStaffCard.
        NameScope.SetNameScope(this, nameScope);
        // Complete marks the scope as finished; Avalonia rejects any further Register calls on it
        // after this point, so every named control must be registered while the tree is being
        // built.
        nameScope.Complete();
    }

    /// <summary>
    /// Color.FromUInt32 reads the value as 0xAARRGGBB: for 0xFF0052FF the alpha byte is 0xFF (fully
    /// opaque), then red 0x00, green 0x52, blue 0xFF. Each call creates a new brush, so no brush
    /// instance is shared between resource keys.
    /// </summary>
    private static SolidColorBrush ResourceBrush(uint argb) => new SolidColorBrush(Color.FromUInt32(argb));

    /// <summary>
    /// Supplies window-scoped values for resource keys the control theme looks up by name, so
    /// checkboxes, radio buttons, text boxes, combo boxes, tab headers and scroll bars inside this
    /// window pick up these brushes instead of the application theme's defaults. Keys must match
    /// the theme's names exactly; a misspelt key is simply never looked up. Resources.Add throws on
    /// a key that is already present.
    /// </summary>
    private void AddThemeResources()
    {
        // The checked states use three values, a base, a pointer-over and a pressed shade; the
        // same three hex values recur in the primary button styles and the text box focus border,
        // so changing the accent means changing each of these places.
        Resources.Add("CheckBoxCheckBackgroundFillChecked", ResourceBrush(0xFF0052FF));
        Resources.Add("CheckBoxCheckBackgroundStrokeChecked", ResourceBrush(0xFF0052FF));
        Resources.Add("CheckBoxCheckBackgroundFillCheckedPointerOver", ResourceBrush(0xFF0043D6));
        Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPointerOver", ResourceBrush(0xFF0043D6));
        Resources.Add("CheckBoxCheckBackgroundFillCheckedPressed", ResourceBrush(0xFF0037B3));
        Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPressed", ResourceBrush(0xFF0037B3));
        Resources.Add("CheckBoxCheckBackgroundStrokeUnchecked", ResourceBrush(0xFFCBD5E1));
        Resources.Add("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", ResourceBrush(0xFF94A3B8));
        Resources.Add("RadioButtonOuterEllipseCheckedStroke", ResourceBrush(0xFF0052FF));
        Resources.Add("RadioButtonOuterEllipseCheckedFill", ResourceBrush(0xFF0052FF));
        Resources.Add("RadioButtonOuterEllipseCheckedStrokePointerOver", ResourceBrush(0xFF0043D6));
        Resources.Add("RadioButtonOuterEllipseCheckedFillPointerOver", ResourceBrush(0xFF0043D6));
        Resources.Add("RadioButtonOuterEllipseCheckedStrokePressed", ResourceBrush(0xFF0037B3));
        Resources.Add("RadioButtonOuterEllipseCheckedFillPressed", ResourceBrush(0xFF0037B3));
        Resources.Add("RadioButtonOuterEllipseStroke", ResourceBrush(0xFFCBD5E1));
        Resources.Add("RadioButtonOuterEllipseStrokePointerOver", ResourceBrush(0xFF94A3B8));
        // The text-control keys set the border and background for every TextBox state, including
        // disabled; the "input" class style in AddStyles sets a border brush directly as well, and
        // a style setter on the control takes precedence over what the template reads from
        // resources.
        Resources.Add("TextControlBorderBrush", ResourceBrush(0xFFE2E8F0));
        Resources.Add("TextControlBorderBrushPointerOver", ResourceBrush(0xFFCBD5E1));
        Resources.Add("TextControlBorderBrushFocused", ResourceBrush(0xFF0052FF));
        Resources.Add("TextControlBackground", ResourceBrush(0xFFFFFFFF));
        Resources.Add("TextControlBackgroundPointerOver", ResourceBrush(0xFFFFFFFF));
        Resources.Add("TextControlBackgroundFocused", ResourceBrush(0xFFFFFFFF));
        Resources.Add("TextControlBackgroundDisabled", ResourceBrush(0xFFF1F5F9));
        Resources.Add("TextControlBorderBrushDisabled", ResourceBrush(0xFFE2E8F0));
        Resources.Add("TextControlPlaceholderForeground", ResourceBrush(0xFF64748B));
        Resources.Add("ComboBoxBorderBrush", ResourceBrush(0xFFE2E8F0));
        Resources.Add("ComboBoxBorderBrushPointerOver", ResourceBrush(0xFFCBD5E1));
        Resources.Add("ComboBoxBackground", ResourceBrush(0xFFFFFFFF));
        Resources.Add("ComboBoxBackgroundPointerOver", ResourceBrush(0xFFFFFFFF));
        Resources.Add("TabItemHeaderForegroundSelected", ResourceBrush(0xFF0052FF));
        Resources.Add("TabItemHeaderSelectedPipeFill", ResourceBrush(0xFF0052FF));
        Resources.Add("TabItemHeaderForegroundUnselected", ResourceBrush(0xFF64748B));
        Resources.Add("TabItemHeaderForegroundUnselectedPointerOver", ResourceBrush(0xFF0F172A));
        Resources.Add("ScrollBarThumbFill", ResourceBrush(0xFFCBD5E1));
        Resources.Add("ScrollBarThumbFillPointerOver", ResourceBrush(0xFF94A3B8));
    }

    /// <summary>
    /// Registers every window-level style. Selectors ending in Template()…Name(...) reach into a
    /// named part of a control's own template; this is needed where the theme template applies
    /// state colours to that inner part, because a setter on the outer control alone would be
    /// overridden by the template while pointer-over, pressed or focused. When two styles of equal
    /// specificity set the same property, the one added later wins.
    /// </summary>
    private void AddStyles()
    {
        // Card panels get a white background, a 1-pixel border, 16-unit rounded corners, inner
        // padding and a two-layer shadow; cards that set Margin or Padding locally, as both
        // builders do, override those two setters.
        Styles.Add(new Style(x => x.OfType<Border>().Class("card"))
        {
            Setters =
            {
                new Setter(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                new Setter(Border.CornerRadiusProperty, new CornerRadius(16)),
                new Setter(Border.PaddingProperty, new Thickness(24, 20, 24, 20)),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 16)),
                new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))
            }
        });
        // A divider is a 1-unit-high filled Border used as a horizontal rule; its width comes from
        // the parent layout.
        Styles.Add(new Style(x => x.OfType<Border>().Class("divider"))
        {
            Setters =
            {
                new Setter(Layoutable.HeightProperty, 1d),
                new Setter(Border.BackgroundProperty, Brush.Parse("#E2E8F0"))
            }
        });
        // Headline and title text never wrap; text that does not fit is cut with an ellipsis
        // instead of pushing the layout wider.
        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("h1"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 20d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
            }
        });
        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("title"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 15d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
            }
        });
        // Field labels are vertically centred so they line up with the 36-unit editors that sit in
        // the same grid row.
        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("label"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
            }
        });
        // Class(":disabled") matches the pseudo-class Avalonia sets on disabled controls, so this
        // applies only while a label's IsEnabled is false, halving its opacity.
        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("label").Class(":disabled"))
        {
            Setters = { new Setter(Visual.OpacityProperty, 0.5) }
        });
        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("subtle"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
            }
        });
        // Hints are the one small text class that wraps, so a long hint grows downward instead of
        // being cut off.
        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("hint"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 12d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 4, 0, 0)),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)
            }
        });
        // Base look for single-line inputs. Border brush and background set here act on the
        // TextBox itself; the focused-state colour needs the separate template-part style that
        // follows.
        Styles.Add(new Style(x => x.OfType<TextBox>().Class("input"))
        {
            Setters =
            {
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 7, 10, 7)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)
            }
        });
        // The theme template draws the focus border on the part named PART_BorderElement, so the
        // focus colour has to be set on that part; setting BorderBrush on the TextBox alone would
        // be overridden while focused.
        Styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"))
        {
            Setters =
            {
                new Setter(Border.BorderBrushProperty, Brush.Parse("#0052FF")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1))
            }
        });
        Styles.Add(new Style(x => x.OfType<TextBox>().Class("input").Class(":disabled"))
        {
            Setters = { new Setter(Visual.OpacityProperty, 0.6) }
        });
        // Combined with "input", "multiline" wraps text and pins it to the top, so longer content
        // flows downward instead of staying centred on one line.
        Styles.Add(new Style(x => x.OfType<TextBox>().Class("multiline"))
        {
            Setters =
            {
                new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)
            }
        });
        // Read-only boxes need both this setter and the template-part one after it, because the
        // template's inner border paints its own background over the control's.
        Styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly"))
        {
            Setters = { new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")) }
        });
        Styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"))
        {
            Setters = { new Setter(Border.BackgroundProperty, Brush.Parse("#F8FAFC")) }
        });
        // These type-only selectors apply to every ComboBox, NumericUpDown and CalendarDatePicker
        // in the window, not only to ones that carry a class.
        Styles.Add(new Style(x => x.OfType<ComboBox>())
        {
            Setters =
            {
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))
            }
        });
        Styles.Add(new Style(x => x.OfType<ComboBox>().Class(":disabled"))
        {
            Setters = { new Setter(Visual.OpacityProperty, 0.6) }
        });
        Styles.Add(new Style(x => x.OfType<NumericUpDown>())
        {
            Setters =
            {
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d)
            }
        });
        Styles.Add(new Style(x => x.OfType<NumericUpDown>().Class(":disabled"))
        {
            Setters = { new Setter(Visual.OpacityProperty, 0.5) }
        });
        // Every date picker is forced to 170 units wide unless a local Width is set;
        // CreateDatePicker sets none, so both pickers on the payment card are exactly this width.
        Styles.Add(new Style(x => x.OfType<CalendarDatePicker>())
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 170d),
                new Setter(Layoutable.MinHeightProperty, 36d),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.FontSizeProperty, 14d)
            }
        });
        Styles.Add(new Style(x => x.OfType<CalendarDatePicker>().Class(":disabled"))
        {
            Setters = { new Setter(Visual.OpacityProperty, 0.5) }
        });
        Styles.Add(new Style(x => x.OfType<CheckBox>())
        {
            Setters =
            {
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)
            }
        });
        Styles.Add(new Style(x => x.OfType<RadioButton>())
        {
            Setters =
            {
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)
            }
        });
        Styles.Add(new Style(x => x.OfType<TabItem>())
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
        // Primary buttons default to 40 units high; a button that sets Height locally, such as the
        // toolbar's add button, keeps its own value because a local value outranks a style setter.
        Styles.Add(new Style(x => x.OfType<Button>().Class("primary"))
        {
            Setters =
            {
                new Setter(Layoutable.HeightProperty, 40d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(28, 0, 28, 0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#0052FF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)
            }
        });
        // The theme template paints pointer-over and pressed backgrounds on PART_ContentPresenter,
        // so hover and press colours are set on that presenter; the foreground is repeated there
        // so the label text stays readable against the new background.
        Styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters =
            {
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))
            }
        });
        Styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters =
            {
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))
            }
        });
        Styles.Add(new Style(x => x.OfType<Button>().Class("secondary"))
        {
            Setters =
            {
                new Setter(Layoutable.HeightProperty, 36d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(10)),
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)
            }
        });
        Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters =
            {
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))
            }
        });
        Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters =
            {
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#E2E8F0")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#CBD5E1")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))
            }
        });
        // Icon buttons are fixed 36×36 squares with no padding, and the descendant rule after this
        // sizes any PathIcon inside them to 12×12.
        Styles.Add(new Style(x => x.OfType<Button>().Class("icon"))
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 36d),
                new Setter(Layoutable.HeightProperty, 36d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0))
            }
        });
        Styles.Add(new Style(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>())
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 12d),
                new Setter(Layoutable.HeightProperty, 12d),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#334155"))
            }
        });
        // Applies to every disabled Button, whatever its class, so buttons whose bound command
        // reports that it cannot run are dimmed to half opacity.
        Styles.Add(new Style(x => x.OfType<Button>().Class(":disabled"))
        {
            Setters = { new Setter(Visual.OpacityProperty, 0.5) }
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
                new Setter(TemplatedControl.FontSizeProperty, 12d)
            }
        });
        // Both classes are required, so "danger" alone on a button has no effect; the delete
        // button in the staff toolbar carries both "secondary" and "danger".
        Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger"))
        {
            Setters = { new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626")) }
        });
        // Added after the plain secondary hover and pressed styles and with a more specific
        // selector, so a danger button shows these colours instead of the neutral ones.
        Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters =
            {
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))
            }
        });
        Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters =
            {
                new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))
            }
        });
        // Child() matches only direct children, so buttons inside a StackPanel with class
        // "actions" stretch to its width at 40 units high, and adding "compact" lowers them to 36.
        Styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>())
        {
            Setters =
            {
                new Setter(Layoutable.HeightProperty, 40d),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)
            }
        });
        Styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>())
        {
            Setters = { new Setter(Layoutable.HeightProperty, 36d) }
        });
        // Column and row header text classes for a grid with class "matrix"; NumericUpDown
        // controls anywhere inside such a grid get side margins and right-aligned content.
        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("colhead"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 12d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
            }
        });
        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("rowhead"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                new Setter(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)
            }
        });
        Styles.Add(new Style(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>())
        {
            Setters =
            {
                new Setter(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)
            }
        });
        Styles.Add(new Style(x => x.OfType<DataGrid>())
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(DataGrid.RowBackgroundProperty, Brush.Parse("#FFFFFF")),
                new Setter(DataGrid.GridLinesVisibilityProperty, DataGridGridLinesVisibility.Horizontal),
                new Setter(DataGrid.HorizontalGridLinesBrushProperty, Brush.Parse("#EEF2F6"))
            }
        });
        // NthChild(2, 0) matches positions 2n, so the 2nd, 4th, 6th and later even rows get the
        // striped background while odd rows keep the DataGrid's RowBackground.
        Styles.Add(new Style(x => x.OfType<DataGridRow>().NthChild(2, 0))
        {
            Setters = { new Setter(DataGridRow.BackgroundProperty, Brush.Parse("#F8FAFC")) }
        });
        Styles.Add(new Style(x => x.OfType<DataGridColumnHeader>())
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC")),
                new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B")),
                new Setter(TemplatedControl.FontSizeProperty, 12d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(Layoutable.MinHeightProperty, 38d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))
            }
        });
        Styles.Add(new Style(x => x.OfType<DataGridRow>())
        {
            Setters = { new Setter(Layoutable.MinHeightProperty, 36d) }
        });
        // Hover and selection colours go on the template's Rectangle named BackgroundRectangle,
        // with Opacity forced to 1 because the theme otherwise shows that rectangle only partly
        // opaque in these states.
        Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
        {
            Setters =
            {
                new Setter(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                new Setter(Visual.OpacityProperty, 1d)
            }
        });
        Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
        {
            Setters =
            {
                new Setter(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                new Setter(Visual.OpacityProperty, 1d)
            }
        });
        Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected"))
        {
            Setters = { new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")) }
        });
        Styles.Add(new Style(x => x.OfType<DataGridCell>())
        {
            Setters =
            {
                new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))
            }
        });
        // Every TextBlock inside any DataGrid, including cell text, gets 13-point text in the main
        // text colour, which keeps grid text one step smaller than the 14-point window default.
        Styles.Add(new Style(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>())
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 13d),
                new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))
            }
        });
    }

    /// <summary>
    /// Lays out four rows: the header and the payment card take their natural height, the staff
    /// card takes whatever height remains, and the footer stays at the bottom with its natural
    /// height.
    /// </summary>
    private Grid BuildRoot(NameScope nameScope)
    {
        var root = new Grid { RowDefinitions = new RowDefinitions("Auto,Auto,*,Auto") };

        var header = new TextBlock
        {
            Margin = new Thickness(28, 20, 28, 14),
            Classes = { "h1" },
            Text = "Заполнение ДСВ"
        };
        // Row placement is an attached property on each child, so the order in which children are
        // added does not decide which row they occupy; each builder sets its own row.
        Grid.SetRow(header, 0);
        root.Children.Add(header);

        root.Children.Add(BuildPaymentCard());
        // The name scope is passed on because the staff card registers its data grid in it.
        root.Children.Add(BuildStaffCard(nameScope));
        root.Children.Add(BuildFooter());

        return root;
    }

    /// <summary>
    /// Builds the payment-details card: year, register number, payment order number and two dates
    /// bound to the data context, plus a highlighted read-only total.
    /// </summary>
    private Border BuildPaymentCard()
    {
        var card = new Border
        {
            Margin = new Thickness(28, 0, 28, 16),
            Classes = { "card" }
        };
        // Row 1 of the root grid places this card directly under the header.
        Grid.SetRow(card, 1);

        var panel = new StackPanel { Spacing = 14 };
        card.Child = panel;

        panel.Children.Add(new TextBlock { Classes = { "title" }, Text = "Реквизиты платёжного поручения" });

        // Columns, left to right: 270 for left labels, 180 for left editors, a 32 gap, Auto for
        // right labels, a 12 gap, and the remaining width for the date pickers; rows are 44, 44
        // and 48 units high.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("270,180,32,Auto,12,*"),
            RowDefinitions = new RowDefinitions("44,44,48")
        };
        panel.Children.Add(grid);

        grid.Children.Add(CreateLabel(0, 0, "Год, за который представляются сведения"));

        // Minimum 2000 makes the control clamp lower entries up to 2000; no Maximum is set here,
        // so the upper bound is the control's default.
        var year = new NumericUpDown
        {
            VerticalAlignment = VerticalAlignment.Center,
            Minimum = 2000
        };
        Grid.SetRow(year, 0);
        Grid.SetColumn(year, 1);
        // The control's value type is decimal?, so the "Year" property on the data context is
        // converted through the binding's converters when it is a different numeric type.
        year.Bind(NumericUpDown.ValueProperty, new Binding("Year"));
        grid.Children.Add(year);

        grid.Children.Add(CreateLabel(0, 3, "Дата поручения"));
        grid.Children.Add(CreateDatePicker(0, "DatePoruch"));

        grid.Children.Add(CreateLabel(1, 0, "Номер реестра в рамках года"));

        // Disabled and read-only together make this display-only: the user can neither type nor
        // use the spinner, and the disabled NumericUpDown style dims it to half opacity.
        var reestrNumber = new NumericUpDown
        {
            VerticalAlignment = VerticalAlignment.Center,
            IsEnabled = false,
            IsReadOnly = true
        };
        Grid.SetRow(reestrNumber, 1);
        Grid.SetColumn(reestrNumber, 1);
        reestrNumber.Bind(NumericUpDown.ValueProperty, new Binding("NumberOfReestr"));
        grid.Children.Add(reestrNumber);

        grid.Children.Add(CreateLabel(1, 3, "Дата исполнения"));
        grid.Children.Add(CreateDatePicker(1, "DateIspoln"));

        grid.Children.Add(CreateLabel(2, 0, "№ платёжного поручения"));

        var ticketNumber = new TextBox { VerticalAlignment = VerticalAlignment.Center };
        Grid.SetRow(ticketNumber, 2);
        Grid.SetColumn(ticketNumber, 1);
        // A local binding outranks the "input" style's border brush setter, so whatever brush
        // "NumberOfTicketColor" supplies is what shows while unfocused; the focus style still
        // recolours the template border while the box has focus.
        ticketNumber.Bind(TemplatedControl.BorderBrushProperty, new Binding("NumberOfTicketColor"));
        ticketNumber.Classes.Add("input");
        ticketNumber.Bind(TextBox.TextProperty, new Binding("NumberOfTicket"));
        grid.Children.Add(ticketNumber);

        var totalBorder = new Border
        {
            Padding = new Thickness(14, 6, 14, 6),
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            Background = Brush.Parse("#EEF3FF"),
            CornerRadius = new CornerRadius(10)
        };
        // The total badge starts at column 3 and spans three columns (3, 4 and 5), so it can use
        // the full right half of the row below the two date rows.
        Grid.SetRow(totalBorder, 2);
        Grid.SetColumn(totalBorder, 3);
        Grid.SetColumnSpan(totalBorder, 3);
        grid.Children.Add(totalBorder);

        var totalPanel = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
        totalBorder.Child = totalPanel;

        totalPanel.Children.Add(new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Center,
            Classes = { "label" },
            Foreground = Brush.Parse("#0052FF"),
            Text = "Сумма"
        });

        var total = new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Center,
            FontSize = 20,
            FontWeight = FontWeight.SemiBold,
            Foreground = Brush.Parse("#0052FF")
        };
        // The total is bound as text with no format string, so the text shown is whatever the
        // bound value converts to; a long value is cut with an ellipsis instead of wrapping.
        total.Bind(TextBlock.TextProperty, new Binding("Total"));
        total.TextTrimming = TextTrimming.CharacterEllipsis;
        total.TextWrapping = TextWrapping.NoWrap;
        totalPanel.Children.Add(total);

        return card;
    }

    /// <summary>
    /// Creates a "label"-class TextBlock placed at the given grid cell. Column 0 is Grid's default,
    /// so the column is only set when it differs; for example CreateLabel(1, 3, …) sets row 1 and
    /// column 3, while CreateLabel(2, 0, …) sets only row 2.
    /// </summary>
    private static TextBlock CreateLabel(int row, int column, string text)
    {
        var label = new TextBlock { Classes = { "label" }, Text = text };
        Grid.SetRow(label, row);
        if (column != 0)
        {
            Grid.SetColumn(label, column);
        }
        return label;
    }

    /// <summary>
    /// Creates a date picker in the given row of column 5 of the payment grid, with SelectedDate
    /// bound to the given property path. Each call builds a fresh picker with its own style
    /// collection, so the included stylesheet and the part styles below are loaded separately for
    /// every picker.
    /// </summary>
    private static CalendarDatePicker CreateDatePicker(int row, string bindingPath)
    {
        var picker = new CalendarDatePicker
        {
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalContentAlignment = HorizontalAlignment.Left,
            VerticalContentAlignment = VerticalAlignment.Center,
            Background = Brush.Parse("Transparent"),
            BorderBrush = Brush.Parse("#E2E8F0"),
            BorderThickness = new Thickness(1)
        };
        Grid.SetRow(picker, row);
        Grid.SetColumn(picker, 5);
        picker.Bind(CalendarDatePicker.SelectedDateProperty, new Binding(bindingPath));
        // The watermark shows only while no date is selected.
        picker.Watermark = "дд.мм.гггг";

        // The first URI is the base used to resolve relative references; because Source is an
        // absolute avares URI, the stylesheet is loaded from the Citrus.Avalonia assembly, which
        // therefore has to be present at run time. Being added to the picker's own Styles, it
        // affects only this picker and its template.
        picker.Styles.Add(new StyleInclude(new Uri("avares://PU/Views/FormsEFS/Dsw/EFS_DSW_Edit.axaml"))
        {
            Source = new Uri("avares://Citrus.Avalonia/Citrus.xaml")
        });
        // These selectors reach into the picker's template by the part name PART_Button, which the
        // theme template defines; a template without that part name would simply never match them.
        picker.Styles.Add(new Style(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>())
        {
            Setters =
            {
                new Setter(Layoutable.MarginProperty, new Thickness(2)),
                new Setter(Layoutable.MinWidthProperty, 25d),
                new Setter(Layoutable.MinHeightProperty, 30d)
            }
        });
        picker.Styles.Add(new Style(x => x.OfType<Button>().Name("PART_Button"))
        {
            Setters =
            {
                new Setter(Layoutable.MinWidthProperty, 25d),
                new Setter(Layoutable.MinHeightProperty, 30d)
            }
        });
        picker.Styles.Add(new Style(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<TextBlock>())
        {
            Setters =
            {
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)
            }
        });
        picker.Styles.Add(new Style(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Border>().Name("Background"))
        {
            Setters = { new Setter(Border.BackgroundProperty, Brush.Parse("White")) }
        });
        // This selector has no PART_Button prefix, so it applies to every Border named
        // "Background" anywhere in this picker's subtree, including the one the previous style
        // targets inside the button.
        picker.Styles.Add(new Style(x => x.OfType<Border>().Name("Background"))
        {
            Setters = { new Setter(Border.BorderThicknessProperty, new Thickness(14)) }
        });
        picker.Styles.Add(new Style(x => x.OfType<Button>().Name("PART_Button").Child().OfType<Grid>().Descendant().OfType<Rectangle>())
        {
            Setters = { new Setter(Shape.FillProperty, Brush.Parse("#0052FF")) }
        });

        return picker;
    }

    /// <summary>
    /// Builds the staff card: a toolbar with a title and four command buttons docked at the top,
    /// and a data grid that fills the rest of the card.
    /// </summary>
    private Border BuildStaffCard(NameScope nameScope)
    {
        // Local Margin and Padding replace the "card" style's values; zero padding lets the
        // toolbar and grid set their own insets.
        var card = new Border
        {
            Margin = new Thickness(28, 0, 28, 20),
            Padding = new Thickness(0),
            Classes = { "card" }
        };
        Grid.SetRow(card, 2);

        // DockPanel fills its last child by default, so the table, added after the top-docked
        // toolbar, receives the remaining space.
        var dock = new DockPanel();
        card.Child = dock;

        var toolbar = new Grid
        {
            Margin = new Thickness(20, 12, 12, 10),
            ColumnDefinitions = new ColumnDefinitions("*,Auto")
        };
        DockPanel.SetDock(toolbar, Dock.Top);
        dock.Children.Add(toolbar);

        toolbar.Children.Add(new TextBlock { Classes = { "title" }, Text = "Сведения о застрахованных лицах" });

        var buttons = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        Grid.SetColumn(buttons, 1);
        toolbar.Children.Add(buttons);

        var fillButton = new Button();
        // The fill button's border colour comes from the data context, and the local binding
        // outranks the "secondary" style's border brush.
        fillButton.Bind(TemplatedControl.BorderBrushProperty, new Binding("Fill_BtnColor"));
        fillButton.Classes.Add("secondary");
        fillButton.Bind(Button.CommandProperty, new Binding("Fill_Btn"));
        fillButton.Content = "Заполнить";
        buttons.Children.Add(fillButton);

        // A local Height of 36 overrides the primary style's 40 so the add button matches the
        // height of the secondary buttons beside it.
        var addButton = new Button { Height = 36, Classes = { "primary" } };
        addButton.Bind(Button.CommandProperty, new Binding("Add_Btn"));
        addButton.Content = "Добавить";
        buttons.Children.Add(addButton);

        var editButton = new Button { Classes = { "secondary" } };
        editButton.Bind(Button.CommandProperty, new Binding("Edit_Btn"));
        editButton.Content = "Изменить";
        buttons.Children.Add(editButton);

        // Carrying both classes is what activates the danger text and hover colours defined in
        // AddStyles.
        var deleteButton = new Button { Classes = { "secondary", "danger" } };
        deleteButton.Bind(Button.CommandProperty, new Binding("Del_Btn"));
        deleteButton.Content = "Удалить";
        buttons.Children.Add(deleteButton);

        // Height is fixed at 250 and aligned to the top, so the grid does not grow with the window
        // even though it is the dock's fill child; rows beyond that height are reached by
        // scrolling.
        var table = new DataGrid
        {
            Name = "Table1",
            Height = 250,
            Margin = new Thickness(12, 0, 12, 12),
            VerticalAlignment = VerticalAlignment.Top,
            AutoGenerateColumns = false
        };
        // Setting Name alone does not make the grid findable; registering it in the scope that
        // InitializeLayout attaches to the window is what makes a lookup by "Table1" find it.
        nameScope.Register("Table1", table);
        // The handler is attached to the grid as a whole, so a double tap on a header or an empty
        // area raises it as well, not only a double tap on a row.
        table.DoubleTapped += PointerPressedHandler;
        table.Bind(DataGrid.ItemsSourceProperty, new Binding("DSW_Staff"));

        // Both the selected position and the selected object go to the data context, so code there
        // can use either one.
        table.Bind(DataGrid.SelectedIndexProperty, new Binding("Index"));
        table.Bind(DataGrid.SelectedItemProperty, new Binding("SelectedFile"));

        // The cell template returns null for every item, so this column shows an empty
        // 30-unit-wide cell on every row and has no header.
        table.Columns.Add(new DataGridTemplateColumn { Width = new DataGridLength(30), CellTemplate = new FuncDataTemplate<object>((_, _) => null) });
        table.Columns.Add(new DataGridTextColumn
        {
            Width = new DataGridLength(40),
            Binding = new Binding("RowNumber"),
            Header = "#"
        });
        // The ID column is bound but hidden; hidden columns take no width, so the star share is
        // divided only among the visible star columns.
        table.Columns.Add(new DataGridTextColumn
        {
            Width = new DataGridLength(0.3, DataGridLengthUnitType.Star),
            Binding = new Binding("ID"),
            Header = "ID",
            IsVisible = false
        });
        // The visible star columns (name, INN and the insurer amount) each have weight 0.3, so
        // they split the leftover width equally, but the name column never drops below 210 and the
        // insurer column never below 240. Columns without a Width use the grid's default column
        // width.
        table.Columns.Add(new DataGridTextColumn
        {
            Width = new DataGridLength(0.3, DataGridLengthUnitType.Star),
            Binding = new Binding("FIO"),
            Header = "Фамилия Имя Отчество",
            MinWidth = 210
        });
        table.Columns.Add(new DataGridTextColumn
        {
            Binding = new Binding("Snils"),
            Header = "СНИЛС"
        });
        table.Columns.Add(new DataGridTextColumn
        {
            Width = new DataGridLength(0.3, DataGridLengthUnitType.Star),
            Binding = new Binding("INN"),
            Header = "ИНН"
        });
        table.Columns.Add(new DataGridTextColumn
        {
            Binding = new Binding("TabelNumber"),
            Header = "Табел. №"
        });
        table.Columns.Add(new DataGridTextColumn
        {
            Binding = new Binding("SumSotr"),
            Header = "Перечислено сотрудником"
        });
        table.Columns.Add(new DataGridTextColumn
        {
            Width = new DataGridLength(0.3, DataGridLengthUnitType.Star),
            Binding = new Binding("SumStrax"),
            Header = "Перечислено страхователем",
            MinWidth = 240
        });
        dock.Children.Add(table);

        return card;
    }

    /// <summary>
    /// Builds the bottom bar: a white strip with only a 1-unit top border, and the close and save
    /// buttons aligned to the right.
    /// </summary>
    private Border BuildFooter()
    {
        var footer = new Border
        {
            Padding = new Thickness(28, 14, 28, 14),
            Background = Brush.Parse("#FFFFFF"),
            BorderBrush = Brush.Parse("#E2E8F0"),
            BorderThickness = new Thickness(0, 1, 0, 0)
        };
        Grid.SetRow(footer, 3);

        var panel = new StackPanel
        {
            HorizontalAlignment = HorizontalAlignment.Right,
            Orientation = Orientation.Horizontal,
            Spacing = 10
        };
        footer.Child = panel;

        var closeButton = new Button
        {
            Height = 40,
            Classes = { "secondary" },
            Content = "Закрыть"
        };
        // Close is wired directly to the window, not through the data context, so it works even
        // when no data context is set and does not run the save command.
        closeButton.Click += (_, _) => Close();
        panel.Children.Add(closeButton);

        // The save button gets its behaviour only from the "SaveBtn" command on the data context;
        // nothing here closes the window after saving.
        var saveButton = new Button { MinWidth = 120, Classes = { "primary" } };
        saveButton.Bind(Button.CommandProperty, new Binding("SaveBtn"));
        saveButton.Content = "Сохранить";
        panel.Children.Add(saveButton);

        return footer;
    }
}
