/*
 * Shows a WPF CheckBox whose content is a wrapping TextBlock. When Appearance changes, it switches
 * the control template between a plain check box and a toggle button that holds a 16x16 image.
 * Images from the base class reach the template's named Image only in button appearance, and the
 * text dims while the control is disabled.
 */
using System.Windows;
using SWControls = System.Windows.Controls;
using SWMedia = System.Windows.Media;

namespace System.Windows.Forms
{
  /// <summary>
  /// A control that can switch between checked, unchecked and indeterminate states.
  /// </summary>
  public class CheckBox : ToggleButtonBase
  {
    #region Fields
    private SWControls.TextBlock textBlock;
    private Appearance appearance;
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets wpf checkbox control.
    /// </summary>
    protected new SWControls.CheckBox control
    {
      get;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the appearance of the check box is normal or displays like a toolbar button.
    /// </summary>
    public new Appearance Appearance
    {
      get { return appearance; }
      set
      {
        if (value != appearance)
        {
          appearance = value;
          // Both templates bind their inner control's IsChecked to this CheckBox, so the checked
          // state carries over when the look is swapped.
          control.Template = value == Appearance.Button ? toggleButtonTemplate : checkBoxTemplate;
          // FindName in UpdateControlImage finds the template's "image" element only after the
          // template has been applied, so this call must follow the swap; the stored image is
          // then pushed to the new template.
          control.ApplyTemplate(); // needed to find the image
          UpdateControlImage(Helper.GetImage(Image));
        }
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Called when the image associated with a <see cref="UpdateControlImage"/> is changed.
    /// </summary>
    protected override void UpdateControlImage(SWMedia.ImageSource image)
    {
      // In normal appearance the image is dropped; a null image collapses the Image element so it
      // takes no space.
      if(Appearance == Appearance.Button)
      {
        var imageElement = control.Template.FindName("image", control) as SWControls.Image;
        imageElement.Source = image;
        imageElement.Visibility = image != null ? Visibility.Visible : Visibility.Collapsed;
      }            
    }

    /// <summary>
    /// Called when the <see cref="Control.Enabled"/> property value changes.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
      // Only the TextBlock is dimmed, to half opacity.
      textBlock.Opacity = Enabled ? 1f : 0.5f;
    }
    #endregion
    public CheckBox() : base()
    {
      // The control is assigned before SetControl and before the TextBlock exists; the TextBlock
      // then becomes the content that ButtonBase.Text reads and writes.
      control = new SWControls.CheckBox();
      SetControl(control);
      textBlock = new SWControls.TextBlock();
      textBlock.TextWrapping = TextWrapping.Wrap;
      control.Content = textBlock;
    }

    /// <summary>
    /// Both templates are parsed once for the type and shared by every CheckBox instance; static
    /// initializers run before the first constructor.
    /// </summary>
    private static SWControls.ControlTemplate toggleButtonTemplate =
      (SWControls.ControlTemplate)Markup.XamlReader.Parse(@"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType =""CheckBox""><ToggleButton IsChecked=""{Binding IsChecked, RelativeSource={RelativeSource TemplatedParent}}"" ><Image Name=""image"" Width=""16"" Height=""16"" /></ToggleButton></ControlTemplate>");

    private static SWControls.ControlTemplate checkBoxTemplate =
      (SWControls.ControlTemplate)Markup.XamlReader.Parse(@"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType =""CheckBox""><CheckBox IsChecked=""{Binding IsChecked, RelativeSource={RelativeSource TemplatedParent}}"" ><ContentPresenter/></CheckBox></ControlTemplate>");

  }
}
