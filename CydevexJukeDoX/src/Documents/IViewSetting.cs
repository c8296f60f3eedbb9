namespace Cydevex.JukeDoX.Documents
{
	using System.ComponentModel;

	/// <summary>
	/// Colours and font of the text viewer.
	/// </summary>
	public interface IViewSetting : INotifyPropertyChanged
	{
		JDXColor TextForeColor { get; set; }

		JDXColor TextBackColor { get; set; }

		JDXColor TextHighlightBackColor { get; set; }

		JDXColor TextTagColor { get; set; }

		int TextFontSize { get; set; }

		/// <summary>
		/// A font family name.
		/// </summary>
		string FontFamily { get; set; }

		void Reset();
	}
}
