namespace System.Windows.Forms
{
  /// <summary>
  /// Provides the appearance of a button whose FlatStyle is not Standard.
  /// </summary>
  public class FlatButtonAppearance
  {
    private ButtonBase owner;

    internal FlatButtonAppearance(ButtonBase owner)
    {
      this.owner = owner;
    }
  }
}
