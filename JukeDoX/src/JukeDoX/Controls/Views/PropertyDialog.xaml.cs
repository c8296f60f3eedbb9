/*
 * Shows document properties through a PropertyDialogViewModel read from the window's DataContext.
 */
using Cydevex.JukeDoX.Controls.ViewModels;
using Cydevex.JukeDoX.Documents;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.Views
{
	/// <summary>
	/// PropertyDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class PropertyDialog : Window
	{
		public PropertyDialog(DocumentProperty props):this()
		{
			// The chained this() call runs InitializeComponent first, so VM is read only after the
			// XAML is loaded.
			this.VM.Properties = props;
		}

		public PropertyDialog()
		{
			InitializeComponent();
		}

		public PropertyDialogViewModel VM
		{
			get { return this.DataContext as PropertyDialogViewModel; }
		}
	}
}
