/*
 * Records one chapter as several audio files, one for each piece of the chapter's text cut at the
 * recording delimiters. Start runs Record on a worker thread. Record first fills the shared
 * Context with earlier chapters when reading from the file start, then cuts the chapter into
 * pieces. For each piece it synthesizes voice segments into cache files and merges them into one
 * output file. Each segment's voice setting is parsed from Context, which grows with every segment
 * and is never cleared, so later pieces see the text of earlier ones. Progress and any failure,
 * including cancellation from Stop, go out through the Progress subject.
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
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.Recording
{
  /// <summary>
  /// チャプタ区切りオーディオレコーダー
  /// </summary>
  internal class ChapterDelimiterRecorder : IRecorder
  {
    private readonly RecordingDelimiter delims;
    private readonly IVoiceService voice;
    private readonly VoiceEncoder encoder;
    private readonly IRecordingCacheService cache;
    private readonly IPlaybackSetting playSetting;

    private readonly Subject<RecordingProgress> subject = new Subject<RecordingProgress>();
    /// <summary>
    /// Stop cancels this, and it is only polled between voice segments and before encoding. A Synth
    /// or MergeAndSave call that is already running therefore finishes first.
    /// </summary>
    private readonly CancellationTokenSource cts = new CancellationTokenSource();

    private StringBuilder Context { get; } = new StringBuilder();

    /// <summary>
    /// 初期化
    /// </summary>
    public ChapterDelimiterRecorder(RecordingDelimiter delims, IVoiceService voice, VoiceEncoder encoder, IRecordingCacheService cache, IPlaybackSetting playSetting)
    {
      this.delims = delims;
      this.voice = voice;
      this.encoder = encoder;
      this.cache = cache;
      this.playSetting = playSetting;
      Splitter = new RecordingDelimiterSplitter(delims.Delimiters);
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
    /// 区切り文字スプリッター
    /// </summary>
    private RecordingDelimiterSplitter Splitter { get; }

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
        // Errors end the progress stream instead of propagating, so awaiting Start completes
        // normally even when recording fails or is stopped.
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
      subject.OnNext(new RecordingProgress("録音開始", 0, TaskCount));

      // コンテクスト初期化
      InitContext();

      //　チャプター録音
      RecordChapter();

      subject.OnNext(new RecordingProgress("録音完了", TaskCount, TaskCount));
      subject.OnCompleted();
    }
    
    /// <summary>
    /// コンテクスト初期化
    /// </summary>
    private void InitContext()
    {
      // With FromFileStart the context starts with the text of every chapter before the target
      // one, and other settings leave it empty. If the target chapter is never found, the text of
      // every chapter is added.
      if (playSetting.ReadSettingContext == ReadSettingContext.FromFileStart)
      {
        // ファイルの頭から読む場合、コンテクストを初期化
        var chapterAll = delims.File.Document.ChapterTree.GetAllChapters();
        foreach (var chap in chapterAll)
        {
          if (chap == delims.Chapter)
          {
            // このチャプターの手前までを読む
            return;
          }

          Context.Append(chap.ToString());
        }
      }
    }
    /// <summary>
    /// チャプター録音
    /// </summary>
    private void RecordChapter()
    {
      // テキストを区切り分割して録音
      var text = delims.Chapter.ToString();
      var splitedTexts = Splitter.Split(text).ToArray();

      // 処理数確定
      TaskCount = splitedTexts.Length + 1;
      // TaskCount is the piece count plus one for context setup. With 3 pieces it is 4: the pieces
      // report indices 1 to 3 and the final message reports 4 of 4.
      TaskIndex = 1;  // 0はコンテクスト初期化

      // 分割したテキストを録音
      for (int i = 0; i < splitedTexts.Length; i++)
      {
        var t = splitedTexts[i];
        // i is the zero-based piece position used to name the output file, while TaskIndex is the
        // one-based number shown in progress.
        Record(t, i);
        TaskIndex++;
      }
    }

    /// <summary>
    /// テキスト録音
    /// </summary>
    private void Record(string text, int i)
    {
      var excerpt = new string(text.Take(40).ToArray());
      subject.OnNext(new RecordingProgress($"区切り範囲録音開始 {TaskIndex}:{excerpt}...", TaskIndex, TaskCount));
      subject.OnNext(new RecordingProgress($"音声合成開始 {TaskIndex}", TaskIndex, TaskCount));
      // ToArray runs the whole lazy synthesis before encoding starts, so every cache file exists
      // when MergeAndSave reads the list.
      var cacheList = SynthText(text).ToArray();
      subject.OnNext(new RecordingProgress($"エンコード開始 {TaskIndex}", TaskIndex, TaskCount));
      Encode(cacheList, text, i);
    }

    /// <summary>
    /// チャプター内テキストを合成
    /// </summary>
    private IEnumerable<string> SynthText(string text)
    {
      // 分割したテキストを録音
      var voiceTexts = voice.Splitter.Split(text).ToArray();
      foreach (var v in voiceTexts)
      {
        cts.Token.ThrowIfCancellationRequested();

        var context = Context.ToString();
        var setting = voice.ParseSetting(context, voice.Setting);
        var data = voice.Synth(v, ref setting);
        var path = cache.WriteCache(data.WaveBuffer);
        yield return path;

        // This runs when the next segment is requested, which ToArray always does, so the context
        // is complete once the array is built.
        Context.Append(v);
      }
    }

    /// <summary>
    /// エンコード
    /// </summary>
    private void Encode(string[] cacheList, string text, int i)
    {
      cts.Token.ThrowIfCancellationRequested();

      var outPath = delims.GetPath(text, i, encoder.Setting.Codec);
      encoder.MergeAndSave(cacheList, outPath);
    }

    #region debug code of finalize and dispose

    protected virtual void Dispose(bool disposing)
    {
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

    ~ChapterDelimiterRecorder()
   {
      Dispose(false);
    }

    private bool disposedValue = false; // 重複する呼び出しを検出するには

    #endregion
  }
}
