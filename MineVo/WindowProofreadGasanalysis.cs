/*
 * Declares an empty internal class whose only member is a parameterless constructor.
 */
using System.Windows;
using System.Windows.Controls;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;

namespace MineVo
{
    class WindowProofreadGasanalysis
    {
        public WindowProofreadGasanalysis()
        {
        }
    }
}
