/*
 * Windows calls that Form makes: the monitor under the mouse, its work area and DPI, the active
 * window, moving a form's window, and its caption buttons and icon.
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
    private const int GWL_STYLE = -16;
    private const int GWL_EXSTYLE = -20;
    private const int WS_MAXIMIZEBOX = 0x10000;
    private const int WS_MINIMIZEBOX = 0x20000;
    private const int WS_EX_DLGMODALFRAME = 0x1;
    private const int WM_SETICON = 0x80;
    private const int ICON_SMALL = 0;
    private const int SWP_NOSIZE = 0x1, SWP_NOMOVE = 0x2, SWP_NOZORDER = 0x4, SWP_FRAMECHANGED = 0x20;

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

    [DllImport("user32.dll")]
    private static extern int GetWindowLong(IntPtr hwnd, int index);

    [DllImport("user32.dll")]
    private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

    [DllImport("user32.dll")]
    private static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(IntPtr hwnd, IntPtr insertAfter, int x, int y, int width, int height, int flags);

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

    public static RECT WorkAreaBoundsForMonitor(IntPtr monitor)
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

    /// <summary>
    /// Clears the maximize and minimize boxes that are not wanted from the window's style, and hides
    /// or shows the caption icon: a dialog frame without a small icon shows none. The small icon that
    /// hiding takes away is kept in <paramref name="hiddenIcon"/> and put back on showing.
    /// </summary>
    public static void SetCaptionButtons(IntPtr hwnd, bool maximizeBox, bool minimizeBox, bool showIcon, ref IntPtr hiddenIcon)
    {
      int style = GetWindowLong(hwnd, GWL_STYLE);
      if (!maximizeBox)
        style &= ~WS_MAXIMIZEBOX;
      if (!minimizeBox)
        style &= ~WS_MINIMIZEBOX;
      SetWindowLong(hwnd, GWL_STYLE, style);
      int exStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
      SetWindowLong(hwnd, GWL_EXSTYLE, showIcon ? exStyle & ~WS_EX_DLGMODALFRAME : exStyle | WS_EX_DLGMODALFRAME);
      if (!showIcon)
      {
        IntPtr previous = SendMessage(hwnd, WM_SETICON, new IntPtr(ICON_SMALL), IntPtr.Zero);
        if (previous != IntPtr.Zero)
          hiddenIcon = previous;
      }
      else if (hiddenIcon != IntPtr.Zero)
      {
        SendMessage(hwnd, WM_SETICON, new IntPtr(ICON_SMALL), hiddenIcon);
        hiddenIcon = IntPtr.Zero;
      }
      SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_FRAMECHANGED);
    }
  }
}
