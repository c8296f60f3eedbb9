using System;
using System.IO;

using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;

using Cydevex.Audio;

namespace Cydevex.JukeDoX.Recording
{
    public class RecordingCell
    {
        public DocumentFile File { get; set; }
        public JDXChapter Chapter { get; set; }
        public string Prefix { get; set; }
        public GridRange SelectedCell { get; set; }
        public TableReadMode TableReadMode { get; set; }
        public string OutFolder { get; set; }

        /// <summary>
        /// index is padded to at least two digits, and to as many digits as count has. For
        /// example, count 50 gives width 2, so index 7 becomes "07". count 1000
        /// gives width 4.
        /// </summary>
        public string GetPath(string prefix, int index, JDXTableCell cell, int count, Codec c)
        {
            int len = (int)Math.Log10(count) + 1;
            if (len < 2)
                len = 2;
            string col = ExcelUtil.ToExcelColumn(cell.ColmnIndex);
            // RowIndex is zero-based, while the cell label counts rows from one, as in "B3".
            int row = cell.RowIndex + 1;
            string number = index.ToString($"D{len}");
            string filename = $"{prefix}{number}_{col}{row}{c.GetExtension()}";
            string path = Path.Combine(OutFolder, filename);
            Directory.CreateDirectory(OutFolder);
            return path;
        }
    }
}
