// Stand-in for the Windows API Code Pack's Microsoft.WindowsAPICodePack.Dialogs (common file dialogs): the
// members the dialog services call, shown through the Microsoft.Win32 file dialogs and, for IsFolderPicker,
// the WinForms FolderBrowserDialog.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonFileDialogFilter
    {
        /// <param name="extensionList">extensions separated by ',' or ';', each as "txt", ".txt" or "*.txt"</param>
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            Patterns = string.Join(";", extensionList.Split(',', ';')
                .Select(x => "*." + x.Trim().TrimStart('*').TrimStart('.')));
        }

        public string DisplayName { get; }

        /// <summary>The extensions in the "*.a;*.b" form of a Win32 filter.</summary>
        internal string Patterns { get; }
    }

    public abstract class CommonFileDialog : IDisposable
    {
        /// <summary>The WinForms components a dialog keeps between calls, released by Dispose.</summary>
        protected readonly Container components = new Container();

        protected CommonFileDialog(string title)
        {
            Title = title;
        }

        public string Title { get; }
        public string InitialDirectory { get; set; }
        public string DefaultDirectory { get; set; }
        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();
        public string FileName { get; protected set; }

        /// <param name="owner">the owner window, or null</param>
        public CommonFileDialogResult ShowDialog(Window owner)
        {
            return Show(owner) ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        protected abstract bool Show(Window owner);

        /// <summary>Sets the shared settings on a Win32 dialog, shows it and takes its file name.</summary>
        protected bool ShowFileDialog(Microsoft.Win32.FileDialog d, Window owner)
        {
            d.Title = Title;
            d.InitialDirectory = string.IsNullOrEmpty(InitialDirectory) ? DefaultDirectory : InitialDirectory;
            d.Filter = string.Join("|", Filters.Select(f => f.DisplayName + "|" + f.Patterns));
            var ok = owner == null ? d.ShowDialog() : d.ShowDialog(owner);
            if (ok == true)
            {
                FileName = d.FileName;
            }
            return ok == true;
        }

        public void Dispose()
        {
            components.Dispose();
        }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        private Forms.FolderBrowserDialog folderBrowser;

        public CommonOpenFileDialog() : this(null)
        {
        }

        public CommonOpenFileDialog(string title) : base(title)
        {
        }

        public bool IsFolderPicker { get; set; }
        public bool Multiselect { get; set; }

        protected override bool Show(Window owner)
        {
            if (!IsFolderPicker)
            {
                return ShowFileDialog(new Microsoft.Win32.OpenFileDialog { Multiselect = Multiselect }, owner);
            }
            // Kept and reused, so the folder last chosen is proposed when no InitialDirectory is given.
            if (folderBrowser == null)
            {
                folderBrowser = new Forms.FolderBrowserDialog();
                components.Add(folderBrowser);
            }
            folderBrowser.Description = Title;
            if (!string.IsNullOrEmpty(InitialDirectory))
            {
                folderBrowser.SelectedPath = InitialDirectory;
            }
            var ok = (owner == null
                ? folderBrowser.ShowDialog()
                : folderBrowser.ShowDialog(new Win32Owner(new WindowInteropHelper(owner).Handle))) == Forms.DialogResult.OK;
            if (ok)
            {
                FileName = folderBrowser.SelectedPath;
            }
            return ok;
        }

        private sealed class Win32Owner : Forms.IWin32Window
        {
            public Win32Owner(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }

    public class CommonSaveFileDialog : CommonFileDialog
    {
        public CommonSaveFileDialog() : this(null)
        {
        }

        public CommonSaveFileDialog(string title) : base(title)
        {
        }

        public string DefaultFileName { get; set; }

        /// <summary>Added when the user types a name without an extension; given as "txt" or ".txt".</summary>
        public string DefaultExtension { get; set; }

        /// <summary>The chosen file; its ParsingName is the full path.</summary>
        public ShellObject FileAsShellObject => new ShellObject(FileName);

        protected override bool Show(Window owner)
        {
            return ShowFileDialog(new Microsoft.Win32.SaveFileDialog
            {
                FileName = DefaultFileName ?? "",
                DefaultExt = DefaultExtension?.TrimStart('.') ?? "",
                AddExtension = true
            }, owner);
        }
    }

    public class ShellObject
    {
        public ShellObject(string parsingName)
        {
            ParsingName = parsingName;
        }

        public string ParsingName { get; }
    }
}
