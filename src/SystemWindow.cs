/*
 * The plain Form window: a WPF Window with the system caption and borders. The border style is
 * mapped onto WindowStyle and ResizeMode; once the window has its handle, the box buttons that are
 * not wanted are cleared from its style and ShowIcon hides or shows the caption icon.
 */
using SWControls = System.Windows.Controls;
using System.Windows.Interop;

namespace System.Windows.Forms
{
  /// <summary>
  /// Each of the four style setters stores its value and reruns UpdateStyle, and
  /// OnSourceInitialized reruns it once the handle exists, so settings made before the window is
  /// shown take effect then; ClientSizeDelta reports the pixels that the frame adds around
  /// ContentControl.
  /// </summary>
  internal class SystemWindow : Window, IForm
  {
    private FormBorderStyle formBorderStyle = FormBorderStyle.Sizable;
    private bool maximizeBox = true;
    private bool minimizeBox = true;
    private bool showIcon = true;
    /// <summary>
    /// Passed by ref to SetCaptionButtons on every update, so whatever that call stores here
    /// carries over to the next call.
    /// </summary>
    private IntPtr hiddenIcon;

    public SWControls.ContentControl ContentControl { get; } = new SWControls.ContentControl();

    public Drawing.Size ClientSizeDelta
    {
      get
      {
        double scale = Helper.GetDpiScale(this);
        // Once loaded, the delta is measured; before that it is estimated from the system frame
        // thickness, e.g. 8 per side at scale 1.5 gives (8+8)*1.5 = 24 pixels.
        if (IsLoaded)
          return new Drawing.Size((int)((ActualWidth - ContentControl.ActualWidth) * scale), (int)((ActualHeight - ContentControl.ActualHeight) * scale));
        if (formBorderStyle == FormBorderStyle.None)
          return Drawing.Size.Empty;
        Thickness frame = SystemParameters.WindowNonClientFrameThickness;
        return new Drawing.Size((int)((frame.Left + frame.Right) * scale), (int)((frame.Top + frame.Bottom) * scale));
      }
    }

    public FormBorderStyle FormBorderStyle
    {
      get => formBorderStyle;
      set { formBorderStyle = value; UpdateStyle(); }
    }

    public bool MaximizeBox
    {
      get => maximizeBox;
      set { maximizeBox = value; UpdateStyle(); }
    }

    public bool MinimizeBox
    {
      get => minimizeBox;
      set { minimizeBox = value; UpdateStyle(); }
    }

    public bool ShowIcon
    {
      get => showIcon;
      set { showIcon = value; UpdateStyle(); }
    }

    private void UpdateStyle()
    {
      bool sizable = formBorderStyle == FormBorderStyle.Sizable || formBorderStyle == FormBorderStyle.SizableToolWindow;
      WindowStyle = formBorderStyle == FormBorderStyle.None ? WindowStyle.None :
        formBorderStyle == FormBorderStyle.FixedToolWindow || formBorderStyle == FormBorderStyle.SizableToolWindow ? WindowStyle.ToolWindow :
        WindowStyle.SingleBorderWindow;
      // Fixed styles still get CanMinimize; which box buttons remain is then decided by
      // SetCaptionButtons from the two flags.
      ResizeMode = sizable ? ResizeMode.CanResize : ResizeMode.CanMinimize;
      IntPtr hwnd = new WindowInteropHelper(this).Handle;
      // Without a handle only the WPF properties change; OnSourceInitialized applies the native
      // part later.
      if (hwnd != IntPtr.Zero)
        NativeMethods.SetCaptionButtons(hwnd, maximizeBox, minimizeBox, showIcon, ref hiddenIcon);
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
      base.OnSourceInitialized(e);
      UpdateStyle();
    }

    public SystemWindow()
    {
      // ContentControl fills the window, so ClientSizeDelta can subtract its size from the
      // window's.
      Content = ContentControl;
    }
  }
}
