namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies how a container scales its controls.
  /// </summary>
  public enum AutoScaleMode
  {
    None,
    Font,
    Dpi
  }
}
