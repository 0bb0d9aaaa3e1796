/*
 * Horizontal scroll bar that reuses the ScrollBar base and only switches the base class's WPF
 * control to horizontal orientation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a standard Windows horizontal scroll bar.
  /// </summary>
  public class HScrollBar : ScrollBar
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="HScrollBar"/> class.
    /// </summary>
    public HScrollBar()
    {
      control.Orientation = System.Windows.Controls.Orientation.Horizontal;
    }
  }
}
