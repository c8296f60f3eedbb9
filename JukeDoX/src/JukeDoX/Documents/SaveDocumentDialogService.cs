/*
 * Shows a save dialog filtered by the writer formats and proposes a numbered file name beside the
 * given path that no existing file uses. The chosen path is returned, or null when the user
 * cancels.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Cydevex.JukeDoX.Documents
{
    public class SaveDocumentDialogService : ISaveDocumentDialogService
    {
        private readonly CommonSaveFileDialog sfd;

        public SaveDocumentDialogService(WriterSelector writerSelector)
        {
            sfd = InitSaveDialog(writerSelector.Filter);
        }

        private CommonSaveFileDialog InitSaveDialog(Tuple<string,string>[] filters)
        {
            var sfd = new CommonSaveFileDialog();
            foreach(var filter in filters)
            {
                sfd.Filters.Add(new CommonFileDialogFilter(filter.Item1, filter.Item2));
            }
            return sfd;
        }

        public string ShowSaveDocument(string name)
        {
            var owner = Application.Current.Windows
                    .OfType<Window>()
                    .SingleOrDefault(w => w.IsActive);
            // DefaultDirectory and InitialDirectory both resolve to the folder of the given path,
            // because EnsurePath changes only the file name.
            sfd.DefaultDirectory = Path.GetDirectoryName(name);
            var modifiedPath = EnsurePath(name);
            sfd.InitialDirectory = Path.GetDirectoryName(modifiedPath);
            // Only the stem is proposed; the extension shown comes from DefaultExtension, which is
            // ".docx" whatever the original extension was.
            sfd.DefaultFileName = Path.GetFileNameWithoutExtension(modifiedPath);
            sfd.DefaultExtension = ".docx";
            if(sfd.ShowDialog(owner) == CommonFileDialogResult.Ok)
            {
                // The path is read from the shell item's parsing name.
                return sfd.FileAsShellObject.ParsingName;
            }
            return null;
        }

        /// <summary>
        /// Always adds a number, even when the original file does not exist. For example,
        /// "C:\a\report.docx" becomes "report(1).docx", or "report(2).docx" if "report(1).docx"
        /// already exists, and so on.
        /// </summary>
        private static string EnsurePath(string path)
        {
            var fixedPath = path;
            var i = 1;
            do
            {
                fixedPath = GetModified(path, i);
                i++;
            }
            while (File.Exists(fixedPath));
            return fixedPath;
        }

        private static string GetModified(string orig, int i)
        {
            var dir = Path.GetDirectoryName(orig);
            var file = Path.GetFileNameWithoutExtension(orig);
            var ext = Path.GetExtension(orig);
            var add = string.Format("({0})", i);
            return Path.Combine(dir, file + add + ext);
        }
    }
}
