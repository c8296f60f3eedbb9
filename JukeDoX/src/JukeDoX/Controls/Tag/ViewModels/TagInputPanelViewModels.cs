/*
 * Exposes the voice service's tag list and links the selections reactively: the selected tag
 * drives its value list and its description, and each new value list resets the selected value to
 * that list's first entry. The Input command is enabled only while the document manager has a
 * current document. When Input runs, it passes the selected tag's TagName and the selected value's
 * Value to the viewer's InputTag. The parameterless designer constructor builds its own VoiceTags
 * and sets up the same properties, but it does not create Input. Both constructors call First() on
 * the tags and on the values, so an empty tag list or a tag with no values throws
 * InvalidOperationException.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Controls.Tag.Views;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices.Tags;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace Cydevex.JukeDoX.Controls.Tag.ViewModels
{
    /// <summary>
    /// タグ入力ウィンドウのビューモデル
    /// </summary>
    public class TagInputPanelViewModels
    {
        /// <summary>文書管理</summary>
        private readonly DocumentManager docman;
        /// <summary>朗読サービス</summary>
        private readonly IVoiceService voice;
        /// <summary>文書表示サービス</summary>
        private readonly IViewerService view;

        /// <summary>
        /// タグ入力ウィンドウのビューモデルのコンストラクタ
        /// </summary>
        public TagInputPanelViewModels(DocumentManager docman, IVoiceService vc, IViewerService view)
        {
            // 文書管理
            this.docman = docman;
            // 朗読サービス
            this.voice = vc;
            // 文書表示サービス
            this.view = view;

            // タグリスト
            this.VoiceTags = voice.Tags;
            // 現在選択中のタグ
            this.CurrentTag = new ReactiveProperty<IVoiceTag>(this.VoiceTags.First());
            // タグが持つ値リスト
            this.CurrentValues = this.CurrentTag
                .Select(t => t.Values)
                .ToReadOnlyReactiveProperty();
            // 選択中のタグ値
            this.CurrentValue = this.CurrentValues
                .Select(v => v.First())
                .ToReactiveProperty();
            // タグの説明
            this.CurrentDescription = this.CurrentTag
                .Select(t => t.Description)
                .ToReadOnlyReactiveProperty();

            // 現在の文書プロパティが変化した時
            var dc = this.docman.ObserveProperty(d => d.CurrentDocument);
            // 実行ボタン
            this.Input = dc.Select(d => d != null).ToReactiveCommand();
            // 実行ボタンが呼ばれた時
            this.Input.Subscribe(() =>
            {
                // タグの入力
                view.InputTag(this.CurrentTag.Value.TagName, this.CurrentValue.Value.Value);
            });
        }

        /// <summary>
        /// デザイン用のコンストラクタ
        /// </summary>
        [Obsolete("デザイナ用")]
        public TagInputPanelViewModels()
        {
            // タグリスト
            var tags = new VoiceTags();
            // In the designer, CurrentValue is created once from the first value of the first tag
            // and is not derived from CurrentValues, so changing CurrentTag here does not move it;
            // Input is never assigned and stays null.
            this.VoiceTags = tags;
            // 現在選択中のタグ
            this.CurrentTag = new ReactiveProperty<IVoiceTag>(tags.First());
            // タグが持つ値リスト
            this.CurrentValues = this.CurrentTag
                .Select(t => t.Values)
                .ToReadOnlyReactiveProperty();
            // 選択中のタグ値
            this.CurrentValue = new ReactiveProperty<VoiceTagValue>(this.CurrentValues.Value.First());
            // タグの説明
            this.CurrentDescription = this.CurrentTag
                .Select(t => t.Description)
                .ToReadOnlyReactiveProperty();
        }

        /// <summary>
        /// タグリスト
        /// </summary>
        public VoiceTags VoiceTags { get; private set; }
        /// <summary>
        /// 現在選択中のタグ
        /// </summary>
        public ReactiveProperty<IVoiceTag> CurrentTag { get; private set; }
        /// <summary>
        /// タグが持つ値リスト
        /// </summary>
        public ReadOnlyReactiveProperty<VoiceTagValueCollection> CurrentValues { get; private set; }
        /// <summary>
        /// 選択中のタグ値
        /// </summary>
        public ReactiveProperty<VoiceTagValue> CurrentValue { get; private set; }
        /// <summary>
        /// タグの説明
        /// </summary>
        public ReadOnlyReactiveProperty<string> CurrentDescription { get; private set; }
        /// <summary>
        /// 実行ボタン
        /// </summary>
        public ReactiveCommand Input { get; private set; }
    }
}
