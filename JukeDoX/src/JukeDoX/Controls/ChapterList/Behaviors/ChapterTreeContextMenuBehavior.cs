/*
 * Records which chapter a context menu was opened on. Each time the menu opens, the DataContext of
 * its placement target is written into the bindable TargetChapter property, or null when that
 * context is not a JDXChapter.
 */
using Cydevex.JukeDoX.ChapterList;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Cydevex.JukeDoX.Controls.ChapterList.Behaviors
{
    internal class ChapterTreeContextMenuBehavior : Behavior<ContextMenu>
    {
        public static readonly DependencyProperty TargetChapterProperty =
            DependencyProperty.Register("TargetChapter", typeof(JDXChapter), typeof(ChapterTreeContextMenuBehavior), new PropertyMetadata(null));

        public JDXChapter TargetChapter
        {
            get { return (JDXChapter)GetValue(TargetChapterProperty); }
            set { SetValue(TargetChapterProperty, value); }
        }


        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Opened += AssociatedObject_Opened;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.Opened -= AssociatedObject_Opened;
        }

        private void AssociatedObject_Opened(object sender, RoutedEventArgs e)
        {
            // PlacementTarget is the element the menu was opened for. If there is no target or it
            // is not a FrameworkElement, target is null and reading DataContext on the next line
            // throws.
            var target = (sender as ContextMenu).PlacementTarget as FrameworkElement;
            var source = target.DataContext;

            // This runs on every opening, so the property reflects the item under the menu at that
            // moment, whatever the tree's selection is.
            this.TargetChapter = source as JDXChapter;
        }



    }
}
