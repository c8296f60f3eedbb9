/*
 * Holds four playback options (shuffle flag, repeat mode, table read direction and where read
 * settings come from) and raises PropertyChanged only when one of them really changes. Every
 * property setter passes its backing field to SetField, which compares the old and new values,
 * stores the new one and then notifies listeners. CallerMemberName supplies the property name for
 * that notification. The event's backing field is not serialized, so a deserialized instance
 * starts with no subscribers.
 */
namespace Cydevex.JukeDoX.Playback
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 再生設定の格納・操作機能を提供するクラスです。
    /// </summary>
    [Serializable]
    public class PlaybackSetting : IPlaybackSetting, ITableSetting, INotifyPropertyChanged
    {
        /// <summary>
        /// 新しいインスタンスを生成する為の初期化子です。
        /// </summary>
        public PlaybackSetting()
        {
            // --- パラメータ ---
            //              再生       繰返し     読込   読込設定
            this._IsShufflePlay      = false;
            // The constructor writes the fields directly, so no change events fire during
            // construction; these defaults must match the ones in Reset.
            this._RepeatMode         = RepeatMode.Off;
            this._TableReadMode      = TableReadMode.Horizontal;
            this._ReadSettingContext = ReadSettingContext.FromFileStart;
        }

        // ============ IPlaybackSetting インターフェースによるメンバです ============

        private bool _IsShufflePlay;
        /// <summary>
        /// プレイリスト項目をシャッフル再生するかどうか示す値を取得したり設定したりします。
        /// </summary>
        public bool IsShufflePlay
        {
            get => this._IsShufflePlay;
            // An assignment of the value already held, such as false when the flag is already
            // false, returns early in SetField and raises no event.
            set => SetField(ref this._IsShufflePlay, value);
        }

        private RepeatMode _RepeatMode;
        /// <summary>
        /// 表に倣ってプレイリスト項目を繰り返し再生する方法を取得したり設定したりします。
        /// </summary>
        public RepeatMode RepeatMode
        {
            get => this._RepeatMode;
            set => SetField(ref this._RepeatMode, value);
        }

        private TableReadMode _TableReadMode;
        /// <summary>
        /// 表を読み込む場合にどう進むかを示す値を取得したり設定したりします。
        /// </summary>
        public TableReadMode TableReadMode
        {
            get => this._TableReadMode;
            set => SetField(ref this._TableReadMode, value);
        }

        private ReadSettingContext _ReadSettingContext;
        /// <summary>
        /// 再生ファイルを読み込む際の読込設定を決める方法を取得したり設定したりします。
        /// </summary>
        public ReadSettingContext ReadSettingContext
        {
            get => this._ReadSettingContext;
            set => SetField(ref this._ReadSettingContext, value);
        }

        /// <summary>
        /// このインスタンスを規定値にリセットにします。
        /// </summary>
        public void Reset()
        {
            // Reset assigns through the properties rather than the fields, so each option that
            // differs from its default raises one event. For example, if only RepeatMode was
            // changed, exactly one notification fires.
            this.IsShufflePlay           = false;
            this.RepeatMode              = RepeatMode.Off;
            this.TableReadMode           = TableReadMode.Horizontal;
            this.ReadSettingContext      = ReadSettingContext.FromFileStart;
        }

        // ========================================================================================

        #region INotifyPropertyChanged の実装
        /// <summary>
        ///  プロパティ値が変更されたときに発生するイベントです。
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 指定されたプロパティ値をプロパティ情報があることを前提に更新する。必要に応じて対象フィールドを変更し「プロパティ値の変更通知イベント」を発生させます。
        /// </summary>
        /// <typeparam name="T">プロパティ値の型</typeparam>
        /// <param name="field">更新対象のフィールド</param>
        /// <param name="value">更新する値</param>
        /// <param name="name">プロパティ名</param>
        /// <returns>フィールドが変更すれば true し、そうでない場合は false 。</returns>
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            // The default comparer compares bool and enum values by value, so an equal value
            // leaves the field untouched and raises nothing.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is stored before the event is raised, so handlers that read the property
            // already see the new value.
            field = value;
            RaisePropertyChanged(name);
            return true;
        }
        
        /// <summary>
        /// 「プロパティ値の変更通知イベント」を発生させます。
        /// </summary>
        /// <param name="name">プロパティ名</param>
        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            // With no subscribers the event is null and nothing is invoked.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
