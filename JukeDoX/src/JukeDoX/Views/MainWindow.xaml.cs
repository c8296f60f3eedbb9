/*
 * Code-behind for the main window. It sizes the left and right grid columns from their expanders'
 * state and asks for confirmation when closing with temporary or unsaved documents. It also
 * reports to the view model whether the pointer is over the menu band. VM is taken from the
 * DataContext set by XAML, so it is null if that context is not a MainWindowViewModel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Cydevex.JukeDoX.ViewModels;
using CommonServiceLocator;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        internal MainWindowViewModel VM { get; private set; }

        public MainWindow()
        {
            InitializeComponent();
            VM = DataContext as MainWindowViewModel;
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies both expanders' current states once the visual tree is loaded.
            CheckColumnSize();
        }

        private void leftExpander_Expanded(object sender, RoutedEventArgs e)
        {
            CheckLeftColumn();
        }

        private void leftExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            CheckLeftColumn();
        }
        private void rightExpander_Expanded(object sender, RoutedEventArgs e)
        {
            CheckRightColumn();
        }

        private void rightExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            CheckRightColumn();
        }
        private void CheckColumnSize()
        {
            CheckLeftColumn();
            CheckRightColumn();            
        }
        /// <summary>
        /// When expanded, the left column gets a fixed 400 pixels and the splitter a visible width;
        /// when collapsed, the column shrinks to its content and the splitter to zero width. The
        /// center column is reset to one star either way, so it takes whatever width remains.
        /// </summary>
        private void CheckLeftColumn()
        {
            if (leftExpander.IsExpanded)
            {
                leftColumn.Width = new GridLength(400);
                leftSplitter.Width = GridLength.Auto;
                centerColumn.Width = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                leftColumn.Width = GridLength.Auto;
                leftSplitter.Width = new GridLength(0);
                centerColumn.Width = new GridLength(1, GridUnitType.Star);
            }
        }
        /// <summary>
        /// Mirrors CheckLeftColumn for the right side, with the same 400 pixel width when expanded.
        /// </summary>
        private void CheckRightColumn()
        {
            if (rightExpander.IsExpanded)
            {
                rightColumn.Width = new GridLength(400);
                rightSplitter.Width = GridLength.Auto;
                centerColumn.Width = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                rightColumn.Width = GridLength.Auto;
                rightSplitter.Width = new GridLength(0);
                centerColumn.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private void mainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Setting Cancel to true keeps the window open.
            e.Cancel = this.CheckClose();
        }

        /// <summary>
        /// ウィンドウが閉じられるときの確認ダイアログを表示
        /// </summary>
        /// <returns><c>true</c> ウィンドウを閉じない <c>false</c> ウィンドウを閉じる</returns>
        private bool CheckClose()
        {
            // Both sequences come from the view model; if either one has any item, the save
            // confirmation dialog is shown before the window may close.
            var temps=VM.GetTempFile();
            var dirty=VM.GetDirtyFile();
            if (temps.Any() || dirty.Any())
            {
                var dialog = new SaveConfirmDialog();
                var docman = ServiceLocator.Current.GetInstance<DocumentManager>();
                dialog.VM = new SaveConfirmDialogViewModel(temps, dirty, docman);
                dialog.ShowDialog();
                // Result is set only through the view model's CloseRequested event. A dialog
                // closed any other way leaves it false, and the main window then stays open.
                return (dialog.Result == false);
            }
            else
            {

                return false;
            }
        }

        private void mainWindow_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// メニューを常に表示しないときは、ポインタがメニューの帯にある間だけ表示する
        /// </summary>
        private void menuArea_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            VM.PointerOnMenu.Value = true;
        }

        private void menuArea_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            VM.PointerOnMenu.Value = false;
        }
    }
}
