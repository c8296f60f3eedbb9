using System;

namespace Cydevex.Activation
{
    /// <summary>
    /// ライセンス確認の設定
    /// </summary>
    public interface IActivationConfig
    {
        /// <summary>登録情報を記録するファイル</summary>
        string ActivationFilePath { get; }
        /// <summary>初回起動から未登録で使える期間</summary>
        TimeSpan ActivationLimit { get; }
        /// <summary>登録情報を記録するレジストリキー(HKEY_CURRENT_USER の下)</summary>
        string ActivationRegistryKey { get; }
        /// <summary>登録情報を記録するレジストリ値の名前</summary>
        string ActivationRegistryName { get; }
        /// <summary>登録コード申し込みメールの件名</summary>
        string OnlineActivationSubject { get; }
        /// <summary>登録コード申し込みの送り先</summary>
        Uri OnlineActivationURL { get; }
        /// <summary>製品名とバージョン</summary>
        string Productinfo { get; }
    }
}
