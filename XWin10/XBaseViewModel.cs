/*
 * Base class for view models: a derived property setter calls OnPropertyChanged so that bound
 * views re-read that property.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace XWin10
{
  /// <summary>
  /// XBaseViewModel继承自INotifyPropertyChanged可实现绑定属性更改时同步更新视图
  /// </summary>
  public class XBaseViewModel : INotifyPropertyChanged
  {
    /// <summary>
    /// 声明PropertyChangedEventHandler类型的事件PropertyChanged，所有继承XBaseViewModel的类，将来都会有这个PropertyChanged事件。该事件的触发方法是: OnPropertyChanged。
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// 声明OnPropertyChanged方法，作用是当属性更改时，调用OnPropertyChanged方法来唤起PropertyChanged事件
    /// </summary>
    /// <param name="propertyName">propertyName为参数里定义的属性名称</param>
    protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
      // From the setter of a property named Name, CallerMemberName supplies "Name"; when there are
      // no subscribers, the null check skips raising the event.
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
