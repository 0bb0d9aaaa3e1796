/*
 * Provides the context menu form of ToolStripDropDown: CreatePopup supplies a PopupWrapper that
 * drives a CustomControls.ContextMenuStrip. The wrapper passes open state, placement, offsets and
 * child controls straight to that menu. It re-raises the menu's Opened and Closed events with
 * itself as sender and copies renderer colours into the menu's resources. Clicks reported through
 * DoItemClicked surface as ItemClicked.
 */
using SWControls = System.Windows.Controls;

namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a shortcut context menu.
  /// </summary>
  public class ContextMenuStrip : ToolStripDropDown
  {
    #region Properties
    /// <summary>
    /// Gets or sets a value that determines if the menu will enable Quick Access Toolbar.
    /// </summary>
    public bool EnableQuickAccessToolbar { get; set; }

    #endregion


    #region Methods

    /// <inheritdoc/>
    protected internal override void ApplyStyle(ToolStripProfessionalRenderer r)
    {
      // Hands the renderer to the popup instead of styling this object itself.
      Popup.ApplyStyle(r);
    }

    internal void DoItemClicked(ToolStripMenuItem sender)
    {
      ItemClicked?.Invoke(this, new ToolStripItemClickedEventArgs(sender));
    }

    /// <summary>
    /// Occurs when contex menu item is clicked.
    /// </summary>
    public event ToolStripItemClickedEventHandler ItemClicked;
    #endregion
    #region Internal methods
    private class PopupWrapper : IPopupWrapper
    {
      CustomControls.ContextMenuStrip menu;
      ContextMenuStrip owner;
      public bool IsOpen
      {
        get
        {
          return menu.IsOpen;
        }
        set
        {
          // The flag is copied on every open or close, so a change to EnableQuickAccessToolbar
          // takes effect the next time the menu opens.
          menu.EnableQuickAccessToolbar = owner.EnableQuickAccessToolbar;
          menu.SetIsOpen(value);
        }
      }

      public SWControls.Primitives.PlacementMode Placement { get => menu.Placement; set => menu.Placement = value; }
      public UIElement PlacementTarget { get => menu.PlacementTarget; set => menu.PlacementTarget = value; }
      public double HorizontalOffset { get => menu.HorizontalOffset; set => menu.HorizontalOffset = value; }
      public double VerticalOffset { get => menu.VerticalOffset; set => menu.VerticalOffset = value; }

      public event EventHandler Opened;
      public event EventHandler Closed;

      public void AddChild(Control child)
      {
        menu.Items.Add(child.control);
      }

      public void RemoveChild(Control child)
      {
        menu.Items.Remove(child.control);
      }

      public void SetChildIndex(Control child, int index)
      {
        // Unlike ContainerControl, the index is used as given, with no reversal.
        menu.Items.Insert(index, child.control);
      }

      public void ApplyStyle(ToolStripProfessionalRenderer r)
      {
        // The colours go into the menu's own Resources under fixed keys, so they are scoped to
        // this menu.
        menu.Resources["Menu.Static.Background"] = r.MenuStaticBackground;
        menu.Resources["Menu.Static.Border"] = r.MenuStaticBorder;
        menu.Resources["Menu.Static.Foreground"] = r.Foreground;
        menu.Resources["Menu.Disabled.Foreground"] = r.DisabledForeground;
        menu.Resources["Menu.Margin.Background"] = r.MenuMarginBackground;
        menu.Resources["Menu.QAT.Background"] = r.MenuQATBackground;
      }

      public void FixupDpi()
      {
        // With a placement target, the font is set with that target's DPI scale; otherwise the
        // overload without a scale is used.
        if (menu.PlacementTarget != null)
          Helper.SetFont(menu, Helper.GetDpiScale(menu.PlacementTarget), owner.Font);
        else
          Helper.SetFont(menu, owner.Font);
      }

      public PopupWrapper(ContextMenuStrip owner)
      {
        menu = new CustomControls.ContextMenuStrip();
        this.owner = owner;
        // Tag points back to the Windows Forms menu, so code that holds only the WPF menu can
        // reach it.
        menu.Tag = owner;
        menu.Opened += (s, e) => Opened?.Invoke(this, EventArgs.Empty);
        menu.Closed += (s, e) => Closed?.Invoke(this, EventArgs.Empty);
      }
    }

    internal override IPopupWrapper CreatePopup()
    {
      return new PopupWrapper(this);
    }
    #endregion

    /// <inheritdoc/>
    public ContextMenuStrip() : base()
    {
      // Quick Access Toolbar support is on unless it is turned off.
      EnableQuickAccessToolbar = true;
    }

    /// <inheritdoc cref="ContextMenuStrip()"/>
    /// <param name="container">Container.</param>
    public ContextMenuStrip(ComponentModel.IContainer container) : this()
    {
    }
  }
}
