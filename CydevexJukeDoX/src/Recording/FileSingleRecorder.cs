/*
 * Records a whole file into one audio file. Start runs Record on a worker thread. Record
 * synthesizes every chapter in order and collects all cache file paths in CacheList, and only
 * after the last chapter merges them into one output file. Each segment's voice setting is parsed
 * from the shared Context of earlier text, which is cleared between chapters only under
 * FromChapterStart. Progress and any failure, including cancellation from Stop, go out through the
 * Progress subject.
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
  /// 1個のオーディオファイルを生成するレコーダー
  /// </summary>
  internal class FileSingleRecorder : IRecorder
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
    /// Holds cache paths across all chapters in synthesis order, which is also the order in which
    /// they are merged at the end.
    /// </summary>
    private List<string> CacheList { get; set; } = new List<string>(32);

    /// <summary>
    /// 初期化
    /// </summary>
    public FileSingleRecorder(RecordingFile file, IVoiceService voice, VoiceEncoder encoder, IRecordingCacheService cache, IPlaybackSetting playSetting)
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
      // Two extra steps follow the chapters. With 4 chapters TaskCount is 6: the chapters report 1
      // to 4, encoding reports 5 and completion reports 6.
      TaskCount = chapters.Length + 2;      // チャプター＋録音＋エンコード

      //　チャプター録音
      RecordChapters(chapters);

      // 最後にエンコードと保存
      subject.OnNext(new RecordingProgress("エンコード開始", TaskCount - 1, TaskCount));
      var outPath = file.GetPath();
      // Nothing is written here until every chapter is synthesized, so a Stop or failure partway
      // through leaves no output file.
      Encode(outPath, CacheList);

      subject.OnNext(new RecordingProgress("録音完了", TaskCount, TaskCount));
      subject.OnCompleted();
    }

    /// <summary>
    /// チャプター録音
    /// </summary>
    private void RecordChapters(JDXChapter[] chapters)
    {
      // チャプター録音
      for (int i = 0; i < chapters.Length; i++)
      {
        var iview = i + 1;
        subject.OnNext(new RecordingProgress($"チャプター{iview}音声合成開始", iview, TaskCount));
        var c = chapters[i];
        // SynthTexts is lazy. AddRange enumerates it fully, which runs the synthesis and the
        // context clearing at its end.
        var cacheFiles = SynthTexts(c);

        // 生成したキャッシュ出力列データ確保
        CacheList.AddRange(cacheFiles);
      }
    }

    /// <summary>
    /// チャプター内テキストを合成
    /// </summary>
    private IEnumerable<string> SynthTexts(JDXChapter chaper)
    {
      cts.Token.ThrowIfCancellationRequested();

      var text = chaper.ToString();
      var voiceTexts = voice.Splitter.Split(text).ToArray();
      foreach (var v in voiceTexts)
      {
        // This is polled once per segment, so a Synth call that is already running finishes before
        // Stop takes effect.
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

      // Otherwise the context grows over the whole file, so later chapters are parsed with all
      // earlier text.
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
      cts.Token.ThrowIfCancellationRequested();
      encoder.MergeAndSave(cacheList, outPath);
    }

    #region debug code of finalize and dispose

    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        // Only an explicit Dispose releases the token source and subject. The finalizer passes
        // false and skips them.
        if (disposing)
        {
          cts.Dispose();
          subject.Dispose();
        }

        CacheList.Clear();
        CacheList = null;
        disposedValue = true;
      }
    }

    public void Dispose()
    {
      // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~FileSingleRecorder()
   {
      Dispose(false);
    }

    private bool disposedValue = false; // 重複する呼び出しを検出するには

    #endregion
  }


}
