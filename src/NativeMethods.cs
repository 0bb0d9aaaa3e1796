/*
 * Windows calls that Form makes: the monitor under the mouse, its work area and DPI, the active
 * window, and moving a form's window.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace System.Windows.Forms
{
  internal static class NativeMethods
  {
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;

      public int Width => right - left;
      public int Height => bottom - top;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct POINT
    {
      public int x;
      public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct MONITORINFO
    {
      public int cbSize;
      public RECT rcMonitor;
      public RECT rcWork;
      public int dwFlags;
    }

    private const int MONITOR_DEFAULTTONEAREST = 2;
    private const int MDT_EFFECTIVE_DPI = 0;

    [DllImport("user32.dll")]
    private static extern bool GetCursorPos(out POINT point);

    [DllImport("user32.dll")]
    private static extern IntPtr MonitorFromPoint(POINT point, int flags);

    [DllImport("user32.dll")]
    private static extern bool GetMonitorInfo(IntPtr monitor, ref MONITORINFO info);

    [DllImport("shcore.dll")]
    private static extern int GetDpiForMonitor(IntPtr monitor, int dpiType, out uint dpiX, out uint dpiY);

    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    private static extern bool MoveWindow(IntPtr hwnd, int x, int y, int width, int height, bool repaint);

    /// <summary>
    /// Gets the signed high word of a message parameter, such as a wheel delta.
    /// </summary>
    public static int HIWORD(IntPtr value)
    {
      return unchecked((short)((long)value >> 16));
    }

    public static IntPtr GetCurrentMonitorFromMousePosition()
    {
      GetCursorPos(out POINT point);
      return MonitorFromPoint(point, MONITOR_DEFAULTTONEAREST);
    }

    public static RECT WorkAreaBoundsForMointor(IntPtr monitor)
    {
      var info = new MONITORINFO { cbSize = Marshal.SizeOf(typeof(MONITORINFO)) };
      GetMonitorInfo(monitor, ref info);
      return info.rcWork;
    }

    public static int GetDpiForMonitor(IntPtr monitor)
    {
      GetDpiForMonitor(monitor, MDT_EFFECTIVE_DPI, out uint dpiX, out uint dpiY);
      return (int)dpiX;
    }

    /// <summary>
    /// Gets the WPF window of this thread that is active, or null when it is not a WPF window.
    /// </summary>
    public static Window ActiveWindow()
    {
      IntPtr hwnd = GetActiveWindow();
      return hwnd == IntPtr.Zero ? null : HwndSource.FromHwnd(hwnd)?.RootVisual as Window;
    }

    /// <summary>
    /// Moves the form's window to the rectangle, in screen pixels.
    /// </summary>
    public static void MoveWindow(Form form, Rectangle rect)
    {
      MoveWindow(form.Handle, rect.Left, rect.Top, rect.Width, rect.Height, true);
    }
  }
}
