/*
 * Splash window whose code-behind does nothing beyond loading the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// SplashScreen.xaml の相互作用ロジック
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
