/*
 * Startup and shutdown for the WPF application. Startup wakes an already-running instance and
 * quits if one exists. Otherwise it points the service locator at the Unity container and runs the
 * activation check, quitting if that fails. Next it shows a splash screen, fills any missing
 * settings sections with defaults and registers settings, models and view models in the container.
 * It then adjusts the window size, resolves the notification objects and shows the main window
 * before closing the splash. Exit saves the settings, then disposes the container and the
 * single-instance guard.
 */
using Unity;
using Unity.Lifetime;
using CommonServiceLocator;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Voices;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX.WindowManaging;
using Cydevex.JukeDoX.ViewModels;
using System.Windows;
using Cydevex.Audio;
using Cydevex.JukeDoX.Util;
using Cydevex.JukeDoX.Properties;
using Cydevex.JukeDoX.AppInfo;
using Cydevex.JukeDoX.Activation;
using Cydevex.Activation;
using Cydevex.JukeDoX.Dialog;
using Cydevex.JukeDoX.UpdateCheck;
using Cydevex.JukeDoX.EBookOut;
using Cydevex.JukeDoX.EBookOut.DAISY;
using Cydevex.Voices.FineSpeech.WPF.Model;
using Cydevex.Voices.SAPI.UserDictionary;

namespace Cydevex.JukeDoX
{
    public partial class App : Application
    {

        /// <summary>
        /// The DIコンテナ
        /// </summary>
        public IUnityContainer Container { get; private set; } = new UnityContainer();

        /// <summary>多重起動防止</summary>
        private SingleApp singleApp;

        #region property

        /// <summary>
        /// Every settings section registered in the container is the same object held here, so
        /// changes made through injected services are what Settings.Save writes at exit, unless a
        /// section property is later replaced.
        /// </summary>
        private static Settings Settings { get { return Settings.Default; } }
        /// <summary>
        /// Notify is assigned only when startup gets past the activation check; on the early
        /// shutdown paths it stays null.
        /// </summary>
        internal NotificationManager Notify { get; private set; }

        #endregion
        #region event

        /// <summary>
        /// The steps run in a fixed order. Defaults must exist before settings are registered, and
        /// everything must be registered before the first Resolve in CheckWindowSize.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // 二重起動防止
            singleApp = new SingleApp();
            // A second launch hands focus to the running instance and stops before the container
            // or service locator is touched.
            if (singleApp.CheckAppInstance())
            {
                singleApp.WakeupWindow();
                // Shutdown still raises Exit, so Application_Exit runs on this path too. singleApp
                // and Container are both already set at this point.
                this.Shutdown();
                return;
            }

            // UnityServiceLocatorの作成
            var locator = new UnityServiceLocator(this.Container);
            // ServiceLocatorの初期化
            ServiceLocator.SetLocatorProvider(() => locator);

            // The activation check runs after the service locator is set but before any window
            // exists, so a failed check ends the app without showing anything.
            if (!this.CheckRegistration())
            {
                Shutdown();
                return;
            }

            // The splash stays visible through settings setup, container registration and main
            // window creation, and closes only after the main window is shown.
            var splashScreen = new Cydevex.JukeDoX.Views.SplashScreen();
            splashScreen.Show();

            // 設定初期化
            this.CheckSetting();

            // DIコンテナ初期化
            this.InitContainer();
            //画面サイズのチェック
            this.CheckWindowSize();

            // モデル初期化
            this.Container.Resolve<NotificationViewModel>();
            // Notify holds the container's single NotificationManager, the same instance injected
            // into any service that asks for one.
            Notify = this.Container.Resolve<NotificationManager>();

            // ビューの生成
            this.MainWindow = new Cydevex.JukeDoX.Views.MainWindow();
            // MainWindow is built with new rather than resolved from the container. It is shown
            // before the splash closes, so there is no moment with no window on screen.
            this.MainWindow.Show();

            splashScreen.Close();
        }

        /// <summary>
        /// Registers only the three singletons that activation needs and resolves the activation
        /// service at once, because this runs before InitContainer fills the rest of the container.
        /// Returns CheckExecutable's result unchanged.
        /// </summary>
        private bool CheckRegistration()
        {
            // As a container-controlled singleton, the one AppFolderService is disposed when the
            // container is disposed at exit, and that disposal empties its temp folder.
            this.Container.RegisterType<IAppFolderService, AppFolderService>(new ContainerControlledLifetimeManager());
            
            this.Container.RegisterType<IActivationConfig, ActivationConfig>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IActivationService, ActivationService>(new ContainerControlledLifetimeManager());

            return this.Container.Resolve<IActivationService>().CheckExecutable();
        }
        /// <summary>
        /// 設定初期化
        /// </summary>
        private void CheckSetting()
        {
            // Each settings section that is still null, for example on a first run, is replaced
            // with a new default object. InitSetting registers these objects directly, so this
            // must run first.
            if (Settings.ReaderSetting == null)
            {
                Settings.ReaderSetting = new Cydevex.JukeDoX.Documents.ReaderSetting();
            }
            if (Settings.VoiceSetting == null)
            {
                Settings.VoiceSetting = new VoiceSetting();
            }
            if (Settings.EncodeSetting == null)
            {
                Settings.EncodeSetting = new Cydevex.Audio.EncodeSetting();
            }
            if (Settings.PlaybackSetting == null)
            {
                Settings.PlaybackSetting = new Cydevex.JukeDoX.Playback.PlaybackSetting();
            }
            if (Settings.RecordingSetting == null)
            {
                Settings.RecordingSetting = new Cydevex.JukeDoX.Recording.RecordingSetting();
            }
            if (Settings.ViewSetting == null)
            {
                Settings.ViewSetting = new Cydevex.JukeDoX.Documents.ViewSetting();
                
            }
            if (Settings.WindowSetting == null)
            {
                Settings.WindowSetting = new Cydevex.JukeDoX.WindowManaging.WindowSetting();
               
            }
            
        }
        /// <summary>
        /// DIコンテナ初期化
        /// </summary>
        private void InitContainer()
        {
            // These four methods only register types and instances; nothing is constructed until
            // the first Resolve in CheckWindowSize.
            this.InitConfig();
            this.InitSetting();
            this.InitModel();
            this.InitViewModel();
        }

        /// <summary>
        /// 設定初期化
        /// </summary>
        private void InitConfig()
        {
            //document,viewConfigは現在のuiノ都合上、常に現在の状態を返却する必要があるため
            this.Container.RegisterType<IDocumentConfig, DocumentConfig>(new ContainerControlledLifetimeManager());

            //初期化処理クラス
            this.Container.RegisterType<VoiceControlInitInfo>(new ContainerControlledLifetimeManager());
            
        }
        private void InitSetting()
        {
            // RegisterInstance stores the exact settings object, exposed under an interface for
            // some sections. Every consumer shares it and edits the persisted settings directly.
            this.Container.RegisterInstance<ReaderSetting>(Settings.ReaderSetting);
            this.Container.RegisterInstance<VoiceSetting>(Settings.VoiceSetting);
            this.Container.RegisterInstance<IEncodeSetting>(Settings.EncodeSetting);
            this.Container.RegisterInstance<IPlaybackSetting>(Settings.PlaybackSetting);
            this.Container.RegisterInstance<IRecordingSetting>(Settings.RecordingSetting);
            this.Container.RegisterInstance<IViewSetting>(Settings.ViewSetting);
            this.Container.RegisterInstance<WindowSetting>(Settings.WindowSetting);
            // AllSetting is built once from the whole Settings object and shared as a single
            // instance.
            this.Container.RegisterInstance<AllSetting>(new AllSetting(Settings));
        }
        /// <summary>
        /// モデル初期化
        /// </summary>
        private void InitModel()
        {
            //保存クラスをシングルトンで利用する。
            this.Container.RegisterType<DocumentManager>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<FineSpeechEditEntryModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IAppDialogService, AppDialogService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IAppInfoService, AppInfoService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IAutoRubySaver, AutoRubySaver>(new ContainerControlledLifetimeManager());
            // DaisyWriter is the only transient registration here: each resolve creates a new
            // writer instead of sharing one.
            this.Container.RegisterType<IDaisyWriter, DaisyWriter>(new TransientLifetimeManager());
            this.Container.RegisterType<IDocumentDialogService, DocumentDialogService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IDocumentNotifier, DocumentNotifier>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IDocumentPropertyService, DocumentPropertyService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IDocumentReadCacheService, DocumentReadCacheService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IEBookOutDialogService, EBookOutDialogService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<ILicenseInfo, LicenseInfo>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IPlaybackService, PlaybackService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IRecordingCacheService, RecordingCacheService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IRecordingDialogService, JukeDoX.Dialog.Recording.RecordingDialogService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IRecordingService, RecordingService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<ISaveDocumentDialogService, SaveDocumentDialogService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IUpdateChekerService, UpdateCheckerService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IViewerService, ViewerService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IVoiceDictionaryService, DictionaryService>(new ContainerControlledLifetimeManager());
            // VoiceControl is also asked for by its class, so the class holds the one instance
            // and IVoiceService maps to it.
            this.Container.RegisterType<VoiceControl>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IVoiceService, VoiceControl>();
            this.Container.RegisterType<IWindowService, WindowService>(new ContainerControlledLifetimeManager());
            // Registered as a singleton, so the NotificationManager resolved in
            // Application_Startup is the one every other service receives.
            this.Container.RegisterType<NotificationManager>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<ReaderSelector>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<SAPIDictionaryEditModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<VoiceEncoder>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<WriterSelector>(new ContainerControlledLifetimeManager());
        }
        /// <summary>
        /// viewModel初期化
        /// </summary>
        private void InitViewModel()
        {
            // Every view model is a container singleton: each view that resolves the same type
            // shares one instance and its state for the whole run.
            this.Container.RegisterType<JukeDoX.Controls.ChapterList.ViewModels.ChapterPanelViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Documents.ViewModels.DataGridContextMenuViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Voice.ViewModels.DictionaryManagerViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Documents.ViewModels.EditorContextMenuViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.FileList.ViewModels.FileListPanelViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<Cydevex.Voices.FineSpeech.WPF.ViewModel.FineSpeechModifyEntryViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Setting.ViewModels.FineSpeechSettingViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<MainWindowViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<MuteDictionaryEntryViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<NotificationViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Player.ViewModels.PlayerPanelViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<ReaderSettingPanelViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<ReadingSettingViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<SapiDictionaryEntryViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Setting.ViewModels.SAPISettingViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Setting.ViewModels.SettingPanelViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Tag.ViewModels.TagInputPanelViewModels>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Documents.ViewModels.TextViewerViewModel>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<JukeDoX.Controls.Setting.ViewModels.ViewSettingViewModel>(new ContainerControlledLifetimeManager());
        }
        /// <summary>
        /// 画面サイズ調整
        /// </summary>
        private void CheckWindowSize()
        {
            // This is the first resolve after all registrations, and it happens before the main
            // window is created, so FixWindowSize acts before the window is built.
            this.Container.Resolve<IWindowService>().FixWindowSize();
        }


        /// <summary>
        /// Settings are saved before the container is disposed, so the save does not depend on
        /// objects that disposal tears down.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            Settings.Save();
            // Disposing the container disposes its container-controlled singletons, including
            // AppFolderService, whose disposal deletes the temp files.
            Container.Dispose();
            singleApp.Dispose();
        }
        #endregion
    }
}
