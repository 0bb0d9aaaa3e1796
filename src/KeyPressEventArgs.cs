namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the KeyPress event.
  /// </summary>
  public class KeyPressEventArgs : EventArgs
  {
    public char KeyChar { get; }
    public bool Handled { get; set; }

    public KeyPressEventArgs(char keyChar)
    {
      KeyChar = keyChar;
    }
  }

  /// <summary>
  /// Represents the method that handles a KeyPress event.
  /// </summary>
  public delegate void KeyPressEventHandler(object sender, KeyPressEventArgs e);
}
