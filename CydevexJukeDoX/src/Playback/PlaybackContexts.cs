/*
 * Defines the playback contexts that connect a file cursor, a chapter cursor and an in-chapter
 * position cursor, and decide where reading continues after the current text. Continue tries the
 * next position, then the next chapter, and then, depending on the repeat setting, moves to the
 * start. The single-cell and text-selection contexts are fixed to one file and one chapter: their
 * file and chapter moves are no-ops, and their seeks throw NotSupportedException. The
 * selected-chapter context walks real files and chapters and listens to their change events to
 * rebuild the cursors below them. The in-chapter cursor comes from an InChapterPositionFactory
 * that each context is given.
 */
using System;
using System.Collections.Generic;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Playback
{
  /// <summary>
  /// 選択したセルを再生する際の再生コンテキストを表現します。
  /// </summary>
  internal class SelectedCellPlaybackContext : IPlaybackContext
  {
    private readonly IPlaybackSetting setting;
    private readonly InChapterPositionFactory factory;

    /// <summary>
    /// The context's document list always holds only the one file, and the position cursor is built
    /// by the factory's cell variant.
    /// </summary>
    public SelectedCellPlaybackContext(JDXChapter chapter, DocumentFile file, IPlaybackSetting setting, InChapterPositionFactory f)
    {
      this.setting = setting;
      this.factory = f;
      this.TargetDocument = file;
      this.TargetDocuments = new DocumentFile[] { file };
      this.TargetChapter = chapter;
      this.InChapterPos = this.factory.CreateForCell(file, chapter);
    }

    private IInChapterPosition InChapterPos { get; }

    public DocumentFile TargetDocument { get; }

    public IList<DocumentFile> TargetDocuments { get; }

    public JDXChapter TargetChapter { get; }

    public TextToRead GetTextToRead() => this.InChapterPos.Current;

    /// <summary>
    /// Because MoveNextChapter is always false here, once the cell's last piece is read the only
    /// way to continue is repeat mode. In that mode the file and chapter calls change nothing, and
    /// MoveStartPosition restarts the cell from its first piece.
    /// </summary>
    public bool Continue()
    {
      if (this.MoveNextPosition())
      {
        return true;
      }

      if (this.MoveNextChapter())
      {
        this.MoveStartPosition();
        return true;
      }

      if (this.setting.RepeatMode != RepeatMode.Off)
      {
        this.MoveNextFile(true);
        this.MoveStartChapter();
        this.MoveStartPosition();
        return true;
      }

      return false;
    }

    /// <summary>
    /// The file and chapter moves are fixed. Next and Prev report false, and Start and Last report
    /// true without doing anything, so callers that use them see this context as a one-file,
    /// one-chapter list.
    /// </summary>
    public bool MoveNextFile(bool loop) => false;

    public bool MoveNextChapter() => false;

    public bool MoveNextPosition() => this.InChapterPos.MoveNext();

    public bool MovePrevFile(bool loop) => false;

    public bool MovePrevChapter() => false;

    public bool MovePrevPosition() => this.InChapterPos.MovePrev();

    public bool MoveStartFile() => true;

    public bool MoveLastFile() => true;

    public bool MoveStartChapter() => true;

    public bool MoveLastChapter() => true;

    public bool MoveStartPosition() => this.InChapterPos.MoveToStart();

    public bool MoveLastPosition() => this.InChapterPos.MoveToEnd();

    /// <summary>
    /// There is no file or chapter list to seek in here.
    /// </summary>
    public void SeekToFile(DocumentFile file)
    {
      throw new NotSupportedException();
    }

    public void SeekToChapter(JDXChapter chapter)
    {
      throw new NotSupportedException();
    }
  }

  /// <summary>
  /// 選択した章から再生する際の再生コンテキストを表現します。
  /// </summary>
  internal class SelectedChapterPlaybackContext : IPlaybackContext
  {
    private readonly IPlaybackSetting setting;
    private readonly InChapterPositionFactory factory;

    public SelectedChapterPlaybackContext(DocumentFile file, DocumentFileCollection files, JDXChapter chapter, IPlaybackSetting set, InChapterPositionFactory f)
    {
      this.setting = set;
      this.factory = f;
      // The cursors are built top-down, each from the level above. The handlers are subscribed
      // only after all three exist, because they read FilePos and ChapterPos.
      this.FilePos = new FilePlaybackPosition(file, files, set);
      this.ChapterPos = new ChapterPlaybackPosition(this.FilePos.Current, chapter, this.setting);
      this.InChapterPos = this.factory.CreateForSelectedChapter(file, this.ChapterPos.Current);
      this.FilePos.FilePositionChanged += this.FilePos_FilePositionChanged;
      this.ChapterPos.ChapterPositionChanged += this.ChapterPos_ChapterPositionChanged;
    }

    /// <summary>
    /// Order matters: the chapter cursor must be replaced before the in-chapter cursor, which is
    /// built from ChapterPos.File and ChapterPos.Current.
    /// </summary>
    private void FilePos_FilePositionChanged(object sender, PositionChangedEventArgs e)
    {
      this.UpdateChapterPos();
      this.UpdateInChapterPos();
    }

    private void ChapterPos_ChapterPositionChanged(object sender, PositionChangedEventArgs e)
    {
      this.UpdateInChapterPos();
    }

    /// <summary>
    /// The handler is detached from the replaced chapter cursor so its later events cannot rebuild
    /// InChapterPos. The new cursor is created from the file alone, without the selected chapter.
    /// </summary>
    private void UpdateChapterPos()
    {
      var currentFile = this.FilePos.Current;
      if (this.ChapterPos != null)
      {
        this.ChapterPos.ChapterPositionChanged -= this.ChapterPos_ChapterPositionChanged;
      }
      this.ChapterPos = new ChapterPlaybackPosition(currentFile, this.setting);
      this.ChapterPos.ChapterPositionChanged += this.ChapterPos_ChapterPositionChanged;
    }

    private void UpdateInChapterPos()
    {
      // The chapter cursor's file is used here, so the file given to the constructor only matters
      // for the first cursor.
      this.InChapterPos = this.factory.CreateForSelectedChapter(this.ChapterPos.File, this.ChapterPos.Current);
    }

    private FilePlaybackPosition FilePos { get; }

    private ChapterPlaybackPosition ChapterPos { get; set; }

    private IInChapterPosition InChapterPos { get; set; }

    public DocumentFile TargetDocument => this.FilePos.Current;

    public IList<DocumentFile> TargetDocuments => this.FilePos.Files;

    public JDXChapter TargetChapter => this.ChapterPos.Current;

    public TextToRead GetTextToRead() => this.InChapterPos.Current;

    /// <summary>
    /// Trace: at the end of chapter 2 of 3, MoveNextChapter succeeds and reading restarts at
    /// chapter 3's first position. At the end of chapter 3 with repeat on, the file moves on,
    /// wrapping from the last file to the first, and chapter and position are reset. The result is
    /// true even if those calls report false, and with repeat off the result is false.
    /// </summary>
    public bool Continue()
    {
      if (this.MoveNextPosition())
      {
        return true;
      }

      if (this.MoveNextChapter())
      {
        this.MoveStartPosition();
        return true;
      }

      if (this.setting.RepeatMode != RepeatMode.Off)
      {
        this.MoveNextFile(true);
        this.MoveStartChapter();
        this.MoveStartPosition();
        return true;
      }

      return false;
    }

    /// <summary>
    /// When loop is true, stepping past the last file wraps to the first; otherwise the failed move
    /// is reported as false.
    /// </summary>
    public bool MoveNextFile(bool loop)
    {
      if (this.FilePos.MoveNext())
      {
        return true;
      }
      return loop && this.FilePos.MoveToStart();
    }

    public bool MoveNextChapter() => this.ChapterPos.MoveNext();

    public bool MoveNextPosition() => this.InChapterPos.MoveNext();

    /// <summary>
    /// Mirror of MoveNextFile: with loop set, stepping before the first file wraps to the last.
    /// </summary>
    public bool MovePrevFile(bool loop)
    {
      if (this.FilePos.MovePrev())
      {
        return true;
      }
      return loop && this.FilePos.MoveToEnd();
    }

    public bool MovePrevChapter() => this.ChapterPos.MovePrev();

    public bool MovePrevPosition() => this.InChapterPos.MovePrev();

    public bool MoveStartFile() => this.FilePos.MoveToStart();

    public bool MoveLastFile() => this.FilePos.MoveToEnd();

    public bool MoveStartChapter() => this.ChapterPos.MoveToStart();

    public bool MoveLastChapter() => this.ChapterPos.MoveToEnd();

    public bool MoveStartPosition() => this.InChapterPos.MoveToStart();

    public bool MoveLastPosition() => this.InChapterPos.MoveToEnd();

    public void SeekToFile(DocumentFile file)
    {
      this.FilePos.Seek(file);
    }

    public void SeekToChapter(JDXChapter chapter)
    {
      // Seeking to the chapter already being read returns early, so the current in-chapter cursor
      // and its position are kept.
      if (ReferenceEquals(this.TargetChapter, chapter))
      {
        return;
      }
      this.ChapterPos.Seek(chapter);
    }
  }

  /// <summary>
  /// 選択したテキストを再生する際の再生コンテキストを表現します。
  /// </summary>
  internal class TextSelectionPlaybackContext : IPlaybackContext
  {
    private readonly DocumentRange dr;
    private readonly IPlaybackSetting setting;
    private readonly InChapterPositionFactory factory;

    public TextSelectionPlaybackContext(DocumentRange dr, DocumentFile file, JDXChapter chapter, IPlaybackSetting setting, InChapterPositionFactory f)
    {
      this.dr = dr;
      this.setting = setting;
      this.factory = f;
      this.TargetDocument = file;
      this.TargetDocuments = new DocumentFile[] { file };
      this.TargetChapter = chapter;
      this.InChapterPos = this.factory.CreateForSelection(dr, file);
    }

    private IInChapterPosition InChapterPos { get; }

    public DocumentFile TargetDocument { get; }

    public IList<DocumentFile> TargetDocuments { get; }

    public JDXChapter TargetChapter { get; }

    public TextToRead GetTextToRead() => this.InChapterPos.Current;

    /// <summary>
    /// Without repeat, the selection is read once and then Continue reports false; with any repeat
    /// mode other than Off, reading restarts at the selection's first position.
    /// </summary>
    public bool Continue()
    {
      if (this.MoveNextPosition())
      {
        return true;
      }

      if (this.setting.RepeatMode != RepeatMode.Off)
      {
        this.MoveStartPosition();
        return true;
      }

      return false;
    }

    /// <summary>
    /// As with a single cell, the selection is treated as the only file and chapter.
    /// </summary>
    public bool MoveNextFile(bool loop) => false;

    public bool MoveNextChapter() => false;

    public bool MoveNextPosition() => this.InChapterPos.MoveNext();

    public bool MovePrevFile(bool loop) => false;

    public bool MovePrevChapter() => false;

    public bool MovePrevPosition() => this.InChapterPos.MovePrev();

    public bool MoveStartFile() => true;

    public bool MoveLastFile() => true;

    public bool MoveStartChapter() => true;

    public bool MoveLastChapter() => true;

    public bool MoveStartPosition() => this.InChapterPos.MoveToStart();

    public bool MoveLastPosition() => this.InChapterPos.MoveToEnd();

    /// <summary>
    /// A text selection belongs to one file and chapter, so neither can be changed by seeking.
    /// </summary>
    public void SeekToFile(DocumentFile file)
    {
      throw new NotSupportedException();
    }

    public void SeekToChapter(JDXChapter chapter)
    {
      throw new NotSupportedException();
    }
  }

  /// <summary>
  /// 選択したテキストを繰り返し再生する際の再生コンテキストを表現します。
  /// </summary>
  internal class TextSelectionRepeatPlaybackContext : IPlaybackContext
  {
    private readonly DocumentRange dr;
    private readonly IPlaybackSetting setting;
    private readonly InChapterPositionFactory factory;

    public TextSelectionRepeatPlaybackContext(DocumentRange dr, DocumentFile file, JDXChapter chapter, IPlaybackSetting setting, InChapterPositionFactory f)
    {
      this.dr = dr;
      this.setting = setting;
      this.factory = f;
      this.TargetDocument = file;
      this.TargetDocuments = new DocumentFile[] { file };
      this.TargetChapter = chapter;
      // The position cursor is the same selection cursor as in the non-repeating context; the
      // wrap-around is added by this class's move methods.
      this.InChapterPos = this.factory.CreateForSelection(dr, file);
    }

    private IInChapterPosition InChapterPos { get; }

    public DocumentFile TargetDocument { get; }

    public IList<DocumentFile> TargetDocuments { get; }

    public JDXChapter TargetChapter { get; }

    public TextToRead GetTextToRead() => this.InChapterPos.Current;

    /// <summary>
    /// Continue always returns true, so playback of the selection only ends when it is stopped from
    /// outside.
    /// </summary>
    public bool Continue()
    {
      if (this.MoveNextPosition())
      {
        return true;
      }
      this.MoveStartPosition();
      return true;
    }

    public bool MoveNextFile(bool loop) => false;

    public bool MoveNextChapter() => false;

    /// <summary>
    /// Stepping past the selection's last piece wraps to its first piece, and this always returns
    /// true.
    /// </summary>
    public bool MoveNextPosition()
    {
      if (this.InChapterPos.MoveNext())
      {
        return true;
      }
      this.InChapterPos.MoveToStart();
      return true;
    }

    public bool MoveStartFile() => true;

    public bool MoveLastFile() => true;

    public bool MovePrevFile(bool loop) => false;

    public bool MovePrevChapter() => false;

    /// <summary>
    /// Stepping before the selection's first piece wraps to its last piece, so backward stepping
    /// also cycles.
    /// </summary>
    public bool MovePrevPosition()
    {
      if (this.InChapterPos.MovePrev())
      {
        return true;
      }
      this.InChapterPos.MoveToEnd();
      return true;
    }

    public bool MoveStartChapter() => true;

    public bool MoveLastChapter() => true;

    public bool MoveStartPosition() => this.InChapterPos.MoveToStart();

    public bool MoveLastPosition() => this.InChapterPos.MoveToEnd();

    public void SeekToFile(DocumentFile file)
    {
      throw new NotSupportedException();
    }

    public void SeekToChapter(JDXChapter chapter)
    {
      throw new NotSupportedException();
    }
  }
}
