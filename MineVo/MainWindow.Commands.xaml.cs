/*
 * ConnectLayout wires the main window's controls. The Pre, Next and Mark routed commands are bound
 * to their click handlers and can-execute checks and then attached to their buttons. The submit
 * button, the tree and the remaining buttons get plain event handlers. Copy, cut and paste inside
 * txtContent are routed to CommandCanExecute.
 */
using System.Windows;
using System.Windows.Input;

namespace MineVo
{
    public partial class MainWindow
    {
        /// <summary>
        /// These are static readonly, so every MainWindow instance shares one command object per
        /// action.
        /// </summary>
        public static readonly RoutedCommand PreCommand = new RoutedCommand("Pre", typeof(MainWindow));
        public static readonly RoutedCommand NextCommand = new RoutedCommand("Next", typeof(MainWindow));
        public static readonly RoutedCommand MarkCommand = new RoutedCommand("Mark", typeof(MainWindow));

        private void ConnectLayout()
        {
            // Because the binding goes through CommandBindings, WPF asks Pre_CanExecute whether
            // btnPre is enabled, and the click handler runs only when that check allows it.
            CommandBindings.Add(new CommandBinding(PreCommand, btnPre_Click, Pre_CanExecute));
            CommandBindings.Add(new CommandBinding(NextCommand, btnNext_Click, Next_CanExecute));
            CommandBindings.Add(new CommandBinding(MarkCommand, btnMark_Click, Mark_CanExecute));

            btnSubmit.Click += btnSubmit_Click;
            testTree.SelectedItemChanged += testTree_SelectedItemChanged;

            // No execute handler is given, so these bindings only supply the CanExecute answer for
            // txtContent.
            txtContent.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, null, CommandCanExecute));
            txtContent.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, null, CommandCanExecute));
            txtContent.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, null, CommandCanExecute));

            // Buttons with a Command take their clicks and enabled state from the bindings above,
            // so they get no Click handler below.
            btnPre.Command = PreCommand;
            btnNext.Command = NextCommand;
            btnMark.Command = MarkCommand;

            btnAnswer.Click += btnAnswer_Click;
            btnFolder.Click += btnFolder_Click;
            btnNavicat.Click += btnNavicat_Click;
            btnViewYangZhang.Click += btnViewYangZhang_Click;
            btnRepeat.Click += btnRepeat_Click;
            btnViewStandardAnswer.Click += btnViewStandardAnswer_Click;
            btnExit.Click += btnExit_Click;
        }
    }
}
