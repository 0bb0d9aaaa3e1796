namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the Input Method Editor mode of a control.
  /// </summary>
  public enum ImeMode
  {
  }
}
