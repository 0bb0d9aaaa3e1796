/*
 * Converts between System.Drawing and WPF values for the control wrappers. Sizes in pixels are
 * device-independent units times the element's DPI scale; fonts follow the same rule, so a Font's
 * pixel size, ScreenDpi/72 pixels a point, is the WPF FontSize times the scale.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SWControls = System.Windows.Controls;
using Color = System.Drawing.Color;

namespace System.Windows.Forms
{
  internal static class Helper
  {
    public const int WM_MOUSEHWHEEL = 0x020E;

    /// <summary>
    /// Gets the DPI of the primary screen.
    /// </summary>
    public static int ScreenDpi { get; } = GetScreenDpi();

    private static int GetScreenDpi()
    {
      using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
        return (int)g.DpiX;
    }

    public static double GetDpiScale(Visual visual)
    {
      return VisualTreeHelper.GetDpi(visual).DpiScaleX;
    }

    private static ImageSource GetImageSource(Action<Stream> save)
    {
      var stream = new MemoryStream();
      save(stream);
      stream.Position = 0;
      return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
    }

    public static ImageSource GetImage(Image image)
    {
      return image == null ? null : GetImageSource(s => image.Save(s, ImageFormat.Png));
    }

    public static ImageSource GetIcon(Icon icon)
    {
      return icon == null ? null : GetImageSource(icon.Save);
    }

    /// <summary>
    /// Splits a ContentAlignment, one bit per cell of a 3 by 3 grid, into its column and row.
    /// </summary>
    public static void GetContentAlignment(ContentAlignment align, out HorizontalAlignment horizontal, out VerticalAlignment vertical)
    {
      int a = (int)align;
      horizontal = (a & 0x111) != 0 ? HorizontalAlignment.Left : (a & 0x444) != 0 ? HorizontalAlignment.Right : HorizontalAlignment.Center;
      vertical = (a & 0x7) != 0 ? VerticalAlignment.Top : (a & 0x700) != 0 ? VerticalAlignment.Bottom : VerticalAlignment.Center;
    }

    public static Font GetFont(SWControls.Control control)
    {
      var style = System.Drawing.FontStyle.Regular;
      if (control.FontWeight.ToOpenTypeWeight() >= FontWeights.Bold.ToOpenTypeWeight())
        style |= System.Drawing.FontStyle.Bold;
      if (control.FontStyle == FontStyles.Italic)
        style |= System.Drawing.FontStyle.Italic;
      return new Font(control.FontFamily.Source, (float)(control.FontSize * 72 / ScreenDpi * GetDpiScale(control)), style, GraphicsUnit.Point);
    }

    public static void SetFont(SWControls.Control control, Font font)
    {
      SetFont(control, GetDpiScale(control), font);
    }

    /// <summary>
    /// Sets the font for an element shown at the given DPI scale, which may differ from the scale
    /// of the element's own tree, as for a menu before it opens.
    /// </summary>
    public static void SetFont(SWControls.Control control, double dpiScale, Font font)
    {
      control.FontFamily = new System.Windows.Media.FontFamily(font.Name);
      control.FontSize = font.SizeInPoints * ScreenDpi / 72 / dpiScale;
      control.FontWeight = font.Bold ? FontWeights.Bold : FontWeights.Normal;
      control.FontStyle = font.Italic ? FontStyles.Italic : FontStyles.Normal;
    }

    /// <summary>
    /// A brush that is not a solid colour, or none, or whose alpha is 0, reads as Transparent.
    /// </summary>
    public static Color GetColor(System.Windows.Media.Brush brush)
    {
      if (brush is SolidColorBrush solid && solid.Color.A != 0)
        return Color.FromArgb(solid.Color.A, solid.Color.R, solid.Color.G, solid.Color.B);
      return Color.Transparent;
    }

    public static System.Windows.Media.Brush GetBrush(Color color)
    {
      return new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
    }

    public static Padding ThicknessToPadding(Thickness thickness)
    {
      return new Padding((int)Math.Round(thickness.Left), (int)Math.Round(thickness.Top), (int)Math.Round(thickness.Right), (int)Math.Round(thickness.Bottom));
    }

    public static Thickness PaddingToThickness(Padding padding)
    {
      return new Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
    }

    /// <summary>
    /// Converts WPF mouse arguments: the position is relative to the element, in pixels; the button
    /// is the one that changed for press and release, else the ones held down.
    /// </summary>
    public static MouseEventArgs GetMouseEventArgs(FrameworkElement element, System.Windows.Input.MouseEventArgs e)
    {
      System.Windows.Point pos = e.GetPosition(element);
      double scale = GetDpiScale(element);
      MouseButtons buttons = MouseButtons.None;
      int clicks = 0;
      if (e is MouseButtonEventArgs be)
      {
        buttons = GetMouseButton(be.ChangedButton);
        clicks = be.ClickCount;
      }
      else
      {
        foreach (MouseButton b in Enum.GetValues(typeof(MouseButton)))
        {
          if (GetButtonState(e, b) == MouseButtonState.Pressed)
            buttons |= GetMouseButton(b);
        }
      }
      int delta = e is MouseWheelEventArgs we ? we.Delta : 0;
      return new MouseEventArgs(buttons, clicks, (int)(pos.X * scale), (int)(pos.Y * scale), delta);
    }

    private static MouseButtonState GetButtonState(System.Windows.Input.MouseEventArgs e, MouseButton button)
    {
      switch (button)
      {
        case MouseButton.Left: return e.LeftButton;
        case MouseButton.Right: return e.RightButton;
        case MouseButton.Middle: return e.MiddleButton;
        case MouseButton.XButton1: return e.XButton1;
        default: return e.XButton2;
      }
    }

    private static MouseButtons GetMouseButton(MouseButton button)
    {
      switch (button)
      {
        case MouseButton.Left: return MouseButtons.Left;
        case MouseButton.Right: return MouseButtons.Right;
        case MouseButton.Middle: return MouseButtons.Middle;
        case MouseButton.XButton1: return MouseButtons.XButton1;
        default: return MouseButtons.XButton2;
      }
    }

    public static DragEventArgs GetDragEventArgs(FrameworkElement element, System.Windows.DragEventArgs e)
    {
      System.Windows.Point pos = e.GetPosition(element);
      double scale = GetDpiScale(element);
      return new DragEventArgs(e.Data, (int)(pos.X * scale), (int)(pos.Y * scale), e.AllowedEffects, e.Effects);
    }

    /// <summary>
    /// The key is taken as its Windows virtual-key code; with Alt held WPF reports it as
    /// SystemKey.
    /// </summary>
    public static KeyEventArgs GetKeyEventArgs(System.Windows.Input.KeyEventArgs e)
    {
      Key key = e.Key == Key.System ? e.SystemKey : e.Key;
      return new KeyEventArgs((Keys)KeyInterop.VirtualKeyFromKey(key) | GetKeyModifiers(Keyboard.Modifiers));
    }

    public static Keys GetKeyModifiers(ModifierKeys modifiers)
    {
      Keys keys = Keys.None;
      if ((modifiers & ModifierKeys.Shift) != 0)
        keys |= Keys.Shift;
      if ((modifiers & ModifierKeys.Control) != 0)
        keys |= Keys.Control;
      if ((modifiers & ModifierKeys.Alt) != 0)
        keys |= Keys.Alt;
      return keys;
    }

    /// <summary>
    /// Renders the element through a VisualBrush, so the Margin that holds its position is left
    /// out, into a bitmap of width by height pixels at the given DPI, and draws that onto bitmap.
    /// </summary>
    public static void DrawControl(SWControls.Control control, Bitmap bitmap, int width, int height, int dpi)
    {
      double scale = dpi / 96.0;
      var visual = new DrawingVisual();
      using (DrawingContext dc = visual.RenderOpen())
        dc.DrawRectangle(new VisualBrush(control), null, new Rect(0, 0, width / scale, height / scale));
      var target = new RenderTargetBitmap(width, height, dpi, dpi, PixelFormats.Pbgra32);
      target.Render(visual);

      using (var rendered = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
      {
        BitmapData data = rendered.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, rendered.PixelFormat);
        target.CopyPixels(new Int32Rect(0, 0, width, height), data.Scan0, data.Stride * height, data.Stride);
        rendered.UnlockBits(data);
        using (Graphics g = Graphics.FromImage(bitmap))
          g.DrawImage(rendered, 0, 0);
      }
    }
  }
}
