namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the style and behavior of a control.
  /// </summary>
  [Flags]
  public enum ControlStyles
  {
    Selectable = 0x200,
    SupportsTransparentBackColor = 0x800
  }
}
