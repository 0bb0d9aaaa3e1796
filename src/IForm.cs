using SWControls = System.Windows.Controls;

namespace System.Windows.Forms
{
  /// <summary>
  /// What Form needs of the WPF window it wraps: the element that holds its content and the
  /// window's border settings.
  /// </summary>
  internal interface IForm
  {
    /// <summary>
    /// Gets the element whose content is the form's panel of child controls.
    /// </summary>
    SWControls.ContentControl ContentControl { get; }

    /// <summary>
    /// Gets the pixels that the window adds around its content, for borders and caption.
    /// </summary>
    Drawing.Size ClientSizeDelta { get; }

    FormBorderStyle FormBorderStyle { get; set; }
    bool MaximizeBox { get; set; }
    bool MinimizeBox { get; set; }
    bool ShowIcon { get; set; }
  }
}
