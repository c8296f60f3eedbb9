/*
 * Holds the settings for recording table cells whose text is split by delimiters, and builds one
 * output file path per split piece, creating the output folder on each call.
 */
using System;
using System.IO;

using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;

using Cydevex.Audio;

namespace Cydevex.JukeDoX.Recording
{
    public class RecordingCellAndDelimiter
    {
        public DocumentFile File { get; set; }
        public JDXChapter Chapter { get; set; }
        public string Prefix { get; set; }
        public GridRange SelectedCell { get; set; }
        public TableReadMode TableReadMode { get; set; }
        public string[] Delimiters { get; set; }
        public string OutFolder { get; set; }

        public string GetPath(string prefix, JDXTableCell cell, int cellIndex, int cellCount, int inCellIndex, Codec codec)
        {
            // Width is the digit count of cellCount, at least two: cellCount 150 gives 3, so
            // cellIndex 4 becomes "004". Row and inCellIndex become one-based, so piece 0 gets the
            // suffix "-1".
            int len = (int)Math.Log10(cellCount) + 1;
            if (len < 2)
                len = 2;
            string col = ExcelUtil.ToExcelColumn(cell.ColmnIndex);
            int row = cell.RowIndex + 1;
            string number = cellIndex.ToString($"D{len}");
            int j = inCellIndex + 1;
            string filename = $"{prefix}{number}_{col}{row}-{j}{codec.GetExtension()}";
            string path = Path.Combine(OutFolder, filename);
            Directory.CreateDirectory(OutFolder);
            return path;
        }
    }
}
