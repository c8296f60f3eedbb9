/*
 * Keeps the ordered, observable list of open document files, looked up by file path. Inserts skip
 * any file whose path is already present. The move helpers reorder one item with a single Move, so
 * bound views see one change. Removing an item clears its loaded Document first.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;


namespace Cydevex.JukeDoX.FileList
{
    public class DocumentFileCollection : ObservableCollection<DocumentFile>
    {
        public DocumentFile Get( string path )
        {
            return this.FirstOrDefault( f => f.FilePath == path );
        }

        public bool Contains( string path )
        {
            return this.Any( f => f.FilePath == path );
        }

        public void MoveTop( DocumentFile target )
        {
            // The move helpers ignore null, throw ArgumentException for a file not in the list,
            // and do nothing when the item is already at the target edge.
            if ( target == null ) { return; }
            var index = this.IndexOf( target );
            if ( index == -1 ) { throw new ArgumentException(); }
            Move( index, 0 );
        }

        public void MoveUp( DocumentFile target )
        {
            if ( target == null ) { return; }
            var index = this.IndexOf( target );
            if ( index == -1 ) { throw new ArgumentException(); }
            if ( index == 0 ) { return; }
            Move( index, index - 1 );
        }

        public void MoveDown( DocumentFile target )
        {
            if ( target == null ) { return; }
            var index = this.IndexOf( target );
            if ( index == -1 ) { throw new ArgumentException(); }
            var max = this.Count - 1;
            if ( index >= max ) { return; }
            Move( index, index + 1 );
        }

        public void MoveBottom( DocumentFile target )
        {
            if ( target == null ) { return; }
            var index = this.IndexOf( target );
            if ( index == -1 ) { throw new ArgumentException(); }
            var max = this.Count - 1;
            if ( index >= max ) { return; }
            Move( index, max );
        }


        protected override void InsertItem( int index, DocumentFile item )
        {
            // Adding a duplicate path returns silently rather than throwing, so callers cannot
            // tell from the call whether the item was added.
            if ( this.Any( i => i.FilePath == item.FilePath ) ) { return; }
            base.InsertItem( index, item );
        }

        protected override void SetItem( int index, DocumentFile item )
        {
            base.SetItem( index, item );
        }

        protected override void RemoveItem( int index )
        {
            // The Document is released before the item leaves the list, while it is still
            // reachable by index.
            this[ index ].Document = null;
            base.RemoveItem( index );
        }

        protected override void ClearItems()
        {
            base.ClearItems();
        }
    }
}
