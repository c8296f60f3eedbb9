/*
 * Holds one recording option: whether to write a file per chapter. Listeners are notified when it
 * changes. The property setter goes through SetField, which compares the old and new values and
 * raises PropertyChanged with the caller's member name only when they differ.
 */
namespace Cydevex.JukeDoX.Recording
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class RecordingSetting : IRecordingSetting, INotifyPropertyChanged
    {
        private bool _RecordFilePerChapter;

        public RecordingSetting()
        {
            this._RecordFilePerChapter = false;
        }

        public bool RecordFilePerChapter
        {
            get => this._RecordFilePerChapter;
            set => this.SetField(ref this._RecordFilePerChapter, value);
        }

        public void Reset()
        {
            this.RecordFilePerChapter = false;
        }

        /// <summary>
        /// The handler field is excluded from serialization, so a deserialized instance starts with
        /// no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName]string name = "")
        {
            // Returning early on an equal value means calling Reset on a setting that is already
            // false raises no event.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.RaisePropertyChanged(name);
            return true;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
