/*
 * Backs the chapter panel by following the document manager's current document. Each time the
 * document changes it refills the Root collection and updates the Chapters property. Selecting an
 * item in the tree hands it to the document manager as the current chapter. TargetChapter is a
 * separate, externally set property that decides what the recording and checking commands act on.
 * Recording commands pass the current file and the target to the recording service. Check commands
 * set IsSelected across the whole tree, a subtree, or only the leaves.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;



namespace Cydevex.JukeDoX.Controls.ChapterList.ViewModels
{
    public class ChapterPanelViewModel
    {
        public ObservableCollection<JDXChapter> Root { get; } = new ObservableCollection<JDXChapter>();
        
		private readonly DocumentManager docman;
        private readonly IPlaybackService playback;
        private readonly IRecordingService rec;
        public ChapterPanelViewModel(DocumentManager docman, IPlaybackService playback, IRecordingService rec)
        {
            this.docman = docman;
            this.playback = playback;
            this.rec = rec;

            // isPushCurrentValueAtFirst makes both subscriptions below receive the current
            // document at once, so Root and Chapters are filled at construction and again on every
            // change.
            var curdoc = docman.ObserveProperty(d => d.CurrentDocument, isPushCurrentValueAtFirst: true);
            // Root is changed on the UI dispatcher. It holds at most one item, the document's
            // DummyRootChapter, which is added only when the document has a chapter tree; with no
            // document or no tree it stays empty.
            curdoc.ObserveOnUIDispatcher().Subscribe(d =>
            {
                Root.Clear();
                if (d?.ChapterTree != null)
                {
                    Root.Add(d.DummyRootChapter);
                }
            }
            );

            



#pragma warning disable IDE0067 // メンバーから破棄可能オブジェクトを削除します
            // Yields null while there is no current document or the document has no chapter tree.
            Chapters = curdoc.Select(d => d?.ChapterTree).ToReadOnlyReactiveProperty();
#pragma warning restore IDE0067 // メンバーから破棄可能オブジェクトを削除します


            this.playback = playback;
            var defaultSettings = playback.Setting;


            SelectChapter = new ReactiveCommand<object>();
            SelectChapter.Subscribe(DoSelectChapter);

            TargetChapter = new ReactiveProperty<JDXChapter>();
            // Both flags are false while TargetChapter is null.
            IsSectionChapter = TargetChapter.Select(c => c?.IsSectionChapter ?? false).ToReadOnlyReactiveProperty();
            IsTableChapter = TargetChapter.Select(c => c?.IsTableChapter ?? false).ToReadOnlyReactiveProperty();


            // Can-execute follows IsTableChapter; initialValue applies only until that source
            // first pushes a value.
            RecordCell = IsTableChapter.ToReactiveCommand(initialValue: true);
            RecordCell.Subscribe(c => OnRecordCell());

            // Enabled for any non-null target. The handler decides between section and table
            // recording and does nothing for other kinds of chapter.
            RecordDelimiter = TargetChapter.Select(c => c != null).ToReactiveCommand(initialValue: true);
            RecordDelimiter.Subscribe(d => OnRecordDelimiter());

            CheckAll = new ReactiveCommand();
            CheckAll.Subscribe(c => OnCheckAll());

            UnCheckAll = new ReactiveCommand();
            UnCheckAll.Subscribe(c => OnUnCheckAll());

            CheckUnder = new ReactiveCommand();
            CheckUnder.Subscribe(c => OnCheckUnder());

            UnCheckUnder = new ReactiveCommand();
            UnCheckUnder.Subscribe(c => OnUnCheckUnder());

            CheckAllLeaf = new ReactiveCommand();
            CheckAllLeaf.Subscribe(c => OnCheckAllLeaf());
        }


        /// <summary>
        /// Designer-only constructor that builds a fixed sample tree of five chapters, the second
        /// with three children. No services are supplied, so the commands and service fields stay
        /// null.
        /// </summary>
        [Obsolete("デザイナ用")]
        public ChapterPanelViewModel()
        {
            var root = new JDXChapterTree { Name = "ツリー" };
            var c1 = new JDXChapter { Name = "チャプター1" };
            var c2 = new JDXChapter { Name = "チャプター2" };
            var c21 = new JDXChapter { Name = "チャプター21" };
            var c22 = new JDXChapter { Name = "チャプター22" };
            var c23 = new JDXChapter { Name = "チャプター23" };
            c2.Children.Add(c21);
            c2.Children.Add(c22);
            c2.Children.Add(c23);

            var c3 = new JDXChapter() { Name = "チャプター3" };
            var c4 = new JDXChapter() { Name = "チャプター4" };
            var c5 = new JDXChapter() { Name = "チャプター5" };

            root.Children.Add(c1);
            root.Children.Add(c2);
            root.Children.Add(c3);
            root.Children.Add(c4);
            root.Children.Add(c5);

            // Root gets a single null entry, and the sample tree is reachable only through
            // Chapters.
            Root.Add(null);
            Chapters = Observable.Return<JDXChapterTree>(root).ToReadOnlyReactiveProperty();
        }


        public ReadOnlyReactiveProperty<JDXChapterTree> Chapters { get; }


        public ReactiveCommand<object> SelectChapter { get; private set; }
        public ReactiveProperty<JDXChapter> TargetChapter { get; }
        public ReadOnlyReactiveProperty<bool> IsSectionChapter { get; }
        public ReadOnlyReactiveProperty<bool> IsTableChapter { get; }
        public ReactiveCommand RecordCell { get; }
        public ReactiveCommand RecordDelimiter { get; }
        public ReactiveCommand CheckAll { get; }
        public ReactiveCommand UnCheckAll { get; }
        public ReactiveCommand CheckUnder { get; }
        public ReactiveCommand UnCheckUnder { get; }
        public ReactiveCommand CheckAllLeaf { get; }



        private void DoSelectChapter(object item)
        {
            // The tree may pass any item; anything that is not a JDXChapter becomes null and is
            // handed to SetCurrentChapter as null.
            var chapter = item as JDXChapter;
            docman.SetCurrentChapter(chapter);
        }

        private void OnRecordCell()
        {
            // Nothing here checks the chapter kind. Only the command's can-execute state limits
            // this call to table chapters.
            rec.RecordCells(docman.CurrentFile, TargetChapter.Value);
        }

        private void OnRecordDelimiter()
        {
            var chapter = TargetChapter.Value;
            if (chapter == null)
            {
                return;
            }

            // Section is tested first, so a chapter flagged as both section and table is recorded
            // with RecordChapterWithDelimiter. A chapter flagged as neither is ignored.
            if (chapter.IsSectionChapter)
            {
                rec.RecordChapterWithDelimiter(docman.CurrentFile, chapter);
            }
            else if (chapter.IsTableChapter)
            {
                rec.RecordCellsWithDelimiter(docman.CurrentFile, chapter);
            }
        }

        private void OnCheckAll()
        {
            // With no current document or no chapter tree, the command changes nothing.
            var root = docman.CurrentDocument?.ChapterTree;

            if (root == null)
            {
                return;
            }

            foreach (var chapter in root.GetAllChapters())
            {
                chapter.IsSelected = true;
            }
            
        }

        private void OnUnCheckAll()
        {
            var root = docman.CurrentDocument?.ChapterTree;

            if (root == null)
            {
                return;
            }

            foreach (var chapter in root.GetAllChapters())
            {
                chapter.IsSelected = false;
            }
        }

        /// <summary>
        /// With no target chapter this falls back to checking the whole tree; otherwise only what
        /// Descendends yields is marked.
        /// </summary>
        private void OnCheckUnder()
        {
            var parent = TargetChapter.Value;
            if (parent == null)
            {
                OnCheckAll();
                return;
            }

            foreach (var d in parent.Descendends())
            {
                d.IsSelected = true;
            }
        }
        /// <summary>
        /// Mirrors OnCheckUnder: with no target the whole tree is unchecked, otherwise only what
        /// Descendends yields.
        /// </summary>
        private void OnUnCheckUnder()
        {
            var parent = TargetChapter.Value;
            if (parent == null)
            {
                OnUnCheckAll();
                return;
            }

            foreach (var d in parent.Descendends())
            {
                d.IsSelected = false;
            }
        }


        /// <summary>
        /// Marks only chapters with no children. Chapters that have children keep their current
        /// IsSelected value; they are not cleared, so earlier checks on them remain.
        /// </summary>
        private void OnCheckAllLeaf()
        {
            var root = docman.CurrentDocument?.ChapterTree;
            if (root == null)
            {
                return;
            }

            foreach (var c in root.GetAllChapters())
            {
                if (c.Children.Any() == false)
                {
                    c.IsSelected = true;
                }
            }
        }

    }
}
