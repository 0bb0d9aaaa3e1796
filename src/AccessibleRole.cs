namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the role of a control for accessibility.
  /// </summary>
  public enum AccessibleRole
  {
  }
}
