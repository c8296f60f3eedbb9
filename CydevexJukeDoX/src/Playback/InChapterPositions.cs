/*
 * Steps through the text to read inside one chapter, a text selection or a table, at two levels.
 * An outer cursor (ChapterData, SelectionData or TableData) walks paragraphs or cells, and its
 * Current is an IParagraphData cursor inside that one paragraph. Each position class moves the
 * inner cursor first and only advances the outer one when the inner is exhausted, then resets the
 * new inner cursor to its start or end. The outer cursors build their inner cursors through an
 * IParagraphDataFactory, which gives each paragraph two prefix strings. One is the text before it
 * within its chapter; the other is that text plus the text of the chapters that precede the
 * chapter in the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.Voices;
using Paragraph = System.Windows.Documents.Paragraph;

namespace Cydevex.JukeDoX.Playback
{
  /// <summary>
  /// 章の中の段落単位の再生位置を表現します。
  /// </summary>
  internal class SectionInChapterPosition : IInChapterPosition
  {
    /// <summary>
    /// The chapter data takes the factory and uses it to turn each paragraph of the chapter into
    /// its inner cursor.
    /// </summary>
    public SectionInChapterPosition(DocumentFile file, JDXChapter chapter, ITextSplitter spl)
    {
      this.ChapterData = new ChapterData(chapter, new ParagraphDataFactory(file, chapter, spl));
    }

    private ChapterData ChapterData { get; }

    /// <summary>
    /// Resolved from ChapterData on every access, so after the outer cursor moves this is the new
    /// paragraph's cursor; it may be null when there is no current paragraph, which is why every
    /// use goes through "?.".
    /// </summary>
    private IParagraphData ParagraphData => this.ChapterData.Current;

    public TextToRead Current => this.ParagraphData?.Current;

    public event EventHandler<PositionChangedEventArgs> InChapterPositionChanged;

    public bool MoveNext()
    {
      // Trace: with pieces s1, s2 in paragraph p1 and s3 in p2, at s2 the inner MoveNext fails,
      // ChapterData moves to p2, and p2's cursor is reset to s3 with true returned; a false from
      // both levels means the chapter is finished.
      if (this.ParagraphData?.MoveNext() ?? false)
      {
        return true;
      }
      if (this.ChapterData.MoveNext())
      {
        this.ParagraphData?.MoveStart();
        return true;
      }
      return false;
    }

    public bool MovePrev()
    {
      if (this.ParagraphData?.MovePrev() ?? false)
      {
        return true;
      }
      // Stepping back across a paragraph boundary lands on the last piece of the previous
      // paragraph rather than its first, so backward reading stays contiguous.
      if (this.ChapterData.MovePrev())
      {
        this.ParagraphData?.MoveEnd();
        return true;
      }
      return false;
    }

    public bool MoveToEnd()
    {
      // Both whole-chapter jumps move the outer cursor first and then put the newly current
      // paragraph's cursor at the matching end.
      if (this.ChapterData.MoveEnd())
      {
        this.ParagraphData?.MoveEnd();
        return true;
      }
      return false;
    }

    public bool MoveToStart()
    {
      if (this.ChapterData.MoveStart())
      {
        this.ParagraphData?.MoveStart();
        return true;
      }
      return false;
    }

    public void Seek(ParagraphOffset po)
    {
      // The outer cursor must be sought first, because ParagraphData is read from it; the offset
      // is then applied inside that paragraph.
      this.ChapterData.Seek(po.Paragraph);
      this.ParagraphData?.Seek(po);
    }
  }

  /// <summary>
  /// 章の段落データを作成します。
  /// </summary>
  internal class ParagraphDataFactory : IParagraphDataFactory
  {
    private readonly JDXChapter chapter;
    private readonly DocumentFile file;
    private readonly ITextSplitter splitter;
    /// <summary>
    /// Computed once in the constructor, because this factory always serves the same chapter.
    /// </summary>
    private readonly string fileContext;

    public ParagraphDataFactory(DocumentFile file, JDXChapter chapter, ITextSplitter spl)
    {
      this.file = file;
      this.chapter = chapter;
      this.splitter = spl;
      this.fileContext = GetFileContext(file, chapter);
    }

    /// <summary>
    /// Concatenates the ToString text of every chapter that comes before the given one in
    /// GetAllChapters order, matched by reference; for the first chapter this is empty, and if the
    /// chapter is not in the list every chapter is included.
    /// </summary>
    private static string GetFileContext(DocumentFile file, JDXChapter chapter)
    {
      return string.Concat(file.Document.ChapterTree.GetAllChapters()
        .TakeWhile(c => !ReferenceEquals(c, chapter))
        .Select(c => c.ToString()));
    }

    /// <summary>
    /// Same prefix rule one level down: the text of the chapter's paragraphs before para, matched
    /// by reference.
    /// </summary>
    private static string GetChapterContext(JDXChapter chapter, Paragraph para)
    {
      return string.Concat(chapter.ChapterSync.Paragraphs
        .TakeWhile(p => !ReferenceEquals(p, para))
        .Select(p => p.GetText()));
    }

    public IParagraphData Cteate(Paragraph para)
    {
      var chapterContext = GetChapterContext(this.chapter, para);
      // Example: chapters A and B before C, and paragraphs p1 and p2 before p3 in C; creating p3
      // gives chapterContext p1+p2 and context A+B+p1+p2.
      var context = this.fileContext + chapterContext;
      return new ParagraphData(para, chapterContext, context, this.splitter);
    }
  }

  /// <summary>
  /// 選択範囲の中の再生位置を表現します。
  /// </summary>
  internal class SelectionInChapterPosition : IInChapterPosition
  {
    public SelectionInChapterPosition(DocumentRange dr, DocumentFile file, ITextSplitter spl)
    {
      // The selection data walks the paragraphs of the range and gets its inner cursors from a
      // factory that knows the range.
      this.SelectionData = new SelectionData(file, dr, new LimiterParagraphDataFactory(file, dr, spl));
    }

    private SelectionData SelectionData { get; }

    private IParagraphData ParagraphData => this.SelectionData.Current;

    public TextToRead Current => this.ParagraphData?.Current;

    public event EventHandler<PositionChangedEventArgs> InChapterPositionChanged;

    public bool MoveNext()
    {
      if (this.ParagraphData?.MoveNext() ?? false)
      {
        return true;
      }
      // Same two-level stepping as in the chapter position, with the selection's paragraph list as
      // the outer level.
      if (this.SelectionData.MoveNext())
      {
        this.ParagraphData?.MoveStart();
        return true;
      }
      return false;
    }

    public bool MovePrev()
    {
      if (this.ParagraphData?.MovePrev() ?? false)
      {
        return true;
      }
      if (this.SelectionData.MovePrev())
      {
        this.ParagraphData?.MoveEnd();
        return true;
      }
      return false;
    }

    public bool MoveToEnd()
    {
      if (this.SelectionData.MoveEnd())
      {
        this.ParagraphData?.MoveEnd();
        return true;
      }
      return false;
    }

    public bool MoveToStart()
    {
      if (this.SelectionData.MoveStart())
      {
        this.ParagraphData?.MoveStart();
        return true;
      }
      return false;
    }

    public void Seek(ParagraphOffset po)
    {
      // Outer cursor first, then the offset inside the paragraph it now points at.
      this.SelectionData.Seek(po.Paragraph);
      this.ParagraphData?.Seek(po);
    }
  }

  /// <summary>
  /// 選択範囲に制限された段落データを作成します。
  /// </summary>
  internal class LimiterParagraphDataFactory : IParagraphDataFactory
  {
    private readonly DocumentFile file;
    private readonly DocumentRange range;
    private readonly ITextSplitter splitter;

    public LimiterParagraphDataFactory(DocumentFile file, DocumentRange dr, ITextSplitter spl)
    {
      this.file = file;
      this.range = dr;
      this.splitter = spl;
    }

    /// <summary>
    /// Unlike the chapter factory, the owning chapter is looked up for each paragraph here, because
    /// this factory is not bound to one chapter; the file prefix is therefore computed on every
    /// Cteate call.
    /// </summary>
    private static string GetFileContext(DocumentFile file, Paragraph para)
    {
      var chapters = file.Document.ChapterTree.GetAllChapters().ToArray();
      var firstChapter = GetChapter(para, chapters);
      return string.Concat(chapters
        .TakeWhile(c => !ReferenceEquals(c, firstChapter))
        .Select(c => c.ToString()));
    }

    private static string GetChapterContext(JDXChapter chapter, Paragraph para)
    {
      return string.Concat(chapter.ChapterSync.Paragraphs
        .TakeWhile(p => !ReferenceEquals(p, para))
        .Select(p => p.GetText()));
    }

    private static JDXChapter GetChapter(Paragraph para, IEnumerable<JDXChapter> chapters)
    {
      // The first chapter whose paragraph list contains para, or null when no chapter holds it.
      return chapters.FirstOrDefault(c => c.ChapterSync.Paragraphs.Contains(para));
    }

    public IParagraphData Cteate(Paragraph para)
    {
      var chapterContext = GetChapterContext(GetChapter(para, this.file.Document.ChapterTree.GetAllChapters()), para);
      var context = GetFileContext(this.file, para) + chapterContext;
      // The selection range is handed to each paragraph cursor together with the same two prefixes
      // the chapter factory builds.
      return new LimitedParagraphData(para, this.range, chapterContext, context, this.splitter);
    }
  }

  /// <summary>
  /// 表の中のセル単位の再生位置を表現します。
  /// </summary>
  internal class TableSectionInChapterPosition : IInChapterPosition
  {
    public TableSectionInChapterPosition(DocumentFile file, JDXChapter chapter, ITextSplitter spl, IPlaybackSetting setting)
    {
      // The table data also receives the playback setting, which the cell factory uses to choose
      // the reading order.
      this.TableData = new TableData(chapter, setting, new TableCellDataFactory(file, chapter, spl, setting));
    }

    private TableData TableData { get; }

    private IParagraphData ParagraphData => this.TableData.Current;

    public TextToRead Current => this.ParagraphData?.Current;

    public event EventHandler<PositionChangedEventArgs> InChapterPositionChanged;

    public bool MoveNext()
    {
      if (this.ParagraphData?.MoveNext() ?? false)
      {
        return true;
      }
      // After the last piece of a cell, the next cell in TableData's order is entered at its
      // start.
      if (this.TableData.MoveNext())
      {
        this.ParagraphData?.MoveStart();
        return true;
      }
      return false;
    }

    public bool MovePrev()
    {
      if (this.ParagraphData?.MovePrev() ?? false)
      {
        return true;
      }
      if (this.TableData.MovePrev())
      {
        this.ParagraphData?.MoveEnd();
        return true;
      }
      return false;
    }

    public bool MoveToEnd()
    {
      if (this.TableData.MoveEnd())
      {
        this.ParagraphData?.MoveEnd();
        return true;
      }
      return false;
    }

    public bool MoveToStart()
    {
      if (this.TableData.MoveStart())
      {
        this.ParagraphData?.MoveStart();
        return true;
      }
      return false;
    }

    public void Seek(ParagraphOffset po)
    {
      // TableData is moved to the cell's paragraph before the offset is applied inside it.
      this.TableData.Seek(po.Paragraph);
      this.ParagraphData?.Seek(po);
    }
  }

  /// <summary>
  /// 表のセルの段落データを作成します。
  /// </summary>
  internal class TableCellDataFactory : IParagraphDataFactory
  {
    private readonly JDXChapter chapter;
    private readonly DocumentFile file;
    private readonly ITextSplitter splitter;
    private readonly IPlaybackSetting setting;
    /// <summary>
    /// As in the chapter factory, the chapter is fixed, so the file prefix is built once.
    /// </summary>
    private readonly string fileContext;

    public TableCellDataFactory(DocumentFile file, JDXChapter chapter, ITextSplitter spl, IPlaybackSetting setting)
    {
      this.file = file;
      this.chapter = chapter;
      this.splitter = spl;
      this.setting = setting;
      this.fileContext = GetFileContext(file, chapter);
    }

    private static string GetFileContext(DocumentFile file, JDXChapter chapter)
    {
      return string.Concat(file.Document.ChapterTree.GetAllChapters()
        .TakeWhile(c => !ReferenceEquals(c, chapter))
        .Select(c => c.ToString()));
    }

    /// <summary>
    /// The chapter prefix for a cell is the text of the cell paragraphs that come before it in
    /// reading order, not in the chapter's own paragraph order.
    /// </summary>
    private static string GetChapterContext(JDXChapter chapter, Paragraph para, IPlaybackSetting setting)
    {
      return string.Concat(GetParagraphs(chapter, setting)
        .TakeWhile(p => !ReferenceEquals(p, para))
        .Select(p => p.GetText()));
    }

    private static IEnumerable<Paragraph> GetParagraphs(JDXChapter chapter, IPlaybackSetting setting)
    {
      var table = chapter.Table;
      // Horizontal mode uses GetAllHorizontal; every other TableReadMode value falls back to
      // GetAllVertical, and each cell is mapped to its paragraph through ChapterSync.
      if (setting.TableReadMode == TableReadMode.Horizontal)
      {
        return table.GetAllHorizontal().Select(c => chapter.ChapterSync.Get(c));
      }
      return table.GetAllVertical().Select(c => chapter.ChapterSync.Get(c));
    }

    public IParagraphData Cteate(Paragraph para)
    {
      var chapterContext = GetChapterContext(this.chapter, para, this.setting);
      var context = this.fileContext + chapterContext;
      return new ParagraphData(para, chapterContext, context, this.splitter);
    }
  }
}
