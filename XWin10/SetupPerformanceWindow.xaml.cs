/*
 * Loads the visual effects, processor scheduling and DEP radio buttons from stored configuration
 * through GlobalConfig, then makes sure each of the three groups has an option checked. Apply and
 * Confirm both save the same eight controls under the window's Title and Tag. Confirm then closes
 * the window, while Apply leaves it open. Cancel closes without saving, but anything already saved
 * by Apply stays saved. The virtual memory button opens a separate modal window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupPerformanceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupPerformanceWindow : Window
    {
        public SetupPerformanceWindow()
        {
            InitializeComponent();
            GlobalConfig.Init(new List<object>()
            {
                rbVisualBestSetup, rbVisualBestAppearance, rbVisualBestPerformance, rbVisualCustom,
                rbProcessorOptimizationProgram, rbProcessorOptimizationBackgroundService,
                rbDEPForWindows, rbDEPForExcluded
            }, false);

            #region 兜底默认选项
            // The fallback applies only when every option in the group reads exactly false. A
            // radio button whose IsChecked is null does not count as false, so it prevents the
            // default from being set.
            if (rbVisualBestSetup.IsChecked == false && rbVisualBestAppearance.IsChecked == false
                && rbVisualBestPerformance.IsChecked == false && rbVisualCustom.IsChecked == false)
            {
                // For example, a first run with nothing stored leaves all four options false, so
                // the best performance option is selected.
                rbVisualBestPerformance.IsChecked = true;
            }

            if (rbProcessorOptimizationProgram.IsChecked == false && rbProcessorOptimizationBackgroundService.IsChecked == false)
            {
                rbProcessorOptimizationProgram.IsChecked = true;
            }

            if (rbDEPForWindows.IsChecked == false && rbDEPForExcluded.IsChecked == false)
            {
                rbDEPForWindows.IsChecked = true;
            }
            #endregion
        }

        private void btnSetupVirtualMemory_Click(object sender, RoutedEventArgs e)
        {
            SetupVirtualMemoryWindow setupWindow = new SetupVirtualMemoryWindow();
            // ShowDialog blocks until the virtual memory window closes, and this window reads
            // nothing back from it.
            setupWindow.ShowDialog();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same eight controls in the same order as the Init call in the constructor.
            GlobalConfig.Save(new List<object>()
            {
                rbVisualBestSetup, rbVisualBestAppearance, rbVisualBestPerformance, rbVisualCustom,
                rbProcessorOptimizationProgram, rbProcessorOptimizationBackgroundService, 
                rbDEPForWindows, rbDEPForExcluded
            }, this.Title.ToString(), this.Tag.ToString(), false);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Same save as Confirm but without closing, so the user can keep editing after
            // applying.
            GlobalConfig.Save(new List<object>()
            {
                rbVisualBestSetup, rbVisualBestAppearance, rbVisualBestPerformance, rbVisualCustom,
                rbProcessorOptimizationProgram, rbProcessorOptimizationBackgroundService,
                rbDEPForWindows, rbDEPForExcluded
            }, this.Title.ToString(), this.Tag.ToString(), false);
        }
    }
}
