/*
 * Displays text through a TextBlock placed inside a WPF Label, so that wrapping can follow
 * AutoSize and alignment can be set on the Label's content. The Text setter removes tabs before
 * storing the text in both the TextBlock and the base control. When AutoSize is on and the flow
 * direction is right to left, the setter remeasures the label and moves Left by the width change,
 * so the right edge stays where it was. TextAlign splits a drawing ContentAlignment into WPF
 * horizontal and vertical content alignment.
 */
using System.Windows;
using System.Windows.Controls;

namespace System.Windows.Forms
{
  /// <summary>
  /// Provides a label which displays an image and/or text.
  /// </summary>
  /// <seealso cref="T:System.Windows.Controls.Label" />
  /// <seealso cref="T:System.Windows.Forms.Control" />
  public class Label : Control
  {
    /// <summary>
    /// Content of the WPF Label; Text reads its value from here.
    /// </summary>
    private TextBlock textBlock;
    private System.Drawing.ContentAlignment textAlign;

    /// <summary>
    /// Gets Label display component.
    /// </summary>
    protected System.Windows.Controls.Label control { get; }

    /// <inheritdoc/>
    public override bool AutoSize
    {
      get => base.AutoSize;
      set
      {
        // Only a real change of AutoSize affects the size; turning it off pushes the current Width
        // and Height onto the WPF control so the label keeps its size. Wrapping is updated on
        // every set: NoWrap while auto-sizing, Wrap otherwise.
        if (base.AutoSize != value)
        {
          base.AutoSize = value;
          if (!value)
          {
            SetControlWidth(Width);
            SetControlHeight(Height);
          }
        }
        textBlock.TextWrapping = value ? TextWrapping.NoWrap : TextWrapping.Wrap;
      }
    }

    /// <inheritdoc/>
    public override string Text
    {
      get => textBlock.Text;
      set
      {
        // hack to preserve the original width, because in RTL mode it changes
        // as a result of setting text to the underlying textblock
        var preserveWidth = AutoSize && control.FlowDirection == FlowDirection.RightToLeft;
        // In right-to-left auto-size mode, the width is remembered before the text changes, so the
        // label can be shifted back afterwards.
        int origWidth = preserveWidth ? Width : 0;

        // Tabs are removed and null stays null; base.Text takes the stripped value, not the value
        // passed in.
        textBlock.Text = value?.Replace("\t", "");
        base.Text = textBlock.Text;

        // hack to preserve the original width, because in RTL mode it changes
        // as a result of setting text to the underlying textblock
        if (preserveWidth)
        {
          // An effectively unconstrained measure updates the size, and Left moves by the width
          // change: a label at Left 200 that grows from 80 to 120 moves to Left 160.
          control.Measure(new System.Windows.Size(10000, 10000));
          Left = Left + (origWidth - Width);
        }
      }
    }

    /// <summary>
    /// Gets or sets the text alignment.
    /// </summary>
    public System.Drawing.ContentAlignment TextAlign
    {
      get => textAlign;
      set
      {
        textAlign = value;
        // One ContentAlignment value yields both the horizontal and the vertical alignment; the
        // original value is kept for the getter.
        Helper.GetContentAlignment(value, out System.Windows.HorizontalAlignment hAlign, out VerticalAlignment vAlign);
        control.HorizontalContentAlignment = hAlign;
        control.VerticalContentAlignment = vAlign;
      }
    }

    /// <summary>
    /// Gets or sets the flat style appearance of the label control. Fake-property, not used in WPF version.
    /// </summary>
    public FlatStyle FlatStyle { get; set; }

    /// <summary>
    /// Gets or sets a value that determines whether the label will use GDI+ or GDI text-rendering. Fake-property, not used in WPF version.
    /// </summary>
    public bool UseCompatibleTextRendering { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Label"/> class.
    /// </summary>
    public Label()
    {
      control = new System.Windows.Controls.Label();

      SetControl(control);
      textBlock = new TextBlock();
      control.Content = textBlock;
      Padding = new Padding(2, 0, 0, 0);
      textBlock.Margin = new Thickness(0);
      // Set last, after the TextBlock exists, because the AutoSize setter always changes the
      // TextBlock's wrapping.
      AutoSize = false;
    }
  }
}
