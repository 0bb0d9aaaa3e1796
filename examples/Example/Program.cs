/*
 * Builds one window of sample controls and writes each of their events to the console. Every
 * control is created with its items and a handler, then added to the form. The checked list box is
 * the exception: it goes into the group box, and the group box is added to the form. The context
 * menu is attached to the form rather than added as a control. A WPF Application is created first,
 * and its Run drives the loop once the form is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Example
{
  /// <summary>
  /// A form with one of each control, writing what happens to the console.
  /// </summary>
  static class Program
  {
    [STAThread]
    static void Main()
    {
      var app = new System.Windows.Application();
      var form = new Form { Text = "Example" };

      var label = new Label { Text = "Right-click the form for a menu.", Location = new Point(10, 10) };

      var checkBox = new CheckBox { Text = "Check me", Location = new Point(10, 40) };
      // The handler reads the captured checkBox itself, so it prints the state after the change.
      checkBox.CheckedChanged += (s, e) => Console.WriteLine($"CheckBox checked: {checkBox.Checked}");

      var comboBox = new ComboBox { Location = new Point(10, 70) };
      comboBox.Items.Add("Red");
      comboBox.Items.Add("Green");
      comboBox.Items.Add("Blue");
      comboBox.SelectedIndexChanged += (s, e) => Console.WriteLine($"ComboBox selected: {comboBox.SelectedIndex}");

      var listBox = new ListBox { Location = new Point(10, 100) };
      listBox.Items.Add("One");
      listBox.Items.Add("Two");
      listBox.SelectedIndexChanged += (s, e) => Console.WriteLine($"ListBox selected: {listBox.SelectedIndex}");

      // This Location is inside the group box that the control is added to below, not on the form,
      // so it does not clash with the label's same point.
      var checkedListBox = new CheckedListBox { Location = new Point(10, 10) };
      checkedListBox.Items.Add("Apples");
      checkedListBox.Items.Add("Pears");
      // ItemCheck gives the coming state in NewValue, so the message says what the item becomes
      // rather than what it was.
      checkedListBox.ItemCheck += (s, e) => Console.WriteLine($"Item {e.Index} becomes {e.NewValue}");

      var groupBox = new GroupBox { Text = "Fruit", Location = new Point(200, 10) };
      groupBox.Controls.Add(checkedListBox);

      var scrollBar = new HScrollBar { Location = new Point(10, 200), Maximum = 100 };
      scrollBar.Scroll += (s, e) => Console.WriteLine($"Scroll {e.Type} to {e.NewValue}");

      var menu = new ContextMenuStrip();
      menu.Items.Add(new ToolStripMenuItem("Open"));
      menu.Items.Add(new ToolStripMenuItem("Save"));
      menu.ItemClicked += (s, e) => Console.WriteLine($"Menu item clicked: {e.ClickedItem.Text}");
      // Attaching the menu to the form, instead of adding it as a control, is what lets a
      // right-click on the form open it, as the label says.
      form.ContextMenuStrip = menu;

      form.Controls.Add(label);
      form.Controls.Add(checkBox);
      form.Controls.Add(comboBox);
      form.Controls.Add(listBox);
      form.Controls.Add(groupBox);
      form.Controls.Add(scrollBar);
      form.FormClosing += (s, e) => Console.WriteLine($"Closing: {e.CloseReason}");

      // Show places the window and raises Load; Run then turns the loop until the form closes.
      form.Show();
      app.Run();
    }
  }
}
