/*
 * Copies a TreeView's selected item into the bindable Chapter property so a binding can carry the
 * current tree selection elsewhere. Attaching hooks SelectedItemChanged and detaching unhooks it.
 */
using Cydevex.JukeDoX.ChapterList;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Cydevex.JukeDoX.Controls.ChapterList.Behaviors
{
    public class ChapterTreeBehavior : Behavior<TreeView>
    {
        /// <summary>
        /// Defaults to null. Only the handler below writes this property, so a binding must allow
        /// updates back to its source for a view model to see the selection.
        /// </summary>
        public static readonly DependencyProperty ChapterProperty =
            DependencyProperty.Register(nameof(Chapter), typeof(JDXChapter), typeof(ChapterTreeBehavior), new PropertyMetadata(null));

        public JDXChapter Chapter
        {
            get { return (JDXChapter)GetValue(ChapterProperty); }
            set { SetValue(ChapterProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectedItemChanged += AssociatedObject_SelectedItemChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Removing the handler stops a detached behavior from writing Chapter again.
            this.AssociatedObject.SelectedItemChanged -= AssociatedObject_SelectedItemChanged;
        }

        private void AssociatedObject_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A tree bound to chapters selects the chapter itself; a TreeViewItem gives its
            // DataContext. Anything else sets Chapter to null.
            this.Chapter = e.NewValue as JDXChapter ?? (e.NewValue as TreeViewItem)?.DataContext as JDXChapter;
        }
    }
}
