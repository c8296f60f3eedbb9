/*
 * Opens the editors for voice dictionaries and moves entries between dictionaries and files. The
 * editor is picked by dictionary type: mute, SAPI, or FineSpeech for anything else. Export writes
 * the whole dictionary to a file chosen in a save dialog. Import reads a file chosen in an open
 * dialog, lets the user pick entries in ImportSelectionView, and then registers them into the
 * dictionary. Both file dialogs use the active application window as owner and a filter built from
 * the init info.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cydevex.JukeDoX.Dialog.Voice.View;
using Cydevex.IO;
using Cydevex.JukeDoX.Voices.FineSpeech.UserDictionary;
using Cydevex.JukeDoX.Views;
using Cydevex.Voices.SAPI.UserDictionary;
using System.Windows;
using Entry = Cydevex.Voices.Dictionary.VoiceDictionaryEntry;
using IDIC = Cydevex.Voices.Dictionary.IVoiceDictionary;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Cydevex.JukeDoX.Voices {
  public class DictionaryService : IVoiceDictionaryService {
    private readonly VoiceControlInitInfo init;
    private readonly VoiceControl vc;
    private readonly FSUserDicConverter fsConv;
    /// <summary>
    /// Both file dialogs are created once in the constructor and reused for every import and
    /// export.
    /// </summary>
    private readonly CommonOpenFileDialog fileOpen;
    private readonly CommonSaveFileDialog fileSave;

    public DictionaryService(VoiceControlInitInfo init, VoiceControl vc) {
      this.init = init;
      this.vc = vc;
      fsConv = new FSUserDicConverter();
      fileOpen = InitOpen();
      fileSave = InitSave();
      
    }

    private CommonOpenFileDialog InitOpen() {
      var res = new CommonOpenFileDialog();
      res.Filters.Add(new CommonFileDialogFilter(init.ExportDescription, init.ExportExtension));
      return res;
    }

    private CommonSaveFileDialog InitSave() {
      var res = new CommonSaveFileDialog();
      res.Filters.Add(new CommonFileDialogFilter(init.ExportDescription, init.ExportExtension));
      return res;
    }

    public void ShowManager() {
      new DictionaryManagerDialog().ShowDialog();
    }

    /// <summary>
    /// Any dictionary that is neither mute nor SAPI goes to the FineSpeech editor. The mute editor
    /// receives only the word and ignores the reading.
    /// </summary>
    public void ShowAdd(IDIC d, string word = "", string reading = "") {
      if (d is Mute.MuteDictionary)
        ShowMuteEdit(d, word);
      else if (d is SAPIDictionary)
        ShowSapiAddDialog(d, word, reading);
      else
        ShowFsAddDialog(d, word, reading);
    }

    public void ShowModify(IDIC d, Entry e) {
      if (d is Mute.MuteDictionary)
        ShowMuteEdit(d, e.Word);
      else if (d is SAPIDictionary)
        ShowSapiModifyDialog(d, e);
      else
        ShowFsModifyDialog(d, e);
    }

    public void Export(IDIC d) {
      // SingleOrDefault gives null when no window of the application is active.
      var owner = Application.Current.Windows.OfType<Window>().
        SingleOrDefault(w => w.IsActive);
      // Suggests a file name made of a fixed prefix and the format description, with the export
      // extension from the init info.
      fileSave.DefaultFileName = "新しい" + init.ExportDescription;
      fileSave.DefaultExtension = init.ExportExtension;
      if (fileSave.ShowDialog(owner) == CommonFileDialogResult.Ok) {
        // The using disposes the writer even if Write throws.
        using (var dw = new Cydevex.Voices.Dictionary.DictionaryWriter(fileSave.FileName)) {
          dw.Write(d);
        }
      }
    }

    public void Import(IDIC d) {
      // Null means the user cancelled the file dialog or the selection dialog produced no result,
      // and then nothing is registered.
      var es = SelectImportEntry(d);
      if (es == null) {
        return;
      }
      Register(d, es);
    }

    /// <summary>
    /// Entries are registered one at a time, so an exception partway through leaves the earlier
    /// ones in d. An entry whose word is already in d replaces it (the Overwrite choice).
    /// </summary>
    internal static void Register(IDIC d, IEnumerable<Entry> es) {
      foreach (var entry in es) {
        d.UnRegister(entry.Word);
        d.Register(entry);
      }
    }

    private Entry[] SelectImportEntry(IDIC d) {
      var owner = Application.Current.Windows.OfType<Window>().
        SingleOrDefault(w => w.IsActive);
      if (fileOpen.ShowDialog(owner) == CommonFileDialogResult.Ok) {
        // The file stays open until the selection dialog closes, because ShowImportDialog runs
        // inside these usings, so the reader's entries can be enumerated while the dialog is open.
        using (var fs = File.OpenRead(fileOpen.FileName))
        using (var sr = new StringReader(fs.ReadAsText()))
        using (var er = new Cydevex.Voices.Dictionary.DictionaryReader(sr)) {
          return ShowImportDialog(er.GetEntries(), d);
        }
      }
      else return null;
    }

    private void ShowMuteEdit(IDIC d, string word) {
      var w = new MuteDictionaryEntry();
      // 辞書はここで渡すようにしてみる
      w.VM.Dic.Value = d;
      w.VM.Text.Value = word;
      w.ShowDialog();
    }

    private void ShowFsAddDialog(IDIC d, string word, string reading) {
      var w = new Cydevex.Voices.FineSpeech.WPF.View.FineSpeechModifyEntryView();
      // A null result from the converter keeps the original text, so the editor always gets a
      // non-null word when one was passed.
      var fsWord = fsConv.ConvertWord(word) ?? word;
      var fsReading = fsConv.ConvertReading(reading) ?? reading;
      w.VM.Model.Init(d, fsWord, fsReading, null, true);
      // Setting DialogResult on a window shown with ShowDialog closes it, so the view model can
      // end the modal loop through this callback.
      w.VM.CloseWindow = () => { w.DialogResult = true; };
      w.ShowDialog();
    }

    private void ShowFsModifyDialog(IDIC d, Entry ve) {
      var w = new Cydevex.Voices.FineSpeech.WPF.View.FineSpeechModifyEntryView();
      w.VM.Model.Init(d, ve, false);
      w.VM.CloseWindow = () => { w.DialogResult = true; };
      w.ShowDialog();
    }

    private void ShowSapiAddDialog(IDIC d, string word, string reading) {
      var w = new SapiDictionaryEntry();
      // The SAPI editor also receives the SAPI engine from the voice control, which the FineSpeech
      // editor does not need.
      w.VM.Model.Init(vc.SAPI, d, word, reading);
      w.VM.Model.IsNewMode = true;
      w.VM.CloseWindow = () => { w.DialogResult = true; };
      w.ShowDialog();
    }

    private void ShowSapiModifyDialog(IDIC d, Entry e) {
      var w = new SapiDictionaryEntry();
      w.VM.Model.Init(vc.SAPI, d, e.Word, e.Reading);
      w.VM.Model.IsNewMode = false;
      w.VM.CloseWindow = () => { w.DialogResult = true; };
      w.ShowDialog();
    }

    private Entry[] ShowImportDialog(IEnumerable<Entry> es, IDIC d) {
      var w = new ImportSelectionView();
      w.VM.Reset(es, d);
      w.ShowDialog();
      // The result is read after the modal dialog has closed. A null result is passed on as null,
      // so Import stops.
      var result = w.VM.GetResult();
      if (result == null) return null;
      return result.ToArray();
    }
  }
}
