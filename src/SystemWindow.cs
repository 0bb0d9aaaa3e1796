/*
 * The plain Form window: a WPF Window with the system caption and borders. The border style and
 * the box buttons are mapped onto WindowStyle and ResizeMode; WPF offers no way to show a maximize
 * button without a minimize one, or to hide the caption icon, so MaximizeBox needs a resizable
 * style and ShowIcon is only kept.
 */
using SWControls = System.Windows.Controls;

namespace System.Windows.Forms
{
  internal class SystemWindow : Window, IForm
  {
    private FormBorderStyle formBorderStyle = FormBorderStyle.Sizable;
    private bool maximizeBox = true;
    private bool minimizeBox = true;

    public SWControls.ContentControl ContentControl { get; } = new SWControls.ContentControl();

    public Drawing.Size ClientSizeDelta
    {
      get
      {
        double scale = Helper.GetDpiScale(this);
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

    public bool ShowIcon { get; set; } = true;

    private void UpdateStyle()
    {
      bool sizable = formBorderStyle == FormBorderStyle.Sizable || formBorderStyle == FormBorderStyle.SizableToolWindow;
      WindowStyle = formBorderStyle == FormBorderStyle.None ? WindowStyle.None :
        formBorderStyle == FormBorderStyle.FixedToolWindow || formBorderStyle == FormBorderStyle.SizableToolWindow ? WindowStyle.ToolWindow :
        WindowStyle.SingleBorderWindow;
      ResizeMode = sizable && maximizeBox ? ResizeMode.CanResize : minimizeBox ? ResizeMode.CanMinimize : ResizeMode.NoResize;
    }

    public SystemWindow()
    {
      Content = ContentControl;
    }
  }
}
