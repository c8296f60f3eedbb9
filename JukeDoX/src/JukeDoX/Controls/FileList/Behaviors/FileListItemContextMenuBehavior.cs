/*
 * Attached to a ContextMenu, this records which file-list item the menu was opened on. Each time
 * the menu opens, TargetFile becomes the DataContext of its placement target if that target is a
 * ListBoxItem holding a DocumentFile, and null otherwise. Being a dependency property, TargetFile
 * can be bound so menu commands receive that file.
 */
using System.Windows.Interactivity;
using Cydevex.JukeDoX.FileList;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.FileList.Behaviors
{
	class FileListItemContextMenuBehavior : Behavior<ContextMenu>
	{
		public static readonly DependencyProperty TargetFileProperty =
			DependencyProperty.Register(nameof(TargetFile), typeof(DocumentFile), typeof(FileListItemContextMenuBehavior), new PropertyMetadata());

		public DocumentFile TargetFile
		{
			get => (DocumentFile)GetValue(TargetFileProperty);
			set => SetValue( TargetFileProperty, value );

		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.Opened += AssociatedObject_Opened;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
            AssociatedObject.Opened -= AssociatedObject_Opened;

		}

		private void AssociatedObject_Opened(object sender, RoutedEventArgs e)
		{
			var self = sender as ContextMenu;
			var target = self.PlacementTarget as ListBoxItem;
			TargetFile = target?.DataContext as DocumentFile;
		}

	}
}
