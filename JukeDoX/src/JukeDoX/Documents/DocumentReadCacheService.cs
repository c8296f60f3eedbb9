/*
 * Creates uniquely named cache files and folders under the app's temp folder: copies of source
 * documents, copies of files addressed by a relative path, and PNG re-encodings of image streams.
 * Every name comes from Path.GetRandomFileName with its extension removed, and a name that already
 * exists triggers another attempt through recursion. A caller that needs a folder calls
 * GetCopyFolder first and then passes that folder as copyFolder to the three-argument CopyFile.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Cydevex.JukeDoX.Documents
{
    class DocumentReadCacheService : IDocumentReadCacheService
    {
        private readonly IAppFolderService appfolder;

        public DocumentReadCacheService(IAppFolderService appfolder)
        {
            this.appfolder = appfolder;
        }

        public string CopyFile(string filepath)
        {
            var copyDest = GetCacheFilePath(Path.GetExtension(filepath));
            // File.Copy without overwrite would throw on an existing target; GetCacheFilePath has
            // just returned a path that did not exist.
            File.Copy(filepath, copyDest);
            return copyDest;
        }

        public string GetCopyFolder()
        {
            var copyDest = GetCacheFolderPath();
            Directory.CreateDirectory(copyDest);
            return copyDest;
        }

        /// <summary>
        /// Returns null for a blank relPath or a missing original. A copy that already exists is
        /// returned as it is, so repeated calls for the same relative path copy the file only once.
        /// </summary>
        public string CopyFile(string relPath, string origFolder, string copyFolder)
        {
            if (string.IsNullOrWhiteSpace(relPath))
                return null;
            var origPath = Path.Combine(origFolder, relPath);
            if (!File.Exists(origPath))
                return null;
            var copyPath = Path.Combine(copyFolder, relPath);
            if (File.Exists(copyPath))
                return copyPath;
            File.Copy(origPath, copyPath, true);
            return copyPath;
        }

        /// <summary>
        /// Any failure while decoding or saving is caught and turned into a null result. The using
        /// block disposes only the decoded image, not the caller's stream.
        /// </summary>
        public Uri WriteImageCache(Stream imageSourceStream)
        {
            var dest = GetCacheFilePath(".png");
            try
            {
                using (var image = Image.FromStream(imageSourceStream))
                {
                    image.Save(dest, ImageFormat.Png);
                }
                return new Uri(dest);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private string GetCacheFilePath(string ext)
        {
            var folder = appfolder.TempFolder;
            var randomName = Path.GetRandomFileName();
            // A random name such as "abcdefgh.xyz" becomes "abcdefgh", and then the requested
            // extension, for example ".png", is appended.
            randomName = Path.GetFileNameWithoutExtension(randomName);
            randomName += ext;
            var cachePath = Path.Combine(folder, randomName);
            if (!File.Exists(cachePath))
                return cachePath;
            return GetCacheFilePath(ext);
        }

        private string GetCacheFolderPath()
        {
            var folder = appfolder.TempFolder;
            var randomName = Path.GetRandomFileName();
            randomName = Path.GetFileNameWithoutExtension(randomName);
            var cachePath = Path.Combine(folder, randomName);
            if (!Directory.Exists(cachePath))
                return cachePath;
            return GetCacheFolderPath();
        }
    }
}
