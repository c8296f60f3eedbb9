namespace Cydevex.JukeDoX.Documents
{
	using Reactive.Bindings;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Controls;

	/// <summary>
	/// The text editor showing the current document.
	/// </summary>
	public interface IViewerService : INotifyPropertyChanged
	{
		ReadOnlyReactiveProperty<FlowDocumentSync> DocumentSync { get; }

		IViewSetting Setting { get; }

		IReadOnlyList<NamedJDXColor> JDXColors { get; }

		IList<int> TextFontSizes { get; }

		int TextFontSizeMin { get; }

		int TextFontSizeMax { get; }

		/// <summary>
		/// True once an editor is set.
		/// </summary>
		bool IsTextEditReady { get; }

		/// <summary>
		/// True while text is selected.
		/// </summary>
		IObservable<bool> TextSelected { get; }

		void SetRichTextBox(RichTextBox rtb);

		/// <summary>
		/// Writes the editor's text back to the document.
		/// </summary>
		void SyncDoc();

		ParagraphOffset GetCaret();

		DocumentRange GetTextSelection();

		DocumentRange GetCaretToViewEnd();

		void InputTag(string tagName, string value);

		string GetSelectedTextBefore();

		string GetSelectedText();

		void ZoomIn();

		void ZoomOut();
	}
}
