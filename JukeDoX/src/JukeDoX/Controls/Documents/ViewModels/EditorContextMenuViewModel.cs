/*
 * Backs the editor's context menu. Play and record from the caret are plain commands. The four
 * range and dictionary commands are built from the viewer's TextSelected observable, so they can
 * run only while it reports a selection. InputTag takes a tag paired with a value and asks the
 * viewer to insert it by tag name and value text. Tags holds the voice service's tag set, read
 * once at construction, for the menu to list.
 */
using Reactive.Bindings;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Tags;
using Cydevex.JukeDoX.Voices;
using System;

namespace Cydevex.JukeDoX.Controls.Documents.ViewModels
{
	public class EditorContextMenuViewModel
	{
		private readonly IPlaybackService playback;
		private readonly IRecordingService rec;
		private readonly IVoiceService voice;
        private readonly IVoiceDictionaryService dict;
        private readonly IViewerService view;

        public VoiceTags Tags { get; private set; }

        public ReactiveCommand PlayFrom { get; private set; }
        public ReactiveCommand RecordFrom { get; private set; }
        public ReactiveCommand PlayRange { get; private set; }
        public ReactiveCommand RecordRange { get; private set; }
        public ReactiveCommand PlayRangeRepeat { get; private set; }
        public ReactiveCommand RegisterDictionary { get; private set; }
        public ReactiveCommand<Tuple<IVoiceTag, VoiceTagValue>> InputTag { get; private set; }

        public EditorContextMenuViewModel(
            IPlaybackService playback,
            IRecordingService rec,
            IVoiceService voice,
            IVoiceDictionaryService dict,
            IViewerService view
            )
        {
			this.playback = playback;
			this.rec = rec;
			this.voice = voice;
            this.dict = dict;
            this.view = view;

            Tags = voice.Tags;

            InputTag = new ReactiveCommand<Tuple<IVoiceTag, VoiceTagValue>>();
            InputTag.Subscribe( OnInputTag );

			PlayFrom = new ReactiveCommand();
			PlayFrom.Subscribe( () => playback.PlayFromCaret() );

			RecordFrom = new ReactiveCommand();
			RecordFrom.Subscribe( () => rec.RecordFromCaret() );

			// ToReactiveCommand ties CanExecute to the latest TextSelected value, so this and the
			// next three commands stay disabled until text is selected.
			PlayRange = view.TextSelected.ToReactiveCommand();
			PlayRange.Subscribe( () => playback.PlaySelection() );

			RecordRange = view.TextSelected.ToReactiveCommand();
			RecordRange.Subscribe( () => rec.RecordSelection() );

			PlayRangeRepeat = view.TextSelected.ToReactiveCommand();
			PlayRangeRepeat.Subscribe( () => playback.PlaySelectionRepeat() );

			RegisterDictionary = view.TextSelected.ToReactiveCommand();
			RegisterDictionary.Subscribe( () => OnRegisterDictionary() );

		}

		/// <summary>
		/// Item1 supplies the tag name and Item2 the value text, so both items must be non-null or
		/// the dereferences throw.
		/// </summary>
		private void OnInputTag( Tuple<IVoiceTag, VoiceTagValue> param )
        {
			var tag = param.Item1;
			var value = param.Item2;

			view.InputTag(tag.TagName, value.Value);

		}

		/// <summary>
		/// Picks a dictionary from the text before the selection, then lets the dictionary service
		/// show its add step for the selected word. The dictionary is saved afterwards whatever
		/// that step did.
		/// </summary>
		private void OnRegisterDictionary()
		{
			var before = view.GetSelectedTextBefore();
			var word = view.GetSelectedText();

			var dictionary = voice.GetDictionary(before);

			dict.ShowAdd(dictionary, word, null);
			dictionary.Save();
		}
	}
}
