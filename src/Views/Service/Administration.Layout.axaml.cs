/*
 * Builds the whole administration window from C# objects and loads no markup. Several style
 * classes are plain strings that tie the controls to the window's look: CreateLayout and its two
 * helpers attach names such as "card", "primary" or "actions", and the long run of window-level
 * styles matches on those names. The window also adds theme resources under fixed keys so the
 * stock control templates pick up the same palette. All data reaches the controls through Binding
 * paths and command names given as strings, so they resolve only against the view model set as
 * DataContext at the end of the constructor.
 */
using System;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;

namespace PU.Views.Service
{

    public partial class Administration : Window
    {
        /// <summary>
        /// The whole window is built in code, in this order: window properties and brush overrides,
        /// then window styles, then the control tree and its name scope, and last the view model.
        /// </summary>
        public Administration()
        {

            // InitializeComponent here is the private method further down, not a markup loader. It
            // sets inherited values such as font, size and foreground on the window, and fills
            // Resources with the brush keys the theme templates read. That has to happen before
            // the control tree exists so the templates find those keys when they are applied.
            InitializeComponent();

            // Styles in the window's collection match any descendant control that carries the
            // class. A style setter has lower priority than a value set directly on a control. For
            // example, tableCard sets Margin and Padding to 0 itself, so it keeps this card's
            // background, border, radius 16 and two-layer shadow, but loses the 24/20 padding and
            // the 16-pixel bottom gap.
            Styles.Add(new Style(x => x.OfType<Border>().Class("card"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(Border.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                    new Setter(Border.CornerRadiusProperty, new CornerRadius(16)),
                    new Setter(Border.PaddingProperty, new Thickness(24, 20, 24, 20)),
                    new Setter(Border.MarginProperty, new Thickness(0, 0, 0, 16)),
                    new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 1 2 0 #0A0F172A, 0 6 20 0 #0D0F172A"))
                }
            });
            // A fixed Height of 1 with a background fill draws a one-pixel line. Its width comes
            // from the parent's stretch, so the divider in the general tab spans the whole card.
            Styles.Add(new Style(x => x.OfType<Border>().Class("divider"))
            {
                Setters =
                {
                    new Setter(Border.HeightProperty, 1.0),
                    new Setter(Border.BackgroundProperty, Brush.Parse("#E2E8F0"))
                }
            });
            // NoWrap combined with CharacterEllipsis cuts long text with an ellipsis instead of
            // wrapping. The trimming only shows when the TextBlock gets a bounded width from its
            // parent.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("h1"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 20.0),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // The card headings in the "Общие", "ПО ПД" tabs use this class. There the 15-pixel
            // semibold text sits above rows of 13- to 14-pixel controls.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("title"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 15.0),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // Same size and colour as "subtle", but this class also centres vertically, which
            // suits a label placed beside a control in one row.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("label"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // Class() given a name that starts with a colon matches a pseudo-class rather than a
            // style class. This style therefore applies only while a "label" TextBlock is in the
            // disabled state, and halves its opacity.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("label").Class(":disabled"))
            {
                Setters =
                {
                    new Setter(OpacityProperty, 0.5)
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("subtle"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // Unlike the other text classes, hint text wraps, and its 4-pixel top margin separates
            // it from the control above.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("hint"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 12.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#64748B")),
                    new Setter(TextBlock.MarginProperty, new Thickness(0, 4, 0, 0)),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)
                }
            });
            // This class covers the TextBox's own properties. Hover, focus and disabled colours of
            // the stock template also come from the TextControl* resources added in
            // InitializeComponent, so both places hold part of the input's look.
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
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)
                }
            });
            // The theme paints the focused border on the template part PART_BorderElement, not
            // through the TextBox's own BorderBrush. This selector therefore descends into the
            // template to reach that Border while the box has focus.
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
                Setters =
                {
                    new Setter(OpacityProperty, 0.6)
                }
            });
            // Declared after "input", so for a box with both classes the Top content alignment
            // here replaces the Center set by "input". Multi-line text then starts at the top
            // edge.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("multiline"))
            {
                Setters =
                {
                    new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap),
                    new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top)
                }
            });
            // Two styles are needed: this one sets the TextBox Background, and the next sets the
            // template's PART_BorderElement directly. The template part is what the theme colours
            // in its own states.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#F8FAFC"))
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("readonly").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, Brush.Parse("#F8FAFC"))
                }
            });
            // No class is required, so every ComboBox in the window gets these values. The
            // 10-pixel side padding keeps the selected text off the rounded edge.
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
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0))
                }
            });
            Styles.Add(new Style(x => x.OfType<ComboBox>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(OpacityProperty, 0.6)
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
                    new Setter(TemplatedControl.FontSizeProperty, 14.0)
                }
            });
            Styles.Add(new Style(x => x.OfType<NumericUpDown>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(OpacityProperty, 0.5)
                }
            });
            // The fixed Width of 170 applies to every date picker in this window unless a picker
            // sets its own Width locally.
            Styles.Add(new Style(x => x.OfType<CalendarDatePicker>())
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 170.0),
                    new Setter(Layoutable.MinHeightProperty, 36.0),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.FontSizeProperty, 14.0)
                }
            });
            Styles.Add(new Style(x => x.OfType<CalendarDatePicker>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(OpacityProperty, 0.5)
                }
            });
            // CheckBoxes use 13-pixel text and RadioButtons 14-pixel. Checked and hover colours
            // for both come from the CheckBox* and RadioButton* resources, not from these styles.
            Styles.Add(new Style(x => x.OfType<CheckBox>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)
                }
            });
            Styles.Add(new Style(x => x.OfType<RadioButton>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 14.0),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)
                }
            });
            // Applies to the four TabItems built in CreateLayout. The selected-tab colour and the
            // selection pipe come from the TabItemHeader* resources.
            Styles.Add(new Style(x => x.OfType<TabItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 14.0),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(Layoutable.MinHeightProperty, 40.0),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(14, 0, 14, 0)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))
                }
            });
            // The primary button has no border and a fixed height of 40. CommandButton attaches
            // this class to the add and save buttons.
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
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)
                }
            });
            // In the hover state the theme paints the button's content presenter directly, so a
            // Background setter on the Button would not show there. The selector reaches the named
            // presenter in the template, and the Foreground setter keeps the text colour the same
            // as at rest.
            Styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0043D6")), 
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))
                }
            });
            // The pressed state works the same way as hover, with a further step of the same
            // palette, so rest, hover and pressed give three distinct shades.
            Styles.Add(new Style(x => x.OfType<Button>().Class("primary").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#0037B3")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#FFFFFF"))
                }
            });
            // Buttons of this class have a 1-pixel border and a height of 36. A later "actions" or
            // "icon" style can replace these values, because in this window later styles win.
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
                    new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)
                }
            });
            // Unlike the primary hover, this also swaps the border brush on the presenter, because
            // secondary buttons have a visible border.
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
            // This style comes after "secondary". For browseButton, which has both classes, the 0
            // padding here replaces secondary's 16-pixel sides, and Width 36 matches the shared
            // Height 36, which makes a square button.
            Styles.Add(new Style(x => x.OfType<Button>().Class("icon"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 36.0),
                    new Setter(Layoutable.HeightProperty, 36.0),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0, 0, 0, 0))
                }
            });
            // Descendant() reaches a PathIcon anywhere inside an icon button's content. The glyph
            // is drawn at 12×12 inside the 36×36 button.
            Styles.Add(new Style(x => x.OfType<Button>().Class("icon").Descendant().OfType<PathIcon>())
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 12.0),
                    new Setter(Layoutable.HeightProperty, 12.0),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#334155"))
                }
            });
            // Matches every Button whatever its class. A button whose bound command reports it
            // cannot execute is disabled, and it fades to half opacity.
            Styles.Add(new Style(x => x.OfType<Button>().Class(":disabled"))
            {
                Setters =
                {
                    new Setter(OpacityProperty, 0.5)
                }
            });
            // Every ToolTip in the window uses this style, including the one set on browseButton.
            Styles.Add(new Style(x => x.OfType<ToolTip>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 6, 10, 6)),
                    new Setter(TemplatedControl.FontSizeProperty, 12.0)
                }
            });
            // Needs both classes on the same button. Only the button made by CommandButton with
            // "secondary" and "danger" gets them, and it turns its text colour red while keeping
            // the secondary shape.
            Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#DC2626"))
                }
            });
            // Hover on a danger button overrides the neutral secondary hover, because this style
            // is declared later and sets the same presenter properties.
            Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEF2F2")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FECACA")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))
                }
            });
            // The pressed state for danger buttons follows the same pattern as hover, one shade
            // deeper.
            Styles.Add(new Style(x => x.OfType<Button>().Class("secondary").Class("danger").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#FEE2E2")),
                    new Setter(ContentPresenter.BorderBrushProperty, Brush.Parse("#FCA5A5")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#B91C1C"))
                }
            });
            // Child() limits this to Buttons that are direct children of an "actions" StackPanel.
            // Avalonia applies styles in declaration order, not by selector specificity, so this
            // later Height wins. For example, the edit button gets 36 from "secondary" above, then
            // 40 here, and ends at 40. Stretch makes each button fill the panel's 170-pixel width.
            Styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Child().OfType<Button>())
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 40.0),
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch)
                }
            });
            // Declared after the plain "actions" style, so a panel with both classes brings its
            // buttons back to 36 pixels.
            Styles.Add(new Style(x => x.OfType<StackPanel>().Class("actions").Class("compact").Child().OfType<Button>())
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, 36.0)
                }
            });
            // This header style centres text on both axes and does not wrap, while the "rowhead"
            // style below wraps and adds 14-pixel side margins.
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
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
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
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)
                }
            });
            // Reaches NumericUpDown controls at any depth below a Grid with the "matrix" class,
            // right-aligns their numbers and adds 4-pixel side gaps.
            Styles.Add(new Style(x => x.OfType<Grid>().Class("matrix").Descendant().OfType<NumericUpDown>())
            {
                Setters =
                {
                    new Setter(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                    new Setter(NumericUpDown.HorizontalContentAlignmentProperty, HorizontalAlignment.Right)
                }
            });
            // With HorizontalGridLinesBrush set and the visibility at Horizontal, only row
            // separators are drawn and no column lines appear.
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
            // NthChild(2, 0) follows the an+b rule with a step of 2 and an offset of 0. It matches
            // rows at positions 2, 4, 6 and so on, which gives those rows the alternate
            // background, while rows 1, 3 and 5 keep the white RowBackground.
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
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 0, 12, 0))
                }
            });
            Styles.Add(new Style(x => x.OfType<DataGridRow>())
            {
                Setters =
                {
                    new Setter(Layoutable.MinHeightProperty, 36.0)
                }
            });
            // The row's hover and selection colours live on the template rectangle
            // BackgroundRectangle. The theme also lowers that rectangle's opacity in these states,
            // so it is set back to 1.0 to show the exact fill.
            Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":pointerover").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, Brush.Parse("#F1F5F9")),
                    new Setter(OpacityProperty, 1.0)
                }
            });
            Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected").Template().OfType<Rectangle>().Name("BackgroundRectangle"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, Brush.Parse("#E6EEFF")),
                    new Setter(OpacityProperty, 1.0)
                }
            });
            // Keeps selected-row text dark on the light selection fill rather than using the
            // theme's selected foreground.
            Styles.Add(new Style(x => x.OfType<DataGridRow>().Class(":selected"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))
                }
            });
            // The cell border brush uses the same value as the grid's horizontal lines, so cell
            // edges and row separators look the same.
            Styles.Add(new Style(x => x.OfType<DataGridCell>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#EEF2F6")),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))
                }
            });
            Styles.Add(new Style(x => x.OfType<DataGrid>().Descendant().OfType<TextBlock>())
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))
                }
            });
            // A "field" Label has its padding removed and gets 8 pixels above it, so it lines up
            // with the left edge of the control below.
            Styles.Add(new Style(x => x.OfType<Label>().Class("field"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(0, 0, 0, 0)),
                    new Setter(Layoutable.MarginProperty, new Thickness(0, 8, 0, 0)),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#64748B"))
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
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // "error" and "req" share size, weight and colour. "req" does not trim, so a short
            // required-field mark is never cut to an ellipsis.
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("error"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBlock>().Class("req"))
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 13.0),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#DC2626")),
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap)
                }
            });
            // The FontFamily string is a comma-separated fallback list. The first family found on
            // the machine is used, and the generic monospace name comes last.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("code"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontFamilyProperty, new FontFamily("Cascadia Mono, Consolas, Menlo, monospace")),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.Normal)
                }
            });
            // The viewer class has two levels, like "readonly": this one clears the TextBox
            // background, and the next clears the template border's background and thickness. The
            // text stays selectable but looks like plain text.
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("viewer"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("Transparent")),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(4))
                }
            });
            Styles.Add(new Style(x => x.OfType<TextBox>().Class("viewer").Template().OfType<Border>().Name("PART_BorderElement"))
            {
                Setters =
                {
                    new Setter(Border.BackgroundProperty, Brush.Parse("Transparent")),
                    new Setter(Border.BorderThicknessProperty, new Thickness(0))
                }
            });
            // A "list" ListBox gets the same border and radius as a card. Its items below get
            // rounded corners and their own hover and selection presenter colours.
            Styles.Add(new Style(x => x.OfType<ListBox>().Class("list"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(16)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(6))
                }
            });
            Styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0)
                }
            });
            // As with buttons, hover and selection colour the item's template presenter. The
            // selector therefore goes through the ListBoxItem into its template.
            Styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#F1F5F9"))
                }
            });
            Styles.Add(new Style(x => x.OfType<ListBox>().Class("list").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, Brush.Parse("#E6EEFF")),
                    new Setter(TextBlock.ForegroundProperty, Brush.Parse("#0F172A"))
                }
            });
            Styles.Add(new Style(x => x.OfType<ProgressBar>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0052FF")),
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4))
                }
            });
            // Covers extendedMode in the general tab. Its on and off fills come from the
            // ToggleSwitch* resources.
            Styles.Add(new Style(x => x.OfType<ToggleSwitch>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A")),
                    new Setter(TemplatedControl.FontSizeProperty, 13.0)
                }
            });
            // A CornerRadius of 20, half of the 40-pixel size, turns the button into a circle.
            Styles.Add(new Style(x => x.OfType<Button>().Class("round"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 40.0),
                    new Setter(Layoutable.HeightProperty, 40.0),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(20)),
                    new Setter(TemplatedControl.FontSizeProperty, 18.0),
                    new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold)
                }
            });
            // Only the bottom edge has a border (0, 0, 0, 1), which gives the menu bar a single
            // separator line below it.
            Styles.Add(new Style(x => x.OfType<Menu>().Class("bar"))
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, Brush.Parse("#FFFFFF")),
                    new Setter(TemplatedControl.BorderBrushProperty, Brush.Parse("#E2E8F0")),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 8, 0))
                }
            });
            Styles.Add(new Style(x => x.OfType<Menu>().Class("bar").Descendant().OfType<MenuItem>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, 13.0),
                    new Setter(TemplatedControl.ForegroundProperty, Brush.Parse("#0F172A"))
                }
            });

            // The scope must exist before CreateLayout runs, because CreateLayout registers the
            // grid's name "Table1" into it.
            var nameScope = new NameScope();
            Content = CreateLayout(nameScope);
            // Attaching the scope to the window lets name lookups started from this window find
            // "Table1".
            NameScope.SetNameScope(this, nameScope);
            // After Complete, Register on this scope throws InvalidOperationException. Any further
            // named control therefore has to be registered inside CreateLayout.
            nameScope.Complete();

            // The view model receives this window and becomes DataContext last. DataContext is
            // inherited down the tree, so every Binding path string used in CreateLayout, such as
            // "Users", "Save" or "NeedPass", finds its source only from this point on.
            vm = new PU.ViewModels.AdministrationViewModel(this);  DataContext = vm;
        }

        /// <summary>
        /// Sets the window's size, background, font and icon, and adds brush resources under the
        /// key names the stock theme templates look up. Values defined on the window take
        /// precedence for its descendants. Each key can be added only once. The icon is opened from
        /// the application's assets by an avares URI.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Администрирование";
            Width = 920;
            Height = 592;
            Background = Brush.Parse("#F1F5F9");
            FontFamily = new FontFamily("avares://Avalonia.Fonts.Inter/Assets#Inter");
            FontSize = 14;
            Foreground = Brush.Parse("#0F172A");
            Icon = new WindowIcon(AssetLoader
                .Open(new Uri("avares://PU/Assets/Logo_SFR.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            Resources.Add("CheckBoxCheckBackgroundFillChecked", new SolidColorBrush(Color.Parse("#0052FF")));
            Resources.Add("CheckBoxCheckBackgroundStrokeChecked", new SolidColorBrush(Color.Parse("#0052FF")));
            Resources.Add("CheckBoxCheckBackgroundFillCheckedPointerOver", new SolidColorBrush(Color.Parse("#0043D6")));
            Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPointerOver", new SolidColorBrush(Color.Parse("#0043D6")));
            Resources.Add("CheckBoxCheckBackgroundFillCheckedPressed", new SolidColorBrush(Color.Parse("#0037B3")));
            Resources.Add("CheckBoxCheckBackgroundStrokeCheckedPressed", new SolidColorBrush(Color.Parse("#0037B3")));
            Resources.Add("CheckBoxCheckBackgroundStrokeUnchecked", new SolidColorBrush(Color.Parse("#CBD5E1")));
            Resources.Add("CheckBoxCheckBackgroundStrokeUncheckedPointerOver", new SolidColorBrush(Color.Parse("#94A3B8")));
            Resources.Add("RadioButtonOuterEllipseCheckedStroke", new SolidColorBrush(Color.Parse("#0052FF")));
            Resources.Add("RadioButtonOuterEllipseCheckedFill", new SolidColorBrush(Color.Parse("#0052FF")));
            Resources.Add("RadioButtonOuterEllipseCheckedStrokePointerOver", new SolidColorBrush(Color.Parse("#0043D6")));
            Resources.Add("RadioButtonOuterEllipseCheckedFillPointerOver", new SolidColorBrush(Color.Parse("#0043D6")));
            Resources.Add("RadioButtonOuterEllipseCheckedStrokePressed", new SolidColorBrush(Color.Parse("#0037B3")));
            Resources.Add("RadioButtonOuterEllipseCheckedFillPressed", new SolidColorBrush(Color.Parse("#0037B3")));
            Resources.Add("RadioButtonOuterEllipseStroke", new SolidColorBrush(Color.Parse("#CBD5E1")));
            Resources.Add("RadioButtonOuterEllipseStrokePointerOver", new SolidColorBrush(Color.Parse("#94A3B8")));
            Resources.Add("TextControlBorderBrush", new SolidColorBrush(Color.Parse("#E2E8F0")));
            Resources.Add("TextControlBorderBrushPointerOver", new SolidColorBrush(Color.Parse("#CBD5E1")));
            Resources.Add("TextControlBorderBrushFocused", new SolidColorBrush(Color.Parse("#0052FF")));
            Resources.Add("TextControlBackground", new SolidColorBrush(Color.Parse("#FFFFFF")));
            Resources.Add("TextControlBackgroundPointerOver", new SolidColorBrush(Color.Parse("#FFFFFF")));
            Resources.Add("TextControlBackgroundFocused", new SolidColorBrush(Color.Parse("#FFFFFF")));
            Resources.Add("TextControlBackgroundDisabled", new SolidColorBrush(Color.Parse("#F1F5F9")));
            Resources.Add("TextControlBorderBrushDisabled", new SolidColorBrush(Color.Parse("#E2E8F0")));
            Resources.Add("TextControlPlaceholderForeground", new SolidColorBrush(Color.Parse("#64748B")));
            Resources.Add("ComboBoxBorderBrush", new SolidColorBrush(Color.Parse("#E2E8F0")));
            Resources.Add("ComboBoxBorderBrushPointerOver", new SolidColorBrush(Color.Parse("#CBD5E1")));
            Resources.Add("ComboBoxBackground", new SolidColorBrush(Color.Parse("#FFFFFF")));
            Resources.Add("ComboBoxBackgroundPointerOver", new SolidColorBrush(Color.Parse("#FFFFFF")));
            Resources.Add("TabItemHeaderForegroundSelected", new SolidColorBrush(Color.Parse("#0052FF")));
            Resources.Add("TabItemHeaderSelectedPipeFill", new SolidColorBrush(Color.Parse("#0052FF")));
            Resources.Add("TabItemHeaderForegroundUnselected", new SolidColorBrush(Color.Parse("#64748B")));
            Resources.Add("TabItemHeaderForegroundUnselectedPointerOver", new SolidColorBrush(Color.Parse("#0F172A")));
            Resources.Add("ScrollBarThumbFill", new SolidColorBrush(Color.Parse("#CBD5E1")));
            Resources.Add("ScrollBarThumbFillPointerOver", new SolidColorBrush(Color.Parse("#94A3B8")));
            Resources.Add("ToggleSwitchFillOn", new SolidColorBrush(Color.Parse("#0052FF")));
            Resources.Add("ToggleSwitchFillOnPointerOver", new SolidColorBrush(Color.Parse("#0043D6")));
            Resources.Add("ToggleSwitchFillOnPressed", new SolidColorBrush(Color.Parse("#0037B3")));
            Resources.Add("ToggleSwitchStrokeOff", new SolidColorBrush(Color.Parse("#CBD5E1")));
            Resources.Add("ToggleSwitchStrokeOffPointerOver", new SolidColorBrush(Color.Parse("#94A3B8")));
            Resources.Add("ToggleSwitchKnobFillOff", new SolidColorBrush(Color.Parse("#64748B")));
            Resources.Add("ToggleSwitchKnobFillOffPointerOver", new SolidColorBrush(Color.Parse("#334155")));
        }

        /// <summary>
        /// Builds the control tree: a tab strip in the upper row and a footer with the save button
        /// in the lower row. The only name it registers is the grid's "Table1" in nameScope. Every
        /// data link is a Binding resolved later against DataContext.
        /// </summary>
        private Grid CreateLayout(INameScope nameScope)
        {
            // AutoGenerateColumns is false, so the grid shows only the five columns added below,
            // whatever properties the items have.
            var table = new DataGrid
            {
                Name = "Table1",
                Margin = new Thickness(12),
                AutoGenerateColumns = false
            };
            nameScope.Register("Table1", table);
            // A double tap on the grid calls PointerPressedHandler.
            table.DoubleTapped += PointerPressedHandler;
            // Rows come from the "Users" property. The selected row is bound twice: by index
            // through "Index", and by item through "SelectedFile" in explicit TwoWay mode, so a
            // click writes the chosen item back to the view model.
            table.Bind(DataGrid.ItemsSourceProperty, new Binding("Users"));
            table.Bind(DataGrid.SelectedIndexProperty, new Binding("Index"));
            table.Bind(DataGrid.SelectedItemProperty, new Binding("SelectedFile") { Mode = BindingMode.TwoWay });
            // This style sits in the grid's own Styles and affects only TextBlocks inside it. It
            // adds NoWrap and ellipsis, which the window-level DataGrid text style does not set,
            // so long cell values are cut rather than making rows taller.
            table.Styles.Add(new Style(x => x.OfType<TextBlock>())
            {
                Setters =
                {
                    new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap),
                    new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)
                }
            });
            // The ID column is bound but not displayed. The star weights of the visible columns
            // decide their widths.
            table.Columns.Add(new DataGridTextColumn
            {
                Width = new DataGridLength(0.3, DataGridLengthUnitType.Star),
                Binding = new Binding("ID"),
                Header = "ID",
                IsVisible = false
            });
            // Visible star weights are 2, 1.2, 1.2 and 1.6, a total of 6. With 600 pixels
            // available, the name column gets 200, login and role get 120 each, and last access
            // gets 160.
            table.Columns.Add(new DataGridTextColumn
            {
                Width = new DataGridLength(2, DataGridLengthUnitType.Star),
                Binding = new Binding("Name"),
                Header = "Имя пользователя"
            });
            table.Columns.Add(new DataGridTextColumn
            {
                Width = new DataGridLength(1.2, DataGridLengthUnitType.Star),
                Binding = new Binding("Login"),
                Header = "Логин"
            });
            table.Columns.Add(new DataGridTextColumn
            {
                Width = new DataGridLength(1.2, DataGridLengthUnitType.Star),
                Binding = new Binding("Role"),
                Header = "Роль"
            });
            // StringFormat shows the value as day.month.four-digit year followed by 24-hour time
            // with seconds, using dots and colons as separators.
            table.Columns.Add(new DataGridTextColumn
            {
                Width = new DataGridLength(1.6, DataGridLengthUnitType.Star),
                Binding = new Binding("LastAccessDate") { StringFormat = "{0:dd.MM.yyyy HH:mm:ss}" },
                Header = "Последний вход"
            });

            // The locally set Margin and Padding of 0 beat the card style's setters, so the grid
            // runs to the card's edges. Its own Margin of 12 supplies the inner gap instead.
            var tableCard = new Border
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Classes = { "card" },
                Child = table
            };
            Grid.SetRow(tableCard, 0);

            // This panel starts hidden, and it is placed in column 1 like userButtons. Showing it
            // would put both panels in the same grid cell.
            var accessButtons = new StackPanel
            {
                Width = 170,
                Margin = new Thickness(16, 0, 0, 0),
                Classes = { "actions" },
                IsVisible = false,
                Spacing = 8,
                Children =
                {
                    new Button { Classes = { "secondary" }, Content = "Объекты доступа" },
                    new Button { Classes = { "secondary" }, Content = "Права доступа" }
                }
            };
            Grid.SetColumn(accessButtons, 1);

            // VerticalAlignment Top keeps the buttons at the top instead of stretching the panel
            // to the row height. Width 170 plus a left margin of 16 makes the Auto column 186
            // pixels wide, and the table card takes the rest.
            var userButtons = new StackPanel
            {
                Width = 170,
                Margin = new Thickness(16, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Top,
                Classes = { "actions" },
                Spacing = 8,
                Children =
                {
                    CommandButton("Добавить", "Add_Btn", "primary"),
                    CommandButton("Изменить", "Edit_Btn", "secondary"),
                    CommandButton("Удалить", "Del_Btn", "secondary", "danger")
                }
            };
            Grid.SetColumn(userButtons, 1);

            // The grid has no row definitions, so every child sits in row 0. ColumnDefinitions
            // "*,Auto" gives column 1 the width of its widest child.
            var usersTab = new TabItem
            {
                Header = "Пользователи",
                Content = new Grid
                {
                    Margin = new Thickness(8, 14, 8, 20),
                    ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                    Children = { tableCard, accessButtons, userButtons }
                }
            };

            // Content is a fallback label, and OnContent and OffContent replace it with
            // state-specific text while the switch is on or off.
            var extendedMode = new ToggleSwitch
            {
                Content = "Расширенный режим",
                IsEnabled = true,
                OffContent = "Расширенный режим: отключен",
                OnContent = "Расширенный режим: включен"
            };
            // The switch's checked state follows the "NeedPass" property.
            extendedMode.Bind(ToggleButton.IsCheckedProperty, new Binding("NeedPass"));

            // Each check box in this tab is created by BoundCheckBox and bound by path to a
            // same-named view-model property. A divider separates them from the extended-mode
            // switch.
            var generalTab = new TabItem
            {
                Header = "Общие",
                Content = new Grid
                {
                    Margin = new Thickness(8, 14, 8, 20),
                    Children =
                    {
                        new Border
                        {
                            // Top alignment keeps the card only as tall as its contents instead of
                            // filling the whole tab.
                            VerticalAlignment = VerticalAlignment.Top,
                            Classes = { "card" },
                            Child = new StackPanel
                            {
                                Spacing = 12,
                                Children =
                                {
                                    new TextBlock
                                    {
                                        // The extra 4-pixel bottom margin adds to the panel's
                                        // Spacing of 12, so the title sits 16 pixels above the
                                        // first check box.
                                        Margin = new Thickness(0, 0, 0, 4),
                                        Classes = { "title" },
                                        Text = "Параметры программы"
                                    },
                                    BoundCheckBox("Выгружать в формате ЕЦП", "ecp_checkbox"),
                                    BoundCheckBox("Фиксировать текущего страхователя / работодателя", "fixCurrentInsurerCheckBox"),
                                    BoundCheckBox("Вставлять ФИО индивидуального предпринимателя при добавлении формы", "getInsurerFIOtoNewFormCheckBox"),
                                    BoundCheckBox("Сохранять номер последней сформированной пачки документов", "saveLastPackNumCheckBox"),
                                    BoundCheckBox("Автоматическая проверка новой версии при запуске программы", "autoCheckNewVersionCheckBox"),
                                    BoundCheckBox("Темный режим (экспериментальная функция)", "isBlack"),
                                    new Border
                                    {
                                        Margin = new Thickness(0, 6, 0, 2),
                                        Classes = { "divider" }
                                    },
                                    extendedMode
                                }
                            }
                        }
                    }
                }
            };

            // The fixed width of 660, plus the 8-pixel spacing and the 36-pixel browse button,
            // makes the path row 704 pixels wide inside the card.
            var popdPath = new TextBox
            {
                Width = 660,
                VerticalAlignment = VerticalAlignment.Center,
                Classes = { "input" },
                Watermark = "Путь к исполняемому файлу..."
            };
            // The text box's Text follows the "pathCheckPfr" property, so typed text and text set
            // by the view model show up in the same place.
            popdPath.Bind(TextBox.TextProperty, new Binding("pathCheckPfr"));

            // The button's classes are "secondary" and "icon", which make it a 36×36 bordered
            // square. Its PathIcon glyph is drawn at 12×12 by the icon descendant style.
            var browseButton = new Button
            {
                VerticalAlignment = VerticalAlignment.Center,
                Classes = { "secondary", "icon" },
                Content = new PathIcon
                {
                    Data = Geometry.Parse("M1,7 A1.6,1.6 0 1 0 4.2,7 A1.6,1.6 0 1 0 1,7 Z M5.4,7 A1.6,1.6 0 1 0 8.6,7 A1.6,1.6 0 1 0 5.4,7 Z M9.8,7 A1.6,1.6 0 1 0 13,7 A1.6,1.6 0 1 0 9.8,7 Z")
                }
            };
            // Clicking runs the view model's "BrowsePopd" command. The tooltip shows the given
            // text using the window's ToolTip style.
            browseButton.Bind(Button.CommandProperty, new Binding("BrowsePopd"));
            ToolTip.SetTip(browseButton, "Обзор");

            var popdTab = new TabItem
            {
                Header = "ПО ПД",
                Content = new Grid
                {
                    Margin = new Thickness(8, 14, 8, 20),
                    Children =
                    {
                        new Border
                        {
                            VerticalAlignment = VerticalAlignment.Top,
                            Classes = { "card" },
                            Child = new StackPanel
                            {
                                Spacing = 8,
                                Children =
                                {
                                    new TextBlock
                                    {
                                        Classes = { "title" },
                                        Text = "Путь к исполняемому файлу ПО ПД (popd-checker)"
                                    },
                                    new StackPanel
                                    {
                                        Margin = new Thickness(0, 4, 0, 0),
                                        Orientation = Orientation.Horizontal,
                                        Spacing = 8,
                                        Children = { popdPath, browseButton }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // IsVisible false hides this tab's header, so it cannot be selected. Its check box is
            // still created and bound.
            var printTab = new TabItem
            {
                Header = "Печать",
                IsVisible = false,
                Content = new Grid
                {
                    Margin = new Thickness(8, 14, 8, 20),
                    Children =
                    {
                        new Border
                        {
                            VerticalAlignment = VerticalAlignment.Top,
                            Classes = { "card" },
                            Child = new StackPanel
                            {
                                Spacing = 12,
                                Children =
                                {
                                    BoundCheckBox("Печать незаполненных страниц в формах РСВ-1, РСВ-2", "printAllPagesRSV1CheckBox")
                                }
                            }
                        }
                    }
                }
            };

            // The TabItems themselves are the items, so they serve as their own containers. The
            // list order sets the tab order, and "Пользователи" comes first.
            var tabs = new TabControl
            {
                Margin = new Thickness(20, 12, 20, 0),
                ItemsSource = new AvaloniaList<object> { usersTab, generalTab, popdTab, printTab }
            };
            Grid.SetRow(tabs, 0);

            // Built like the other command buttons. The primary class gives it a height of 40, and
            // MinWidth 120 keeps a short label from producing a narrow button.
            var saveButton = CommandButton("Сохранить", "Save", "primary");
            saveButton.MinWidth = 120;

            // The footer is white with only a top border, which separates it from the grey window
            // background and the tab area above.
            var footer = new Border
            {
                Padding = new Thickness(28, 14, 28, 14),
                Background = Brush.Parse("#FFFFFF"),
                BorderBrush = Brush.Parse("#E2E8F0"),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Child = new StackPanel
                {
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Children = { saveButton }
                }
            };
            Grid.SetRow(footer, 1);

            // RowDefinitions "*,Auto" give the tabs all the height left after the footer takes
            // what it needs. With the 592-pixel window height, the tab area shrinks rather than
            // pushing the footer off screen.
            return new Grid
            {
                RowDefinitions = new RowDefinitions("*,Auto"),
                Children = { tabs, footer }
            };
        }

        /// <summary>
        /// Returns a CheckBox whose IsChecked follows the named property of the DataContext. The
        /// path is a plain string, so a misspelled name is not caught by the compiler.
        /// </summary>
        private static CheckBox BoundCheckBox(string content, string path)
        {
            var checkBox = new CheckBox { Content = content };
            checkBox.Bind(ToggleButton.IsCheckedProperty, new Binding(path));
            return checkBox;
        }

        /// <summary>
        /// Returns a Button whose Command is bound by name to a DataContext property. The button's
        /// enabled state follows that command's ability to execute.
        /// </summary>
        private static Button CommandButton(string content, string command, params string[] classes)
        {
            var button = new Button { Content = content };
            // Each string in classes becomes a style class in order, so a call with no extra
            // arguments gives a button with none of the button classes.
            button.Classes.AddRange(classes);
            button.Bind(Button.CommandProperty, new Binding(command));
            return button;
        }
    }
}
