namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the style of a combo box.
  /// </summary>
  public enum ComboBoxStyle
  {
    DropDown,
    DropDownList
  }
}
