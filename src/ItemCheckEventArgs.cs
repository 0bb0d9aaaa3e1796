namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the ItemCheck event.
  /// </summary>
  public class ItemCheckEventArgs : EventArgs
  {
    public int Index { get; }
    public CheckState NewValue { get; }
    public CheckState CurrentValue { get; }

    public ItemCheckEventArgs(int index, CheckState newCheckValue, CheckState currentValue)
    {
      Index = index;
      NewValue = newCheckValue;
      CurrentValue = currentValue;
    }
  }

  /// <summary>
  /// Represents the method that handles an ItemCheck event.
  /// </summary>
  public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);
}
