using SWControls = System.Windows.Controls;

namespace System.Windows.Forms
{
  /// <summary>
  /// The WPF popup behind a ToolStripDropDown: its open state and placement, the items it holds and
  /// the renderer colours and font it takes.
  /// </summary>
  internal interface IPopupWrapper
  {
    bool IsOpen { get; set; }
    SWControls.Primitives.PlacementMode Placement { get; set; }
    UIElement PlacementTarget { get; set; }
    double HorizontalOffset { get; set; }
    double VerticalOffset { get; set; }

    event EventHandler Opened;
    event EventHandler Closed;

    void AddChild(Control child);
    void RemoveChild(Control child);
    void SetChildIndex(Control child, int index);
    void ApplyStyle(ToolStripProfessionalRenderer r);

    /// <summary>
    /// Sets the popup's font for the DPI of the place where it opens.
    /// </summary>
    void FixupDpi();
  }
}
