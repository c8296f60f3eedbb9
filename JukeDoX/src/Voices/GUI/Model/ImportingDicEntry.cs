/*
 * Represents one row of an import review: an incoming dictionary entry, the stored entry it
 * clashes with if there is one, and the chosen ImportTask. Each constructor sets the first task
 * from the validator and, for a clash, from comparing reading, kind and option. It then builds the
 * list of tasks the row may offer. Properties raise PropertyChanged only when their value really
 * changes, so a bound list can show and edit the choice, which ImportSelectionModel later reads.
 */
namespace Cydevex.Voices.GUI.Model
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Cydevex.JukeDoX.ViewModels;
    using Cydevex.Voices.Dictionary;

    /// <summary>
    /// インポートする辞書項目。
    /// </summary>
    public class ImportingDicEntry : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the notifying properties below; write them through the properties so
        /// that PropertyChanged is raised.
        /// </summary>
        private VoiceDictionaryEntry _Importing;
        private VoiceDictionaryEntry _Collision;
        private ImportTask _ImportTask;
        private string _Word;
        private string _ReadingImporting;
        private string _ReadingCollision;

        /// <summary>
        /// 衝突しない新規のインポートエントリを書く。
        /// </summary>
        /// <param name="importing">インポート予定のエントリ。</param>
        public ImportingDicEntry(VoiceDictionaryEntry importing, IDictionaryEntryValidator validator)
        {
            // A row without a clash starts as Overwrite, which means the entry is simply added;
            // the validator, which must be non-null, turns an entry it rejects into Invalid.
            this.Importing = importing;
            this.Word = importing?.Word;
            this.ReadingImporting = importing?.Reading;
            // There is no stored entry, so there is no existing reading to show.
            this.ReadingCollision = null;

            // 追加のためのデフォルトはインポート
            this.ImportTask = ImportTask.Overwrite;

            // 妥当な読みでない
            if (validator.IsValid(importing))
            {
                this.ImportTask = ImportTask.Overwrite;
            }
            else
            {
                this.ImportTask = ImportTask.Invalid;
            }

            this.ImportTasks = GetDataSource(this.ImportTask);
        }

        /// <summary>
        /// 衝突する辞書項目を表す。
        /// </summary>
        /// <param name="importing">インポート予定のエントリ。</param>
        /// <param name="collision">衝突している辞書のエントリ。</param>
        public ImportingDicEntry(VoiceDictionaryEntry importing, VoiceDictionaryEntry collision, IDictionaryEntryValidator validator)
        {
            // This constructor reads importing.Reading and collision.Reading directly below, so
            // both arguments must be non-null, and so must the validator.
            this.Importing = importing;
            this.Collision = collision;

            this.Word = importing?.Word;
            this.ReadingImporting = importing?.Reading;
            this.ReadingCollision = collision?.Reading;

            // 読みが同一 Yomigana
            var sameReading = System.StringComparer.CurrentCulture.Equals(importing.Reading, collision.Reading);

            // 品詞と優先度が同一 Kind, Option
            var sameKind = importing.Kind == collision.Kind;
            var sameOption = importing.Option == collision.Option;

            // 完全同一（同言語圏での）
            if (sameReading && sameKind && sameOption)
            {
                // When reading, kind and option all match, importing would change nothing, so the
                // row is fixed at AllEqual. Any difference, even in the option alone, gives
                // SaveOtherName, so by default the stored entry is kept and a renamed copy is
                // added.
                this.ImportTask = ImportTask.AllEqual;
            }
            else
            {
                this.ImportTask = ImportTask.SaveOtherName;
            }

            // An entry the dictionary cannot take is marked Invalid, whatever it clashes with.
            if (!validator.IsValid(importing))
            {
                this.ImportTask = ImportTask.Invalid;
            }

            // The offered task list is computed once from the first task and is not rebuilt if
            // ImportTask changes later.
            this.ImportTasks = GetDataSource(this.ImportTask);
        }

        /// <summary>
        /// データソース取得。
        /// </summary>
        /// <param name="e">初期値。</param>
        /// <returns>データソース。</returns>
        private static BindingItem<ImportTask>[] GetDataSource(ImportTask e)
        {
            // AllEqual and Invalid rows get a list with a single item, so the user cannot pick
            // another task for them; every other row gets the three choices from
            // ImportTaskUtil.GetDataSource.
            if (e == ImportTask.AllEqual)
            {
                return new[]
                {
                    new BindingItem<ImportTask>(ImportTask.AllEqual.GetDisplayValue(), ImportTask.AllEqual),
                };
            }
            else if (e == ImportTask.Invalid)
            {
                return new[]
                {
                    new BindingItem<ImportTask>(ImportTask.Invalid.GetDisplayValue(), ImportTask.Invalid),
                };
            }
            else
            {
                return ImportTaskUtil.GetDataSource()
                .Select(t => new BindingItem<ImportTask>(t.Item1, t.Item2)).ToArray();
            }
        }

        #region public property.

        /// <summary>
        /// インポートする辞書項目。
        /// </summary>
        public VoiceDictionaryEntry Importing
        {
            get
            {
                return this._Importing;
            }

            set
            {
                // Entries are compared by reference, so assigning an equal but distinct entry
                // object still raises PropertyChanged.
                if (ReferenceEquals(value, this._Importing))
                {
                    return;
                }

                this._Importing = value;
                this.RaisePropertyChanged(nameof(this.Importing));
            }
        }

        /// <summary>
        /// 衝突した辞書項目。
        /// </summary>
        public VoiceDictionaryEntry Collision
        {
            get
            {
                return this._Collision;
            }

            set
            {
                if (ReferenceEquals(value, this._Collision))
                {
                    return;
                }

                this._Collision = value;
                this.RaisePropertyChanged(nameof(this.Collision));
            }
        }

        /// <summary>
        /// 選択したインポートタスク。
        /// </summary>
        public ImportTask ImportTask
        {
            get
            {
                return this._ImportTask;
            }

            set
            {
                if (value == this._ImportTask)
                {
                    return;
                }

                this._ImportTask = value;
                this.RaisePropertyChanged(nameof(this.ImportTask));
            }
        }

        /// <summary>
        /// インポートするタスクの一覧。
        /// </summary>
        public BindingItem<ImportTask>[] ImportTasks { get; }

        /// <summary>
        /// 単語。
        /// </summary>
        public string Word
        {
            get
            {
                return this._Word;
            }

            set
            {
                // String == compares the text ordinally, so only a real change in the text raises
                // PropertyChanged.
                if (value == this._Word)
                {
                    return;
                }

                this._Word = value;
                this.RaisePropertyChanged(nameof(this.Word));
            }
        }

        /// <summary>
        /// インポートする読みの文字列。
        /// </summary>
        public string ReadingImporting
        {
            get
            {
                return this._ReadingImporting;
            }

            set
            {
                if (value == this._ReadingImporting)
                {
                    return;
                }

                this._ReadingImporting = value;
                this.RaisePropertyChanged(nameof(this.ReadingImporting));
            }
        }

        /// <summary>
        /// 既存の読みの文字列。
        /// </summary>
        public string ReadingCollision
        {
            get
            {
                return this._ReadingCollision;
            }

            set
            {
                if (value == this._ReadingCollision)
                {
                    return;
                }

                this._ReadingCollision = value;
                this.RaisePropertyChanged(nameof(this.ReadingCollision));
            }
        }

        /// <summary>
        /// 既存の読みがあるかを取得する。
        /// </summary>
        public bool HasCollision
        {
            get
            {
                // Computed from Collision on each read; a row built by the constructor without a
                // collision stays false unless Collision is set later.
                return !ReferenceEquals(this.Collision, null);
            }
        }

        /// <summary>
        /// 文字列を取得する。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            // For example, a clashing row gives "単語 X, インポート中の読み A, 登録されている読み B, 選択中の操作 別名で保存"; a
            // row without a clash leaves out the registered-reading part.
            var result = $"単語 {this.Word}, インポート中の読み {this.ReadingImporting}";
            if (this.HasCollision)
            {
                result += $", 登録されている読み {this.ReadingCollision}";
            }

            result += $", 選択中の操作 {this.ImportTask.GetDisplayValue()}";

            return result;
        }
        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// 内容が変更された時に発生するイベント。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// <para>
        /// PropertyChangedイベントを発生させます。
        /// </para>
        /// </summary>
        /// <param name="name">プロパティ名。</param>
        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            // With no subscribers the event is null and nothing is raised; the callers shown pass
            // nameof explicitly instead of relying on the CallerMemberName default.
            if (this.PropertyChanged == null)
            {
                return;
            }

            this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
