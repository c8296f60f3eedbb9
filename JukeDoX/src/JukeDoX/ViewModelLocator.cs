/*
 * Exposes each view model as a property that resolves it from ServiceLocator.Current on every
 * read, so bindings can reach a view model through the property's name. Whether a read returns a
 * new or a shared instance depends on how that type was registered with the container, not on this
 * class. ServiceLocator.Current has to be set before any property is read, or the lookup fails.
 * The locator holds no state of its own, so reading the same property twice makes two container
 * calls.
 */
using CommonServiceLocator;
using Cydevex.JukeDoX.ViewModels;
using Cydevex.Voices.FineSpeech.WPF.ViewModel;

namespace Cydevex.JukeDoX {
  /// <summary>
  /// Has no fields: every getter goes to the container, and nothing is cached here.
  /// </summary>
  class ViewModelLocator {
    /// <summary>
    /// AboutDialogのViewModel取得用
    /// </summary>
    public AboutDialogViewModel AboutVM {
      get {
        // A type the container cannot build makes this getter throw, so a binding to the property
        // fails.
        return ServiceLocator.Current.GetInstance<AboutDialogViewModel>();
      }
    }

    /// <summary>
    /// ChapterPanelのViewModel取得用
    /// </summary>
    public Controls.ChapterList.ViewModels.ChapterPanelViewModel ChapterPanelVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.ChapterList.ViewModels.ChapterPanelViewModel>();
      }
    }

    /// <summary>
    /// DictionaryManagerのViewModel取得用
    /// </summary>
    public Controls.Voice.ViewModels.DictionaryManagerViewModel DicManVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Voice.ViewModels.DictionaryManagerViewModel>();
      }
    }

    /// <summary>
    /// MuteDictionaryEntryのViewModel取得用
    /// </summary>
    public MuteDictionaryEntryViewModel MuteVM {
      get {
        return ServiceLocator.Current.GetInstance<MuteDictionaryEntryViewModel>();
      }
    }

    /// <summary>
    /// FileListPanelのViewModel取得用
    /// </summary>
    public Controls.FileList.ViewModels.FileListPanelViewModel FileListPanelVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.FileList.ViewModels.FileListPanelViewModel>();
      }
    }

    /// <summary>
    /// Resolves the main window's view model the same way as the other properties; how long it
    /// lives is up to its registration.
    /// </summary>
    public MainWindowViewModel MainVM {
      get {
        return ServiceLocator.Current.GetInstance<MainWindowViewModel>();
      }
    }

    /// <summary>
    /// PlayerPanelのViewModel取得用
    /// </summary>
    public Controls.Player.ViewModels.PlayerPanelViewModel PlayerPanelVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Player.ViewModels.PlayerPanelViewModel>();
      }
    }

    /// <summary>
    /// SettingPanelのViewModel取得用
    /// </summary>
    public Controls.Setting.ViewModels.SettingPanelViewModel SettingVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Setting.ViewModels.SettingPanelViewModel>();
      }
    }

    /// <summary>
    /// SettingPanelのViewModel取得用
    /// </summary>
    public Controls.Setting.ViewModels.RecordingSettingViewModel RecVM {
      get {
        // Like the neighbouring setting properties, each one resolves its own view model type, so
        // pages of the setting panel bind to separate objects.
        return ServiceLocator.Current.GetInstance<Controls.Setting.ViewModels.RecordingSettingViewModel>();
      }
    }

    /// <summary>
    /// ReaderSettingPanelのViewModel取得用
    /// </summary>
    public ReaderSettingPanelViewModel ReaderVM {
      get {
        return ServiceLocator.Current.GetInstance<ReaderSettingPanelViewModel>();
      }
    }

    /// <summary>
    /// SettingPanelのViewModel取得用
    /// </summary>
    public Controls.Setting.ViewModels.SAPISettingViewModel SAPIVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Setting.ViewModels.SAPISettingViewModel>();
      }
    }

    /// <summary>
    /// SettingPanelのViewModel取得用
    /// </summary>
    public Controls.Setting.ViewModels.FineSpeechSettingViewModel FSVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Setting.ViewModels.FineSpeechSettingViewModel>();
      }
    }

    /// <summary>
    /// SettingPanelのViewModel取得用
    /// </summary>
    public Controls.Setting.ViewModels.ViewSettingViewModel VSVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Setting.ViewModels.ViewSettingViewModel>();
      }
    }

    /// <summary>
    /// SettingPanelのViewModel取得用
    /// </summary>
    public ReadingSettingViewModel ReadingSettingVM {
      get {
        return ServiceLocator.Current.GetInstance<ReadingSettingViewModel>();
      }
    }

    /// <summary>
    /// TagInputPanelのViewModel取得用
    /// </summary>
    public Controls.Tag.ViewModels.TagInputPanelViewModels TagVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Tag.ViewModels.TagInputPanelViewModels>();
      }
    }

    /// <summary>
    /// TextViewerのViewModel取得用
    /// </summary>
    public Controls.Documents.ViewModels.TextViewerViewModel TextVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Documents.ViewModels.TextViewerViewModel>();
      }
    }

    /// <summary>
    /// エディタのコンテキストメニュー用
    /// </summary>
    public Controls.Documents.ViewModels.EditorContextMenuViewModel EditorMenuVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Documents.ViewModels.EditorContextMenuViewModel>();
      }
    }

    /// <summary>
    /// DataGridのコンテキストメニュー用
    /// </summary>
    public Controls.Documents.ViewModels.DataGridContextMenuViewModel DataGridMenuVM {
      get {
        return ServiceLocator.Current.GetInstance<Controls.Documents.ViewModels.DataGridContextMenuViewModel>();
      }
    }

    /// <summary>
    /// FineSpeechの辞書エントリ編集用のViewModel取得用
    /// </summary>
    public FineSpeechModifyEntryViewModel FsModVM {
      get {
        return ServiceLocator.Current.GetInstance<FineSpeechModifyEntryViewModel>();
      }
    }

    /// <summary>
    /// Resolves the view model for the SAPI entry editor, the counterpart of FsModVM for SAPI
    /// dictionaries.
    /// </summary>
    public SapiDictionaryEntryViewModel SapiEditVM {
      get {
        return ServiceLocator.Current.GetInstance<SapiDictionaryEntryViewModel>();
      }
    }

    /// <summary>
    /// Resolves the notification view model each time it is read, in the same way as the other
    /// properties.
    /// </summary>
    public NotificationViewModel NotifyVM {
      get {
        return ServiceLocator.Current.GetInstance<NotificationViewModel>();
      }
    }
  }
}
