namespace Cydevex.JukeDoX.Documents.Chapter
{
	using System;

	public enum ContentType
	{
		Text,
		Image,
	}

	/// <summary>
	/// A piece of a paragraph: text, or an image given by a file URI.
	/// </summary>
	public class Content
	{
		public Content(string text)
		{
			this.ContentType = ContentType.Text;
			this.Text = text;
		}

		public Content(Uri image)
		{
			this.ContentType = ContentType.Image;
			this.Image = image;
		}

		public ContentType ContentType { get; }

		public string Text { get; }

		public Uri Image { get; }
	}
}
