using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Documents;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// Gives the model access to the text editor: the document it shows, the caret and the
    /// selection, tag input and the font size. Everything that needs the editor waits for
    /// SetRichTextBox; it takes nothing that takes it, so the playback service can take it.
    /// </summary>
    public class ViewerService : IViewerService
    {
        private readonly BehaviorSubject<bool> textSelected = new BehaviorSubject<bool>(false);
        private RichTextBox rtb;

        public ViewerService(DocumentManager docman, IViewSetting setting)
        {
            this.Setting = setting;
            // The sync builds WPF objects, so the document is taken on the UI dispatcher.
            this.DocumentSync = docman.ObserveProperty(d => d.CurrentDocument)
                .ObserveOnUIDispatcher()
                .Select(d => d?.FlowDocumentSync)
                .ToReadOnlyReactiveProperty();
            this.JDXColors = Enum.GetValues(typeof(JDXColor)).Cast<JDXColor>()
                .Select(c => new NamedJDXColor(c))
                .ToList();
        }

        public ReadOnlyReactiveProperty<FlowDocumentSync> DocumentSync { get; }

        public IViewSetting Setting { get; }

        public IReadOnlyList<NamedJDXColor> JDXColors { get; }

        /// <summary>
        /// The sizes the settings slider snaps to, one point apart.
        /// </summary>
        public IList<int> TextFontSizes { get; } = Enumerable.Range(8, 13).ToList();

        public int TextFontSizeMin => this.TextFontSizes.First();

        public int TextFontSizeMax => this.TextFontSizes.Last();

        public IObservable<bool> TextSelected => this.textSelected.DistinctUntilChanged();

        private bool _IsTextEditReady;
        public bool IsTextEditReady
        {
            get { return this._IsTextEditReady; }
            private set { this.SetField(ref this._IsTextEditReady, value); }
        }

        public void SetRichTextBox(RichTextBox rtb)
        {
            this.rtb = rtb;
            rtb.SelectionChanged += (s, e) => this.textSelected.OnNext(!rtb.Selection.IsEmpty);
            this.IsTextEditReady = true;
        }

        /// <summary>
        /// The editor holds the sync's own sections, so saving the sync writes the edits back
        /// without taking any block out of the editor.
        /// </summary>
        public void SyncDoc()
        {
            this.DocumentSync.Value?.Save();
        }

        public ParagraphOffset GetCaret()
        {
            return this.rtb.CaretPosition.GetParagraphOffset();
        }

        public DocumentRange GetTextSelection()
        {
            return this.rtb.Selection.GetDocumentRange();
        }

        public DocumentRange GetCaretToViewEnd()
        {
            return new TextRange(this.rtb.CaretPosition, this.rtb.Document.ContentEnd).GetDocumentRange();
        }

        /// <summary>
        /// Inserts the tag as ＜name：：value＞, the form the voice tags' patterns match, and puts the
        /// caret after it. A selection is left in place.
        /// </summary>
        public void InputTag(string tagName, string value)
        {
            var range = new TextRange(this.rtb.CaretPosition, this.rtb.CaretPosition);
            range.Text = "＜" + tagName + "：：" + value + "＞";
            this.rtb.CaretPosition = range.End;
        }

        /// <summary>
        /// The shown text up to the selection, whose tags decide the voice in effect there.
        /// </summary>
        public string GetSelectedTextBefore()
        {
            return new TextRange(this.rtb.Document.ContentStart, this.rtb.Selection.Start).Text;
        }

        public string GetSelectedText()
        {
            return this.rtb.Selection.Text;
        }

        /// <summary>
        /// Steps to the next listed size; at the largest size nothing changes.
        /// </summary>
        public void ZoomIn()
        {
            var size = this.TextFontSizes.FirstOrDefault(s => s > this.Setting.TextFontSize);
            if (size != 0)
            {
                this.Setting.TextFontSize = size;
            }
        }

        /// <summary>
        /// Steps to the previous listed size; at the smallest size nothing changes.
        /// </summary>
        public void ZoomOut()
        {
            var size = this.TextFontSizes.LastOrDefault(s => s < this.Setting.TextFontSize);
            if (size != 0)
            {
                this.Setting.TextFontSize = size;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }
    }
}
