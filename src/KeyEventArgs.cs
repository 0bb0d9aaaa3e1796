namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the KeyDown and KeyUp events.
  /// </summary>
  public class KeyEventArgs : EventArgs
  {
    /// <summary>
    /// Gets the key code combined with the modifier flags.
    /// </summary>
    public Keys KeyData { get; }
    public bool Handled { get; set; }

    public KeyEventArgs(Keys keyData)
    {
      KeyData = keyData;
    }
  }

  /// <summary>
  /// Represents the method that handles a KeyDown or KeyUp event.
  /// </summary>
  public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}
