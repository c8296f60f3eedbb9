/*
 * Builds the playback context for each way playback can start: from a file, from the caret, from a
 * text selection played once or repeated, or from selected cells. One InChapterPositionFactory,
 * made from the splitter and setting, is shared by every context created here. The file and
 * chapter come from the DocumentManager's current state, except where a file is passed in.
 */
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.Playback
{
    public class PlaybackContextFactory
    {
        private readonly DocumentManager doc;
        private readonly IPlaybackSetting setting;
        private readonly InChapterPositionFactory inchapterFactory;

        public PlaybackContextFactory(DocumentManager doc, ITextSplitter spl, IPlaybackSetting setting)
        {
            this.doc = doc;
            this.setting = setting;
            this.inchapterFactory = new InChapterPositionFactory(spl, setting);
        }

        public IPlaybackContext CreateFromFile(DocumentFile file)
        {
            // All-document mode is decided from the manager's current document, not from file. The
            // selected-chapter context then uses file's own current chapter.
            if (IsAllDocumentMode())
            {
                return new AllDocPlaybackContext(file, this.doc.FileList, this.setting, inchapterFactory);
            }
            else
            {
                return new SelectedChapterPlaybackContext(file, this.doc.FileList, file.Document.CurrentChapter, this.setting, inchapterFactory);
            }
        }
        public IPlaybackContext CreateFromCaret(DocumentFile file, ParagraphOffset po)
        {
            return new FromCaretPlaybackContext(po, file, doc.CurrentChapter, this.doc.FileList, this.setting, inchapterFactory);
        }
        public IPlaybackContext CreateSelection(DocumentRange dr)
        {
            return new TextSelectionPlaybackContext(dr, doc.CurrentFile, doc.CurrentChapter, this.setting, inchapterFactory);
        }
        public IPlaybackContext CreateSelectionRepeat(DocumentRange dr)
        {
            return new TextSelectionRepeatPlaybackContext(dr, doc.CurrentFile, doc.CurrentChapter, this.setting, inchapterFactory);
        }
        public IPlaybackContext CreateCells()
        {
            return new SelectedCellPlaybackContext(doc.CurrentChapter, doc.CurrentFile, this.setting, inchapterFactory);
        }

        /// <summary>
        /// With no current document, both sides are null and compare equal, so this reports
        /// all-document mode.
        /// </summary>
        private bool IsAllDocumentMode() => doc.CurrentDocument?.CurrentChapter == doc.CurrentDocument?.DummyRootChapter;
    }
}
