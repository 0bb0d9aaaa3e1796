/*
 * A menu item over a WPF MenuItem: Text is its header, and a click is raised as Click and reported
 * to the ContextMenuStrip that holds the item.
 */
using SWControls = System.Windows.Controls;

namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a selectable item of a menu.
  /// </summary>
  public class ToolStripMenuItem : Control
  {
    /// <summary>
    /// Gets wpf menu item control.
    /// </summary>
    protected new SWControls.MenuItem control { get; }

    /// <inheritdoc/>
    public override string Text
    {
      get => base.Text;
      set
      {
        control.Header = value;
        base.Text = value;
      }
    }

    public ToolStripMenuItem()
    {
      control = new SWControls.MenuItem();
      SetControl(control);
      // SetControl aligns the element Left; a menu item stretches across the menu.
      control.HorizontalAlignment = HorizontalAlignment.Stretch;
      control.Click += (s, e) =>
      {
        OnClick(EventArgs.Empty);
        (Parent as ContextMenuStrip)?.DoItemClicked(this);
      };
    }

    public ToolStripMenuItem(string text) : this()
    {
      Text = text;
    }
  }
}
