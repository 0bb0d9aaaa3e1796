namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the value returned by a dialog box.
  /// </summary>
  public enum DialogResult
  {
    None,
    OK,
    Cancel
  }
}
