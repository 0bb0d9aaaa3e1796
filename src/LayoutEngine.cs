/*
 * Lays out the children of one control. Control passes a transaction when its size changes (with
 * the pixel delta, before its own size fields change) and when a child is added or removed or a
 * child's Dock changes (without a delta). Anchored children move or stretch by the delta, then
 * docked children are placed from the last in the collection to the first inside the display
 * rectangle less Padding. DefaultPadding only shrinks that area: the WPF chrome that it stands for,
 * such as a group box header, already offsets the content. While layout is suspended the deltas
 * are summed and applied once on resume.
 */
using System.Drawing;

namespace System.Windows.Forms
{
  internal class LayoutEngine
  {
    private readonly Control owner;
    private int suspendCount;
    private bool pending;
    private bool busy;
    private int pendingDx;
    private int pendingDy;

    public LayoutEngine(Control owner)
    {
      this.owner = owner;
    }

    public void AddTransaction()
    {
      AddTransaction(0, 0);
    }

    public void AddTransaction(int dx, int dy)
    {
      if (suspendCount > 0)
      {
        pending = true;
        pendingDx += dx;
        pendingDy += dy;
        return;
      }
      // The owner's size fields still hold the old size, so the dock area grows by the delta. An
      // owner that had no width or height yet, such as a form before its first size, anchors nothing.
      Layout(dx == 0 || owner.Width == 0 ? 0 : dx, dy == 0 || owner.Height == 0 ? 0 : dy, dx, dy);
    }

    public void SuspendLayout()
    {
      suspendCount++;
    }

    /// <summary>
    /// On the last resume, true applies what was queued; false drops the queued deltas and leaves
    /// the caller to request a fresh layout.
    /// </summary>
    public void ResumeLayout(bool performLayout)
    {
      if (suspendCount > 0)
        suspendCount--;
      if (suspendCount > 0)
        return;
      int dx = pendingDx, dy = pendingDy;
      bool run = pending && performLayout;
      pending = false;
      pendingDx = pendingDy = 0;
      // By now the owner has its new size, so only the anchors take the summed delta, unless the
      // owner's size before it was 0.
      if (run)
        Layout(dx == 0 || owner.Width == dx ? 0 : dx, dy == 0 || owner.Height == dy ? 0 : dy, 0, 0);
    }

    private void Layout(int dx, int dy, int growX, int growY)
    {
      if (busy || owner.Controls == null)
        return;
      busy = true;
      try
      {
        if (dx != 0 || dy != 0)
          Anchor(dx, dy);
        Dock(growX, growY);
      }
      finally
      {
        busy = false;
      }
    }

    private void Anchor(int dx, int dy)
    {
      foreach (Control child in owner.Controls)
      {
        if (child.Dock != DockStyle.None)
          continue;
        AnchorStyles anchor = child.Anchor;
        if (dx != 0)
        {
          if ((anchor & AnchorStyles.Right) != 0 && (anchor & AnchorStyles.Left) != 0)
            child.Width += dx;
          else if ((anchor & AnchorStyles.Right) != 0)
            child.Left += dx;
          else if ((anchor & AnchorStyles.Left) == 0)
            child.Left += dx / 2;
        }
        if (dy != 0)
        {
          if ((anchor & AnchorStyles.Bottom) != 0 && (anchor & AnchorStyles.Top) != 0)
            child.Height += dy;
          else if ((anchor & AnchorStyles.Bottom) != 0)
            child.Top += dy;
          else if ((anchor & AnchorStyles.Top) == 0)
            child.Top += dy / 2;
        }
      }
    }

    private void Dock(int growX, int growY)
    {
      Rectangle display = owner.DisplayRectangle;
      Padding padding = owner.Padding;
      Padding chrome = owner.DefaultPadding;
      int left = display.Left + padding.Left;
      int top = display.Top + padding.Top;
      int right = display.Right + growX - padding.Right - chrome.Left - chrome.Right;
      int bottom = display.Bottom + growY - padding.Bottom - chrome.Top - chrome.Bottom;

      for (int i = owner.Controls.Count - 1; i >= 0; i--)
      {
        Control child = owner.Controls[i];
        if (!child.Visible)
          continue;
        switch (child.Dock)
        {
          case DockStyle.Top:
            child.Bounds = new Rectangle(left, top, right - left, child.Height);
            top += child.Height;
            break;
          case DockStyle.Bottom:
            child.Bounds = new Rectangle(left, bottom - child.Height, right - left, child.Height);
            bottom -= child.Height;
            break;
          case DockStyle.Left:
            child.Bounds = new Rectangle(left, top, child.Width, bottom - top);
            left += child.Width;
            break;
          case DockStyle.Right:
            child.Bounds = new Rectangle(right - child.Width, top, child.Width, bottom - top);
            right -= child.Width;
            break;
          case DockStyle.Fill:
            child.Bounds = new Rectangle(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
            break;
        }
      }
    }
  }
}
