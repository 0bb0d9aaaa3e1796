namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the initial position of a form.
  /// </summary>
  public enum FormStartPosition
  {
    Manual,
    CenterScreen,
    CenterParent
  }
}
