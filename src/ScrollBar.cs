/*
 * Base class for scroll bars over a WPF ScrollBar, created vertical here; HScrollBar turns it
 * horizontal. The integer range and step properties are kept in the WPF control's doubles, which
 * start at Minimum 0, Maximum 100, SmallChange 1 and LargeChange 10 so that Value moves in whole
 * steps; its Scroll event is raised as Scroll with the same scroll type, and each change of Value as
 * ValueChanged.
 */
using SWPrimitives = System.Windows.Controls.Primitives;

namespace System.Windows.Forms
{
  /// <summary>
  /// Base class for scroll bars.
  /// </summary>
  public class ScrollBar : Control
  {
    #region Properties
    /// <summary>
    /// Gets wpf scroll bar control.
    /// </summary>
    protected new SWPrimitives.ScrollBar control { get; }

    /// <summary>
    /// Gets or sets the lower limit of values of the scrollable range.
    /// </summary>
    public int Minimum
    {
      get { return (int)control.Minimum; }
      set { control.Minimum = value; }
    }

    /// <summary>
    /// Gets or sets the upper limit of values of the scrollable range.
    /// </summary>
    public int Maximum
    {
      get { return (int)control.Maximum; }
      set { control.Maximum = value; }
    }

    /// <summary>
    /// Gets or sets the current position of the scroll box.
    /// </summary>
    public int Value
    {
      get { return (int)control.Value; }
      set { control.Value = value; }
    }

    /// <summary>
    /// Gets or sets the value added to or subtracted from Value when the scroll box moves a small distance.
    /// </summary>
    public int SmallChange
    {
      get { return (int)control.SmallChange; }
      set { control.SmallChange = value; }
    }

    /// <summary>
    /// Gets or sets the value added to or subtracted from Value when the scroll box moves a large distance.
    /// </summary>
    public int LargeChange
    {
      get { return (int)control.LargeChange; }
      set { control.LargeChange = value; }
    }
    #endregion

    #region Events
    /// <summary>
    /// Occurs when the scroll box has been moved by either a mouse or keyboard action.
    /// </summary>
    public event ScrollEventHandler Scroll;

    /// <summary>
    /// Occurs when the Value property changes.
    /// </summary>
    public event EventHandler ValueChanged;
    #endregion

    #region Methods
    /// <summary>
    /// Raises the <see cref="Scroll"/> event.
    /// </summary>
    protected virtual void OnScroll(ScrollEventArgs e)
    {
      Scroll?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ValueChanged"/> event.
    /// </summary>
    protected virtual void OnValueChanged(EventArgs e)
    {
      ValueChanged?.Invoke(this, e);
    }
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="ScrollBar"/> class.
    /// </summary>
    public ScrollBar()
    {
      control = new SWPrimitives.ScrollBar();
      SetControl(control);
      control.Maximum = 100;
      control.SmallChange = 1;
      control.LargeChange = 10;
      control.Scroll += (sender, e) => OnScroll(new ScrollEventArgs((ScrollEventType)e.ScrollEventType, (int)e.NewValue));
      control.ValueChanged += (sender, e) => OnValueChanged(EventArgs.Empty);
    }
  }
}
