/*
 * Collects the settings for a new VPN connection. The constructor registers the nine input
 * controls with GlobalConfig.Init, then shows or hides two optional rows based on the initial
 * selections. The two SelectionChanged handlers keep those rows in step afterwards. The Save
 * button passes the same control list, in the same order, to GlobalConfig.Save together with the
 * window's Title and Tag before closing.
 */
using XWin10.Common;
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
  /// <summary>
  /// VPNAddWindow.xaml 的交互逻辑
  /// </summary>
  public partial class VPNAddWindow : Window
  {
    public VPNAddWindow()
    {
      InitializeComponent();
      GlobalConfig.Init(new System.Collections.Generic.List<object>
      {
        cbVPNSupplier,
        cbVPNLinkName,
        tbVPNServerNameOrAddress,
        cbVPNType,
        tbVPNPreSharedKey,
        cbVPNLoginInfoType,
        tbVPNUserName,
        pbVPNPassword,
        cbRemember
      }, false);
      // The type row is shown only for supplier index 0, and the pre-shared key row only for type
      // index 3; for example, type index 2 hides it.
      if (cbVPNSupplier.SelectedIndex == 0)
      {
        tbVPNTypeHeader.Visibility = Visibility.Visible;
        cbVPNType.Visibility = Visibility.Visible;
      }
      else
      {
        tbVPNTypeHeader.Visibility = Visibility.Collapsed;
        cbVPNType.Visibility = Visibility.Collapsed;
      }
      if (cbVPNType.SelectedIndex == 3)
      {
        tbVPNPreSharedKeyHeader.Visibility = Visibility.Visible;
        tbVPNPreSharedKey.Visibility = Visibility.Visible;
      }
      else
      {
        tbVPNPreSharedKeyHeader.Visibility = Visibility.Collapsed;
        tbVPNPreSharedKey.Visibility = Visibility.Collapsed;
      }
    }
    private void cbVPNSupplier_Click(object sender, SelectionChangedEventArgs e)
    {
      // The null checks cover the event firing while InitializeComponent is still creating
      // controls declared later.
      if (tbVPNTypeHeader != null && cbVPNType != null)
      {
        Visibility v = ((ComboBox)sender).SelectedIndex == 0 ? Visibility.Visible : Visibility.Collapsed;
        tbVPNTypeHeader.Visibility = v;
        cbVPNType.Visibility = v;
      }
    }

    private void cbVPNType_Click(object sender, SelectionChangedEventArgs e)
    {
      // Indexes outside 0 to 5, such as -1 when nothing is selected, match no case and leave the
      // key row as it was.
      switch (((ComboBox)sender).SelectedIndex)
      {
        case 3:
          if (tbVPNPreSharedKeyHeader != null && tbVPNPreSharedKey != null)
          {
            tbVPNPreSharedKeyHeader.Visibility = Visibility.Visible;
            tbVPNPreSharedKey.Visibility = Visibility.Visible;
          }
          break;
        case 0:
        case 1:
        case 2:
        case 4:
        case 5:
          if (tbVPNPreSharedKeyHeader != null && tbVPNPreSharedKey != null)
          {
            tbVPNPreSharedKeyHeader.Visibility = Visibility.Collapsed;
            tbVPNPreSharedKey.Visibility = Visibility.Collapsed;
          }
          break;
      }
    }

    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
      // Passes the same nine controls, in the same order as the Init call, plus the window's Title
      // and Tag converted to strings.
      GlobalConfig.Save(new System.Collections.Generic.List<object>
      {
        cbVPNSupplier,
        cbVPNLinkName,
        tbVPNServerNameOrAddress,
        cbVPNType,
        tbVPNPreSharedKey,
        cbVPNLoginInfoType,
        tbVPNUserName,
        pbVPNPassword,
        cbRemember
      }, this.Title.ToString(), this.Tag.ToString(), false);
      this.Close();
    }
    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }
  }
}
