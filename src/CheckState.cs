namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the state of a check box.
  /// </summary>
  public enum CheckState
  {
    Unchecked,
    Checked,
    Indeterminate
  }
}
