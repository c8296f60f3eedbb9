/*
 * Links a ListBox of DocumentFile items to two bindable properties. User selection flows out
 * through SelectedFile, and a CurrentFile set from outside scrolls the list to that file. If the
 * selection is cleared while items remain, the last SelectedFile is selected again, so a deselect
 * falls back to the previous choice. Once the list is empty, SelectedFile becomes null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Controls.FileList.Behaviors
{
	internal class FileListBehavior : Behavior<ListBox>
	{

		#region SelectedFileの依存関係プロパティ宣言

		public static readonly DependencyProperty SelectedFileProperty =
			DependencyProperty.Register(
				"SelectedFile",
				typeof(DocumentFile),
				typeof(FileListBehavior),
				new PropertyMetadata(null));

		public DocumentFile SelectedFile
		{
			get
			{
				return (DocumentFile)GetValue(SelectedFileProperty);
			}
			set
			{
				SetValue(SelectedFileProperty, value);
			}
		}

		#endregion

		#region CurrentFileの依存関係プロパティ定義

		public static readonly DependencyProperty CurrentFileProperty =
			DependencyProperty.Register(
				"CurrentFile",
				typeof(DocumentFile),
				typeof(FileListBehavior),
				new PropertyMetadata(OnCurrentFileChanged));

		/// <summary>
		/// WPF property-changed callbacks are static, so this forwards to the instance that owns
		/// the changed value.
		/// </summary>
		private static void OnCurrentFileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FileListBehavior).OnCurrentFileChanged(e.NewValue as DocumentFile);
		}

		/// <summary>
		/// 今回トグルの沙汰
		/// </summary>
		/// <param name="newValue"></param>
		private void OnCurrentFileChanged(DocumentFile newValue)
		{
			// A null CurrentFile, as when no file is current, causes no scroll.
			if (newValue != null)
			{
				ScrollTo(newValue);
			}
		}


		private void ScrollTo(DocumentFile newValue)
		{
			AssociatedObject.ScrollIntoView(newValue);
		}

		public DocumentFile CurrentFile
		{
			get
			{
				return (DocumentFile)GetValue(CurrentFileProperty);
			}
			set
			{
				SetValue(CurrentFileProperty, value);
			}
		}

		#endregion

		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
		}

		private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Items that are not DocumentFile, and a cleared selection, both give null here.
			var selected = AssociatedObject.SelectedItem as DocumentFile;

			if (AssociatedObject.HasItems)
			{ 
				if (selected != null)
				{
					SelectedFile = selected;
				}
				else
				{
					// Putting the old file back raises SelectionChanged again, and this time
					// selected is non-null, so SelectedFile is simply set to itself.
					AssociatedObject.SelectedItem = SelectedFile;
				}
			}
			else
			{
				// With no items there is nothing to restore, so the stored file is dropped.
				SelectedFile = null;
			}
		}
	}
}
