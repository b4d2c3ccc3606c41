/*
 * Shows a settings-style window where a list of ten titled icons picks the page displayed in
 * pageFrame. A list click clears the frame's back history, then BindData maps the chosen title to
 * a new page instance and navigates to it; the constructor does the same for its title argument.
 * Closing asks for confirmation unless IsSwitchWindows was set, which the home button does before
 * replacing this window with a new MainWindow.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
  /// <summary>
  /// UpdateWindow.xaml 的交互逻辑
  /// </summary>
  public partial class UpdateWindow : Window
  {
    /// <summary>
    /// Set to true only when leaving for another window, so CurrentWindow_Closing skips the exit
    /// prompt.
    /// </summary>
    public bool IsSwitchWindows = false;
    /// <summary>
    /// The default title equals the first list entry's title, so opening without an argument shows
    /// that entry's page.
    /// </summary>
    public UpdateWindow(string title = "Windows更新")
    {
      this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      InitializeComponent();
      // Each Title here must match a case label in BindData exactly, or selecting the item changes
      // the heading but leaves the frame's page unchanged.
      var list = new ObservableCollection<ItemModel>();
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconWindowsUpdate.png", Title = "Windows更新", Text = "" });
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconDeliveryOptimization.png", Title = "传递优化", Text = "" });
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconSecurityCenter.png", Title = "Windows安全中心", Text = "" });
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconBackUp.png", Title = "备份", Text = "" });
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconTroubleshooting.png", Title = "疑难解答", Text = "" });
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconRecovery.png", Title = "恢复", Text = "" });
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconActivate.png", Title = "激活", Text = "" });
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconFindMydevice.png", Title = "查找我的设备", Text = "" });
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconDeveloperOptions.png", Title = "开发者选项", Text = "" });
      list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconWindowsPreviewExperiencePlan.png", Title = "Windows预览体验计划", Text = "" });
      listbox.DataContext = list;
      listbox.DataContext = list;
      BindData(title);
      this.Closing += CurrentWindow_Closing;
    }

    private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
    {
      // Clears the back history and updates the heading from the selection, without navigating.
      this.ClearHistory();
      ItemModel itemModel = (ItemModel)listbox.SelectedItem;
      labelTitle.Text = itemModel.Title;
    }

    private void btnHome_Click(object sender, RoutedEventArgs e)
    {
      // Must be set before Close, since Close raises Closing and that handler reads this flag.
      this.IsSwitchWindows = true;
      MainWindow w = new MainWindow();
      Application.Current.MainWindow = w;
      w.Show();
      this.Close();
    }

    public void ClearHistory()
    {
      // Only back-stack entries are removed; RemoveBackEntry returns null once the back stack is
      // empty, which ends the loop.
      if (this.pageFrame.CanGoBack || this.pageFrame.CanGoForward)
      {
        for (var entry = this.pageFrame.RemoveBackEntry(); entry != null; entry = this.pageFrame.RemoveBackEntry()) ;
      }
    }
    private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // Clearing first keeps the frame's journal from holding every page visited through the list.
      this.ClearHistory();
      ItemModel itemModel = (ItemModel)listbox.SelectedItem;
      // SelectedItem is null when nothing is selected; then neither the heading nor the page
      // changes.
      if (itemModel == null)
      {
        return;
      }
      labelTitle.Text = itemModel.Title;
      BindData(itemModel.Title);
    }
    /// <summary>
    /// Sets the heading to the title, then creates a fresh page for a recognised title and shows it
    /// in pageFrame; an unknown title only changes the heading.
    /// </summary>
    private void BindData(string title)
    {
      this.labelTitle.Text = title;
      switch (title)
      {
        case "Windows更新":
          var pageWindowsUpdate = new PageWindowsUpdate();
          this.pageFrame.Navigate(pageWindowsUpdate);
          break;
        case "传递优化":
          var pageDeliveryOptimization = new PageDeliveryOptimization();
          this.pageFrame.Navigate(pageDeliveryOptimization);
          break;
        case "Windows安全中心":
          var pageSecurityCenter = new PageSecurityCenter();
          this.pageFrame.Navigate(pageSecurityCenter);
          break;
        case "备份":
          var pageBackUp = new PageBackUp();
          this.pageFrame.Navigate(pageBackUp);
          break;
        case "疑难解答":
          var pageTroubleshooting = new PageTroubleshooting();
          this.pageFrame.Navigate(pageTroubleshooting);
          break;
        case "恢复":
          var pageRecovery = new PageRecovery();
          this.pageFrame.Navigate(pageRecovery);
          break;
        case "激活":
          var pageActivate = new PageActivate();
          this.pageFrame.Navigate(pageActivate);
          break;
        case "查找我的设备":
          var pageFindMydevice = new PageFindMydevice();
          this.pageFrame.Navigate(pageFindMydevice);
          break;
        case "开发者选项":
          var pageDeveloperOptions = new PageDeveloperOptions();
          this.pageFrame.Navigate(pageDeveloperOptions);
          break;
        case "Windows预览体验计划":
          var pageWindowsPreviewExperiencePlan = new PageWindowsPreviewExperiencePlan();
          this.pageFrame.Navigate(pageWindowsPreviewExperiencePlan);
          break;
        default:
          break;
      }
    }
    private void CurrentWindow_Closing(object sender, CancelEventArgs e)
    {
      // The message box appears only when IsSwitchWindows is false; answering No cancels the
      // close, while Yes lets it proceed.
      if (!IsSwitchWindows && MessageBox.Show("确认要退出程序吗？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
      {
        e.Cancel = true;
      }
    }
  }
}
