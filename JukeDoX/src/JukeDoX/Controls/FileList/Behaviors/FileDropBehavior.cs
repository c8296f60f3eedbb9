/*
 * Lets a WPF element accept files dragged onto it. Attaching turns on AllowDrop and hooks DragOver
 * and Drop, and detaching unhooks both handlers. DragOver shows the copy cursor only for file-drop
 * data, and Drop passes the dropped path array to the bound FileDropCommand.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Reactive.Bindings;

namespace Cydevex.JukeDoX.Controls.FileList.Behaviors
{
	/// <summary>
	/// ビヘイビア
	/// </summary>
	public class FileDropBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// ファイルドロップ時に実行するコマンド要綱
		/// </summary>
		public static readonly DependencyProperty FileDropCommandProperty =
			DependencyProperty.Register(
				"FileDropCommand",
				typeof(ICommand),
				typeof(FileDropBehavior),
				new PropertyMetadata(null));

		/// <summary>
		/// ファイルドロップ時に実行するコマンド
		/// </summary>
		public ICommand FileDropCommand
		{
			get { return (ICommand)GetValue(FileDropCommandProperty); }
			set { SetValue(FileDropCommandProperty, value); }
		}


		/// <summary>
		/// アタッチ
		/// </summary>
		protected override void OnAttached()
		{
			base.OnAttached();

			// Without AllowDrop the element raises no drag events, so neither handler below would
			// run.
			AssociatedObject.AllowDrop = true;
			AssociatedObject.DragOver += AssociatedObject_DragOver;
			AssociatedObject.Drop += AssociatedObject_Drop;
		}

		/// <summary>
		/// デタッチ
		/// </summary>
		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.Drop -= AssociatedObject_Drop;
			AssociatedObject.DragOver -= AssociatedObject_DragOver;
		}

		/// <summary>
		/// 紐付いたエレメントでのドラッグオーバー
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AssociatedObject_DragOver(object sender, DragEventArgs e)
		{
			// The second argument also accepts data that can be converted to the file-drop format.
			if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
			{
				e.Effects = DragDropEffects.Copy;
			}
			else
			{
				e.Effects = DragDropEffects.None;
			}
			// Marking the event handled stops handlers that run later on the bubbling route from
			// changing Effects.
			e.Handled = true;
		}

		/// <summary>
		/// ドロップの沙汰
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AssociatedObject_Drop(object sender, DragEventArgs e)
		{

			// For data with no file-drop format, such as dragged text, GetData gives nothing the
			// cast accepts, so files is null and the command is not run.
			var files = e.Data.GetData(DataFormats.FileDrop) as string[];

			
			// ファイルの場合
			if (files != null)
			{
				FileDropCommand.Execute(files);

			}
		}
	}
}
