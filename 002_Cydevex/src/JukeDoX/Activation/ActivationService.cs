using Cydevex.Activation;
using Cydevex.JukeDoX.Properties;
using Cydevex.JukeDoX.Views;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Windows;

namespace Cydevex.JukeDoX.Activation
{
    /// <summary>
    /// ライセンス確認。未登録で使えるのは初回起動から ActivationLimit の間だけ。
    /// </summary>
    /// <remarks>
    /// 登録コードの検証方式と EncodeKey は配布元のもので、ここにはない。
    /// そのため入力された登録コードはすべて拒否し、登録済みになることはない。
    /// </remarks>
    public class ActivationService : IActivationService
    {
        private readonly IActivationConfig config;

        /// <summary>初回起動日時(UTC)</summary>
        private readonly DateTime firstStart;

        public ActivationService(IActivationConfig config)
        {
            this.config = config;
            this.firstStart = ReadFirstStart();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>登録済みか。通る登録コードがないので、常に false。</summary>
        public bool IsActivated => false;

        /// <summary>試用期間の残り</summary>
        internal TimeSpan Remaining => firstStart + config.ActivationLimit - DateTime.UtcNow;

        /// <summary>試用期間内か</summary>
        internal bool InTrial => Remaining > TimeSpan.Zero;

        public bool CheckExecutable()
        {
            var inTrial = InTrial;
            var message = inTrial
                ? string.Format(ActivationMessageResource.UserRegReamainSource, Math.Ceiling(Remaining.TotalDays))
                : ActivationMessageResource.UserRegNeedReg;
            var app = Application.Current;
            // メインウィンドウより前に開いても、閉じたときにアプリが終わらないよう、表示中だけ明示終了にする。
            var mode = app.ShutdownMode;
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            try
            {
                new UserRegistrationDialog(this, message, inTrial).ShowDialog();
            }
            finally
            {
                app.ShutdownMode = mode;
            }
            // 登録は通らないので、使えるかどうかは試用期間だけで決まる。
            return inTrial;
        }

        /// <summary>
        /// 登録コードの申し込みメールを、申し込み先を通して出す。
        /// </summary>
        /// <returns>メールアドレスが正しくなければその理由、出せたら null</returns>
        internal string RequestCode(string mail, string mailConfirm)
        {
            var error = CheckMail(mail, mailConfirm);
            if (error != null)
            {
                return error;
            }
            var query = string.Join("&",
                "subject=" + Uri.EscapeDataString(config.OnlineActivationSubject),
                "product=" + Uri.EscapeDataString(config.Productinfo),
                "mail=" + Uri.EscapeDataString(mail));
            Process.Start(new UriBuilder(config.OnlineActivationURL) { Query = query }.Uri.AbsoluteUri);
            return null;
        }

        /// <summary>
        /// 入力された登録情報の形式を確かめる。形式が正しくても、検証方式がないため拒否する。
        /// </summary>
        /// <returns>登録できなかった理由</returns>
        internal string Register(string mail, string mailConfirm, string code)
        {
            var error = CheckMail(mail, mailConfirm);
            if (error != null)
            {
                return error;
            }
            if (string.IsNullOrWhiteSpace(code))
            {
                return ActivationMessageResource.UserRegOfflineEmptyError;
            }
            if (!code.Trim().All(c => c >= '0' && c <= '9'))
            {
                return ActivationMessageResource.UserRegOfflineNotNumericError;
            }
            return ActivationMessageResource.UserRegOfflineError;
        }

        private static string CheckMail(string mail, string mailConfirm)
        {
            if (string.IsNullOrWhiteSpace(mail))
            {
                return ActivationMessageResource.UserRegOfflineEmptyError;
            }
            if (!IsMailAddress(mail))
            {
                return ActivationMessageResource.UserRegOfflineMailInvalidError;
            }
            if (mail != mailConfirm)
            {
                return ActivationMessageResource.UserRegOfflineMailNotSameError;
            }
            return null;
        }

        private static bool IsMailAddress(string mail)
        {
            try
            {
                return new MailAddress(mail).Address == mail;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// 初回起動日時を ActivationFilePath のファイルとレジストリ値の両方から読み、早いほうを取る。
        /// どちらにもなければ今を初回起動とし、欠けたほうへ書き戻す。片方を消しても試用期間は戻らない。
        /// </summary>
        private DateTime ReadFirstStart()
        {
            var fromFile = File.Exists(config.ActivationFilePath) ? Parse(File.ReadAllText(config.ActivationFilePath)) : null;
            DateTime? fromRegistry;
            using (var key = Registry.CurrentUser.OpenSubKey(config.ActivationRegistryKey))
            {
                fromRegistry = Parse(key?.GetValue(config.ActivationRegistryName) as string);
            }
            var first = new[] { fromFile, fromRegistry, DateTime.UtcNow }.Min().Value;
            var text = first.ToString("o", CultureInfo.InvariantCulture);
            if (fromFile != first)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(config.ActivationFilePath));
                File.WriteAllText(config.ActivationFilePath, text);
            }
            if (fromRegistry != first)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(config.ActivationRegistryKey))
                {
                    key.SetValue(config.ActivationRegistryName, text);
                }
            }
            return first;
        }

        private static DateTime? Parse(string s)
        {
            DateTime d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d)
                ? d.ToUniversalTime()
                : (DateTime?)null;
        }
    }
}
