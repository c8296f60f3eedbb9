using Cydevex.JukeDoX.Documents;
using System.ComponentModel;

namespace Cydevex.JukeDoX.Playback
{
    /// <summary>
    /// read mode
    /// </summary>
    public enum TableReadMode
    {
        /// <summary>
        /// 横
        /// </summary>
        Horizontal,
        /// <summary>
        /// 縦
        /// </summary>
        Vertical
    }

    /// <summary>
    /// Sets whether table cells are read row by row or column by column.
    /// </summary>
    public interface ITableSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// 表の読み上げ方法
        /// </summary>
        TableReadMode TableReadMode { get; set; }
    }

    /// <summary>
    /// 繰り返し再生
    /// </summary>
    public enum RepeatMode
    {
        /// <summary>
        /// Off is the first member, so it is the default value of a RepeatMode field.
        /// </summary>
        Off,
        On
    }

    /// <summary>
    /// Chooses where reading starts: the start of the file or the start of the chapter.
    /// </summary>
    public enum ReadSettingContext
    {
        /// <summary>
        /// ファイルの最初から
        /// </summary>
        FromFileStart,
        /// <summary>
        /// 章の最初から
        /// </summary>
        FromChapterStart
    }

    /// <summary>
    /// Playback options, including the table setting this interface extends.
    /// </summary>
    public interface IPlaybackSetting : ITableSetting
    {
        /// <summary>
        /// シャッフル再生
        /// </summary>
        bool IsShufflePlay { get; set; }

        /// <summary>
        /// 繰り返し再生
        /// </summary>
        RepeatMode RepeatMode { get; set; }

        ReadSettingContext ReadSettingContext { get; set; }

        void Reset();
    }

}
