namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the source of the strings used for automatic completion.
  /// </summary>
  public enum AutoCompleteSource
  {
  }
}
