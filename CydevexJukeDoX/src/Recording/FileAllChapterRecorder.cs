/*
 * Records each chapter of a file into its own audio file, one chapter after another. Start runs
 * Record on a worker thread, and Record reads all chapters. For each chapter it synthesizes the
 * text segment by segment into cache files and merges them into an output file whose path depends
 * on that chapter and its index. Each segment's voice setting is parsed from the shared Context,
 * which holds the text synthesized so far and is cleared after a chapter only under
 * FromChapterStart. Progress and any failure, including cancellation from Stop, are sent through
 * the Progress subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.Audio;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.Recording
{
  /// <summary>
  /// 全チャプターごとのオーディオファイルを生成するレコーダー
  /// </summary>
  internal class FileAllChapterRecorder : IRecorder
  {
    private readonly RecordingFile file;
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
    public FileAllChapterRecorder(RecordingFile file, IVoiceService voice, VoiceEncoder encoder, IRecordingCacheService cache, IPlaybackSetting playSetting)
    {
      this.file = file;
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
    /// 処理数
    /// </summary>
    private int TaskCount { get; set; }

    /// <summary>
    /// 処理番号
    /// </summary>
    private int TaskIndex { get; set; }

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

      // 入力ファイルからチャプター一覧取得
      var chapters = file.File.Document.ChapterTree.GetAllChapters().ToArray();

      // プログレスレポート
      TaskIndex = 0;
      // Progress counts chapters. With 3 chapters the steps report 1 to 3 of 3, and an empty file
      // goes straight to a completion message of 0 of 0.
      TaskCount = chapters.Length;

      //　チャプター録音
      RecordChapters(chapters);

      subject.OnNext(new RecordingProgress("全チャプター録音完了", TaskCount, TaskCount));
      subject.OnCompleted();
    }

    /// <summary>
    /// チャプター録音
    /// </summary>
    private void RecordChapters(JDXChapter[] chapters)
    {
      for (int i = 0; i < chapters.Length; i++)
      {
        RecordChapter(chapters[i], i);
      }
    }
    /// <summary>
    /// チャプター録音
    /// </summary>
    private void RecordChapter(JDXChapter chapter, int i)
    {
      // チャプター録音
      var iview = i + 1;
      // iview is the one-based chapter number for messages, while i stays zero-based for the
      // output path.
      subject.OnNext(new RecordingProgress($"チャプター{iview}音声合成開始", iview, TaskCount));
      var cacheList = SynthTexts(chapter).ToArray();
      subject.OnNext(new RecordingProgress($"チャプター{iview}エンコード開始", iview, TaskCount));
      var outPath = file.GetPath(chapter, i, encoder.Setting.Codec);
      Encode(outPath, cacheList);
      subject.OnNext(new RecordingProgress($"チャプター{iview}録音完了", iview, TaskCount));
    }

    /// <summary>
    /// チャプター内テキストを合成
    /// </summary>
    private IEnumerable<string> SynthTexts(JDXChapter chaper)
    {
      // Because SynthTexts is an iterator, this check runs only when ToArray starts enumerating
      // it, not at the call itself.
      cts.Token.ThrowIfCancellationRequested();

      var text = chaper.ToString();
      var voiceTexts = voice.Splitter.Split(text).ToArray();
      foreach (var v in voiceTexts)
      {
        cts.Token.ThrowIfCancellationRequested();

        var context = Context.ToString();
        var setting = voice.ParseSetting(context, voice.Setting);
        var data = voice.Synth(v, ref setting);
        var cacheFile = cache.WriteCache(data.WaveBuffer);
        yield return cacheFile;

        // v と cacheFile 変数呼び出すよりContext使い頻度高い配置しておいた方が効率的か
        // パフォーマンス上の問題出た場合改める事
        Context.Append(v);
      }

      // This clear is reached only after every segment has been enumerated, which ToArray
      // guarantees. Without FromChapterStart the context carries over into the next chapter.
      if (playSetting.ReadSettingContext == ReadSettingContext.FromChapterStart)
      {
        Context.Clear();
      }
    }

    /// <summary>
    /// エンコード
    /// </summary>
    private void Encode(string outPath, IList<string> cacheList)
    {
      // Checking again here means a Stop that arrives during synthesis of the last segment skips
      // writing that chapter's file.
      cts.Token.ThrowIfCancellationRequested();
      encoder.MergeAndSave(cacheList, outPath);
    }

    #region debug code of finalize and dispose

    protected virtual void Dispose(bool disposing)
    {
      // disposedValue makes repeated calls do nothing. The finalizer passes false, so only an
      // explicit Dispose releases the token source and subject.
      if (!disposedValue)
      {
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

    ~FileAllChapterRecorder()
   {
      Dispose(false);
    }

    private bool disposedValue = false; // 重複する呼び出しを検出するには

    #endregion
  }
}
