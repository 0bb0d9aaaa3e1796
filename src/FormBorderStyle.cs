namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the border style of a form.
  /// </summary>
  public enum FormBorderStyle
  {
    None,
    FixedSingle,
    FixedDialog,
    Sizable,
    FixedToolWindow,
    SizableToolWindow
  }
}
