/*
 * Holds the display options: text, background, reading-highlight and voice-tag colours, font size
 * and font name. Every property setter goes through SetField, which stores the value and raises
 * PropertyChanged only when it differs from the current one. The instance is serializable, and the
 * event's backing field is NonSerialized, so subscribers are never serialized and a deserialized
 * copy starts with none. The constructor and Reset apply the same defaults, the first silently and
 * the second with notifications.
 */
namespace Cydevex.JukeDoX.Documents
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 表示設定の格納・操作機能を提供するクラスです。
    /// </summary>
    [Serializable]
    public class ViewSetting : IViewSetting, INotifyPropertyChanged
    {
        /// <summary>
        /// 新しいインスタンスを生成する為の初期化子です。
        /// </summary>
        public ViewSetting()
        {
            // The fields are written directly, so building an instance raises no PropertyChanged.
            this._TextForeColor          = JDXColor.Black;
            this._TextBackColor          = JDXColor.White;
            this._TextHighlightBackColor = JDXColor.Yellow;
            this._TextTagColor           = JDXColor.Red;
            this._TextFontSize           = 16;
            this._FontFamily             = "Meiryo";
        }

        private JDXColor _TextForeColor;
        /// <summary>
        /// 文字色を取得したり設定したりします。
        /// </summary>
        public JDXColor TextForeColor
        {
            get => this._TextForeColor;
            set => SetField(ref this._TextForeColor, value);
        }

        private JDXColor _TextBackColor;
        /// <summary>
        /// 背景色を取得したり設定したりします。
        /// </summary>
        public JDXColor TextBackColor
        {
            get => this._TextBackColor;
            set => SetField(ref this._TextBackColor, value);
        }

        private JDXColor _TextHighlightBackColor;
        /// <summary>
        /// 読み上げ中の箇所の背景色を取得したり設定したりします。
        /// </summary>
        public JDXColor TextHighlightBackColor
        {
            get => this._TextHighlightBackColor;
            set => SetField(ref this._TextHighlightBackColor, value);
        }

        private JDXColor _TextTagColor;
        /// <summary>
        /// 音声タグの文字色を取得したり設定したりします。
        /// </summary>
        public JDXColor TextTagColor
        {
            get => this._TextTagColor;
            set => SetField(ref this._TextTagColor, value);
        }

        private int _TextFontSize;
        /// <summary>
        /// 文字の大きさを取得したり設定したりします。
        /// </summary>
        public int TextFontSize
        {
            get => this._TextFontSize;
            set => SetField(ref this._TextFontSize, value);
        }

        private string _FontFamily;
        /// <summary>
        /// フォント名を取得したり設定したりします。
        /// </summary>
        public string FontFamily
        {
            get => this._FontFamily;
            // For strings EqualityComparer<string>.Default is an ordinal, case-sensitive
            // comparison, so changing only the case of the font name still notifies.
            set => SetField(ref this._FontFamily, value);
        }

        /// <summary>
        /// このインスタンスを規定値にリセットにします。
        /// </summary>
        public void Reset()
        {
            // These defaults must stay in step with the constructor's.
            this.TextForeColor          = JDXColor.Black;
            // Reset assigns through the properties, so listeners hear each value that actually
            // changes and nothing for values already at their default.
            this.TextBackColor          = JDXColor.White;
            this.TextHighlightBackColor = JDXColor.Yellow;
            this.TextTagColor           = JDXColor.Red;
            this.TextFontSize           = 16;
            this.FontFamily             = "Meiryo";
        }

        #region INotifyPropertyChanged の実装
        /// <summary>
        ///  プロパティ値が変更されたときに発生するイベントです。
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name comes from CallerMemberName, so a call from a setter reports that property.
        /// Returns true only when a new value was stored and announced.
        /// </summary>
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            // An equal value changes nothing and raises no event.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is set before notifying, so handlers reading the property already see the
            // new value.
            field = value;
            RaisePropertyChanged(name);
            return true;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            // With no subscribers, as after deserialization, nothing is raised.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
