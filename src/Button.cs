namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a push button, over a WPF Button so that a form can make it its default or cancel
  /// button.
  /// </summary>
  public class Button : ButtonBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Button"/> class.
    /// </summary>
    public Button()
    {
      SetControl(new CustomControls.ButtonBase());
    }
  }
}
