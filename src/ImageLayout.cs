namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the position of the background image on a control.
  /// </summary>
  public enum ImageLayout
  {
  }
}
