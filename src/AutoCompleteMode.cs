namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies how automatic completion works in a combo box.
  /// </summary>
  public enum AutoCompleteMode
  {
  }
}
