/*
 * Keeps a RichTextBox in step with a FlowDocumentSync source and colours the voice tags in its
 * text. Typed changes are gathered for 500 ms and mapped to the paragraphs they touch. Those
 * paragraphs are then repainted: first all text in TextForeColor, then every match of a regex
 * built from VoiceTags in TagHighlightBrush. IsEditting is raised while the behavior formats text
 * itself, and the TextChanged stream drops events raised then, so its own repainting is not fed
 * back in. Setting ReadingPosition moves a background highlight and scrolls it into view, and a
 * caret placed inside a tag widens the selection to the whole tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Interactivity;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.Voices.Tags;

namespace Cydevex.JukeDoX.Controls.Documents.Behaviors
{
    public class JDXRichTextBoxBehavior : Behavior<RichTextBox>
    {
        /// <summary>
        /// Holds the buffered TextChanged subscription made in OnAttached, which is disposed in
        /// OnDetaching.
        /// </summary>
        private readonly CompositeDisposable trash = new CompositeDisposable();
        private IObservable<EventPattern<TextChangedEventArgs>> oTextChanged;
        private IObservable<IList<Paragraph>> oParagraphChanged;
        /// <summary>
        /// Built by OnVoiceTagChanged and read by GetTagRanges, so it has to exist before any
        /// paragraph is repainted.
        /// </summary>
        private Regex tagRegex;

        /// <summary>
        /// Changing this source moves the document's blocks: the old source gets them back and is
        /// saved, and the new source's blocks are loaded.
        /// </summary>
        public static readonly DependencyProperty FlowDocumentSyncProperty = DependencyProperty.Register(
    "FlowDocumentSync", typeof(FlowDocumentSync), typeof(JDXRichTextBoxBehavior), new PropertyMetadata(default(FlowDocumentSync), OnFlowDocumentSyncChanged));

        private static void OnFlowDocumentSyncChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((JDXRichTextBoxBehavior)d).OnFlowDocumentSyncChanged(e);
        }

        public FlowDocumentSync FlowDocumentSync
        {
            get => (FlowDocumentSync)GetValue(FlowDocumentSyncProperty);
            set => SetValue(FlowDocumentSyncProperty, value);
        }

        public static readonly DependencyProperty ReadingPositionProperty = DependencyProperty.Register(
            "ReadingPosition", typeof(TextToRead), typeof(JDXRichTextBoxBehavior), new PropertyMetadata(default(TextToRead), ReadingPositionChanged));

        public static readonly DependencyProperty TextForeColorProperty = DependencyProperty.Register(
            "TextForeColor", typeof(Brush), typeof(JDXRichTextBoxBehavior), new PropertyMetadata(Brushes.Black, ColorChanged));

        public static readonly DependencyProperty TagHighlightBrushProperty = DependencyProperty.Register(
            "TagHighlightBrush", typeof(Brush), typeof(JDXRichTextBoxBehavior), new PropertyMetadata(Brushes.Red, ColorChanged));

        public static readonly DependencyProperty HighlightColorBrushProperty = DependencyProperty.Register(
            "HighlightColorBrush", typeof(Brush), typeof(JDXRichTextBoxBehavior), new PropertyMetadata(Brushes.Yellow, ColorChanged));

        public static readonly DependencyProperty VoiceTagsProperty = DependencyProperty.Register(
            "VoiceTags", typeof(VoiceTags), typeof(JDXRichTextBoxBehavior), new PropertyMetadata(new VoiceTags(), VoiceTagChanged));

        public Brush HighlightColorBrush
        {
            get => (Brush)GetValue(HighlightColorBrushProperty);
            set => SetValue(HighlightColorBrushProperty, value);
        }

        private static void ReadingPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((JDXRichTextBoxBehavior)d).ReadingPositionChanged(e);
        }

        public TextToRead ReadingPosition
        {
            get => (TextToRead)GetValue(ReadingPositionProperty);
            set => SetValue(ReadingPositionProperty, value);
        }

        public Brush TagHighlightBrush
        {
            get => (Brush)GetValue(TagHighlightBrushProperty);
            set => SetValue(TagHighlightBrushProperty, value);
        }

        private static void ColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((JDXRichTextBoxBehavior)d).ColorChanged(e);
        }

        public Brush TextForeColor
        {
            get => (Brush)GetValue(TextForeColorProperty);
            set => SetValue(TextForeColorProperty, value);
        }

        private static void VoiceTagChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((JDXRichTextBoxBehavior)d).OnVoiceTagChanged();
        }

        public VoiceTags VoiceTags
        {
            get => (VoiceTags)GetValue(VoiceTagsProperty);
            set => SetValue(VoiceTagsProperty, value);
        }

        /// <summary>
        /// True while the behavior changes the document itself; text changes raised meanwhile are
        /// filtered out before buffering.
        /// </summary>
        private bool IsEditting { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;

            oTextChanged = Observable.FromEventPattern<TextChangedEventArgs>(AssociatedObject, "TextChanged");

            // Buffer emits on a timer every 500 ms, empty lists included, so empty batches are
            // dropped and the rest moved to the UI thread before ToParagraphChanged reads
            // AssociatedObject.Document.
            oParagraphChanged = oTextChanged
                .Where(t => !IsEditting)
                .Buffer(TimeSpan.FromMilliseconds(500))
                .Where(l => l.Any())
                .ObserveOnUIDispatcher()
                .Select(ToParagraphChanged);

            oParagraphChanged
                .ObserveOnUIDispatcher()
                .Subscribe(_ =>
                {
                    OnParagraphsChanged(_);
                })
                .AddTo(trash);

            // The change callbacks do not run for a default VoiceTags, nor load a source set
            // before the text box was attached, so both are taken up here.
            OnVoiceTagChanged();
            // The regex is built first because AttachDocument repaints paragraphs through
            // GetTagRanges, which reads tagRegex.
            AttachDocument(FlowDocumentSync);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
            if (FlowDocumentSync != null)
            {
                FlowDocumentSync.ChapterSelected -= FlowDocumentSyncOnChapterSelected;
            }
            trash.Dispose();
        }

        /// <summary>
        /// ①changeイベントが起きる
        /// ②changeイベントで受けた情報を元に、更新されるparagraphを特定する。
        /// ③変更された領域のParagraphのフォント情報をすべて消す
        /// ④Paragraphの中からタグを探し出して、ハイライトする。
        /// </summary>
        /// <param name="args"></param>
        private IList<Paragraph> ToParagraphChanged(IList<EventPattern<TextChangedEventArgs>> args)
        {
            // Each TextChange offset counts symbols from ContentStart, as GetPositionAtOffset
            // does. Offsets past the current end give null and are dropped, and Distinct keeps one
            // entry when several changes fall into the same paragraph.
            return args
                .SelectMany(a => a.EventArgs.Changes)
                .Select(i =>
                {
                    return AssociatedObject.Document.ContentStart.GetPositionAtOffset(i.Offset)?.Paragraph;
                })
                .Where(a => a != null)
                .Distinct()
                .ToList();
        }

        private void OnParagraphsChanged(IList<Paragraph> arg)
        {

            IsEditting = true;

            try
            {
                foreach (var item in arg)
                {
                    var tr = new TextRange(item.ContentStart, item.ContentEnd);
                    // The whole paragraph is reset to the plain colour first, so text that no
                    // longer matches a tag loses its highlight before the current matches are
                    // coloured.
                    tr.ApplyPropertyValue(TextElement.ForegroundProperty, TextForeColor);

                    foreach (var range in GetTagRanges(tr))
                    {
                        range.ApplyPropertyValue(TextElement.ForegroundProperty, TagHighlightBrush);
                    }
                }
            }
            finally
            {
                IsEditting = false;
            }
        }

        private IEnumerable<Paragraph> GetParagraphs()
        {
            return GetParagraphs(AssociatedObject.Document);
        }

        private static IEnumerable<Paragraph> GetParagraphs(FlowDocument d)
        {
            // Only paragraphs directly inside top-level Sections are found; paragraphs placed
            // elsewhere are not repainted by ColorChanged or AttachDocument.
            return d.Blocks.OfType<Section>().SelectMany(s => s.Blocks).OfType<Paragraph>();
        }

        private void OnFlowDocumentSyncChanged(DependencyPropertyChangedEventArgs e)
        {
            DettachDocument(e.OldValue as FlowDocumentSync);
            AttachDocument(e.NewValue as FlowDocumentSync);
        }

        private void DettachDocument(FlowDocumentSync oldSource)
        {
            if (oldSource != null && AssociatedObject?.Document != null)
            {
                oldSource.ChapterSelected -= FlowDocumentSyncOnChapterSelected;

                // The blocks are copied to an array before Clear because a block can belong to
                // only one document; clearing frees them so the source can hand them out again,
                // and it is saved with the edited content.
                oldSource.Blocks = AssociatedObject.Document.Blocks.ToArray();
                AssociatedObject.Document.Blocks.Clear();

                oldSource.Save();
            }
        }

        private void AttachDocument(FlowDocumentSync newSource)
        {
            try
            {
                IsEditting = true;
                if (AssociatedObject != null && newSource != null)
                {
                    // Undo is off while loading, so the inserted blocks and their first colouring
                    // do not become an undoable step.
                    AssociatedObject.IsUndoEnabled = false;
                    AssociatedObject.Document.Blocks.AddRange(newSource.Blocks);
                    OnParagraphsChanged(GetParagraphs(AssociatedObject.Document).ToArray());
                    AssociatedObject.IsUndoEnabled = true;

                    // The subscription is made only after loading, so chapter switches start from
                    // a document this source has already filled.
                    newSource.ChapterSelected += FlowDocumentSyncOnChapterSelected;
                }
            }
            finally
            {
                IsEditting = false;
            }
        }

        private void FlowDocumentSyncOnChapterSelected(object sender, EventArgs e)
        {
            var fs = sender as FlowDocumentSync;
            if (fs == null)
            {
                return;
            }

            // This is not wrapped in IsEditting, so the new content raises TextChanged and is
            // repainted later by the buffered pipeline.
            AssociatedObject.Document.Blocks.Clear();

            // 新しい章を読み込む
            foreach (var blk in fs.Blocks)
            {
                AssociatedObject.Document.Blocks.Add(blk);
            }
        }

        private void ReadingPositionChanged(DependencyPropertyChangedEventArgs e)
        {
            SetReadingPosition(e.NewValue as TextToRead, e.OldValue as TextToRead);
        }

        private void ColorChanged(DependencyPropertyChangedEventArgs e)
        {
            if (AssociatedObject != null)
            {
                // Before attaching there is no document to repaint; the brushes are read again
                // when AttachDocument colours the loaded paragraphs.
                OnParagraphsChanged(GetParagraphs().ToArray());
            }
        }

        private void OnVoiceTagChanged()
        {
            var tagPatterns = VoiceTags.Select(tag => tag.TagRegex);
            var guarded = tagPatterns.Select(tag => "(" + tag + ")");
            // Each tag pattern becomes one parenthesised branch of a single alternation, so
            // patterns p1 and p2 give (p1)|(p2), and one Matches call finds tags of every kind.
            tagRegex = new Regex(string.Join("|", guarded), RegexOptions.Compiled);
        }

        private void SetReadingPosition(TextToRead ttr, TextToRead old)
        {
            // The flag is set before the early return, and finally clears it on every path.
            IsEditting = true;
            try
            {
                if (AssociatedObject?.Document == null)
                {
                    return;
                }

                //直前のRunの背景色を消す
                if (old != null)
                {
                    // The previous range's background is set to null, so moving the position
                    // leaves one highlighted range instead of a trail.
                    old.DocumentRange.GetTextRange().ApplyPropertyValue(TextElement.BackgroundProperty, null);
                }

                if (ttr != null)
                {
                    ttr.DocumentRange.GetTextRange().ApplyPropertyValue(TextElement.BackgroundProperty, HighlightColorBrush);
                    // The scroll is queued on the dispatcher rather than run inline, so it happens
                    // after this property change has been handled.
                    Dispatcher.InvokeAsync(() => ScrollToTextPointer(ttr));
                }
            }
            finally
            {
                IsEditting = false;
            }
        }

        private void ScrollToTextPointer(TextToRead ttr)
        {
            // The rectangle is relative to the text box, so a Top below 0 means the position lies
            // above the visible area.
            var currentRect = ttr.DocumentRange.GetTextRange().Start
                .GetCharacterRect(LogicalDirection.Backward);

            var line = currentRect.Top;
            var height = AssociatedObject.ActualHeight;


            // スクロールしている位置の中央にしたいが、少しずつ動かすのはうまく行かないので。。
            if (line < 0)
            {
                // The target puts the line a quarter of the height from the top: with height 400,
                // VerticalOffset 1000 and line -50, the offset becomes 1000 - 50 - 100 = 850. A
                // result below 0 is clamped, e.g. 30 - 20 - 100 = -90 becomes 0.
                var offset = AssociatedObject.VerticalOffset + line - (height / 4);
                if (offset < 0)
                {
                    offset = 0;
                }

                AssociatedObject.ScrollToVerticalOffset(offset);
            }
            else if (line > ((height * 3) / 4))
            {
                var offset = AssociatedObject.VerticalOffset + line - (height / 4);
                if (offset < 0)
                {
                    offset = 0;
                }

                AssociatedObject.ScrollToVerticalOffset(offset);
            }
        }

        private void AssociatedObject_SelectionChanged(object sender, RoutedEventArgs e)
        {
            FixSelection();
        }

        /// <summary>
        /// カーソルがDialogタグに入った時に、
        /// カーソルが選択された時に、Dialogタグごと選択するようにさせる
        /// </summary>
        private void FixSelection()
        {
            var ts = AssociatedObject.Selection;
            // This works only for a bare caret. It also ends the re-entry caused by Select, which
            // raises SelectionChanged again with a non-empty selection.
            if (!ts.IsEmpty)
            {
                return;
            }

            var p = ts.Start;
            if (p?.Paragraph == null)
            {
                return;
            }

            var tr = new TextRange(p.Paragraph.ContentStart, p.Paragraph.ContentEnd);
            var ranges = GetTagRanges(tr);
            foreach (var range in ranges)
            {
                // The inner span leaves out the tag's first and last character. A 5-character
                // match gives length 3, from offset 1 to 4, so a caret at the tag's outer edges is
                // not widened, and matches shorter than 2 characters are skipped.
                var length = range.Text.Length - 2;
                if (length < 0)
                {
                    continue;
                }

                var tokenStart = range.Start.GetTextPositionAtOffset(1);
                var tokenEnd = tokenStart.GetTextPositionAtOffset(length);
                var tokenRange = new TextRange(tokenStart, tokenEnd);
                if (tokenRange.Contains(p))
                {
                    AssociatedObject.Selection.Select(range.Start, range.End);
                }
            }
        }

        private IEnumerable<TextRange> GetTagRanges(TextRange tr)
        {
            // Matching runs on the plain text of the range. Results are produced lazily, so
            // tagRegex is read when the caller enumerates them, not when this method is called.
            foreach (Match item in tagRegex.Matches(tr.Text))
            {
                var trText = GetTextRange(item, tr);
                if (trText != null)
                {
                    yield return trText;
                }
            }
        }

        private TextRange GetTextRange(Match item, TextRange tr)
        {
            // Match.Index and Length count characters of tr.Text, so both are applied with
            // GetTextPositionAtOffset: the start is counted from tr.Start and the end from that
            // start.
            var startPos = tr.Start.GetTextPositionAtOffset(item.Index);
            var endPos = startPos.GetTextPositionAtOffset(item.Length);
            return new TextRange(startPos, endPos);
        }
    }
}
