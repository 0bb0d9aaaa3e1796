/*
 * Holds four per-side pixel values with value equality: two paddings are equal only when all four
 * sides match.
 */
namespace System.Windows.Forms
{
  /// <summary>
  /// Represents padding or margin information, in pixels, for each side of a control.
  /// </summary>
  public struct Padding
  {
    public static readonly Padding Empty = new Padding(0);

    public int Left { get; set; }
    public int Top { get; set; }
    public int Right { get; set; }
    public int Bottom { get; set; }

    /// <summary>
    /// Chains to the four-side constructor, so Padding(5) gives Left, Top, Right and Bottom all 5.
    /// </summary>
    public Padding(int all) : this(all, all, all, all)
    {
    }

    public Padding(int left, int top, int right, int bottom)
    {
      Left = left;
      Top = top;
      Right = right;
      Bottom = bottom;
    }

    public static bool operator ==(Padding p1, Padding p2)
    {
      return p1.Left == p2.Left && p1.Top == p2.Top && p1.Right == p2.Right && p1.Bottom == p2.Bottom;
    }

    public static bool operator !=(Padding p1, Padding p2)
    {
      return !(p1 == p2);
    }

    public override bool Equals(object obj)
    {
      return obj is Padding p && this == p;
    }

    public override int GetHashCode()
    {
      // Shifts each side by a different amount before XOR, so Left 1 and Top 1 hash to 1 ^ 256 =
      // 257 rather than cancelling to 0.
      return Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24);
    }
  }
}
