/*
 * Wraps a WPF Window rather than deriving from it, and maps WinForms-style form properties, events
 * and show/close calls onto that window. The constructor picks a chrome window or a system window
 * from the static UseCustomWindowChrome flag. It then routes the window's Loaded, Closing, Closed,
 * StateChanged and SourceInitialized events into the form's own events and a message hook, and
 * installs DPI rescaling. Position and size values pass through DpiScale: it multiplies window
 * units on the way out and divides on the way in. Show and ShowDialog place the window from
 * StartPosition and raise Load before it appears, and Shown follows from Loaded. Closing runs
 * FormClosing, then FormClosed and Closed, after which IsDisposed reports true.
 */
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace System.Windows.Forms
{
  /// <summary>
  /// Instead of inheritance from the <b>System.Windows.Window</b> class, this WinForms-compatible class contains
  /// the <b>Window</b> object, and all Form's functions just refer to this window.
  /// </summary>
  /// <remarks>
  /// When dealing with the integrated designers for FastReport, it is desirable to design reports, previews, etc. both
  /// for WinForms and WPF front ends. As a result, this class could be used to build WPF windows on the basis of forms.
  /// </remarks>
  public class Form : ContainerControl, IWin32Window
  {
    /// <summary>
    /// Set only in OnFormClosed, so a form whose window has closed reports IsDisposed even if
    /// Dispose was never called.
    /// </summary>
    private bool isDisposed;
    /// <summary>
    /// True only while the window's Closing handler runs; the DialogResult setter checks it so that
    /// setting a result during FormClosing does not call window.Close again.
    /// </summary>
    private bool isClosing;
    /// <summary>
    /// Written by Show (false) and ShowDialog (true); the StateChanged handler reads it to decide
    /// whether minimizing this form also minimizes the application's main window.
    /// </summary>
    private bool isModal;

    /// <summary>
    /// Gets or sets a value that determines whether new forms use a custom window chrome.
    /// </summary>
    public static bool UseCustomWindowChrome;

    /// <summary>
    /// Backing value returned by ShowDialog; the Closing handler resets it to None when closing is
    /// cancelled.
    /// </summary>
    private DialogResult dialogResult;
    private Icon icon;
    private Button acceptButton;
    private Button cancelButton;

    /// <summary>
    /// Gets the WPF window.
    /// </summary>
    public Window window { get; }

    /// <summary>
    /// Gets a value that determines whether the form has a custom window chrome.
    /// </summary>
    /// <seealso cref="UseCustomWindowChrome"/>
    public bool IsCustomWindowChrome => window is CustomControls.ChromeWindow;

    /// <summary>
    /// Gets or sets the dialog result. Calls the <b>Close</b> method as required.
    /// </summary>
    public DialogResult DialogResult
    {
      get => dialogResult;
      set
      {
        // Any value other than None closes the window, which ends a running ShowDialog and makes
        // it return this value; skipping Close while isClosing avoids re-entering Close from
        // inside the Closing handler.
        dialogResult = value;
        if (value != DialogResult.None && !isClosing)
          window.Close();
      }
    }

    /// <inheritdoc/>
    public override string Text
    {
      get => window.Title;
      set
      {
        window.Title = value;
        base.Text = value;
      }
    }

    /// <inheritdoc/>
    public override int Left
    {
      // Window coordinates are in WPF units and are scaled by DpiScale, then truncated; with
      // DpiScale 1.5, a window Left of 100 reads as 150, and setting 150 writes 100 back.
      get => (int)(window.Left * DpiScale);
      set => window.Left = value / DpiScale;
    }

    /// <inheritdoc/>
    public override int Top
    {
      get => (int)(window.Top * DpiScale);
      set => window.Top = value / DpiScale;
    }

    /// <summary>
    /// Gets or sets the client area size.
    /// </summary>
    public override System.Drawing.Size ClientSize
    {
      get
      {
        // ClientSizeDelta is the non-client extra reported by the window; for a 400x300 form with
        // a delta of 16x39 the client size is 384x261, and the setter adds the same delta back to
        // get the outer size.
        var clientSizeDelta = ((IForm)window).ClientSizeDelta;
        return new System.Drawing.Size(Width - clientSizeDelta.Width, Height - clientSizeDelta.Height);
      }
      set
      {
        var clientSizeDelta = ((IForm)window).ClientSizeDelta;
        Width = value.Width + clientSizeDelta.Width;
        Height = value.Height + clientSizeDelta.Height;
      }
    }

    /// <summary>
    /// Gets or sets the form window border style.
    /// </summary>
    /// <seealso cref="ShowIcon"/>
    /// <seealso cref="ShowInTaskbar"/>
    /// <seealso cref="CenterScreen"/>
    public FormBorderStyle FormBorderStyle
    {
      // Border style, the box buttons and icon visibility are delegated to the IForm
      // implementation of whichever window type the constructor created.
      get => ((IForm)window).FormBorderStyle;
      set => ((IForm)window).FormBorderStyle = value;
    }

    /// <summary>
    /// Gets or sets a value that determines whether the Maximize button of window is displayed.
    /// </summary>
    public bool MaximizeBox
    {
      get => ((IForm)window).MaximizeBox;
      set => ((IForm)window).MaximizeBox = value;
    }

    /// <summary>
    /// Gets or sets a value that determines whether the Minimize button of window is displayed.
    /// </summary>
    public bool MinimizeBox
    {
      get => ((IForm)window).MinimizeBox;
      set => ((IForm)window).MinimizeBox = value;
    }

    /// <summary>
    /// Gets or sets a value that determines whether the form will receive key events. Fake-property, not used in WPF version.
    /// </summary>
    public bool KeyPreview { get; set; }

    /// <summary>
    /// Gets or sets a value that determines whether the form will display a title icon in its caption.
    /// </summary>
    public bool ShowIcon
    {
      get => ((IForm)window).ShowIcon;
      set => ((IForm)window).ShowIcon = value;
    }

    /// <summary>
    /// Gets or sets the form that is the MDI parent of the current child form. Fake-property, not used in WPF version.
    /// </summary>
    public Form MdiParent { get; set; }

    /// <summary>
    /// Gets or sets the window's icon.
    /// </summary>
    public Icon Icon
    {
      get => icon;
      set
      {
        icon = value;
        // The drawing Icon is kept for the getter, while the window receives the image converted
        // by Helper.GetIcon.
        window.Icon = Helper.GetIcon(icon);
      }
    }

    /// <summary>
    /// Gets or sets whether the window is topmost.
    /// </summary>
    public bool TopMost
    {
      get => window.Topmost;
      set => window.Topmost = value;
    }

    /// <summary>
    /// Gets or sets whether the form will display in the Windows taskbar.
    /// </summary>
    /// <seealso cref="CenterScreen"/>
    public bool ShowInTaskbar
    {
      get => window.ShowInTaskbar;
      set => window.ShowInTaskbar = value;
    }

    /// <summary>
    /// Gets or sets the starting position of a form at run time.
    /// </summary>
    public FormStartPosition StartPosition { get; set; }

    /// <summary>
    /// Gets or sets the button that will be clicked when the user presses the ENTER key.
    /// </summary>
    public Button AcceptButton
    {
      get => acceptButton;
      set
      {
        // Keeps IsDefault on one button at a time: the previous accept button is cleared before
        // the new one is marked, and assigning the current button again does nothing; each
        // Button's control must be a WPF Button for the as cast to succeed.
        if (value != acceptButton)
        {
          if (acceptButton != null)
            (acceptButton.control as System.Windows.Controls.Button).IsDefault = false;
          if (value != null)
            (value.control as System.Windows.Controls.Button).IsDefault = true;
          acceptButton = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the button that will be clicked when the user presses the ESC key.
    /// </summary>
    public Button CancelButton
    {
      get => cancelButton;
      set
      {
        // Same pattern as AcceptButton, but with WPF's IsCancel, which WPF triggers on Esc.
        if (value != cancelButton)
        {
          if (cancelButton != null)
            (cancelButton.control as System.Windows.Controls.Button).IsCancel = false;
          if (value != null)
            (value.control as System.Windows.Controls.Button).IsCancel = true;
          cancelButton = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the form owner window object.
    /// </summary>
    public Form Owner
    {
      // The owner Form is recovered from the owner window's Tag, so an owner window whose Tag
      // holds no Form, such as one picked by ShowDialog, reads as null here.
      get => window.Owner?.Tag as Form;
      set => window.Owner = value?.window;
    }

    /// <summary>
    /// Gets or sets the currently active control on the form.
    /// </summary>
    public Control ActiveControl
    {
      get
      {
        // The focused element of the window's focus scope is mapped back to its wrapper through
        // Tag; this is null when focus is on something that is not a WPF Control or has no wrapper
        // in its Tag.
        return (FocusManager.GetFocusedElement(window) as System.Windows.Controls.Control)?.Tag as Control;
      }
      set
      {
        // Assigning null leaves focus where it is.
        if (value != null)
          value.Focus();
      }
    }

    /// <summary>
    /// Gets or sets the window state.
    /// </summary>
    public FormWindowState WindowState
    {
      // Both directions cast by numeric value, so the members of FormWindowState must keep the
      // order of WPF's WindowState.
      get => (FormWindowState)window.WindowState;
      set => window.WindowState = (System.Windows.WindowState)value;
    }

    /// <summary>
    /// Gets a value indicating whether the window is disposed.
    /// </summary>
    public bool IsDisposed => isDisposed;

    /// <summary>
    /// Gets the window handle.
    /// </summary>
    public IntPtr Handle => new WindowInteropHelper(window).EnsureHandle();

    /// <summary>
    /// Gets the display rectangle. This is a client area excluding scrollbars, toolbar etc.
    /// </summary>
    public override Rectangle DisplayRectangle => new Rectangle(new System.Drawing.Point(0, 0), ClientSize);

    /// <summary>
    /// Occurs when the form is first displayed.
    /// </summary>
    public event EventHandler Load;

    /// <summary>
    /// Occurs when the form is displayed for the first time.
    /// </summary>
    public event EventHandler Shown;

    /// <summary>
    /// Occurs when the form is closed.
    /// </summary>
    public event EventHandler Closed;

    /// <summary>
    /// Occurs when the form is being closed.
    /// </summary>
    public event FormClosingEventHandler FormClosing;

    /// <summary>
    /// Occurs after a form has closed.
    /// </summary>
    public event FormClosedEventHandler FormClosed;

    /// <summary>
    /// Centers the form in the work area of the monitor under the mouse pointer and rescales its
    /// size by that monitor's DPI over DeviceDpi; a 600x400 form at DeviceDpi 96 on a 144 dpi
    /// monitor becomes 900x600 and is placed at left + (areaWidth - 900) / 2.
    /// </summary>
    private void CenterWindowOnScreen()
    {
      // find which monitor the mouse is at
      var monitorHandle = NativeMethods.GetCurrentMonitorFromMousePosition();

      // get the work area of that monitor
      var monitorBounds = NativeMethods.WorkAreaBoundsForMonitor(monitorHandle);

      // get the DPI ratio for the monitor
      var dpiRatio = (float)NativeMethods.GetDpiForMonitor(monitorHandle) / DeviceDpi;

      // calulate the view size on that monitor's DPI.
      int refWidth = (int)(Width * dpiRatio);
      int refHeight = (int)(Height * dpiRatio);

      // center the view on the monitor
      MoveWindow(
          monitorBounds.left + (monitorBounds.Width - refWidth) / 2,
          monitorBounds.top + (monitorBounds.Height - refHeight) / 2,
          refWidth,
          refHeight);

    }

    /// <summary>
    /// Does nothing without an owner Form; the offset is computed in form units and divided by the
    /// owner's DpiScale; an owner at Left 100, width 800, with a form width of 400 gives 300, which
    /// becomes window.Left 200 when the owner's DpiScale is 1.5.
    /// </summary>
    private void CenterWindowOnParent()
    {
      if (Owner != null)
      {
        window.Left = (Owner.Left + (Owner.Width - Width) / 2) / Owner.DpiScale;
        window.Top = (Owner.Top + (Owner.Height - Height) / 2) / Owner.DpiScale;
      }
    }

    private void SetWindowPosition()
    {
      // Start positions other than CenterScreen and CenterParent leave the window wherever it
      // already is.
      if (StartPosition == FormStartPosition.CenterScreen)
      {
        CenterWindowOnScreen();
      }
      else if (StartPosition == FormStartPosition.CenterParent)
      {
        CenterWindowOnParent();
      }
    }

    /// <summary>
    /// Raises the <b>Load</b> event.
    /// </summary>
    protected virtual void OnLoad(EventArgs e)
    {
      Load?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <b>Shown</b> event.
    /// </summary>
    protected virtual void OnShown(EventArgs e)
    {
      Shown?.Invoke(this, e);
    }

    /// <inheritdoc/>
    protected virtual void OnFormClosing(FormClosingEventArgs e)
    {
      FormClosing?.Invoke(this, e);
    }

    /// <inheritdoc/>
    protected virtual void OnFormClosed(FormClosedEventArgs e)
    {
      // FormClosed is raised before Closed, and only then is the form marked disposed; the
      // constructor routes the window's Closed event here.
      FormClosed?.Invoke(this, e);
      OnClosed(EventArgs.Empty);
      isDisposed = true;
    }

    /// <summary>
    /// Raises the <b>Closed</b> event.
    /// </summary>
    protected virtual void OnClosed(EventArgs e)
    {
      Closed?.Invoke(this, e);
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
      // Disposing also closes the wrapped window, which goes through the Closing and Closed
      // handlers set up in the constructor.
      base.Dispose(disposing);
      if (disposing)
      {
        window.Close();
      }
    }

    /// <inheritdoc/>
    public override void ResumeLayout(bool resume)
    {
      // Scales the controls by DeviceDpi over the design-time AutoScaleDimensions width, in both
      // Dpi and Font modes; with the 96 baseline and a 144 dpi device the factor is 1.5, and at 96
      // dpi no scaling runs.
      float dpiScale = DeviceDpi / AutoScaleDimensions.Width;
      if ((this.AutoScaleMode == AutoScaleMode.Dpi || this.AutoScaleMode == AutoScaleMode.Font) && (dpiScale != 1))
      {
        Scale(dpiScale, dpiScale);
      }

      base.ResumeLayout(resume);
      // Runs after base.ResumeLayout so that the content is arranged with the already scaled
      // sizes.
      UpdateLayout();
    }

    /// <inheritdoc/>
    public void Show()
    {
      // The window is positioned and Load is raised before it appears; Shown is raised later from
      // the window's Loaded event.
      SetWindowPosition();
      OnLoad(EventArgs.Empty);
      isModal = false;
      window.Show();
    }

    /// <inheritdoc/>
    public void Show(IWin32Window owner)
    {
      // An owner that is not a Form becomes a null owner.
      Owner = owner as Form;
      Show();
    }

    /// <inheritdoc/>
    public DialogResult ShowDialog()
    {
      // Without an owner Form, the currently active visible window other than this one becomes the
      // WPF owner, so the dialog stays in front of it.
      if (Owner == null)
      {
        var parent = NativeMethods.ActiveWindow();
        if (parent != null && parent != window && parent.IsVisible)
          window.Owner = parent;
      }

      SetWindowPosition();
      OnLoad(EventArgs.Empty);
      isModal = true;
      // Blocks until the window closes; the returned value comes from DialogResult rather than
      // from WPF's result, so closing without setting it returns whatever it held before, None on
      // a fresh form.
      window.ShowDialog();
      return DialogResult;
    }

    /// <inheritdoc/>
    public DialogResult ShowDialog(IWin32Window owner)
    {
      Owner = owner as Form;
      return ShowDialog();
    }

    /// <inheritdoc/>
    public void Close()
    {
      // Goes through the Closing handler, so a FormClosing handler can cancel it.
      window.Close();
    }

    /// <inheritdoc/>
    public void Hide()
    {
      // Only hides the window; no closing events fire, and the form stays usable.
      window.Hide();
    }

    /// <summary>
    /// Called when the form is moved to a monitor with a different dpi setting.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Arguments.</param>
    protected virtual void OnDpiChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Depth-first, pre-order walk: the action sees the given control first, then each child before
    /// that child's own children.
    /// </summary>
    private void EnumControls(Control control, Action<Control> action)
    {
      action.Invoke(control);
      foreach (Control c in control.Controls) EnumControls(c, action);
    }

    /// <summary>
    /// Sets the control bounds to the specified location and size.
    /// </summary>
    /// <param name="rect">Rectangle that defines the control bounds.</param>
    public void MoveWindow(Rectangle rect)
    {
      MoveWindow(rect.Left, rect.Top, rect.Width, rect.Height);
    }

    /// <summary>
    /// Sets the control bounds to the specified location and size.
    /// </summary>
    /// <param name="left">The left position.</param>
    /// <param name="top">The top position.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public void MoveWindow(int left, int top, int width, int height)
    {
      // After the native move, Width and Height are read back from the size the window actually
      // took, scaled by DpiScale and truncated.
      NativeMethods.MoveWindow(this, new Rectangle(left, top, width, height));
      Width = (int)(window.Width * DpiScale);
      Height = (int)(window.Height * DpiScale);
    }

    /// <summary>
    /// Sets the window size to match the dpi of a target visual.
    /// </summary>
    /// <param name="left">Left position.</param>
    /// <param name="top">Top position.</param>
    /// <param name="target">Target visual.</param>
    public void MoveWindow(int left, int top, Visual target)
    {
      // Resuming between the two suspends flushes any pending layout, including the auto-scaling
      // in ResumeLayout, before layout is held again for the move.
      SuspendLayout();
      ResumeLayout(false);
      SuspendLayout();
      // Ratio of the target's DPI scale to this form's; with 1.5 over 1.0, a 400x300 form is moved
      // at 600x450.
      double dpiScaleRatio = Helper.GetDpiScale(target) / DpiScale;
      NativeMethods.MoveWindow(this, new Rectangle(left, top,
        (int)(Width * dpiScaleRatio),
        (int)(Height * dpiScaleRatio)));
      // Setting AutoScaleDimensions to DeviceDpi times the ratio keeps later ResumeLayout calls
      // from scaling the controls again for the new DPI.
      AutoScaleDimensions = new SizeF((int)(DeviceDpi * dpiScaleRatio), (int)(DeviceDpi * dpiScaleRatio));
      // The base ResumeLayout is called directly, so this class's DPI auto-scaling is skipped
      // here.
      base.ResumeLayout(false);
      // Every control except the form itself gets AfterDpiChange with a factor of 1, in
      // parent-before-child order.
      EnumControls(this, (c) => { if (c != this) c.AfterDpiChange(1); });
    }

    /// <summary>
    /// Handles only horizontal wheel messages: the element under the mouse is mapped to its wrapper
    /// through Tag, which receives the raw wParam; handled is never set, so the message also
    /// continues through the other hooks.
    /// </summary>
    private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      if (msg == Helper.WM_MOUSEHWHEEL)
      {
        if (Mouse.DirectlyOver is FrameworkElement fe && fe.Tag is Control c)
        {
          c.DoMouseHWheel(wParam);
        }

        return new IntPtr(1);
      }

      return IntPtr.Zero;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Form"/> class.
    /// </summary>
    public Form()
    {
      // The static flag is read once per form, so changing UseCustomWindowChrome later affects
      // only forms created afterwards.
      window = UseCustomWindowChrome ? new CustomControls.ChromeWindow() : new SystemWindow();
      var content = ((IForm)window).ContentControl;
      SetContentControl(window, content);
      // Reruns layout whenever the content area resizes, so child controls follow window resizes.
      content.SizeChanged += (s, e) => UpdateLayout();

      window.UseLayoutRounding = true;
      window.Loaded += (sender, e) => OnShown(e);
      // Every close, whether from Close, DialogResult or the user, is reported as UserClosing; on
      // cancel DialogResult is reset to None, and isClosing is still true at that point, so the
      // reset does not trigger another Close.
      window.Closing += (sender, e) =>
      {
        isClosing = true;
        var args = new FormClosingEventArgs(CloseReason.UserClosing, false);
        OnFormClosing(args);
        e.Cancel = args.Cancel;
        if (e.Cancel)
          DialogResult = DialogResult.None;
        isClosing = false;
      };
      window.Closed += (sender, e) => OnFormClosed(new FormClosedEventArgs(CloseReason.UserClosing));

      window.StateChanged += (s, e) =>
      {
        // Minimizing a modal form that has no taskbar button also minimizes the application's main
        // window.
        if (window.WindowState == System.Windows.WindowState.Minimized && isModal && !ShowInTaskbar)
          System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Minimized;
      };

      // The message hook needs a native handle, and HwndSource.FromHwnd can find one only once
      // SourceInitialized has fired.
      window.SourceInitialized += (s, e) =>
      {
        HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(window).Handle);
        source.AddHook(WindowProc);
      };

      // OnDpiChanged is passed as the callback for DPI changes.
      DpiRescaler.Install(window, this, container, OnDpiChanged);

      // 96 is the design-time baseline that ResumeLayout divides DeviceDpi by.
      AutoScaleDimensions = new SizeF(96f, 96f);
      BackColor = System.Drawing.SystemColors.Control;
    }
  }
}
