/*
 * Keeps a form's pixel sizes true when its window moves to a monitor with another DPI. Before WPF
 * lays the window out at the new scale, layout of every control is suspended; after the next
 * layout pass of the form's panel, each control rebuilds its pixel size from the rescaled WPF
 * element and resumes layout, and then the form's callback runs.
 */
using System.Windows.Controls;

namespace System.Windows.Forms
{
  internal static class DpiRescaler
  {
    public static void Install(Window window, Form form, Panel container, EventHandler onDpiChanged)
    {
      window.DpiChanged += (sender, e) =>
      {
        float rescale = (float)(e.NewDpi.DpiScaleX / e.OldDpi.DpiScaleX);
        EnumControls(form, c => c.BeforeDpiChange());
        EventHandler afterLayout = null;
        afterLayout = (s, a) =>
        {
          container.LayoutUpdated -= afterLayout;
          EnumControls(form, c => c.AfterDpiChange(rescale));
          onDpiChanged(form, EventArgs.Empty);
        };
        container.LayoutUpdated += afterLayout;
      };
    }

    private static void EnumControls(Control control, Action<Control> action)
    {
      action(control);
      foreach (Control child in control.Controls)
        EnumControls(child, action);
    }
  }
}
