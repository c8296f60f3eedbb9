/*
 * Backs a dialog where the user picks an output folder and the delimiters that split a recording,
 * then builds a RecordingDelimiter from those choices. The constructor fills a fixed delimiter
 * list and mirrors each Delimiter whose IsEnabled changes into EnabledDelimiter. It also allows Ok
 * only while the folder is not blank and at least one delimiter is enabled. Ok and Cancel raise
 * RequestClose with true or false, after which the caller reads GetResult.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Recording;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Cydevex.JukeDoX.Dialog.Recording.ViewModels
{
    /// <summary>
    /// 文書の出力先、および区切り文字を指定するダイアログの ViewModel。
    /// </summary>
    public class SelectDelimiterDialogViewModel
    {
        /// <summary>
        /// Ok raises this with true and Cancel with false.
        /// </summary>
        public event EventHandler<bool> RequestClose;


        /// <summary>
        /// Designer 用のコンストラクタ。
        /// </summary>
        [Obsolete]
        public SelectDelimiterDialogViewModel()
        { }


        /// <summary>
        /// def supplies the starting folder plus the chapter and document file copied into
        /// GetResult; selectFolder is called with the current folder.
        /// </summary>
        public SelectDelimiterDialogViewModel(DefaultSavePath def, Func<string, string> selectFolder)
        {
            {
                this.WindowTitle = new ReactiveProperty<string>("区切り録音", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
                this.Def = def;
                this.Folder = new ReactiveProperty<string>(def.GetFolder(), mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
            }
            {
                // Five built-in entries are read-only, and three user-defined entries start with
                // an empty value. The Delimiter constructor leaves every entry disabled, so Ok
                // starts disabled.
                var ds = this.Delimiters = new ReactiveCollection<Delimiter>();
                ds.Add(new Delimiter("改行", Environment.NewLine, true));
                ds.Add(new Delimiter("読点", "、", true));
                ds.Add(new Delimiter("句点", "。", true));
                ds.Add(new Delimiter("カンマ", ",", true));
                ds.Add(new Delimiter("ピリオド", ".", true));
                ds.Add(new Delimiter("ユーザー定義", "", false));
                ds.Add(new Delimiter("ユーザー定義", "", false));
                ds.Add(new Delimiter("ユーザー定義", "", false));
            }
            {
                this.EnabledDelimiter = new ReactiveCollection<Delimiter>();
                // Items are added to EnabledDelimiter in the order they are enabled, not in list
                // order: enabling 句点 and then 改行 gives [句点, 改行]. Removing an item that was never
                // added does nothing.
                Delimiters.ObserveElementProperty(d => d.IsEnabled).Subscribe(e => 
                {
                    if (e.Value) EnabledDelimiter.Add(e.Instance);
                    else EnabledDelimiter.Remove(e.Instance);
                });
            }
            {
                this.SelectFolder = new ReactiveCommand();
                // A cancelled folder picker returns null and keeps the folder.
                this.SelectFolder.Subscribe(_ =>
                    Folder.Value = selectFolder(Folder.Value) ?? Folder.Value);
            }
            {
                this.AddNewDelimiter = new ReactiveCommand();
                // New entries are editable and disabled, and their IsEnabled changes reach
                // EnabledDelimiter through the same element subscription.
                this.AddNewDelimiter.Subscribe(_ =>
                    Delimiters.Add(new Delimiter("ユーザー定義", "", false)));
            }
            {
                var folderIsNotEmpty = this.Folder.Select(s => !string.IsNullOrWhiteSpace(s));
                // EnabledDelimiter raises a change for Count as items come and go, so this turns
                // true once the first delimiter is enabled and false again when the last one is
                // disabled.
                var anyDelimiterIsEnabled = this.EnabledDelimiter.ObserveProperty(c => c.Count).Select(c => c >= 1);
                // Ok can execute only while the latest values of both checks are true. A folder of
                // "   " or no enabled delimiter keeps it disabled.
                this.Ok = new[] { folderIsNotEmpty, anyDelimiterIsEnabled }.CombineLatestValuesAreAllTrue().ToReactiveCommand();
                this.Ok.Subscribe(_ => this.RequestClose?.Invoke(this, true));
                this.Cancel = new ReactiveCommand();
                this.Cancel.Subscribe(_ => this.RequestClose?.Invoke(this, false));
            }
        }


        /// <summary>
        /// ダイアログのタイトル
        /// </summary>
        public ReactiveProperty<string> WindowTitle { get; }
        /// <summary>
        /// 区切り音声の保存先
        /// </summary>
        public ReactiveProperty<string> Folder { get; }
        /// <summary>
        /// 区切り文字
        /// </summary>
        public ReactiveCollection<Delimiter> Delimiters { get; }
        /// <summary>
        /// 有効な区切り文字
        /// </summary>
        public ReactiveCollection<Delimiter> EnabledDelimiter { get; }


        /// <summary>
        /// 区切り音声の保存先を指定するコマンド。
        /// </summary>
        public ReactiveCommand SelectFolder { get; }
        /// <summary>
        /// 新しい区切り文字を追加するコマンド。
        /// </summary>
        public ReactiveCommand AddNewDelimiter { get; }
        /// <summary>
        /// OK ボタンのコマンド。
        /// </summary>
        public ReactiveCommand Ok { get; }
        /// <summary>
        /// キャンセル ボタンのコマンド。
        /// </summary>
        public ReactiveCommand Cancel { get; }


        /// <summary>
        /// Keeps the DefaultSavePath so GetResult can copy its chapter and document file.
        /// </summary>
        private DefaultSavePath Def { get; }


        /// <summary>
        /// ダイアログで指定された区切り指定を作って返す。
        /// </summary>
        public RecordingDelimiter GetResult()
        {
            var folder = this.Folder.Value;
            // Values follow EnabledDelimiter order, and an enabled user-defined entry with an
            // empty Value contributes an empty string.
            var delimiters = this.EnabledDelimiter.Select(d => d.Value).ToArray();
            return new RecordingDelimiter
            {
                Chapter = this.Def.Chapter,
                Delimiters = delimiters,
                File = this.Def.DocFile,
                OutFolder = folder
            };
        }
    }


    /// <summary>
    /// One selectable delimiter: a display name, its delimiter text, and whether that text is
    /// fixed. IsEnabled and Value raise PropertyChanged only when the new value differs.
    /// </summary>
    public class Delimiter : INotifyPropertyChanged
    {
        bool _IsEnabled;
        string _Value;


        public Delimiter(string name, string value, bool isreadonly)
        {
            Name = name;
            // IsReadonly is only read by ToString here; the Value setter does not check it.
            IsReadonly = isreadonly;
            this._Value = value;
            _IsEnabled = false;
        }


        public string Name { get; private set; }
        public bool IsReadonly { get; private set; }


        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetField(ref this._IsEnabled, value); }
        }


        public string Value
        {
            get { return _Value; }
            set { SetField(ref this._Value, value); }
        }


        /// <summary>
        /// An enabled read-only 読点 gives "読点, 編集不可, 有効". A disabled user-defined entry with value
        /// "x" gives "ユーザー定義, x".
        /// </summary>
        public override string ToString()
        {
            var s = new StringBuilder();
            s.Append(this.Name);
            s.Append(", ");
            if (this.IsReadonly)
                s.Append("編集不可");
            else
                s.Append(this.Value);
            if (this.IsEnabled)
            {
                s.Append(", ");
                s.Append("有効");
            }
            return s.ToString();
        }


        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses T's default equality. It returns false and raises nothing when the value is
        /// unchanged; otherwise it stores the value and raises PropertyChanged under the calling
        /// property's name.
        /// </summary>
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.RaisePropertyChanged(name);
            return true;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        #endregion
    }
}
