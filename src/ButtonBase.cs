/*
 * Adapts a WPF button primitive to a Windows Forms style button API. A derived class builds the
 * WPF control and hands it to SetControl, which stores it, routes its Click to OnClick and applies
 * the current alignment. Image can be set directly or through ImageList plus ImageIndex. Each real
 * change is converted by Helper.GetImage and passed to the virtual UpdateControlImage, which does
 * nothing here and is overridden by subclasses that show images. Text is kept both in the WPF
 * content and in the base Control.
 */
using System;
using System.Windows;
using SWMedia = System.Windows.Media;
using System.Drawing;
using System.Drawing.Imaging;

namespace System.Windows.Forms
{
  /// <summary>
  /// Base class for buttons.
  /// </summary>
  public class ButtonBase : Control
  {
    #region Fields

    private FlatStyle flatStyle;
    private ImageList imageList;
    private int imageIndex;
    private Image image;
    private ContentAlignment imageAlign;
    private ContentAlignment textAlign;

    #endregion // Fields

    #region Properties

    /// <summary>
    /// Gets or sets wpf button control.
    /// </summary>
    protected System.Windows.Controls.Primitives.ButtonBase control { get; private set; }

    /// <summary>
    /// Gets appearance class.
    /// </summary>
    public FlatButtonAppearance FlatAppearance { get; }

    /// <summary>
    /// Gets or sets <see cref="FlatStyle"/>.
    /// </summary>
    public FlatStyle FlatStyle
    {
      get { return flatStyle; }
      set
      {
        flatStyle = value;
        // Only non-Standard styles act here; assigning Standard leaves padding, back colour and
        // the flat flag as they were. During construction control is still null, so the pattern
        // test fails and IsFlat is not set.
        if (value != FlatStyle.Standard)
        {
          Padding = Padding.Empty;
          BackColor = Color.Transparent; // Stops the default gray colour showing through
          if (control is CustomControls.ButtonBase button)
          {
            button.IsFlat = true;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets <see cref="ImageList"/>.
    /// </summary>
    public ImageList ImageList
    {
      get { return imageList; }
      set
      {
        imageList = value;
        // Re-applies the stored index, so an index set before the list arrives resolves to an
        // image once the list is assigned.
        ImageIndex = imageIndex;
      }
    }

    /// <summary>
    /// Gets or sets <see cref="ImageIndex"/>.
    /// </summary>
    public int ImageIndex
    {
      get { return imageIndex; }
      set
      {
        imageIndex = value;
        // A missing list, a negative index or an index past the end leaves Image unchanged rather
        // than clearing it.
        if (ImageList != null && ImageList.Images.Count > imageIndex && imageIndex >= 0)
        {
          Image = ImageList.Images[imageIndex];
        }
      }
    }

    /// <summary>
    /// Gets or sets <see cref="Drawing.Image"/> .
    /// </summary>
    public Image Image
    {
      get { return image; }
      set
      {
        // This is a reference comparison, so assigning the same Image instance again does not
        // refresh the WPF control.
        if(image != value)
        {
          image = value;
          UpdateControlImage(Helper.GetImage(Image));
        }
      }
    }

    /// <summary>
    /// Gets or sets <see cref="ContentAlignment"/>.
    /// </summary>
    public ContentAlignment ImageAlign
    {
      get { return imageAlign; }
      set
      {
        imageAlign = value;
        UpdateContentAlignment();
      }
    }

    /// <summary>
    /// Gets or sets <see cref="ContentAlignment"/>.
    /// </summary>
    public ContentAlignment TextAlign
    {
      get
      { return textAlign; }
      set
      {
        textAlign = value;
        UpdateContentAlignment();
      }
    }

    /// <summary>
    /// Gets or sets relation between text and image.
    /// </summary>
    public TextImageRelation TextImageRelation { get; set; }

    /// <summary>
    /// Gets or sets the text that is displayed on the wpf control. 
    /// </summary>
    public override string Text { 
      get
      {
        // When the content is a TextBlock, as CheckBox sets up, the text is read from it;
        // otherwise the content's ToString is returned, or null when there is no content.
        if (control.Content is System.Windows.Controls.TextBlock textBlock)
          return textBlock.Text;           
        return control.Content?.ToString();
      }
      set
      {
        // Tab characters are removed before the text reaches either the WPF content or base.Text,
        // so both copies hold the text without tabs.
        value = value?.Replace("\t", "");
        if (control.Content is System.Windows.Controls.TextBlock textBlock)
        {
          textBlock.Text = value;
        }
        else
        {
          control.Content = value; 
        }
        base.Text = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the control should render with a FlatStyle of System instead of Flat or Popup.
    /// </summary>
    public bool UseVisualStyleBackColor { get; set; }

    /// <summary>
    /// Gets or sets trying to use GDI compatible rendering of text.
    /// </summary>
    public bool UseCompatibleTextRendering { get; set; }
    #endregion // Properties

    #region Methods

    /// <summary>
    /// Called when the content alignment is changed.
    /// </summary>
    protected virtual void UpdateContentAlignment()
    {
      // The constructor sets ImageAlign and TextAlign before any subclass has called SetControl,
      // so this early exit makes those calls harmless; SetControl repeats the update once the
      // control exists.
      if (control == null)
        return;

      // The WPF content alignment is derived from TextAlign alone.
      Helper.GetContentAlignment(TextAlign, out System.Windows.HorizontalAlignment horizontal, out VerticalAlignment vertical);
      control.HorizontalContentAlignment = horizontal;
      control.VerticalContentAlignment = vertical;
    }

    /// <summary>
    /// Called when the image associated with a <see cref="UpdateControlImage"/> is changed.
    /// </summary>
    protected virtual void UpdateControlImage(SWMedia.ImageSource image)
    {
    }

    /// <summary>
    /// Initializes wpf button control. Should be called in derived classes constructor.
    /// </summary>
    protected void SetControl(System.Windows.Controls.Primitives.ButtonBase control)
    {
      base.SetControl(control);
      this.control = control;
      // Each WPF Click is forwarded to OnClick, so Click handlers on this object fire for it.
      control.Click += (sender, e) => OnClick(e);
      UpdateContentAlignment();
    }

    #endregion // Methods

    /// <summary> 
    /// Initializes a new instance of the <see cref="ButtonBase"/> class. 
    /// </summary> 
    public ButtonBase()
      : base()
    {
      // FlatAppearance is created before FlatStyle is assigned; Standard here only stores the
      // style, so the default padding and back colour stay in place.
      FlatAppearance = new FlatButtonAppearance(this);
      FlatStyle = FlatStyle.Standard;
      ImageAlign = ContentAlignment.MiddleCenter;
      TextAlign = ContentAlignment.MiddleCenter;
    }
  }
}
