namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a mouse cursor over the WPF cursor that a control's element is given.
  /// </summary>
  public class Cursor
  {
    internal System.Windows.Input.Cursor cursor;

    /// <summary>
    /// Gets or sets the cursor shown over the whole application; null restores each element's own
    /// cursor.
    /// </summary>
    public static Cursor Current
    {
      get { return current; }
      set
      {
        current = value;
        System.Windows.Input.Mouse.OverrideCursor = value?.cursor;
      }
    }

    private static Cursor current;

    internal Cursor(System.Windows.Input.Cursor cursor)
    {
      this.cursor = cursor;
    }
  }
}
