/*
 * The colours of a drop-down menu, as WPF brushes. The defaults follow the system menu colours;
 * a ToolStripDropDown copies them into its popup when the renderer is assigned.
 */
using SWMedia = System.Windows.Media;

namespace System.Windows.Forms
{
  /// <summary>
  /// Holds the colours that drop-down menus are drawn with.
  /// </summary>
  public class ToolStripProfessionalRenderer
  {
    public SWMedia.Brush MenuStaticBackground { get; set; } = SystemColors.MenuBrush;
    public SWMedia.Brush MenuStaticBorder { get; set; } = SystemColors.ActiveBorderBrush;
    public SWMedia.Brush Foreground { get; set; } = SystemColors.MenuTextBrush;
    public SWMedia.Brush DisabledForeground { get; set; } = SystemColors.GrayTextBrush;
    public SWMedia.Brush MenuMarginBackground { get; set; } = SystemColors.ControlBrush;
    public SWMedia.Brush MenuQATBackground { get; set; } = SystemColors.ControlLightBrush;
  }
}
