/*
 * Chooses which chapter sections the editor shows and writes edits back to the chapters.
 * SelectChapter fills Blocks with either one chapter's section or every chapter's section in tree
 * order, records CurrentChapter and raises ChapterSelected. Save then looks at what the editor
 * left in Blocks, whole sections or loose paragraphs. It moves paragraphs into chapter sections
 * where needed and then calls each affected chapter's Save.
 */
namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.ChapterList;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Documents;

	public class FlowDocumentSync
	{
		public IList<Block> Blocks { get; set; } = new List<Block>();

		public FlowDocumentSync(JDXChapterTree chapterTree)
		{
			this.ChapterTree = chapterTree;
			// A new instance starts out showing all chapters.
			this.SelectChapter(null);
		}

		public event EventHandler ChapterSelected;

		public void SelectChapter(JDXChapter c)
		{
			// A null chapter, or one without a sync, selects the all-chapters view, and
			// CurrentChapter is set to null.
			if (c?.ChapterSync == null)
			{
				this.Blocks = new List<Block>();
				foreach (var s in this.ChapterTree.GetAllChapters())
				{
					if (s.IsTableChapter)
					{
						// Table chapters first select all their cells, so their section covers the
						// whole table.
						s.Table.SelectAllCell();
					}

					this.Blocks.Add(s.ChapterSync.Section);
				}

				this.CurrentChapter = null;
				this.OnChapterSelected();
				return;
			}

			// Blocks is replaced rather than cleared, so a list handed out earlier keeps its old
			// blocks.
			this.Blocks = new List<Block>();
			this.Blocks.Add(c.ChapterSync.Section);
			this.CurrentChapter = c;
			this.OnChapterSelected();
		}

		public JDXChapterTree ChapterTree { get; }

		public JDXChapter CurrentChapter { get; private set; }

		public IEnumerable<Paragraph> GetParagraphs()
		{
			return this.ChapterTree.GetAllChapters().Select(c => c.ChapterSync).SelectMany(s => s.Paragraphs);
		}

		/// <summary>
		/// With all chapters shown, the way edits are written back depends on whether the editor
		/// still holds one section per chapter. If the editor merged everything into loose
		/// paragraphs, those paragraphs are moved into the first chapter and the others are emptied.
		/// </summary>
		public void Save()
		{
			if (this.CurrentChapter == null)
			{
				var chapters = this.ChapterTree.GetAllChapters().ToArray();

				// For example, three chapters with three sections in Blocks means the editor kept
				// each chapter separate, so each sync saves its own section.
				if (chapters.Length == this.Blocks.OfType<Section>().Count())
				{
					foreach (var c in chapters)
					{
						c.ChapterSync.Save();
					}

					return;
				}
				else if (chapters.Length == 1)
				{
					var c = chapters[0];
					c.ChapterSync.Section.Blocks.Clear();
					foreach (var p in this.Blocks.OfType<Paragraph>().ToArray())
					{
						c.ChapterSync.Section.Blocks.Add(p);
					}

					c.ChapterSync.Save();
					return;
				}
				else if (!this.Blocks.OfType<Section>().Any())
				{
					foreach (var c in chapters)
					{
						c.ChapterSync.Section.Blocks.Clear();
					}

					foreach (var p in this.Blocks.OfType<Paragraph>().ToArray())
					{
						chapters[0].ChapterSync.Section.Blocks.Add(p);
					}

					foreach (var c in chapters)
					{
						c.ChapterSync.Save();
					}

					return;
				}
				else
				{
					// With sections and loose paragraphs mixed, only the sections are saved and
					// loose paragraphs are not written.
					foreach (var c in chapters)
					{
						c.ChapterSync.Save();
					}

					return;
				}
			}
			else
			{
				this.SaveCurentChapter();
			}
		}

		private void SaveCurentChapter()
		{
			// A section that is still present is taken to be the chapter's own. Otherwise the
			// editor's loose paragraphs replace the chapter's content.
			if (this.Blocks.OfType<Section>().Any())
			{
				this.CurrentChapter.ChapterSync.Save();
			}
			else
			{
				this.CurrentChapter.ChapterSync.Section.Blocks.Clear();
				foreach (var p in this.Blocks.OfType<Paragraph>().ToArray())
				{
					this.CurrentChapter.ChapterSync.Section.Blocks.Add(p);
				}

				this.CurrentChapter.ChapterSync.Save();
			}
		}

		protected virtual void OnChapterSelected()
		{
			this.ChapterSelected?.Invoke(this, EventArgs.Empty);
		}
	}
}
