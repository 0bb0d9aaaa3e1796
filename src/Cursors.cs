namespace System.Windows.Forms
{
  /// <summary>
  /// Provides the standard cursors.
  /// </summary>
  public static class Cursors
  {
    public static Cursor Default { get; } = new Cursor(System.Windows.Input.Cursors.Arrow);
  }
}
