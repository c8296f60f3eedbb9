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
    /// The licence check: unregistered, the application runs only within ActivationLimit of its
    /// first start.
    /// </summary>
    /// <remarks>
    /// The code verification scheme and its key are the vendor's and are not here, so every
    /// entered code is refused and the application never becomes registered.
    /// </remarks>
    public class ActivationService : IActivationService
    {
        private readonly IActivationConfig config;

        /// <summary>First start, in UTC.</summary>
        private readonly DateTime firstStart;

        public ActivationService(IActivationConfig config)
        {
            this.config = config;
            this.firstStart = ReadFirstStart();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>No code passes, so always false.</summary>
        public bool IsActivated => false;

        /// <summary>Time left in the trial.</summary>
        internal TimeSpan Remaining => firstStart + config.ActivationLimit - DateTime.UtcNow;

        /// <summary>True within the trial.</summary>
        internal bool InTrial => Remaining > TimeSpan.Zero;

        public bool CheckExecutable()
        {
            var inTrial = InTrial;
            var message = inTrial
                ? string.Format(ActivationMessageResource.UserRegReamainSource, Math.Ceiling(Remaining.TotalDays))
                : ActivationMessageResource.UserRegNeedReg;
            var app = Application.Current;
            // Shown before the main window, so while it is open only an explicit shutdown ends the
            // application; closing it must not.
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
            // No registration passes, so the trial alone decides.
            return inTrial;
        }

        /// <summary>
        /// Sends the registration code request through the request address.
        /// </summary>
        /// <returns>Why the mail address is wrong, or null once the request is sent.</returns>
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
        /// Checks the form of the entered registration; a well-formed code is refused too, as
        /// there is no scheme to verify it.
        /// </summary>
        /// <returns>Why registration failed.</returns>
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
        /// Reads the first start from both the file and the registry value and takes the earlier;
        /// with neither, now is the first start. Whichever lacks it gets it written back, so
        /// deleting one does not renew the trial.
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
