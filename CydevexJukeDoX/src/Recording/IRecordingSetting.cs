/*
 * Recording options with change notification: one flag that splits output by chapter, plus Reset.
 */
using System.ComponentModel;

namespace Cydevex.JukeDoX.Recording
{
    public interface IRecordingSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// 章単位で区切って出力する
        /// </summary>
        bool RecordFilePerChapter { get; set; }

        void Reset();
    }
}
