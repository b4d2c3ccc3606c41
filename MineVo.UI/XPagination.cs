/*
 * A pager control built in code. Each button holds a function giving its target page, which is
 * evaluated at click time and clamped to 1..PageCount. PageChanging is raised only when the result
 * differs from the current page. The control never changes PageIndex itself: the handler must set
 * PageIndex (and TotalCount) for the pager to move. Every property setter redraws the "page of
 * pages" label.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MineVo.UI
{
    /// <summary>Arguments of XPagination.PageChanging: the page that was asked for.</summary>
    public class PageChangingEventArgs : EventArgs
    {
        public PageChangingEventArgs(int newPageIndex) { NewPageIndex = newPageIndex; }
        public int NewPageIndex { get; private set; }
    }

    /// <summary>A pager: first, previous, "page of pages", next and last; raises PageChanging with the page chosen.</summary>
    public class XPagination : UserControl
    {
        private readonly TextBlock info = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 8, 0) };
        /// <summary>
        /// With these defaults the label starts as "第 1/1 页，共 0 条".
        /// </summary>
        private int totalCount, pageSize = 20, pageIndex = 1;

        public event EventHandler<PageChangingEventArgs> PageChanging;

        public XPagination()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            // The lambdas read PageIndex and PageCount when clicked, not when the buttons are
            // created.
            panel.Children.Add(NewButton("首页", () => 1));
            panel.Children.Add(NewButton("上一页", () => PageIndex - 1));
            panel.Children.Add(info);
            panel.Children.Add(NewButton("下一页", () => PageIndex + 1));
            panel.Children.Add(NewButton("末页", () => PageCount));
            Content = panel;
            ShowInfo();
        }

        public int TotalCount { get { return totalCount; } set { totalCount = value; ShowInfo(); } }
        public int PageSize { get { return pageSize; } set { pageSize = value; ShowInfo(); } }
        /// <summary>
        /// The setter does not clamp, so the label shows whatever page the owner sets.
        /// </summary>
        public int PageIndex { get { return pageIndex; } set { pageIndex = value; ShowInfo(); } }
        /// <summary>
        /// Ceiling division: 45 rows at 20 a page gives (45+19)/20 = 3. Zero rows still gives 1,
        /// and so does a pageSize of 0 or less.
        /// </summary>
        public int PageCount { get { return pageSize > 0 ? Math.Max(1, (totalCount + pageSize - 1) / pageSize) : 1; } }

        private Button NewButton(string text, Func<int> target)
        {
            Button button = new Button { Content = text, Margin = new Thickness(2, 0, 2, 0), Padding = new Thickness(6, 2, 6, 2) };
            button.Click += (s, e) =>
            {
                // For example, clicking 上一页 on page 1 gives 0, which is clamped to 1. That equals
                // PageIndex, so no event is raised.
                int page = Math.Max(1, Math.Min(PageCount, target()));
                if (page != PageIndex && PageChanging != null)
                    PageChanging(this, new PageChangingEventArgs(page));
            };
            return button;
        }

        private void ShowInfo()
        {
            info.Text = string.Format("第 {0}/{1} 页，共 {2} 条", pageIndex, PageCount, totalCount);
        }
    }
}
