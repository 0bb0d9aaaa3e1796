/*
 * The WPF group box behind GroupBox: a plain GroupBox whose header shows the Forms text.
 */
using SWControls = System.Windows.Controls;

namespace System.Windows.Forms.CustomControls
{
  public class GroupBox : SWControls.GroupBox
  {
  }
}
