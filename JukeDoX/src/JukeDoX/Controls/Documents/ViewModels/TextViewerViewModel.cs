/*
 * Connects the text viewer view to the document manager, the playback service and the viewer
 * settings through reactive properties. Text colours, font size and family follow the settings,
 * and the reading position follows playback events. For table chapters, it raises
 * GridVisiblityUpdated and rebuilds DataGrid columns from the chapter's cell table. It writes the
 * grid selection back into that table. A parameterless constructor fills only the properties the
 * designer needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;


namespace Cydevex.JukeDoX.Controls.Documents.ViewModels
{
    using Cydevex.JukeDoX.Documents;
    using Cydevex.JukeDoX.Playback;
    using Cydevex.JukeDoX.Voices;
    using Cydevex.Voices.Tags;

    using Reactive.Bindings.Extensions;
    using Reactive.Bindings;


    public class TextViewerViewModel
    {
        private readonly DocumentManager docman;
        private readonly IViewerService viewerService;
        private readonly IPlaybackService play;
        private readonly IVoiceService voice;


        public TextViewerViewModel(DocumentManager docman, IVoiceService voice, IViewerService viewerService, IPlaybackService play)
        {
            this.docman = docman;
            this.voice = voice;
            this.viewerService = viewerService;
            this.play = play;

            // table chapter pattern
            docman.ObserveProperty(dm => dm.CurrentChapter)
                .Select(c => c?.IsTableChapter ?? false)
                .Subscribe(t => { this.SetGrid(t); });

            DocumentSync = viewerService.DocumentSync;

            // Columns must exist before the Table subscription below, which clears and refills it.
            Columns = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn>();
            JDXTable = docman.ObserveProperty(dm => dm.CurrentChapter).Select(c => c?.Table).ToReadOnlyReactiveProperty();
            Table = JDXTable.Select(t => t?.Cells).ToReadOnlyReactiveProperty();
            // Column objects are WPF elements, so they are built on the UI dispatcher even when
            // the chapter changes elsewhere.
            Table.ObserveOnUIDispatcher().Subscribe(t => { this.UpdateColumns(t); });

            SelectedRange = new ReactiveProperty<GridRange>();
            SelectedRange.Subscribe(r => { this.GridSelected(r); });

            // Holds the TextToRead of the latest PlaybackPositionChanged event. The handler is
            // attached here, because the property subscribes at once.
            ReadingPosition = Observable
                .FromEventPattern<PlaybackPositionChangedEventArgs>(
                    a => play.PlaybackPositionChanged += a,
                    a => play.PlaybackPositionChanged -= a)
                .Select(e => e.EventArgs.TextToRead)
                .ToReadOnlyReactiveProperty();

            TextForeColor = viewerService.Setting
                .ObserveProperty(vs => vs.TextForeColor)
                .Select(c => c.GetColorBrush())
                .ToReadOnlyReactiveProperty();

            TextBackColor = viewerService.Setting
                .ObserveProperty(vs => vs.TextBackColor)
                .Select(c => c.GetColorBrush())
                .ToReadOnlyReactiveProperty();

            TextHighlightColor = viewerService.Setting
                .ObserveProperty(vs => vs.TextHighlightBackColor)
                .Select(c => c.GetColorBrush())
                .ToReadOnlyReactiveProperty();

            TextTagColor = viewerService.Setting
                .ObserveProperty(vs => vs.TextTagColor)
                .Select(c => c.GetColorBrush())
                .ToReadOnlyReactiveProperty();

            FontSize = viewerService.Setting
                .ObserveProperty(vs => vs.TextFontSize)
                .ToReadOnlyReactiveProperty();

            // The setting holds a family name, and each change creates a new FontFamily object
            // from it.
            FontFamily = viewerService.Setting
                .ObserveProperty(vs => vs.FontFamily)
                .Select(n => new System.Windows.Media.FontFamily(n))
                .ToReadOnlyReactiveProperty();

            // The tags are read once at construction, so later replacement of voice.Tags is not
            // reflected.
            Tags = Observable.Return(voice.Tags)
                .ToReadOnlyReactiveProperty();
        }

        /// <summary>
        /// Properties not set here, such as Table, SelectedRange and the colours, stay null. Any
        /// exception is swallowed so the designer can still load.
        /// </summary>
        [Obsolete("デザイナ用")]
        public TextViewerViewModel()
        {
            try
            {
                JDXTable = Observable.Return((JDXTable)null).ToReadOnlyReactiveProperty();

                Columns = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn>();
                DocumentSync = Observable.Return((FlowDocumentSync)null).ToReadOnlyReactiveProperty();

                FontSize = Observable.Return<int>(12)
                    .ToReadOnlyReactiveProperty();

                FontFamily = Observable.Return(System.Windows.SystemFonts.MessageFontFamily)
                    .ToReadOnlyReactiveProperty();

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// The argument is true when the current chapter is a table chapter, and false otherwise.
        /// </summary>
        public event EventHandler<bool> GridVisiblityUpdated;

        public ReadOnlyReactiveProperty<FlowDocumentSync> DocumentSync { get; private set; }
        public ReadOnlyReactiveProperty<JDXTable> JDXTable { get; private set; }
        public ReadOnlyReactiveProperty<IList<IList<JDXTableCell>>> Table { get; private set; }
        public ObservableCollection<DataGridColumn> Columns { get; private set; }
        public ReactiveProperty<GridRange> SelectedRange { get; private set; }
        public ReadOnlyReactiveProperty<TextToRead> ReadingPosition { get; private set; }
        public ReadOnlyReactiveProperty<Brush> TextForeColor { get; private set; }
        public ReadOnlyReactiveProperty<Brush> TextBackColor { get; private set; }
        public ReadOnlyReactiveProperty<Brush> TextHighlightColor { get; private set; }
        public ReadOnlyReactiveProperty<Brush> TextTagColor { get; private set; }
        public ReadOnlyReactiveProperty<int> FontSize { get; private set; }
        public ReadOnlyReactiveProperty<System.Windows.Media.FontFamily> FontFamily { get; private set; }
        public ReadOnlyReactiveProperty<VoiceTags> Tags { get; private set; }


        public void SetRichTextBox(System.Windows.Controls.RichTextBox rtb)
        {
            viewerService.SetRichTextBox(rtb);
        }

        private void SetGrid(bool visible)
        {
            GridVisiblityUpdated?.Invoke(this, visible);
        }

        /// <summary>
        /// Creates one text column per cell of the widest row. The header comes from
        /// ExcelUtil.ToExcelColumn(i), and the binding indexes that cell's Text in the row list.
        /// For example, rows of 3 and 5 cells give 5 columns bound to [0].Text through [4].Text.
        /// Shorter rows have no item at the higher indices. Clearing first means a null table
        /// leaves the grid with no columns.
        /// </summary>
        private void UpdateColumns(IList<IList<JDXTableCell>> t)
        {
            Columns.Clear();
            if (t == null)
            {
                return;
            }
            var max = t.Max(r => r.Count);

            for (var i = 0; i < max; i++)
            {
                var gc = new System.Windows.Controls.DataGridTextColumn();
                gc.Header = Recording.ExcelUtil.ToExcelColumn(i);
                gc.Binding = new System.Windows.Data.Binding($"[{i}].Text");
                Columns.Add(gc);
            }

        }

        /// <summary>
        /// SelectedRange starts as null, so null is ignored instead of being stored as a selection.
        /// </summary>
        private void GridSelected(GridRange r)
        {
            if (r == null)
            {
                return;
            }
            // There is no table when the chapter has none, and then the selection is dropped.
            if (JDXTable.Value != null)
            {
                JDXTable.Value.SelectedRange = r;
            }
        }
    }
}
