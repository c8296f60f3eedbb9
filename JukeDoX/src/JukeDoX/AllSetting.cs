using Cydevex.JukeDoX.Properties;
using Cydevex.JukeDoX.Voices;

namespace Cydevex.JukeDoX
{
    /// <summary>
    /// すべての設定をまとめて扱うクラス
    /// </summary>
    internal class AllSetting
    {
        private readonly Settings settings;

        public AllSetting(Settings settings)
        {
            this.settings = settings;
        }

        public VoiceSetting VoiceSetting => settings.VoiceSetting;

        /// <summary>
        /// すべての設定を初期状態に戻します。
        /// </summary>
        public void Reset()
        {
            // コンテナとViewModelが同じインスタンスを持つため、置き換えずにその場で戻す
            settings.ReaderSetting.Reset();
            settings.VoiceSetting.Reset();
            settings.EncodeSetting.Reset();
            settings.PlaybackSetting.Reset();
            settings.RecordingSetting.Reset();
            settings.ViewSetting.Reset();
            settings.WindowSetting.Reset();
        }
    }
}
