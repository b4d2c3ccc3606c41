/*
 * Holds an icon, title and text as plain settable string properties.
 */
using System.Windows.Controls;
using SymeTec.Common;
using MineVo.BLL;
using MineVo.SModel;

namespace MineVo
{
    public class ItemModel
    {
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
