/*
 * The WPF button behind Button. A flat button takes the toolbar button style, which draws no
 * border or background until the mouse is over it.
 */
using SWControls = System.Windows.Controls;

namespace System.Windows.Forms.CustomControls
{
  public class ButtonBase : SWControls.Button
  {
    private bool isFlat;

    /// <summary>
    /// Gets or sets whether the button is drawn flat.
    /// </summary>
    public bool IsFlat
    {
      get => isFlat;
      set
      {
        isFlat = value;
        Style = value ? TryFindResource(SWControls.ToolBar.ButtonStyleKey) as Style : null;
      }
    }
  }
}
