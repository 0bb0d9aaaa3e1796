namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies whether the text is displayed from right to left.
  /// </summary>
  public enum RightToLeft
  {
    No,
    Yes,
    Inherit
  }
}
