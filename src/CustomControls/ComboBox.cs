/*
 * The concrete WPF combo box that ComboBox hands to ComboBoxBase: the owner-draw combo box as it
 * is.
 */
namespace System.Windows.Forms.CustomControls
{
  public class ComboBox : OwnerDrawComboBox
  {
  }
}
