/*
 * Exposes three context-menu commands for the data grid, each wired once in the constructor to
 * forward to a service. Playing a cell goes straight to the playback service. Both record commands
 * read the document manager's current file and selected table chapter each time they run, so they
 * act on whatever is selected when the menu item fires.
 */
using Reactive.Bindings;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;

namespace Cydevex.JukeDoX.Controls.Documents.ViewModels
{
	public class DataGridContextMenuViewModel
	{
		private readonly DocumentManager doc;
		private readonly IPlaybackService playback;
		private readonly IRecordingService rec;
        private readonly IViewerService view;

        public DataGridContextMenuViewModel(
			DocumentManager doc,
			IPlaybackService playback,
			IRecordingService rec,
			IViewerService view
			)
        {
			this.doc = doc;
			this.playback = playback;
			this.rec = rec;
            this.view = view;

			PlaySelectedCell = new ReactiveCommand();
			PlaySelectedCell.Subscribe( () => playback.PlayCell() );

			RecordSelectedCell = new ReactiveCommand();
			// The delimiter variant below passes the same two arguments and differs only in the
			// recording method it calls.
			RecordSelectedCell.Subscribe( () => rec.RecordCells(doc.CurrentFile, doc.GetSelectedTableChapter()) );

			RecordSelectedCellWithDelimiter = new ReactiveCommand();
			RecordSelectedCellWithDelimiter.Subscribe( () => rec.RecordCellsWithDelimiter(doc.CurrentFile, doc.GetSelectedTableChapter()) );

		}

        public ReactiveCommand PlaySelectedCell { get; }
        public ReactiveCommand RecordSelectedCell { get; }
        public ReactiveCommand RecordSelectedCellWithDelimiter { get; }

    }
}
