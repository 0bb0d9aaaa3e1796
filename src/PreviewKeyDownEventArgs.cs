namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the PreviewKeyDown event.
  /// </summary>
  public class PreviewKeyDownEventArgs : EventArgs
  {
    public Keys KeyData { get; }

    public PreviewKeyDownEventArgs(Keys keyData)
    {
      KeyData = keyData;
    }
  }

  /// <summary>
  /// Represents the method that handles a PreviewKeyDown event.
  /// </summary>
  public delegate void PreviewKeyDownEventHandler(object sender, PreviewKeyDownEventArgs e);
}
