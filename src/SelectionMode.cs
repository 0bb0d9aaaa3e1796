namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the selection behavior of a list box.
  /// </summary>
  public enum SelectionMode
  {
    None,
    One,
    MultiSimple,
    MultiExtended
  }
}
