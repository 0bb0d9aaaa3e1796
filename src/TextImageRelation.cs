namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the position of the text and image relative to each other on a button.
  /// </summary>
  public enum TextImageRelation
  {
  }
}
