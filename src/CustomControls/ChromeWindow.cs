/*
 * The custom chrome Form window: a WPF Window without system caption whose client area is extended
 * over the frame by WindowChrome. A title bar built in code shows the icon, the title and the
 * minimize, maximize and close buttons; the form's content sits below it.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shell;

namespace System.Windows.Forms.CustomControls
{
  using Button = System.Windows.Controls.Button;

  /// <summary>
  /// Keeps the border settings in fields and pushes all of them into the window, the chrome and the
  /// title bar through UpdateStyle, so any setter change reapplies the whole style at once.
  /// </summary>
  internal class ChromeWindow : Window, IForm
  {
    /// <summary>
    /// Caption height in device-independent units, shared by the title bar and the chrome's drag
    /// area so that the two line up.
    /// </summary>
    private const double CaptionHeight = 30;
    private readonly DockPanel titleBar = new DockPanel { Height = CaptionHeight };
    private readonly DockPanel layout = new DockPanel();
    private readonly Image icon = new Image { Width = 16, Height = 16, Margin = new Thickness(7, 0, 7, 0) };
    private readonly Button minimizeButton;
    private readonly Button maximizeButton;
    /// <summary>
    /// A zero glass frame stops the chrome from drawing a system frame; ResizeBorderThickness is
    /// set later by UpdateStyle.
    /// </summary>
    private readonly WindowChrome chrome = new WindowChrome { CaptionHeight = CaptionHeight, GlassFrameThickness = new Thickness(0) };
    private FormBorderStyle formBorderStyle = FormBorderStyle.Sizable;
    private bool maximizeBox = true;
    private bool minimizeBox = true;
    private bool showIcon = true;

    public ContentControl ContentControl { get; } = new ContentControl();

    /// <summary>
    /// Pixels that the window adds around ContentControl: the border and the layout margin on each
    /// side, plus the caption while the title bar shows, in device-independent units times the DPI
    /// scale, truncated. At scale 1.5, with 1-unit borders, no margin and a visible title bar, this
    /// gives 3 by 48; at scale 1.25 the width of 2.5 truncates to 2 and the height is 40.
    /// </summary>
    public Drawing.Size ClientSizeDelta
    {
      get
      {
        double scale = Helper.GetDpiScale(this);
        double border = BorderThickness.Left + BorderThickness.Right + layout.Margin.Left + layout.Margin.Right;
        double caption = titleBar.Visibility == Visibility.Visible ? CaptionHeight : 0;
        return new Drawing.Size((int)(border * scale), (int)((caption + BorderThickness.Top + BorderThickness.Bottom + layout.Margin.Top + layout.Margin.Bottom) * scale));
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

    /// <summary>
    /// Recomputes every derived setting from the four fields on each call, so the order in which
    /// they are assigned does not matter. It reads both caption buttons, so it can only run after
    /// the constructor has created them.
    /// </summary>
    private void UpdateStyle()
    {
      // Only the two sizable styles can resize, and the maximize button shows only when
      // MaximizeBox is set and the style is sizable.
      bool sizable = formBorderStyle == FormBorderStyle.Sizable || formBorderStyle == FormBorderStyle.SizableToolWindow;
      ResizeMode = sizable ? ResizeMode.CanResize : ResizeMode.NoResize;
      chrome.ResizeBorderThickness = sizable ? SystemParameters.WindowResizeBorderThickness : new Thickness(0);
      BorderThickness = formBorderStyle == FormBorderStyle.None ? new Thickness(0) : new Thickness(1);
      titleBar.Visibility = formBorderStyle == FormBorderStyle.None ? Visibility.Collapsed : Visibility.Visible;
      // With no border style the title bar collapses and the caption height drops to zero, which
      // leaves no area to drag the window by.
      chrome.CaptionHeight = formBorderStyle == FormBorderStyle.None ? 0 : CaptionHeight;
      icon.Visibility = showIcon ? Visibility.Visible : Visibility.Collapsed;
      minimizeButton.Visibility = minimizeBox ? Visibility.Visible : Visibility.Collapsed;
      maximizeButton.Visibility = maximizeBox && sizable ? Visibility.Visible : Visibility.Collapsed;
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      // Windows places a maximized window of this kind with its resize frame off the screen.
      if (e.Property == WindowStateProperty)
        layout.Margin = WindowState == WindowState.Maximized ? SystemParameters.WindowResizeBorderThickness : new Thickness(0);
    }

    private Button AddCaptionButton(string glyph, Action click)
    {
      var button = new Button { Content = glyph, Width = 46, Background = Brushes.Transparent, BorderThickness = new Thickness(0), Focusable = false };
      // Inside the caption area WindowChrome takes mouse input to drag the window; this lets the
      // button receive its own clicks.
      WindowChrome.SetIsHitTestVisibleInChrome(button, true);
      button.Click += (s, e) => click();
      DockPanel.SetDock(button, Dock.Right);
      titleBar.Children.Add(button);
      return button;
    }

    public ChromeWindow()
    {
      WindowStyle = WindowStyle.None;
      WindowChrome.SetWindowChrome(this, chrome);
      SetResourceReference(BackgroundProperty, SystemColors.ControlBrushKey);
      SetResourceReference(BorderBrushProperty, SystemColors.ActiveBorderBrushKey);

      // Buttons docked right stack leftward in the order they are added, so close sits rightmost,
      // then maximize, then minimize.
      AddCaptionButton("\u2715", Close);
      maximizeButton = AddCaptionButton("\u25A1", () => WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized);
      minimizeButton = AddCaptionButton("\u2013", () => WindowState = WindowState.Minimized);
      // These bindings keep the icon image and the title text following the window's Icon and
      // Title.
      icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon)) { Source = this });
      DockPanel.SetDock(icon, Dock.Left);
      titleBar.Children.Add(icon);
      var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
      title.SetBinding(TextBlock.TextProperty, new Binding(nameof(Title)) { Source = this });
      // The title is added last with no dock, so as the panel's last child it fills the space
      // between the icon and the buttons.
      titleBar.Children.Add(title);

      DockPanel.SetDock(titleBar, Dock.Top);
      layout.Children.Add(titleBar);
      layout.Children.Add(ContentControl);
      Content = layout;
      UpdateStyle();
    }
  }
}
