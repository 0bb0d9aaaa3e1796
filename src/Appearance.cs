namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the appearance of a check box.
  /// </summary>
  public enum Appearance
  {
    Normal,
    Button
  }
}
