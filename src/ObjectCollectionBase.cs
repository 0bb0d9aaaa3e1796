/*
 * A list of items that stands on a WPF control's own item list: every read and change goes
 * straight to that list, so the control shows what the collection holds.
 */
using System.Collections;

namespace System.Windows.Forms
{
  /// <summary>
  /// Base of the item collections of list controls.
  /// </summary>
  public class ObjectCollectionBase : IList
  {
    private readonly IList items;

    internal ObjectCollectionBase(IList items)
    {
      this.items = items;
    }

    public object this[int index] { get => items[index]; set => items[index] = value; }
    public int Count => items.Count;
    public bool IsReadOnly => items.IsReadOnly;
    public bool IsFixedSize => items.IsFixedSize;
    object ICollection.SyncRoot => items.SyncRoot;
    bool ICollection.IsSynchronized => items.IsSynchronized;

    public int Add(object item) => items.Add(item);
    public void Insert(int index, object item) => items.Insert(index, item);
    public void Remove(object item) => items.Remove(item);
    public void RemoveAt(int index) => items.RemoveAt(index);
    public void Clear() => items.Clear();
    public bool Contains(object item) => items.Contains(item);
    public int IndexOf(object item) => items.IndexOf(item);
    public void CopyTo(Array array, int index) => items.CopyTo(array, index);
    public IEnumerator GetEnumerator() => items.GetEnumerator();
  }
}
