/*
 * Collects the metadata for a DAISY export into reactive properties, checks the required ones, and
 * passes the values to the DAISY writer when the user saves. The constructor fills each field
 * once. The output folder comes from the dialog's default folder plus a name taken from the title
 * or the file name, with a numbered suffix so it does not clash with an existing folder. The book
 * fields come from ordered lists of document property types. The narrator and language come from
 * the default voice engine. IsProcessing follows the writer's state, and CanEdit is its opposite.
 * Save runs only while no validated field has errors. Cancel either stops a running save or closes
 * the dialog. Both routes report to the listener through CloseRequested.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.AppInfo;
using Cydevex.JukeDoX.EBookOut;
using Cydevex.JukeDoX.EBookOut.DAISY;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices;
using Cydevex.Voices.SAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace Cydevex.JukeDoX.Controls.ViewModels
{
    class DaisyOutDialogViewModel {
        /// <summary>
        /// Raised with true after the writer's Save completes without throwing, and with false when
        /// Cancel is used while nothing is being saved.
        /// </summary>
        public event EventHandler<bool> CloseRequested;

        private readonly IAppInfoService appInfo;
        private readonly IVoiceService voice;
        private readonly IDaisyWriter daisyWriter;
        private readonly IEBookOutDialogService dialog;

        public string WindowTitle { get; } = "DAISY保存";
        
        public DaisyOutDialogViewModel(DocumentFile file, IDaisyWriter daisyWriter, IEBookOutDialogService dialog, IVoiceService voice, IAppInfoService appInfo)
        {
            this.daisyWriter = daisyWriter;
            this.daisyWriter.Progress.ProgressChanged += Progress_ProgressChanged;
            this.dialog = dialog;
            this.voice = voice;
            this.appInfo = appInfo;
            // File must be assigned before Folder is built below, because GetDefaultFolder reads
            // the file's title and file name through this property.
            this.File = file;
            var prop = file.Document.Properties;


            this.Progress = new ReactiveProperty<string>();

            // SetValidateAttribute ties the value to the [Required] attribute on the property, so
            // a null, empty or whitespace-only value counts as an error and disables Save.
            this.Folder = new ReactiveProperty<string>(this.GetDefaultFolder())
                 .SetValidateAttribute
                 (() => this.Folder);
            // The initial title can be empty when the document has none; the Required error then
            // blocks Save until a title is typed.
            this.Title = new ReactiveProperty<string>(file.GetTitle())
                .SetValidateAttribute
                (() => this.Title);
            this.Description = new ReactiveProperty<string>(this.GetDescription(prop));
            // Creator and Publisher search the same four property types in a different order, so a
            // document with only an author fills both fields with the same text.
            this.Creator = new ReactiveProperty<string>(this.GetCreator(prop))
                .SetValidateAttribute
                (() => this.Creator);
            this.Publisher = new ReactiveProperty<string>(GetPublisher(prop))
                .SetValidateAttribute
                (() => this.Publisher);
            this.Subject = new ReactiveProperty<string>(GetSubject(prop));
            // Narrator and Language come from the voice settings rather than from the document.
            this.Narrator = new ReactiveProperty<string>(this.GetNarrator());

            this.Languages = voice.GetSupportedLanguages().ToList();
            this.Language = new ReactiveProperty<VoiceLanguage>(this.GetLanguage());
            this.Date = new ReactiveProperty<DateTime>(DateTime.Today);

            // isPushCurrentValueAtFirst makes IsProcessing start from the writer's current state
            // instead of waiting for its first change.
            this.IsProcessing = this.daisyWriter
                .ObserveProperty(w => w.IsProcessing, isPushCurrentValueAtFirst: true)
                .ToReadOnlyReactiveProperty();
            // CanEdit is the negation of IsProcessing, so editable fields bound to it lock while
            // the writer runs.
            this.CanEdit = this.IsProcessing.Select(b => !b).ToReadOnlyReactiveProperty();

            this.SelectFolder = new ReactiveCommand();
            this.SelectFolder.Subscribe(() => { this.OnSelectFolder(); });

            // CombineLatestValuesAreAllFalse yields true only when all four HasErrors streams are
            // false, and that value becomes the command's CanExecute. An async command is also
            // disabled while its task runs, so a second Save cannot start during the first.
            this.Save = new[]
            {
                this.Folder.ObserveHasErrors,
                this.Title.ObserveHasErrors,
                this.Creator.ObserveHasErrors,
                this.Publisher.ObserveHasErrors,
            }.CombineLatestValuesAreAllFalse()
            .ToAsyncReactiveCommand();
            this.Save.Subscribe(() => this.OnSave());

            this.Cancel = new ReactiveCommand();
            this.Cancel.Subscribe(() => this.OnCancel());
        }

        /// <summary>
        /// Copies every progress string the writer reports into Progress for display.
        /// </summary>
        private void Progress_ProgressChanged(object sender, string e)
        {
            this.Progress.Value = e;
        }

        /// <summary>
        /// Leaves every property null, so this constructor only suits a designer that never touches
        /// the commands.
        /// </summary>
        [Obsolete("デザイナ用")]
        public DaisyOutDialogViewModel()
        {

        }

        /// <summary>
        /// 進捗状況
        /// </summary> 
        public ReactiveProperty<string> Progress { get;  }

        /// <summary>
        /// 保存場所
        /// </summary> 
        [Required]
        public ReactiveProperty<string> Folder { get; }

        /// <summary>
        /// タイトル
        /// </summary>
        [Required()]
        public ReactiveProperty<string> Title { get; }

        /// <summary>
        /// 説明
        /// </summary>
        public ReactiveProperty<string> Description { get; }

        /// <summary>
        /// 作成者
        /// </summary>
        [Required()]
        public ReactiveProperty<string> Creator { get; }

        /// <summary>
        /// 発行者
        /// </summary>
        [Required()]
        public ReactiveProperty<string> Publisher { get; }

        /// <summary>
        /// テーマ
        /// </summary>
        public ReactiveProperty<string> Subject { get; }

        /// <summary>
        /// 読み手
        /// </summary>
        public ReactiveProperty<string> Narrator { get; }

        /// <summary>
        /// 言語
        /// </summary>
        public ReactiveProperty<VoiceLanguage> Language { get; }

        /// <summary>
        /// 作成日
        /// </summary>
        public ReactiveProperty<DateTime> Date { get; }

        /// <summary>
        /// 言語リスト
        /// </summary>
        public IList<VoiceLanguage> Languages { get; }

        /// <summary>
        /// 現在処理中か
        /// </summary>
        public ReadOnlyReactiveProperty<bool> IsProcessing { get; }

        /// <summary>
        /// 編集可能か
        /// </summary>
        public ReadOnlyReactiveProperty<bool> CanEdit { get; }
        
        /// <summary>
        /// 保存場所の選択イベント
        /// </summary>
        public ReactiveCommand SelectFolder { get; }

        /// <summary>
        /// 保存イベント
        /// </summary>
        public AsyncReactiveCommand Save { get; }

        /// <summary>
        /// キャンセルイベント
        /// </summary>
        public ReactiveCommand Cancel { get; }

        private DocumentFile File { get; }

        /// <summary>
        /// Example: default folder C:\Out and title "Book" give C:\Out\Book. If that folder exists,
        /// FixFolderPath returns C:\Out\Book(1).
        /// </summary>
        private string GetDefaultFolder()
        {
            var outfolder = dialog.DefaultOutFolder;
            // With neither a title nor a file name to go by, the folder is named "DAISY".
            var foldername = GetFolderName() ?? "DAISY";
            var path = Path.Combine(outfolder, foldername);
            return this.FixFolderPath(path);
        }

        /// <summary>
        /// フォルダ名を取得
        /// </summary>
        private string GetFolderName()
        {
            // The title takes precedence; the file name is used only when the title yields no
            // usable name.
            var str = this.GetFromTitle();
            if (!string.IsNullOrWhiteSpace(str))
            {
                return str;
            }
            return this.GetFromFileName();
        }

        /// <summary>
        /// タイトルからフォルダ名を取得
        /// </summary>
        private string GetFromTitle()
        {
            var title = this.File.GetTitle();
            if (string.IsNullOrWhiteSpace(title))
            {
                return null;
            }
            // The name is checked again after FixName because its result may be blank. In that
            // case null is returned and the file name is tried instead.
            title = FilePathUtil.FixName(title);
            if (string.IsNullOrWhiteSpace(title))
            {
                return null;
            }
            return title;
        }

        /// <summary>
        /// ファイル名からフォルダ名を取得
        /// </summary>
        private string GetFromFileName()
        {
            // The extension is dropped, so "report.docx" gives the folder name "report".
            var name = Path.GetFileNameWithoutExtension(this.File.FileName);
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            name = FilePathUtil.FixName(name);
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            return name;
        }

        /// <summary>
        /// 保存先パスが重複しないように変更
        /// </summary>
        private string FixFolderPath(string path)
        {
            // A path that does not exist yet is returned unchanged.
            if (!Directory.Exists(path)) { return path; }

            var basePath = path;
            var i = 1;
            // Each candidate is built from the original base path, so the names run Book(1),
            // Book(2)… rather than Book(1)(2). The loop stops at the first number whose folder
            // does not exist.
            while (Directory.Exists(path))
            {
                path = this.GetFixedFolderPath(basePath, i);
                i++;
            }
            return path;

        }

        /// <summary>
        /// 保存先パスが重複しないように変更した文字列を取得
        /// </summary>
        private string GetFixedFolderPath(string path, int i)
        {
            // DirectoryInfo splits the path into its parent and last segment, so the suffix is
            // appended to the folder name only.
            var d = new DirectoryInfo(path);
            var folder = d.Parent.FullName;
            var name = d.Name;
            var nameWithSuffix = $"{name}({i})";
            return Path.Combine(folder, nameWithSuffix);
        }

        /// <summary>
        /// 説明を取得
        /// </summary>
        private string GetDescription(JukeDoX.Documents.DocumentProperty prop)
        {
            // Only the Comment property is searched; a document without one gets an empty
            // description.
            JukeDoX.Documents.MetaData.PropertyType[] types = new[]{

                    JukeDoX.Documents.MetaData.PropertyType.Comment,
                                    };
            foreach (var type in types)
            {
                // If several properties share a type, the first one wins.
                var p = prop.FirstOrDefault(_ => _.Type == type);
                if (p != null)
                {
                    return p.Value;
                }
            }
            return "";
        }

        /// <summary>
        /// 作成者を取得
        /// </summary>
        private string GetCreator(JukeDoX.Documents.DocumentProperty prop)
        {
            // Precedence for the creator: 作者, then 発行者, then 著者, then 管理者. The first type present
            // supplies the value, and "" is returned when none are present.
            JukeDoX.Documents.MetaData.PropertyType[] types = new[]{

                    JukeDoX.Documents.MetaData.PropertyType.作者,
                    JukeDoX.Documents.MetaData.PropertyType.発行者,
                    JukeDoX.Documents.MetaData.PropertyType.著者,
                    JukeDoX.Documents.MetaData.PropertyType.管理者,
                                    };
            foreach (var type in types)
            {
                var p = prop.FirstOrDefault(_ => _.Type == type);
                if (p != null)
                {
                    return p.Value;
                }
            }
            return "";
        }

        /// <summary>
        /// 発行者を取得
        /// </summary>
        private string GetPublisher(JukeDoX.Documents.DocumentProperty prop)
        {
            // Same types as GetCreator, but 発行者 comes first.
            JukeDoX.Documents.MetaData.PropertyType[] types = new[]{

                    JukeDoX.Documents.MetaData.PropertyType.発行者,
                    JukeDoX.Documents.MetaData.PropertyType.作者,
                    JukeDoX.Documents.MetaData.PropertyType.著者,
                    JukeDoX.Documents.MetaData.PropertyType.管理者,
                                    };
            foreach (var type in types)
            {
                var p = prop.FirstOrDefault(_ => _.Type == type);
                if (p != null)
                {
                    return p.Value;
                }
            }
            return "";
        }

        /// <summary>
        /// テーマを取得
        /// </summary>
        private string GetSubject(JukeDoX.Documents.DocumentProperty prop)
        {
            // Subject is preferred, with Keywords as the fallback.
            JukeDoX.Documents.MetaData.PropertyType[] types = new[]{
                    JukeDoX.Documents.MetaData.PropertyType.Subject,
                    JukeDoX.Documents.MetaData.PropertyType.Keywords,
                                    };
            foreach (var type in types)
            {
                var p = prop.FirstOrDefault(_ => _.Type == type);
                if (p != null)
                {
                    return p.Value;
                }
            }
            return "";
        }

        /// <summary>
        /// 読み手を取得
        /// </summary>
        private string GetNarrator()
        {
            // With FineSpeech as the default engine the narrator is FSKind; otherwise it is the
            // configured SAPI voice name.
            if (this.voice.Setting.DefaultEngine == VoiceEngine.FineSpeech)
            {
                return voice.Setting.FSKind;
            }
            return voice.Setting.SAPIName;
        }

        /// <summary>
        /// 言語を取得
        /// </summary>
        private VoiceLanguage GetLanguage()
        {
            // FineSpeech always yields Japanese. Otherwise the language is whatever the configured SAPI
            // voice reports.
            if (this.voice.Setting.DefaultEngine == VoiceEngine.FineSpeech)
            {
                return SAPIVoiceLanguages.日本語;
            }
            return voice.SAPI.GetLanguage(voice.Setting.SAPIName);
        }

        /// <summary>
        /// 保存場所を選択
        /// </summary>
        private void OnSelectFolder()
        {
            // A null return leaves Folder unchanged.
            var folder = this.dialog.Select(this.Folder.Value);
            if (folder != null)
            {
                this.Folder.Value = folder;
            }
        }

        /// <summary>
        /// DC.Identifierを取得する
        /// </summary>
        private string GetIdentifier(string value)
        {
            // SHA-1 is computed over the UTF-8 bytes of the value. BitConverter gives "AB-12-…",
            // which becomes a lowercase 40-character hex string with the dashes removed. The same
            // input always gives the same identifier.
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                var bytes = Encoding.UTF8.GetBytes(value);
                return BitConverter.ToString(sha1.ComputeHash(bytes)).ToLower().Replace("-", "");
            }
        }

        /// <summary>
        /// 保存依頼
        /// </summary>
        private async Task OnSave()
        {
            var folder = this.Folder.Value;

            // Date is written as four-digit year, two-digit month and two-digit day joined by
            // hyphens. Language is the culture's two-letter code, for example "ja" for Japanese.
            // Identifier is derived only from the Publisher text.
            var info = new DaisyInfo()
            {
                Creator = this.Creator.Value,
                Date = this.Date.Value.ToString("yyyy-MM-dd"),
                Description = this.Description.Value,
                Generator = this.appInfo.GetAppProduct(),
                Identifier = this.GetIdentifier(this.Publisher.Value),
                Language = this.Language.Value.Culture.TwoLetterISOLanguageName,
                Narrator = this.Narrator.Value,
                Publisher = this.Publisher.Value,
                Subject = this.Subject.Value,
                Title = this.Title.Value
        };

            try
            {

                // CloseRequested is raised only after Save completes. Any exception is swallowed,
                // so the dialog stays open and Progress keeps the last reported text.
                await this.daisyWriter.Save(folder, this.File, info);
                this.CloseRequested?.Invoke(this, true);
            } catch (Exception)
            {

            }
        }

        /// <summary>
        /// キャンセルか閉じる
        /// </summary>
        private void OnCancel()
        {
            // While a save runs, Cancel only asks the writer to stop and does not close the
            // dialog. Closing happens only when idle.
            if (this.IsProcessing.Value)
            {
                this.daisyWriter.Cancel();
            }
            else
            {
                this.CloseRequested?.Invoke(this, false);
            }
        }
    }
}
