/*
 * Container control that shows its Text as the header of a custom group box; the header getter
 * returns null when no header is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a Windows groupbox control.
  /// </summary>
  /// <seealso cref="T:System.Windows.Forms.CustomControls.GroupBox" />
  /// <seealso cref="T:System.Windows.Controls.GroupBox" />
  public class GroupBox : ContainerControl
  {
    /// <summary>
    /// Gets groupbox control.
    /// </summary>
    protected CustomControls.GroupBox control { get; }

    /// <inheritdoc/>
    public override string Text
    {
      get => control.Header?.ToString();
      set
      {
        control.Header = value;
        base.Text = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GroupBox"/> class.
    /// </summary>
    public GroupBox()
    {
      control = new CustomControls.GroupBox();
      SetContentControl(control);
      // Padding is 3 on every side; DefaultPadding is set apart from it, with 12 units at the top
      // only.
      Padding = new Padding(3);
      DefaultPadding = new Padding(0, 12, 0, 0);
    }
  }
}
