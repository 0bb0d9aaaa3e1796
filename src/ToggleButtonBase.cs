/*
 * Base class for buttons that keep a checked state over a WPF ToggleButton. A derived class hands
 * its toggle button to SetControl; Checked and CheckState read and write the button's IsChecked,
 * where null stands for the indeterminate state. The WPF Checked, Unchecked and Indeterminate
 * events of the button itself, not those bubbling from an inner button of its template, raise
 * CheckStateChanged on every change and CheckedChanged only when Checked changes.
 */
using SWPrimitives = System.Windows.Controls.Primitives;

namespace System.Windows.Forms
{
  /// <summary>
  /// Base class for buttons with a checked state.
  /// </summary>
  public class ToggleButtonBase : ButtonBase
  {
    #region Fields
    private SWPrimitives.ToggleButton toggleButton;
    private bool lastChecked;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets a value indicating whether the button is checked; indeterminate counts as checked.
    /// </summary>
    public bool Checked
    {
      get { return toggleButton.IsChecked != false; }
      set { toggleButton.IsChecked = value; }
    }

    /// <summary>
    /// Gets or sets the state of the button.
    /// </summary>
    public CheckState CheckState
    {
      get
      {
        switch (toggleButton.IsChecked)
        {
          case true: return CheckState.Checked;
          case false: return CheckState.Unchecked;
          default: return CheckState.Indeterminate;
        }
      }
      set
      {
        toggleButton.IsChecked = value == CheckState.Checked ? true : value == CheckState.Unchecked ? (bool?)false : null;
      }
    }
    #endregion

    #region Events
    /// <summary>
    /// Occurs when the value of the <see cref="Checked"/> property changes.
    /// </summary>
    public event EventHandler CheckedChanged;

    /// <summary>
    /// Occurs when the value of the <see cref="CheckState"/> property changes.
    /// </summary>
    public event EventHandler CheckStateChanged;
    #endregion

    #region Methods
    /// <summary>
    /// Raises the <see cref="CheckedChanged"/> event.
    /// </summary>
    protected virtual void OnCheckedChanged(EventArgs e)
    {
      CheckedChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="CheckStateChanged"/> event.
    /// </summary>
    protected virtual void OnCheckStateChanged(EventArgs e)
    {
      CheckStateChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Initializes wpf toggle button control. Should be called in derived classes constructor.
    /// </summary>
    protected void SetControl(SWPrimitives.ToggleButton control)
    {
      base.SetControl(control);
      toggleButton = control;
      lastChecked = Checked;
      RoutedEventHandler changed = (sender, e) =>
      {
        if (e.OriginalSource == control)
          OnStateChanged();
      };
      control.Checked += changed;
      control.Unchecked += changed;
      control.Indeterminate += changed;
    }

    private void OnStateChanged()
    {
      if (Checked != lastChecked)
      {
        lastChecked = Checked;
        OnCheckedChanged(EventArgs.Empty);
      }
      OnCheckStateChanged(EventArgs.Empty);
    }
    #endregion
  }
}
