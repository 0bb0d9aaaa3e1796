namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the edges of the parent that a control keeps its distance to.
  /// </summary>
  [Flags]
  public enum AnchorStyles
  {
    None = 0,
    Top = 1,
    Bottom = 2,
    Left = 4,
    Right = 8
  }
}
