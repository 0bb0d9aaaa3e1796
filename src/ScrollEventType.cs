namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies the type of a scroll event. The order is that of WPF's ScrollEventType, which ScrollBar casts from.
  /// </summary>
  public enum ScrollEventType
  {
    EndScroll,
    First,
    LargeDecrement,
    LargeIncrement,
    Last,
    SmallDecrement,
    SmallIncrement,
    ThumbPosition,
    ThumbTrack
  }
}
