using System.Windows;

namespace XEdge
{
    /// <summary>
    /// The browser window: shows the settings page, whose menu switches the pages in its own frame.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            mainFrame.Navigate(new PageSetup(this));
        }
    }
}
