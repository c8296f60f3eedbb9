/*
 * Shows the shell dialogs for picking a document file, a document folder, and a playlist to load
 * or save, and returns the chosen path or null when the user does not confirm. The constructor
 * builds all four dialogs once, with document filters from the reader selector of the document
 * manager and playlist filters from the config's description and extension. Every call reuses the
 * same dialog object, so it keeps whatever state the last use left in it. Each Show method parents
 * its dialog to the single active WPF window; when no window is active, SingleOrDefault yields a
 * null owner.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Cydevex.JukeDoX.Documents
{
    public class DocumentDialogService : IDocumentDialogService
    {
        private readonly IDocumentConfig conf;
        private readonly CommonOpenFileDialog documentOfd;
        private readonly CommonOpenFileDialog documentFbd;
        private readonly CommonOpenFileDialog playlistOfd;
        private readonly CommonSaveFileDialog playlistSfd;

        public DocumentDialogService(DocumentManager docman, IDocumentConfig conf)
        {
            this.conf = conf;
            documentOfd = InitOpenFileDialog(docman.ReaderSelector.AllFilter);
            documentFbd = InitFolderBrowserDialog(docman.ReaderSelector.AllTypeFilter);
            playlistOfd = InitPlaylistLoadDialog(conf.PlayListDescription, conf.PlayListExtension);
            playlistSfd = InitPlaylistSaveDialog(conf.PlayListDescription, conf.PlayListExtension);
        }

        private static CommonOpenFileDialog InitOpenFileDialog(Tuple<string,string>[] filter)
        {
            var ofd = new CommonOpenFileDialog();
            ofd.Multiselect = false;
            // Each tuple becomes one filter, with Item1 as the display name and Item2 as the
            // extension pattern, added in array order so the first entry is the one listed first.
            filter.Select(t => new CommonFileDialogFilter(t.Item1, t.Item2))
                .ToList().ForEach(ofd.Filters.Add);
            return ofd;
        }

        private static CommonOpenFileDialog InitFolderBrowserDialog(Tuple<string, string> filter)
        {
            var fbd = new CommonOpenFileDialog();
            // In folder-picker mode the selected folder's path comes back through FileName, which
            // ShowDocumentFolder returns.
            fbd.IsFolderPicker = true;
            return fbd;
        }

        private static CommonOpenFileDialog InitPlaylistLoadDialog(string desc, string ext)
        {
            var ofd = new CommonOpenFileDialog();
            ofd.Filters.Add(new CommonFileDialogFilter(desc, ext));
            ofd.Multiselect = false;
            return ofd;
        }

        private static CommonSaveFileDialog InitPlaylistSaveDialog(string desc, string ext)
        {
            var sfd = new CommonSaveFileDialog();
            sfd.Filters.Add(new CommonFileDialogFilter(desc, ext));
            return sfd;
        }

        public string ShowDocumentFile()
        {
            // The active window is looked up on every call rather than stored, so the dialog
            // attaches to whichever window has focus at that moment.
            var owner = Application.Current.Windows
                    .OfType<Window>()
                    .SingleOrDefault(w => w.IsActive);
            if (documentOfd.ShowDialog(owner) == CommonFileDialogResult.Ok)
            {
                return documentOfd.FileName;
            }
            return null;
        }

        public string ShowDocumentFolder()
        {
            var owner = Application.Current.Windows
                    .OfType<Window>()
                    .SingleOrDefault(w => w.IsActive);
            if (documentFbd.ShowDialog(owner) == CommonFileDialogResult.Ok)
            {
                return documentFbd.FileName;
            }
            return null;
        }

        public string ShowLoadPlaylistDialog()
        {
            var owner = Application.Current.Windows
                    .OfType<Window>()
                    .SingleOrDefault(w => w.IsActive);
            if (playlistOfd.ShowDialog(owner) == CommonFileDialogResult.Ok)
            {
                return playlistOfd.FileName;
            }
            return null;
        }

        public string ShowSaveLoadPlaylistDialog()
        {
            var owner = Application.Current.Windows
                    .OfType<Window>()
                    .SingleOrDefault(w => w.IsActive);
            // The default name and extension are set on each call from the config, so a changed
            // playlist description or extension shows up in the next save dialog.
            playlistSfd.DefaultFileName = "新しい" + conf.PlayListDescription;
            playlistSfd.DefaultExtension = conf.PlayListExtension;
            if (playlistSfd.ShowDialog(owner) == CommonFileDialogResult.Ok)
            {
                return playlistSfd.FileName;
            }
            return null;
        }
    }

}
