namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies whether a list control draws its items or leaves them to the owner.
  /// </summary>
  public enum DrawMode
  {
    Normal,
    OwnerDrawFixed,
    OwnerDrawVariable
  }
}
