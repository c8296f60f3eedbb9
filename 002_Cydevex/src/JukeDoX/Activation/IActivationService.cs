using System.ComponentModel;

namespace Cydevex.JukeDoX.Activation
{
    /// <summary>
    /// ライセンス確認とユーザー登録
    /// </summary>
    public interface IActivationService : INotifyPropertyChanged
    {
        /// <summary>登録済みか</summary>
        bool IsActivated { get; }

        /// <summary>
        /// 登録画面を出し、アプリを使ってよいかを返す。未登録でも試用期間内なら true。
        /// </summary>
        bool CheckExecutable();
    }
}
