using System.Linq;
using System.Windows;

namespace MineVo.UI
{
    /// <summary>A message box owned by the active window of the application.</summary>
    public static class XMessageBox
    {
        public static MessageBoxResult Show(string text, string caption = "", MessageBoxButton button = MessageBoxButton.OK)
        {
            Window owner = Application.Current == null ? null
                : Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            return owner == null ? MessageBox.Show(text, caption, button) : MessageBox.Show(owner, text, caption, button);
        }
    }

    /// <summary>The option buttons of the exam window's choice questions.</summary>
    public class XRadioButton : System.Windows.Controls.RadioButton { }

    public class XCheckBox : System.Windows.Controls.CheckBox { }
}
