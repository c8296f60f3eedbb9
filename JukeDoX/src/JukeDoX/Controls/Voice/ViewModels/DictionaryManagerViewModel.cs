/*
 * Backs a dictionary-management screen. It gathers the FineSpeech dictionary, the mute dictionary
 * and every SAPI dictionary from the VoiceControl, and exposes the selected one as a filtered,
 * searchable entry list. It wires reactive commands for test playback, add, modify, remove,
 * export, import, OK and Cancel. Selecting a dictionary rebuilds the filtered list and the column
 * width, while searching replaces the shared Filter predicate and refreshes the current list in
 * place. Editing, export and import go through IVoiceDictionaryService, and removal acts on the
 * dictionary directly. OK and Cancel only raise CloseRequested, so the listener chooses whether to
 * call Save or Restore.
 */
namespace Cydevex.JukeDoX.Controls.Voice.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Threading.Tasks;

    using Reactive.Bindings;
    using Reactive.Bindings.Helpers;

    using Cydevex.JukeDoX.Voices;
    using Cydevex.Voices.Dictionary;
    using Cydevex.Voices.FineSpeech.UserDictionary;
    using Cydevex.Voices.SAPI.UserDictionary;

    public class DictionaryManagerViewModel
    {
        /// <summary>
        /// Source of the synthesis engines, the dictionaries gathered below and the player used for
        /// test playback.
        /// </summary>
        private readonly VoiceControl voice;
        /// <summary>
        /// Performs the add, modify, export and import work; this view model only passes it the
        /// selected dictionary and entry.
        /// </summary>
        private readonly IVoiceDictionaryService dicservice;

        /// <summary>
        /// Raised with true by OK and false by Cancel; nothing here saves or restores on close.
        /// </summary>
        public event EventHandler<bool> CloseRequested;

        /// <summary>
        /// Filled once in the constructor and not changed afterwards; Save, Restore and IsNeedSave
        /// walk every item in it.
        /// </summary>
        public IList<IVoiceDictionary> Dictionaries { get; } = new List<IVoiceDictionary>();

        public DictionaryManagerViewModel(
            VoiceControl voice,
            IVoiceDictionaryService ds)
        {
            this.voice = voice;
            this.dicservice = ds;

            // 各種辞書項目の作成
            this.Dictionaries.Add(voice.FineSpeech.Dictionary);
            // Order matters: FineSpeech comes first, so First() below selects it initially; the
            // mute list follows, then each SAPI dictionary.
            this.Dictionaries.Add(voice.Mute);
            foreach (var sp in voice.SAPI.Dictionaries)
            {
                this.Dictionaries.Add(sp);
            }
            // Starts by accepting every element; the first GetFiltered call, triggered while
            // Filtered is being built below, captures this predicate.
            this.Filter = e => true;

            // 辞書を選択
            this.SelectedDictionary = new ReactiveProperty<IVoiceDictionary>(
                this.Dictionaries.First());

            // 辞書から選択された単語項目を取得
            this.SelectedEntry = new ReactiveProperty<VoiceDictionaryEntry>(
                this.SelectedDictionary.Value.FirstOrDefault());

            // 選択された辞書からフィルタされた単語項目を返す
            this.Filtered = this.SelectedDictionary
                .Select(
                    d => this.GetFiltered(d))
                .ToReadOnlyReactiveProperty();

            // 検索文字列
            this.SearchText = new ReactiveProperty<string>("");

            // With ReactivePropertyMode.None the value is not deduplicated; it starts at 0 and
            // then follows the selected dictionary, 200 for FineSpeech and 0 for others.
            this.HinshiWidth = this.SelectedDictionary
                .Select(
                    d => this.ToWidth(d))
                .ToReactiveProperty(0, ReactivePropertyMode.None);

            #region Command

            // 検索条件を更新するコマンド
            this.UpdateSearch = new ReactiveCommand();
            this.UpdateSearch.Subscribe(() =>
                {
                    this.OnUpdateSearch();
                });

            // テストプレイコマンド
            this.TestPlay = this.SelectedEntry
                .Select(d => d != null)
                .ToAsyncReactiveCommand();
            // Enabled only while an entry is selected; as an AsyncReactiveCommand it also stays
            // unavailable until the awaited playback finishes.
            this.TestPlay.Subscribe(() => this.OnTestPlay());

            // 単語追加コマンド
            this.Add = this.SelectedDictionary
                .Select(d => d != null)
                .ToReactiveCommand();
            this.Add.Subscribe(() => this.AddEntry());

            // 単語修正コマンド
            this.Modify = this.SelectedEntry
                .Select(e => e != null)
                .ToReactiveCommand();
            this.Modify.Subscribe(() => this.ModifyEntry());

            // 単語削除コマンド
            this.Remove = this.SelectedEntry
                .Select(e => e != null)
                .ToReactiveCommand<IList>();
            // The parameter is the list of selected items from the view, which may hold several
            // entries, while availability follows only the single SelectedEntry.
            this.Remove.Subscribe(e => this.RemoveEntry(e));

            // エクスポートコマンド
            this.Export = this.SelectedDictionary
                .Select(d => d != null)
                .ToReactiveCommand();
            this.Export.Subscribe(() => this.ExportEntry());
            // インポートコマンド
            this.Import = this.SelectedDictionary
                .Select(d => d != null)
                .ToReactiveCommand();
            this.Import.Subscribe(() => this.ImportEntry());

            this.OK = new ReactiveCommand();
            this.OK.Subscribe(() => this.OnOK());
            this.Cancel = new ReactiveCommand();
            this.Cancel.Subscribe(() => this.OnCancel());

            #endregion Command
        }

        #region DesignMode
        /// <summary>
        /// Design-time constructor: builds one DummyDictionary with four entries so First()
        /// succeeds, and creates only UpdateSearch among the commands.
        /// </summary>
        [Obsolete("デザイナ用")]
        public DictionaryManagerViewModel()
        {
            this.Filter = e => true;
            this.Dictionaries.Add(new DummyDictionary("辞書A"));
            this.SelectedDictionary = Observable.Return(this.Dictionaries.First()).ToReactiveProperty();

            this.SelectedEntry = Observable.Return(this.SelectedDictionary.Value.First())
                .ToReactiveProperty();

            this.SearchText = new ReactiveProperty<string>("");

            this.HinshiWidth = this.SelectedDictionary
                .Select(d => this.ToWidth(d))
                .ToReactiveProperty(0, ReactivePropertyMode.None);

            this.Filtered = this.SelectedDictionary
                .Select(d => this.GetFiltered(d))
                .ToReadOnlyReactiveProperty();

            #region Command

            // 検索条件を更新するコマンド
            this.UpdateSearch = new ReactiveCommand();
            this.UpdateSearch.Subscribe(() =>
                {
                    this.OnUpdateSearch();
                });
            #endregion Command
        }

        #endregion DesignMode

        #region DesignBind

        /// <summary>
        /// 表示中の辞書管理
        /// </summary>
        public ReactiveProperty<IVoiceDictionary> SelectedDictionary { get; }

        /// <summary>
        /// 選択されている辞書の単語情報
        /// </summary>
        public ReactiveProperty<VoiceDictionaryEntry> SelectedEntry { get; }

        /// <summary>
        /// 選択している辞書のフィルタされた単語情報
        /// </summary>
        public ReadOnlyReactiveProperty<Reactive.Bindings.Helpers.IFilteredReadOnlyObservableCollection<VoiceDictionaryEntry>> Filtered { get; }

        /// <summary>
        /// 検索文字列
        /// </summary>
        public ReactiveProperty<string> SearchText { get; }

        /// <summary>
        /// 品詞表示幅
        /// </summary>
        public ReactiveProperty<int> HinshiWidth { get; }

        /// <summary>
        /// 単語表示条件
        /// </summary>
        private Func<VoiceDictionaryEntry, bool> Filter { set; get; }

        /// <summary>
        /// 検索反映用コマンド
        /// </summary>
        public ReactiveCommand UpdateSearch { get; }

        /// <summary>
        /// 発音テストプレイコマンド
        /// </summary>
        public AsyncReactiveCommand TestPlay { get; }

        /// <summary>
        /// ミュート辞書表示コマンド
        /// </summary>
        public ReactiveCommand ShowMute { get; }

        /// <summary>
        /// 単語項目追加
        /// </summary>
        public ReactiveCommand Add { get; }

        /// <summary>
        /// 単語項目編集
        /// </summary>
        public ReactiveCommand Modify { get; }

        /// <summary>
        /// 単語項目削除
        /// </summary>
        public ReactiveCommand<IList> Remove { get; }

        /// <summary>
        /// エクスポートコマンド
        /// </summary>
        public ReactiveCommand Export { get; }

        /// <summary>
        /// インポートコマンド
        /// </summary>
        public ReactiveCommand Import { get; }

        /// <summary>
        /// 画面OKコマンド
        /// </summary>
        public ReactiveCommand OK { get; }

        /// <summary>
        /// 画面CANCELコマンド
        /// </summary>
        public ReactiveCommand Cancel { get; }
        #endregion DesignBind

        #region SetBind

        #endregion SetBind

        #region 画面以外

        /// <summary>
        /// Chooses the part-of-speech column width for the selected dictionary: a
        /// FineSpeechDictionary gives 200, any other dictionary or null gives 0.
        /// </summary>
        private int ToWidth(IVoiceDictionary d)
        {
            if (d == null)
            {
                return 0;
            }
            if (d is FineSpeechDictionary)
            {
                return 200;
            }
            return 0;
        }

        /// <summary>
        /// フィルタ済みリストを取得
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private Reactive.Bindings.Helpers.IFilteredReadOnlyObservableCollection<VoiceDictionaryEntry> GetFiltered(IVoiceDictionary d)
        {
            // The list of the dictionary shown before stops following it.
            this.Filtered?.Value?.Dispose();
            // The dictionary itself is the source, filtered with the predicate current at this
            // moment; Observable.Never means changes inside an entry never re-run it, so only
            // Refresh re-filters. On the first call the constructor is still building Filtered,
            // which is why the dispose above is null-conditional.
            return new FilteredReadOnlyObservableCollection<IVoiceDictionary, VoiceDictionaryEntry, Unit>(d, this.Filter, _ => Observable.Never<Unit>());
        }

        /// <summary>
        /// 単語検索を行い単語リストをフィルタする
        /// </summary>
        private void OnUpdateSearch()
        {
            // 単語の検索
            var searchText = this.SearchText?.Value;
            // searchText is captured now, so later edits to SearchText take effect only when
            // UpdateSearch runs again. Null entries are hidden, blank or whitespace-only text
            // shows every entry, and otherwise Word must contain the text as a case-sensitive
            // ordinal substring, e.g. "単語1" keeps only that entry.
            this.Filter = e =>
                {
                    if (e == null)
                    {
                        return false;
                    }
                    else if (!string.IsNullOrWhiteSpace(searchText))
                    {
                        return e.Word.Contains(searchText);
                    }
                    return true;
                };

            // The new predicate also stays in Filter, so a later dictionary switch builds its list
            // with the same search applied.
            this.Filtered.Value.Refresh(this.Filter);
        }

        /// <summary>
        /// 検索条件をリセット
        /// </summary>
        public void ResetSearchText()
        {
            // Clearing SearchText alone would not change the list, so the predicate is replaced
            // and refreshed as well; null entries stay hidden.
            this.SearchText.Value = "";
            this.Filter = e =>
                {
                    if (e == null)
                    {
                        return false;
                    }
                    return true;
                };

            this.Filtered.Value.Refresh(this.Filter);
        }

        /// <summary>
        /// テストプレイ
        /// </summary>
        /// <returns></returns>
        private async Task OnTestPlay()
        {
            // entry is set here in normal use because TestPlay is enabled only while SelectedEntry
            // has a value.
            var entry = this.SelectedEntry.Value;
            var dic = this.SelectedDictionary.Value;

            // SAPI dictionaries are read with the SAPI engine in the dictionary's language; every
            // other dictionary goes through FineSpeech's reading synthesis.
            if (dic is SAPIDictionary)
            {
                // 使用する音声エンジンの判定
                var result = this.voice.SAPI.Synth(entry.Reading, dic.Language);
                await this.voice.TestPlayer.Play(result.WaveBuffer, 22050, 16);
            }
            else
            {
                // 使用する音声エンジンの判定
                var result = this.voice.FineSpeech.SynthReading(entry.Reading);
                await this.voice.TestPlayer.Play(result.WaveBuffer, 22050, 16);
            }
        }

        private void AddEntry()
        {
            // Adding is left to the service; this class passes the selected dictionary and nothing
            // else.
            this.dicservice.ShowAdd(this.SelectedDictionary.Value, null, null);
        }

        private void ModifyEntry()
        {
            this.dicservice.ShowModify(this.SelectedDictionary.Value, this.SelectedEntry.Value);
        }

        private void RemoveEntry(IList items)
        {
            // Copied to an array first because the incoming list can be the view's live selection,
            // which may change as entries are unregistered; non-entry items are dropped.
            var entries = items
                .OfType<VoiceDictionaryEntry>()
                .ToArray();

            if (entries == null)
            {
                return;
            }

            if (!entries.Any())
            {
                return;
            }

            var dic = this.SelectedDictionary.Value;

            foreach (var e in entries.ToArray())
            {
                // Each entry is removed by its Word, not by reference.
                dic.UnRegister(e.Word);
            }
        }

        private void ExportEntry()
        {
            this.dicservice.Export(this.SelectedDictionary.Value);
        }

        private void ImportEntry()
        {
            this.dicservice.Import(this.SelectedDictionary.Value);
        }

        private void OnOK()
        {
            this.CloseRequested?.Invoke(this, true);
        }

        private void OnCancel()
        {
            this.CloseRequested?.Invoke(this, false);
        }

        /// <summary>
        /// Writes only the dictionaries that report changes; unchanged ones are left alone, and a
        /// fully clean set does nothing.
        /// </summary>
        public void Save()
        {
            foreach (var d in this.Dictionaries)
            {
                if (d.IsDirty())
                {
                    d.Save();
                }
            }
        }

        /// <summary>
        /// Same walk as Save, calling Restore on each dictionary that reports changes.
        /// </summary>
        public void Restore()
        {
            foreach (var d in this.Dictionaries)
            {
                if (d.IsDirty())
                {
                    d.Restore();
                }
            }
        }

        /// <summary>
        /// いずれかの辞書でファイルの更新が必要か返す
        /// </summary>
        public bool IsNeedSave()
        {
            // True as soon as one dictionary is dirty; false when none is.
            return this.Dictionaries.Any(d => d.IsDirty());
        }
        #endregion プライベート
    }
}
