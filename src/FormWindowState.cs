namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies how a form window is displayed. The order is that of WPF's WindowState, which Form casts to and from.
  /// </summary>
  public enum FormWindowState
  {
    Normal,
    Minimized,
    Maximized
  }
}
