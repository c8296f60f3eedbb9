/*
 * Builds docx, xlsx, PDF and EPUB files in code and opens each through a DocumentManager that
 * shares this instance's ReaderSetting. Text flattens the resulting chapter tree into one string
 * to compare. Each test sets its ruby or outline mode before Open, and Open builds a new manager
 * on every call. The docx and EPUB tests also check that what was read survives a save, a reload
 * or a playlist round trip.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.EPUB;
using Cydevex.JukeDoX.Documents.MetaData;
using Cydevex.JukeDoX.FileList;
using DocumentFormat.OpenXml.Packaging;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Outline;
using UglyToad.PdfPig.Outline.Destinations;
using UglyToad.PdfPig.Writer;
using Xunit;
using S = DocumentFormat.OpenXml.Spreadsheet;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace JukeDoX.Tests
{
    public class ReadersTest
    {
        readonly AppFolders folders = new AppFolders();
        readonly ReaderSetting setting = new ReaderSetting();

        /// <summary>
        /// All files are written to the user roaming folder under fixed names, replacing those of
        /// earlier runs.
        /// </summary>
        string dir => folders.UserRomingFolder;

        DocumentManager Manager() => DocumentManagerTest.Manager(folders, setting);

        async Task<DocumentData> Open(string path)
        {
            var m = Manager();
            await m.OpenFile(path);
            return m.CurrentDocument;
        }

        // Every chapter as "name:text", paragraphs or cells joined by "/".
        static string Text(DocumentData d) =>
            string.Join("|", d.ChapterTree.GetAllChapters().Select(c => c.Name + ":" + c.ToString().Replace(Environment.NewLine, "/")));

        /// <summary>
        /// The run's ruby base holds word and its ruby text holds reading.
        /// </summary>
        static W.Run Ruby(string word, string reading) =>
            new W.Run(new W.Ruby(new W.RubyProperties(), new W.RubyContent(new W.Run(new W.Text(reading))), new W.RubyBase(new W.Run(new W.Text(word)))));

        [Theory]
        [InlineData(false, "doc:前書き|章:章/前漢字後|表1:A1/B1/A2")]
        [InlineData(true, "doc:前書き|章:章/前かんじ後|表1:A1/B1/A2")]
        public async Task DocxHeadingsStartChaptersAndTablesAreTableChapters(bool replaceRuby, string expected)
        {
            var path = Path.Combine(dir, "doc.docx");
            using (var d = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                d.PackageProperties.Title = "題";
                var main = d.AddMainDocumentPart();
                // Style H has outline level 0, so a paragraph using it is a heading.
                main.AddNewPart<StyleDefinitionsPart>().Styles = new W.Styles(
                    new W.Style(new W.StyleParagraphProperties(new W.OutlineLevel { Val = 0 })) { StyleId = "H", Type = W.StyleValues.Paragraph });
                // The body is a plain paragraph, a heading, a paragraph with ruby, and a table
                // whose second row has only one cell.
                main.Document = new W.Document(new W.Body(
                    new W.Paragraph(new W.Run(new W.Text("前書き"))),
                    new W.Paragraph(new W.ParagraphProperties(new W.ParagraphStyleId { Val = "H" }), new W.Run(new W.Text("章"))),
                    new W.Paragraph(new W.Run(new W.Text("前")), Ruby("漢字", "かんじ"), new W.Run(new W.Text("後"))),
                    new W.Table(
                        new W.TableRow(new W.TableCell(new W.Paragraph(new W.Run(new W.Text("A1")))), new W.TableCell(new W.Paragraph(new W.Run(new W.Text("B1"))))),
                        new W.TableRow(new W.TableCell(new W.Paragraph(new W.Run(new W.Text("A2"))))))));
            }

            setting.DocxReplaceRuby = replaceRuby;
            var doc = await Open(path);

            // Text before the first heading becomes a chapter named after the file. The heading
            // starts chapter 章 and is its first paragraph. The table becomes chapter 表1 with its
            // cells listed row by row, and with DocxReplaceRuby the reading replaces the ruby
            // base.
            Assert.Equal(expected, Text(doc));
            // The table chapter is a child of the heading's chapter, and Cells is indexed by row
            // then column, so [1][0] is A2.
            Assert.Equal("A2", doc.ChapterTree.Children[1].Children.Single().Table.Cells[1][0].Text);
            // The package Title becomes a Title property of the document.
            Assert.Contains(doc.Properties, p => p.Type == PropertyType.Title && p.Value == "題");

            // saved by the program, the heading is still written once
            var saved = Path.Combine(dir, "saved.docx");
            // The chapter 章 read back from the program's own save has the same text as the
            // original.
            await new DocumentSaver(new WriterSelector(), new SaveTo { Path = saved }).CreateNew(new DocumentFile(path) { Document = doc });
            Assert.Equal(doc.ChapterTree.Children[1].ToString(), (await Open(saved)).ChapterTree.GetAllChapters().Single(c => c.Name == "章").ToString());
        }

        [Theory]
        [InlineData(false, "東京都")]
        [InlineData(true, "トウキョウ都")]
        public async Task XlsxSheetIsTableFromA1WithPhoneticPerMode(bool replaceRuby, string b2)
        {
            var path = Path.Combine(dir, "book.xlsx");
            using (var s = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var book = s.AddWorkbookPart();
                // The phonetic run トウキョウ spans the first two base characters, so it replaces 東京
                // when XlsxReplaceRuby is on.
                book.AddNewPart<SharedStringTablePart>().SharedStringTable = new S.SharedStringTable(
                    new S.SharedStringItem(new S.Text("東京都"), new S.PhoneticRun(new S.Text("トウキョウ")) { BaseTextStartIndex = 0, EndingBaseIndex = 2 }));
                // Style index 1 applies built-in number format 14, a date format, so A1's serial
                // number is read as the date text asserted below.
                book.AddNewPart<WorkbookStylesPart>().Stylesheet = new S.Stylesheet(new S.CellFormats(new S.CellFormat(), new S.CellFormat { NumberFormatId = 14 }));
                var sheet = book.AddNewPart<WorksheetPart>();
                // Only A1 and B2 have values, and the second sheet has no rows at all.
                sheet.Worksheet = new S.Worksheet(new S.SheetData(
                    new S.Row(new S.Cell { CellReference = "A1", StyleIndex = 1, CellValue = new S.CellValue("45000") }) { RowIndex = 1 },
                    new S.Row(new S.Cell { CellReference = "B2", DataType = S.CellValues.SharedString, CellValue = new S.CellValue("0") }) { RowIndex = 2 }));
                var empty = book.AddNewPart<WorksheetPart>();
                empty.Worksheet = new S.Worksheet(new S.SheetData());
                book.Workbook = new S.Workbook(new S.Sheets(new S.Sheet { Name = "名簿", SheetId = 1, Id = book.GetIdOfPart(sheet) },
                    new S.Sheet { Name = "空", SheetId = 2, Id = book.GetIdOfPart(empty) }));
            }

            setting.XlsxReplaceRuby = replaceRuby;
            // The empty sheet makes no chapter.
            var table = (await Open(path)).ChapterTree.GetAllChapters().Single().Table;

            // Rows run from A1, so the second row starts with an empty A2 before B2.
            Assert.Equal(new[] { "2023/3/15", "", b2 }, table.GetAllHorizontal().Select(c => c.Text));
            Assert.Equal(1, table.Cells[1][1].ColmnIndex);
        }

        [Theory]
        [InlineData(true, "p:Page 1|One:Page 2|Two:Page 3")]
        [InlineData(false, "1ページ:Page 1|2ページ:Page 2|3ページ:Page 3")]
        public async Task PdfChaptersFollowOutlineOrPages(bool outline, string expected)
        {
            var path = Path.Combine(dir, "p.pdf");
            var b = new PdfDocumentBuilder();
            var font = b.AddStandard14Font(Standard14Font.Helvetica);
            // Three pages, each with the text "Page n".
            for (var i = 1; i <= 3; i++)
                b.AddPage(PageSize.A4).AddText("Page " + i, 12, new PdfPoint(50, 700), font);
            ExplicitDestination To(int page) => new ExplicitDestination(page, ExplicitDestinationType.FitPage, ExplicitDestinationCoordinates.Empty);
            // Bookmark One targets page 2 and Two, nested under it, targets page 3; page 1 is
            // before any bookmark.
            b.Bookmarks = new Bookmarks(new BookmarkNode[] { new DocumentBookmarkNode("One", 0, To(2), new[] { new DocumentBookmarkNode("Two", 1, To(3), new BookmarkNode[0]) }) });
            File.WriteAllBytes(path, b.Build());

            setting.PdfOutlineMode = outline;
            var doc = await Open(path);

            // With the outline, page 1 becomes chapter p named after the file and each bookmark a
            // chapter. Without it, every page is a chapter named by its number.
            Assert.Equal(expected, Text(doc));
            // Two is nested under One, so outline mode leaves two top-level chapters against three
            // pages.
            Assert.Equal(outline ? 2 : 3, doc.ChapterTree.Children.Count);
        }

        string WriteEpub()
        {
            var path = Path.Combine(dir, "book.epub");
            // Each content document is this XHTML page with its body filled in.
            var x = "<html xmlns=\"http://www.w3.org/1999/xhtml\"><body>{0}</body></html>";
            // container.xml points to o/b.opf, whose spine lists a and b. The nav names a 一章 and
            // b, with a fragment, a nested 一節. a.xhtml holds ruby with rp parentheses and an image
            // in its own div.
            var files = new[]
            {
                ("META-INF/container.xml", "<container xmlns=\"urn:oasis:names:tc:opendocument:xmlns:container\"><rootfiles><rootfile full-path=\"o/b.opf\"/></rootfiles></container>"),
                ("o/b.opf", "<package xmlns=\"http://www.idpf.org/2007/opf\"><metadata xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><dc:title>題</dc:title></metadata><manifest>" +
                    "<item id=\"n\" href=\"nav.xhtml\" properties=\"nav\"/><item id=\"a\" href=\"t/a.xhtml\"/><item id=\"b\" href=\"t/b.xhtml\"/></manifest><spine><itemref idref=\"a\"/><itemref idref=\"b\"/></spine></package>"),
                ("o/nav.xhtml", string.Format(x, "<nav><ol><li><a href=\"t/a.xhtml\">一章</a><ol><li><a href=\"t/b.xhtml#x\">一節</a></li></ol></li></ol></nav>")),
                ("o/t/a.xhtml", string.Format(x, "<p>\n 前<ruby>漢字<rp>(</rp><rt>かんじ</rt><rp>)</rp></ruby>後\n</p><div><img src=\"../i.png\"/></div>")),
                ("o/t/b.xhtml", string.Format(x, "<p>二</p>")),
            };
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // Each entry is written as its UTF-8 bytes.
                foreach (var (name, text) in files)
                    using (var s = zip.CreateEntry(name).Open())
                        s.Write(Encoding.UTF8.GetBytes(text), 0, Encoding.UTF8.GetByteCount(text));
                // A 2 by 2 PNG matches the image reference ../i.png, taken from o/t.
                using (var s = zip.CreateEntry("o/i.png").Open())
                    new System.Drawing.Bitmap(2, 2).Save(s, System.Drawing.Imaging.ImageFormat.Png);
            }

            return path;
        }

        [Theory]
        [InlineData(EPUB3RubyMode.Nothing, "一章:前漢字(かんじ)後/|一節:二")]
        [InlineData(EPUB3RubyMode.KanjiFirst, "一章:前漢字後/|一節:二")]
        [InlineData(EPUB3RubyMode.ReadingFirst, "一章:前かんじ後/|一節:二")]
        public async Task EpubSpineIsChaptersNamedFromNavigation(EPUB3RubyMode mode, string expected)
        {
            setting.EPUB3RubyMode = mode;
            var doc = await Open(WriteEpub());

            // Nothing keeps the rp text, giving 漢字(かんじ). The newline and space before 前 do not
            // appear, and the trailing / is the image's paragraph, which has no text.
            Assert.Equal(expected, Text(doc));
            // b's chapter sits under a's as in the nav and takes its name from the nav link
            // despite the fragment.
            Assert.Equal("一節", doc.ChapterTree.Children.Single().Children.Single().Name);
            Assert.Contains(doc.Properties, p => p.Type == PropertyType.Title && p.Value == "題");
            // The image element in a's second paragraph points to a file that exists on disk.
            Assert.True(File.Exists(doc.ChapterTree.Children[0].Section.Paragraphs[1].Single().Image.LocalPath));
        }

        [Fact]
        public async Task UnpackedEpubFolderIsOneDocumentThatSurvivesRefreshAndPlaylist()
        {
            var folder = Path.Combine(dir, "unpacked");
            // The same EPUB is unpacked into a folder.
            ZipFile.ExtractToDirectory(WriteEpub(), folder);
            var m = Manager();

            // OpenFolder treats the unpacked EPUB as one document whose FilePath is the folder
            // itself.
            await m.OpenFolder(folder);
            m.ReloadAll();
            m.SavePlaylist(Path.Combine(dir, "list"));
            var again = Manager();
            await again.LoadPlaylist(Path.Combine(dir, "list"));

            Assert.Equal(folder, m.FileList.Single().FilePath);
            // Loaded from the playlist with the setting's default ruby mode, the folder still
            // reads as the EPUB does, and its image file still exists.
            Assert.Equal("一章:前漢字後/|一節:二", Text(again.FileList.Single().Document));
            Assert.True(File.Exists(again.FileList.Single().Document.ChapterTree.Children[0].Section.Paragraphs[1].Single().Image.LocalPath));
        }
    }
}
