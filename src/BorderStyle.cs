namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the border style of a control.
  /// </summary>
  public enum BorderStyle
  {
    None,
    FixedSingle
  }
}
