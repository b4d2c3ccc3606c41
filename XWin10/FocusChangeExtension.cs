/*
 * Lets XAML drive keyboard focus through a bindable attached bool: when the value changes to true
 * the element receives focus, and a change to false does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
  public static class FocusChangeExtension
  {
    public static readonly DependencyProperty IsFocusedProperty =
      DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusChangeExtension),
      new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

    public static bool GetIsFocused(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsFocusedProperty);
    }

    public static void SetIsFocused(DependencyObject obj, bool value)
    {
      obj.SetValue(IsFocusedProperty, value);
    }

    private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var uie = (UIElement)d;
      // The callback runs only on an actual change, so setting true while already true does not
      // refocus; the value must pass through false first.
      if ((bool)e.NewValue)
      {
        uie.Focus(); // Don’t care about false values.
      }
    }
  }
}
