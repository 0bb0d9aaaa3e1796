namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies why a form is closing.
  /// </summary>
  public enum CloseReason
  {
    UserClosing
  }
}
