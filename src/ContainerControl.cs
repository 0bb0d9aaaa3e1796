/*
 * Places child controls in a WPF Panel, a Grid unless a subclass supplies another, that sits as
 * the content of the control's ContentControl. Turning AutoScroll on moves that panel into a
 * ScrollViewer, which then becomes the content, and scroll changes are reported through Scroll.
 * Padding, DefaultPadding and AutoScaleDimensions follow scaling from ScaleCore and from DPI
 * changes. A subclass must call one of the SetContentControl overloads; the default constructor
 * uses a content control that paints through the owner's DoPaint.
 */
using System.Windows;
using SWControls = System.Windows.Controls;
using SWShapes = System.Windows.Shapes;
using SWMedia = System.Windows.Media;
using System.Drawing;
using System.Drawing.Imaging;

namespace System.Windows.Forms
{
  /// <summary>
  /// Provides focus-management functionality for controls that can function as a container for other controls.
  /// </summary>
  public class ContainerControl : Control
  {
    #region Fields
    Padding padding;
    SWControls.ContentControl contentControl;
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets wpf scroll viewer control.
    /// </summary>
    protected SWControls.ScrollViewer scrollViewer { get; private set; }

    /// <summary>
    /// Gets or sets wpf panel control used to arrange children.
    /// </summary>
    protected SWControls.Panel container { get; private set; }

    /// <summary>
    /// Gets or sets mode of autoscaling the control.
    /// </summary>
    public AutoScaleMode AutoScaleMode { get; set; }

    /// <summary>
    /// Gets or sets values describing the change between the control current size and its design size.
    /// </summary>
    public SizeF AutoScaleDimensions { get; set; }

    /// <summary>
    /// Gets or sets true if the control should automatically scroll when controls are outside the display area.
    /// </summary>
    public bool AutoScroll
    {
      get
      {
        // Reports only the horizontal bar; the setter always gives both bars the same value.
        return scrollViewer.HorizontalScrollBarVisibility == Windows.Controls.ScrollBarVisibility.Auto;
      }
      set
      {
        SWControls.ScrollBarVisibility scrollBar = value ? SWControls.ScrollBarVisibility.Auto : SWControls.ScrollBarVisibility.Disabled;
        scrollViewer.HorizontalScrollBarVisibility = scrollViewer.VerticalScrollBarVisibility = scrollBar;
        // Turning the option off only disables the bars; the panel is not moved back out of the
        // scroll viewer, so it is moved in, and the Scroll handler attached, only once.
        if (value && scrollViewer.Content == null)
        {
          // The scroll viewer joins the visual tree only here, so VerticalScrollBarVisibility has
          // no visible effect until AutoScroll has been set to true.
          scrollViewer.Content = container;
          contentControl.Content = scrollViewer;
          // Every scroll change becomes an EndScroll event with a new value of 0; the actual
          // offset is not passed on.
          scrollViewer.ScrollChanged += (s, e) => OnScroll(new ScrollEventArgs(ScrollEventType.EndScroll, 0));
        }
      }
    }

    /// <summary>
    /// Gets or sets the visibility of the vertical scroll bar.
    /// </summary>
    public SWControls.ScrollBarVisibility VerticalScrollBarVisibility {
      get
      {
        return scrollViewer.VerticalScrollBarVisibility;
      }
      set
      {
        scrollViewer.VerticalScrollBarVisibility = value;
      }
    }

    /// <summary>
    /// Gets or sets the padding within the control.
    /// </summary>
    public override Padding Padding
    {
      get
      {
        return padding;
      }
      set
      {
        padding = value;
        UpdateLayout();
      }
    }

    /// <summary>
    /// Occurs on scroll.
    /// </summary>
    public event ScrollEventHandler Scroll;

    #endregion

    #region Methods
    /// <inheritdoc/>
    protected override void ScaleCore(float dx, float dy)
    {
      base.ScaleCore(dx, dy);
      ScaleInternals(dx, dy);
    }

    internal void ScaleInternals(float dx, float dy)
    {
      AutoScaleDimensions = new SizeF(AutoScaleDimensions.Width * dx, AutoScaleDimensions.Height * dy);
      // Each side is scaled and truncated: with dx 1.25, a left padding of 10 becomes 12.
      Padding = new Padding((int)(Padding.Left * dx), (int)(Padding.Top * dy), (int)(Padding.Right * dx), (int)(Padding.Bottom * dy));
      // DefaultPadding is scaled by the same factors, so it stays in proportion to Padding.
      DefaultPadding = new Padding((int)(DefaultPadding.Left * dx), (int)(DefaultPadding.Top * dy), (int)(DefaultPadding.Right * dx), (int)(DefaultPadding.Bottom * dy));
    }

    /// <summary>
    /// Raises the <see cref="Scroll"/> event.
    /// </summary>
    /// <param name="e">Event arguments</param>
    protected virtual void OnScroll(ScrollEventArgs e)
    {
      Scroll?.Invoke(this, e);
    }

    internal override void AddChild(Control child)
    {
      // WPF panels draw later children on top when their Z-index is equal, so inserting at 0 puts
      // each new child beneath the ones added before it.
      container.Children.Insert(0, child.control);
    }

    internal override void RemoveChild(Control child)
    {
      container.Children.Remove(child.control);
    }

    internal override void SetChildIndex(Control child, int index)
    {
      // Positions count from the end: with three children in the panel, index 0 inserts at
      // position 3, the last and topmost slot.
      container.Children.Insert(container.Children.Count - index, child.control);
    }

    /// <summary>
    /// Initializes members such as scroll viewer, contanier. Called in derived classes constructors.
    /// </summary>
    /// <param name="control">Derived class control.</param>
    protected void SetContentControl(SWControls.ContentControl control)
    {
      // The same WPF control serves as both the hosted control and the content holder.
      SetContentControl(control, control);
    }

    /// <inheritdoc/>
    protected void SetContentControl(SWControls.Control control, SWControls.ContentControl contentControl)
    {
      SetContentControl(control, contentControl, new SWControls.Grid());
    }

    /// <inheritdoc/>
    protected void SetContentControl(SWControls.Control control, SWControls.ContentControl contentControl, SWControls.Panel container)
    {
      this.container = container;
      this.contentControl = contentControl;
      // Fixed to left-to-right so the children keep their positions whatever flow direction
      // surrounds them.
      container.FlowDirection = Windows.FlowDirection.LeftToRight;
      scrollViewer = new SWControls.ScrollViewer();
      // Removes the focus rectangle WPF would otherwise draw around the scroll viewer.
      scrollViewer.FocusVisualStyle = null;

      // The panel is placed as content before SetControl runs; AutoScroll may later replace it
      // with the scroll viewer.
      contentControl.Content = container;
      SetControl(control);
      // Tag lets code that holds only the WPF panel find this container.
      container.Tag = this;
    }

    internal override void AfterDpiChange(float rescale)
    {
      // Both axes use the same factor, and the internal values are rescaled before the base class
      // handles the DPI change.
      ScaleInternals(rescale, rescale);
      base.AfterDpiChange(rescale);
    }

    #endregion

    /// <inheritdoc/>
    public ContainerControl() : base()
    {
      SetContentControl(new OwnerDrawControl(this));
    }

    private class OwnerDrawControl : SWControls.ContentControl
    {
      private Control owner;

      protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
      {
        // All rendering of this content control goes to the owner's DoPaint, which receives WPF's
        // drawing context.
        owner.DoPaint(drawingContext);
      }

      public OwnerDrawControl(Control owner)
      {
        this.owner = owner;
      }
    }
  }
}
