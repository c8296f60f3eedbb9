/*
 * Checks the trial in ActivationService using a throwaway folder and registry key. A first start
 * opens the trial, and a code sent to a loopback address gets the offline error. A later start
 * with a tiny limit finds the trial over, even after the activation file is deleted.
 */
using System;
using System.IO;
using System.Threading;
using Cydevex.Activation;
using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Properties;
using Microsoft.Win32;
using Xunit;

namespace JukeDoX.Tests
{
    public class ActivationServiceTest
    {
        class Config : IActivationConfig
        {
            public Config(string folder, TimeSpan limit)
            {
                ActivationFilePath = Path.Combine(folder, "info.dll");
                // Each random folder name gives its own key under HKEY_CURRENT_USER, so runs never
                // see each other's first start.
                ActivationRegistryKey = @"Software\JukeDoX.Tests." + Path.GetFileName(folder);
                ActivationLimit = limit;
            }
            public string ActivationFilePath { get; }
            public TimeSpan ActivationLimit { get; }
            public string ActivationRegistryKey { get; }
            public string ActivationRegistryName => "Data";
            public string OnlineActivationSubject => "";
            public Uri OnlineActivationURL => new Uri("http://127.0.0.1/");
            public string Productinfo => "";
        }

        [Fact]
        public void TrialRunsFromTheFirstStartAndNoCodePasses()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var fresh = new ActivationService(new Config(folder, TimeSpan.FromDays(30)));
            Assert.True(fresh.InTrial);
            Assert.Equal(ActivationMessageResource.UserRegOfflineError, fresh.Register("a@example.com", "a@example.com", "1234567890"));

            // 50 ms pass before the next start, longer than the 20 ms limit it is given below, so
            // the recorded first start lies outside the trial.
            Thread.Sleep(50);
            // the first start is kept in the file and the registry: deleting the file does not renew the trial
            File.Delete(Path.Combine(folder, "info.dll"));
            Assert.False(new ActivationService(new Config(folder, TimeSpan.FromMilliseconds(20))).InTrial);

            // The zero limit here only serves to build the same key name for removal.
            Registry.CurrentUser.DeleteSubKeyTree(new Config(folder, TimeSpan.Zero).ActivationRegistryKey);
            Directory.Delete(folder, true);
        }
    }
}
