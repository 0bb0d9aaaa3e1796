/*
 * The WPF context menu that ContextMenuStrip's popup drives. Its colours are looked up under the
 * keys that the popup fills from the renderer, so a new renderer recolours the open menu.
 */
using SWControls = System.Windows.Controls;

namespace System.Windows.Forms.CustomControls
{
  public class ContextMenuStrip : SWControls.ContextMenu
  {
    /// <summary>
    /// Gets or sets whether the menu offers the Quick Access Toolbar; the menu keeps the flag for
    /// its styles.
    /// </summary>
    public bool EnableQuickAccessToolbar { get; set; }

    /// <summary>
    /// Opens or closes the menu.
    /// </summary>
    public void SetIsOpen(bool value)
    {
      IsOpen = value;
    }

    public ContextMenuStrip()
    {
      SetResourceReference(BackgroundProperty, "Menu.Static.Background");
      SetResourceReference(BorderBrushProperty, "Menu.Static.Border");
      SetResourceReference(ForegroundProperty, "Menu.Static.Foreground");
    }
  }
}
