/*
 * Proposes a default path for a recording, either an output file carrying the codec's extension or
 * an output folder. The name comes from the chapter, then the document title, then the document's
 * file name, using the first one that FilePathUtil.FixName leaves non-blank. The base folder
 * defaults to the document's own folder. When an existing file or folder already holds the path, a
 * number in parentheses is appended until a free path is found.
 */
using System.Collections.Generic;
using System.IO;
using Cydevex.Audio;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.ChapterList;

namespace Cydevex.JukeDoX.Recording
{
    public class DefaultSavePath
    {
        /// <summary>
        /// No chapter is set here, so names come from the title or the file name.
        /// </summary>
        public DefaultSavePath(DocumentFile file, IEncodeSetting setting)
        {
            DocFile = file;

            this.setting = setting;
        }

        public DefaultSavePath(DocumentFile file, JDXChapter chapter, IEncodeSetting setting)
        {
            DocFile = file;
            Chapter = chapter;

            this.setting = setting;
        }

        public DefaultSavePath(DocumentFile file, IEnumerable<JDXChapter> chapters, IEncodeSetting setting)
        {
            DocFile = file;
            Chapters = chapters;

            this.setting = setting;
        }

        private readonly IEncodeSetting setting;

        public DocumentFile DocFile { get; private set; }
        public JDXChapter Chapter { get; private set; }
        public IEnumerable<JDXChapter> Chapters { get; private set; }

        #region Files

        /// <summary>
        /// Nothing is created on disk, and a null baseFolder means the document's folder.
        /// </summary>
        public string GetFile(string baseFolder = null)
        {
            var folder = GetBaseFolder(baseFolder);
            var name = GetFileNameWithoutExtension() + CodecExtension.GetExtension(setting.Codec);

            return FixFilePath(Path.Combine(folder, name));
        }

        private string GetFileNameWithoutExtension()
        {
            var s = GetFromChapter();
            if (!string.IsNullOrWhiteSpace(s))
            {
                return s;
            }

            s = GetFromTitle();
            if (!string.IsNullOrWhiteSpace(s))
            {
                return s;
            }

            s = GetFromFileName();
            return s;
        }

        private string FixFilePath(string path)
        {
            if (!AlreadyExists(path))
            {
                return path;
            }

            var fix = path;
            var i = 1;
            // Each try numbers the original path rather than the previous try, so "a.wav" becomes
            // "a(1).wav" and then "a(2).wav", never "a(1)(2).wav".
            while (AlreadyExists(fix))
            {
                fix = GetFixedFilePath(path, i);
                i++;
            }
            return fix;
        }

        private string GetFixedFilePath(string path, int i)
        {
            var fileInfo = new FileInfo(path);

            var folder = Path.GetDirectoryName(path);
            // The number goes before the extension, so "C:\rec\ch.wav" with i equal to 3 becomes
            // "C:\rec\ch(3).wav".
            var name = Path.GetFileNameWithoutExtension(path);
            var numberedName = string.Format("{0}({1})", name, i);
            var ext = Path.GetExtension(path);
            var fileName = string.Format("{0}{1}", numberedName, ext);

            return Path.Combine(folder, fileName);
        }

        #endregion

        #region Folder

        /// <summary>
        /// Same naming rules as GetFile, but with no codec extension added; with none of the
        /// names to go by, the folder is named "録音".
        /// </summary>
        public string GetFolder(string baseFolder = null)
        {
            var folder = GetBaseFolder(baseFolder);
            var name = GetFolderName() ?? "録音";

            return FixFolderPath(Path.Combine(folder, name));
        }

        private string GetFolderName()
        {
            var s = GetFromChapter();
            if (!string.IsNullOrWhiteSpace(s))
            {
                return s;
            }

            s = GetFromTitle();
            if (!string.IsNullOrWhiteSpace(s))
            {
                return s;
            }

            s = GetFromFileName();
            return s;
        }

        private string FixFolderPath(string path)
        {
            if (!AlreadyExists(path))
            {
                return path;
            }

            var fix = path;
            var i = 1;
            while (AlreadyExists(fix))
            {
                fix = GetFixedFolderPath(path, i);
                i++;
            }
            return fix;
        }

        private string GetFixedFolderPath(string path, int i)
        {
            var dir = new DirectoryInfo(path);

            // A folder's number goes at the end of its whole name, since folders get no extension
            // here.
            var parent = dir.Parent.FullName;
            var name = dir.Name;
            var numberedName = string.Format("{0}({1})",name, i);
            return Path.Combine(parent, numberedName);
        }
        
        #endregion

        #region Common

        private string GetBaseFolder(string baseFolder)
        {
            if (baseFolder == null)
            {
                // Without a base folder, the output goes next to the document file.
                return Path.GetDirectoryName(DocFile.FilePath);
            }

            return baseFolder;
        }

        private string GetFromChapter()
        {
            if (Chapter == null) { return null; }
            // The dummy root counts as no chapter, so whole-document recordings are named from the
            // title.
            if (Chapter == DocFile.Document.DummyRootChapter) { return null; }

            var s = Chapter?.Name;
            // A blank raw name and a name that FixName reduces to blank both return null, which
            // lets the caller fall back to the next source.
            if (string.IsNullOrWhiteSpace(s)) { return null; }

            s = FilePathUtil.FixName(s);
            if (string.IsNullOrWhiteSpace(s)) { return null; }

            return s;
        }

        private string GetFromTitle()
        {
            var s = DocumentFileExtension.GetTitle(DocFile);
            if (string.IsNullOrWhiteSpace(s)) { return null; }

            s = FilePathUtil.FixName(s);
            if (string.IsNullOrWhiteSpace(s)) { return null; }

            return s;
        }

        private string GetFromFileName()
        {
            // The extension is dropped before the name is cleaned.
            var s = Path.GetFileNameWithoutExtension(DocFile.FileName);
            if (string.IsNullOrWhiteSpace(s)) { return null; }

            s = FilePathUtil.FixName(s);
            if (string.IsNullOrWhiteSpace(s)) { return null; }

            return s;
        }

        private bool AlreadyExists(string path)
        {
            // Both files and folders count, so a new file path never takes an existing folder's
            // name, nor a new folder path an existing file's name.
            if (File.Exists(path)) return true;
            if (Directory.Exists(path)) return true;

            return false;
        }

        #endregion
    }
}
