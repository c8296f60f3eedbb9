using System.ComponentModel;

namespace Cydevex.Voices
{
    /// <summary>
    /// エンジンの設定。画面が変更通知で結び付きます。
    /// </summary>
    public interface IVoiceSetting : INotifyPropertyChanged
    {
    }
}
