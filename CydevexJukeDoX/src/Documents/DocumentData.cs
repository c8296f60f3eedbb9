namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.ChapterList;
	using Cydevex.JukeDoX.Playback;
	using System;
	using System.ComponentModel;

	/// <summary>
	/// A loaded document: its chapters, metadata and the chapter being shown. The WPF objects
	/// are built on first use, so loading and the model need no UI thread.
	/// </summary>
	public class DocumentData : INotifyPropertyChanged
	{
		private FlowDocumentSync flowDocumentSync;
		// Set with the sync. Through these, code that runs without an editor names no WPF type, so
		// the model loads where WPF does not.
		private Action<JDXChapter> selectChapter;
		private Action saveEditor;
		private string savedText;

		public DocumentData(JDXChapterTree tree, DocumentProperty properties, ITableSetting tableSetting)
		{
			this.ChapterTree = tree;
			this.Properties = properties;
			foreach (var c in tree.GetAllChapters())
			{
				c.TableSetting = tableSetting;
			}

			// The root of the chapter view; it shares the tree's top-level chapters.
			this.DummyRootChapter = new JDXChapter { Name = tree.Name, Children = tree.Children };
			this.currentChapter = this.DummyRootChapter;
		}

		public JDXChapterTree ChapterTree { get; }

		/// <summary>
		/// Stands for the whole document; it has no sync and is not among the tree's chapters.
		/// </summary>
		public JDXChapter DummyRootChapter { get; }

		public DocumentProperty Properties { get; }

		private JDXChapter currentChapter;
		public JDXChapter CurrentChapter
		{
			get { return this.currentChapter; }
			private set
			{
				this.currentChapter = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.CurrentChapter)));
			}
		}

		public FlowDocumentSync FlowDocumentSync
		{
			get
			{
				if (this.flowDocumentSync == null)
				{
					this.savedText = this.GetText();
					this.flowDocumentSync = new FlowDocumentSync(this.ChapterTree);
					this.selectChapter = this.flowDocumentSync.SelectChapter;
					this.saveEditor = this.flowDocumentSync.Save;
					if (this.CurrentChapter != this.DummyRootChapter)
					{
						this.flowDocumentSync.SelectChapter(this.CurrentChapter);
					}
				}

				return this.flowDocumentSync;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Null means the whole document. Choosing the current chapter again does nothing, so the
		/// editor is not refilled.
		/// </summary>
		public void SetChapter(JDXChapter c)
		{
			c = c ?? this.DummyRootChapter;
			if (c == this.CurrentChapter)
			{
				return;
			}

			// The edits of the chapter shown go back before the editor shows another.
			this.WriteBack();
			this.CurrentChapter = c;
			// Without a sync yet, the sync selects the chapter when it is built.
			this.selectChapter?.Invoke(c);
		}

		/// <summary>
		/// Whether the text differs from the text loaded or last saved. A document never shown in
		/// the editor is never dirty.
		/// </summary>
		public bool IsDirty()
		{
			if (this.saveEditor == null)
			{
				return false;
			}

			this.saveEditor();
			return this.GetText() != this.savedText;
		}

		/// <summary>
		/// Writes the editor's edits back to the chapters, if the document was shown.
		/// </summary>
		internal void WriteBack()
		{
			this.saveEditor?.Invoke();
		}

		internal void MarkSaved()
		{
			this.savedText = this.GetText();
		}

		private string GetText()
		{
			return string.Join(Environment.NewLine, this.ChapterTree.GetAllChapters());
		}
	}
}
