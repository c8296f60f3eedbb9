/*
 * Records the selected cells of a chapter's table, with one audio file for each non-blank cell.
 * Start runs Record on a worker thread. Record may first load earlier chapters into the shared
 * Context, then walks the table cells in horizontal or vertical order. For each selected cell it
 * synthesizes the text into cache files and merges them into an output file. The context is never
 * cleared here, so each cell is voiced with the text of the cells before it. Progress and any
 * failure, including cancellation from Stop, go out through the Progress subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.Audio;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.Recording
{
  /// <summary>
  /// 表読み上げオーディオレコーダー
  /// </summary>
  internal class TableRecorder : IRecorder
  {
    private readonly RecordingCell cells;
    private readonly IVoiceService voice;
    private readonly VoiceEncoder encoder;
    private readonly IRecordingCacheService cache;
    private readonly IPlaybackSetting playSetting;

    private readonly Subject<RecordingProgress> subject = new Subject<RecordingProgress>();
    private readonly CancellationTokenSource cts = new CancellationTokenSource();

    private StringBuilder Context { get; } = new StringBuilder();

    /// <summary>
    /// 初期化
    /// </summary>
    public TableRecorder(RecordingCell cells, IVoiceService voice, VoiceEncoder encoder, IRecordingCacheService cache, IPlaybackSetting playSetting)
    {
      this.cells = cells;
      this.voice = voice;
      this.encoder = encoder;
      this.cache = cache;
      this.playSetting = playSetting;
    }

    /// <summary>
    /// 録音プログレス
    /// </summary>
    public IObservable<RecordingProgress> Progress => subject;

    /// <summary>
    /// 録音開始
    /// </summary>
    public async Task Start()
    {
      try
      {
        await Task.Run(() => Record());
      }
      catch (Exception ex)
      {
        subject.OnError(ex);
      }
    }

    /// <summary>
    /// 録音中止
    /// </summary>
    public void Stop()
    {
      if (!cts.IsCancellationRequested)
      {
        cts.Cancel();
      }
    }

    /// <summary>
    /// 録音開始
    /// </summary>
    private void Record()
    {
      // 開始
      subject.OnNext(new RecordingProgress("録音開始", 0, 1));

      // コンテクスト初期化
      InitContext();

      // チャプター録音
      RecordCells();

      // 録音終了
      subject.OnNext(new RecordingProgress("録音終了", 1, 1));
      // The start and end messages report 0 of 1 and 1 of 1. This is a different scale from the
      // per-cell messages, which count selected cells.
      subject.OnCompleted();
    }

    /// <summary>
    /// コンテクスト初期化
    /// </summary>
    private void InitContext()
    {
      // Only FromFileStart preloads context: the text of every chapter before the selected one, or
      // of every chapter if the selected one is never found.
      if (playSetting.ReadSettingContext == ReadSettingContext.FromFileStart)
      {
        // ファイルの頭から読む場合、コンテクストを初期化
        var chapterAll = cells.File.Document.ChapterTree.GetAllChapters();
        foreach (var chap in chapterAll)
        {
          if (chap == cells.Chapter)
          {
            // このチャプターの手前までを読む
            return;
          }

          Context.Append(chap.ToString());
        }
      }
    }

    /// <summary>
    /// チャプターに含まれる全EXCELセルを出力
    /// </summary>
    private static IEnumerable<JDXTableCell> GetContents(RecordingCell rc)
    {
      var chapter = rc.Chapter;
      if (rc.TableReadMode == TableReadMode.Horizontal)
      {
        return chapter.Table.GetAllHorizontal();
      }

      // Any mode other than Horizontal falls back to vertical order.
      return chapter.Table.GetAllVertical();
    }

    /// <summary>
    /// チャプター録音
    /// </summary>
    private void RecordCells()
    {
      var contents = GetContents(cells).ToArray();
      // count is the number of selected cells, blank or not, and it is passed to GetPath with each
      // index.
      var count = contents.Count(c => c.IsIn(cells.SelectedCell));
      int index = 1;
      foreach (var c in contents)
      {
        // Cancellation is checked for every cell, including cells outside the selection.
        cts.Token.ThrowIfCancellationRequested();

        if (c.IsIn(cells.SelectedCell))
        {
          RecordCell(c, index, count);
          // The converted column index and the row shown as RowIndex plus one form the cell label
          // in the progress message.
          var col = ExcelUtil.ToExcelColumn(c.ColmnIndex);
          var row = c.RowIndex + 1;
          subject.OnNext(new RecordingProgress($"セル{col}{row}録音完了", index, count));
          // index advances even when a blank cell writes no file, so the numbering keeps gaps.
          // Example: three selected cells where the second is blank give files for indices 1 and
          // 3, with count 3.
          index++;
        }
      }
    }

    /// <summary>
    /// テキスト録音
    /// </summary>
    private void RecordCell(JDXTableCell cell, int index, int count)
    {
      var text = cell.Text;
      // Blank or whitespace-only cells produce no synthesis and no file, and they add nothing to
      // the context.
      if (string.IsNullOrWhiteSpace(text))
      {
        return;
      }

      // ToArray finishes all synthesis before encoding, so every cache file exists when the list
      // is merged.
      var cacheList = SynthTexts(text).ToArray();
      var outPath = cells.GetPath(cells.Prefix, index, cell, count, encoder.Setting.Codec);
      Encode(outPath, cacheList);
    }
    /// <summary>
    /// チャプター内テキストを合成
    /// </summary>
    private IEnumerable<string> SynthTexts(string text)
    {
      cts.Token.ThrowIfCancellationRequested();

      // 分割したテキストを録音
      var voiceTexts = voice.Splitter.Split(text).ToArray();
      foreach (var v in voiceTexts)
      {
        cts.Token.ThrowIfCancellationRequested();

        // The context holds the chapters before this one (with FromFileStart) plus the text of
        // every earlier cell that was recorded.
        var context = Context.ToString();

        var setting = voice.ParseSetting(context, voice.Setting);
        var data = voice.Synth(v, ref setting);
        var cacheFile = cache.WriteCache(data.WaveBuffer);
        yield return cacheFile;

        // v と cacheFile 変数呼び出すよりContext使い頻度高い配置しておいた方が効率的か
        // パフォーマンス上の問題出た場合改める事
        Context.Append(v);
      }
    }

    /// <summary>
    /// エンコード
    /// </summary>
    private void Encode(string outPath, IList<string> cacheList)
    {
      // A Stop that arrives during the last segment of a cell is caught here, before that cell's
      // file is written.
      cts.Token.ThrowIfCancellationRequested();
      encoder.MergeAndSave(cacheList, outPath);
    }

    #region debug code of finalize and dispose

    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        // disposedValue makes repeated calls do nothing. The finalizer passes false, so the token
        // source and subject are released only by an explicit Dispose.
        if (disposing)
        {
          cts.Dispose();
          subject.Dispose();
        }

        disposedValue = true;
      }
    }

    public void Dispose()
    {
      // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~TableRecorder()
   {
      Dispose(false);
    }

    private bool disposedValue = false; // 重複する呼び出しを検出するには

    #endregion
  }
}
