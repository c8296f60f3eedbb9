/*
 * Holds the reading options for documents: whether ruby is registered in the voice's user
 * dictionary, whether Word ruby and Excel furigana are replaced by their readings, whether PDF
 * bookmarks become chapters, and how EPUB and Aozora-format text ruby is handled. Every property
 * setter goes through SetField, which stores the value and raises PropertyChanged only when it
 * differs from the current one. The event's backing field is NonSerialized, so serializing the
 * settings never carries subscribers along, and a deserialized copy starts with none.
 */
namespace Cydevex.JukeDoX.Documents
{
    using Cydevex.JukeDoX.Documents.EPUB;
    using Cydevex.JukeDoX.Documents.Texts.Text;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 文書読込設定の格納・操作機能を提供するクラスです。
    /// </summary>
    [Serializable]
    public class ReaderSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// 新しいインスタンスを生成する為の初期化子です。
        /// </summary>
        public ReaderSetting()
        {
            // The constructor writes the fields directly, so building an instance raises no
            // PropertyChanged.
            this._AutoRegisterRuby   = false;
            this._DocxReplaceRuby    = false;
            this._XlsxReplaceRuby    = false;
            // PdfOutlineMode is the only flag that defaults to true.
            this._PdfOutlineMode     = true;
            this._EPUB3RubyMode      = EPUB3RubyMode.KanjiFirst;
            this._TextAozoraRubyMode = TextAozoraRubyMode.KanjiFirst;
        }

        private bool _AutoRegisterRuby;
        /// <summary>
        /// 文書のルビを読み上げる音声のユーザー辞書に登録するかどうか示す値を取得したり設定したりします。
        /// </summary>
        public bool AutoRegisterRuby
        {
            get => this._AutoRegisterRuby;
            set => SetField(ref this._AutoRegisterRuby, value);
        }

        private bool _DocxReplaceRuby;
        /// <summary>
        /// Word 文書のルビを読みに置き換えるかどうか示す値を取得したり設定したりします。
        /// </summary>
        public bool DocxReplaceRuby
        {
            get => this._DocxReplaceRuby;
            set => SetField(ref this._DocxReplaceRuby, value);
        }

        private bool _XlsxReplaceRuby;
        /// <summary>
        /// Excel 文書のふりがなをセルの文字に置き換えるかどうか示す値を取得したり設定したりします。
        /// </summary>
        public bool XlsxReplaceRuby
        {
            get => this._XlsxReplaceRuby;
            set => SetField(ref this._XlsxReplaceRuby, value);
        }

        private bool _PdfOutlineMode;
        /// <summary>
        /// PDF 文書のしおりから章を作るかどうか示す値を取得したり設定したりします。
        /// </summary>
        public bool PdfOutlineMode
        {
            get => this._PdfOutlineMode;
            set => SetField(ref this._PdfOutlineMode, value);
        }

        private EPUB3RubyMode _EPUB3RubyMode;
        /// <summary>
        /// EPUB 文書のルビの扱いを取得したり設定したりします。
        /// </summary>
        public EPUB3RubyMode EPUB3RubyMode
        {
            get => this._EPUB3RubyMode;
            set => SetField(ref this._EPUB3RubyMode, value);
        }

        private TextAozoraRubyMode _TextAozoraRubyMode;
        /// <summary>
        /// テキスト文書の青空文庫形式のルビの扱いを取得したり設定したりします。
        /// </summary>
        public TextAozoraRubyMode TextAozoraRubyMode
        {
            get => this._TextAozoraRubyMode;
            set => SetField(ref this._TextAozoraRubyMode, value);
        }

        /// <summary>
        /// このインスタンスを規定値にリセットにします。
        /// </summary>
        public void Reset()
        {
            // These defaults must stay in step with the constructor's.
            this.AutoRegisterRuby   = false;
            // Reset goes through the properties, so listeners hear only the values that actually
            // change; on an instance already at the defaults it raises nothing.
            this.DocxReplaceRuby    = false;
            this.XlsxReplaceRuby    = false;
            this.PdfOutlineMode     = true;
            this.EPUB3RubyMode      = EPUB3RubyMode.KanjiFirst;
            this.TextAozoraRubyMode = TextAozoraRubyMode.KanjiFirst;
        }

        #region INotifyPropertyChanged の実装
        /// <summary>
        ///  プロパティ値が変更されたときに発生するイベントです。
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default, so bools and enums are compared by
        /// value. The name is filled by CallerMemberName with the calling property's name, which
        /// becomes the event's property name. Returns true only when it stored a new value and
        /// notified.
        /// </summary>
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            // An equal value leaves the field alone and raises no event, so assigning a property
            // its current value is silent.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is assigned before the event, so handlers that read the property see the
            // new value.
            field = value;
            RaisePropertyChanged(name);
            return true;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            // With no subscribers, including right after deserialization, the null-conditional
            // call does nothing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
