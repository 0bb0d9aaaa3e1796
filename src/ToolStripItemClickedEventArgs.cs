namespace System.Windows.Forms
{
  /// <summary>
  /// Provides data for the ItemClicked event.
  /// </summary>
  public class ToolStripItemClickedEventArgs : EventArgs
  {
    public ToolStripMenuItem ClickedItem { get; }

    public ToolStripItemClickedEventArgs(ToolStripMenuItem clickedItem)
    {
      ClickedItem = clickedItem;
    }
  }

  /// <summary>
  /// Represents the method that handles an ItemClicked event.
  /// </summary>
  public delegate void ToolStripItemClickedEventHandler(object sender, ToolStripItemClickedEventArgs e);
}
