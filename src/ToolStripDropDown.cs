/*
 * Base of drop-down menus. The items are the control's children, handed on to the WPF popup that
 * the subclass creates in CreatePopup. Show places that popup relative to a control or at a screen
 * point, both given in pixels, and opens it; the popup's Opened and Closed are raised again with
 * this menu as sender.
 */
using SWPrimitives = System.Windows.Controls.Primitives;

namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a control that shows a list of items when it is opened.
  /// </summary>
  public abstract class ToolStripDropDown : Control
  {
    private ToolStripProfessionalRenderer renderer;

    internal IPopupWrapper Popup { get; }

    /// <summary>
    /// Gets the items of the menu.
    /// </summary>
    public ControlCollection Items => Controls;

    /// <summary>
    /// Gets or sets the colours the menu is drawn with.
    /// </summary>
    public ToolStripProfessionalRenderer Renderer
    {
      get => renderer;
      set
      {
        renderer = value;
        ApplyStyle(value);
      }
    }

    /// <summary>
    /// Occurs when the menu has opened.
    /// </summary>
    public event EventHandler Opened;

    /// <summary>
    /// Occurs when the menu has closed.
    /// </summary>
    public event EventHandler Closed;

    internal abstract IPopupWrapper CreatePopup();

    /// <summary>
    /// Applies the renderer's colours to the menu.
    /// </summary>
    protected internal virtual void ApplyStyle(ToolStripProfessionalRenderer r)
    {
    }

    /// <summary>
    /// Shows the menu at a point given in the control's pixel coordinates.
    /// </summary>
    public void Show(Control control, Drawing.Point position)
    {
      Popup.PlacementTarget = control.control;
      Popup.Placement = SWPrimitives.PlacementMode.Relative;
      Popup.HorizontalOffset = position.X / control.DpiScale;
      Popup.VerticalOffset = position.Y / control.DpiScale;
      Popup.FixupDpi();
      Popup.IsOpen = true;
    }

    /// <summary>
    /// Shows the menu at a point given in screen pixels.
    /// </summary>
    public void Show(Drawing.Point screenLocation)
    {
      double scale = Helper.ScreenDpi / 96.0;
      Popup.PlacementTarget = null;
      Popup.Placement = SWPrimitives.PlacementMode.AbsolutePoint;
      Popup.HorizontalOffset = screenLocation.X / scale;
      Popup.VerticalOffset = screenLocation.Y / scale;
      Popup.FixupDpi();
      Popup.IsOpen = true;
    }

    internal override void AddChild(Control child)
    {
      Popup.AddChild(child);
    }

    internal override void RemoveChild(Control child)
    {
      Popup.RemoveChild(child);
    }

    internal override void SetChildIndex(Control child, int index)
    {
      Popup.SetChildIndex(child, index);
    }

    protected ToolStripDropDown()
    {
      Popup = CreatePopup();
      Popup.Opened += (s, e) => Opened?.Invoke(this, e);
      Popup.Closed += (s, e) => Closed?.Invoke(this, e);
      Renderer = new ToolStripProfessionalRenderer();
    }
  }
}
