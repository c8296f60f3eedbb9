/*
 * Prepares a list of incoming dictionary entries for import into a target dictionary, then turns
 * the user's choice for each row back into the entries to write. The constructor wraps each
 * incoming entry in an ImportingDicEntry, pairing it with the stored entry of the same word when
 * the dictionary already holds that word. Rows are sorted with clashing rows first, then by word.
 * The UI edits each row's ImportTask through ImportingList, and GetResut then maps every row to
 * the entry to import, to a renamed copy, or to nothing.
 */
namespace Cydevex.Voices.GUI.Model
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Cydevex.Voices.Dictionary;

    /// <summary>
    /// インポートの選択モデル。
    /// </summary>
    internal class ImportSelectionModel
    {
        /// <summary>
        /// インポートの対象の辞書。
        /// </summary>
        private IVoiceDictionary diationary;

        /// <summary>
        /// 実施がにインポートされる辞書項目。
        /// </summary>
        private IEnumerable<VoiceDictionaryEntry> entries;

        /// <summary>
        /// インポートの選択のモデル。
        /// </summary>
        /// <param name="es">実際にインポートされる辞書項目。</param>
        /// <param name="d">インポートの対象の辞書。</param>
        public ImportSelectionModel(IEnumerable<VoiceDictionaryEntry> es, IVoiceDictionary d)
        {
            this.entries = es;
            this.diationary = d;

            // OrderByDescending on a bool puts true first, so rows that clash with existing words
            // lead the list; within each group the rows are ordered by the imported word.
            var items = this.CreateEntries(es, d)
                .OrderByDescending(e => e.HasCollision)
                .ThenBy(e => e.Importing.Word);

            // The sorted query is materialized once here, so later changes to the dictionary do
            // not reorder or rebuild the list.
            this.ImportingList = new BindingList<ImportingDicEntry>(items.ToList());
        }

        /// <summary>
        /// 辞書項目を作成する。
        /// </summary>
        /// <param name="es">エントリのコレクション。</param>
        /// <param name="d">インポートの対象の辞書。</param>
        /// <returns>辞書項目のコレクション。</returns>
        private IEnumerable<ImportingDicEntry> CreateEntries(IEnumerable<VoiceDictionaryEntry> es, IVoiceDictionary d)
        {
            return es.Select(e => this.Create(e, d)).Where(r => !ReferenceEquals(r, null));
        }

        /// <summary>
        /// 辞書項目を作成する。
        /// </summary>
        /// <param name="e">エントリ。</param>
        /// <param name="d">インポートの対象の辞書。</param>
        /// <returns>辞書項目。</returns>
        private ImportingDicEntry Create(VoiceDictionaryEntry e, IVoiceDictionary d)
        {
            // 衝突している
            if (d.Contains(e.Word))
            {
                // A word that is already present is paired with its stored entry, so the row can
                // compare reading, kind and option.
                var collision = d.Get(e.Word);
                return new ImportingDicEntry(e, collision, d.Validator);
            }
            else
            {
                return new ImportingDicEntry(e, d.Validator);
            }
        }

        /// <summary>
        /// インポートリストを取得する。
        /// </summary>
        public BindingList<ImportingDicEntry> ImportingList { get; private set; }

        /// <summary>
        /// インポートする辞書項目の結果を取得する。
        /// </summary>
        /// <returns>インポートする辞書項目の配列。</returns>
        internal VoiceDictionaryEntry[] GetResut()
        {
            // Rows that Select maps to null are dropped, so the array holds only the entries that
            // should be written.
            return this.ImportingList.Select(this.Select).Where(e => e != null).ToArray();
        }

        /// <summary>
        /// 辞書項目を選択する。
        /// </summary>
        /// <param name="arg">インポートの辞書項目。</param>
        /// <returns>新規追加の辞書項目。</returns>
        private VoiceDictionaryEntry Select(ImportingDicEntry arg)
        {
            // AllEqual, Invalid and Keep import nothing, Overwrite passes the imported entry
            // through unchanged, and SaveOtherName or any other value produces a renamed copy.
            switch (arg.ImportTask)
            {
                case ImportTask.AllEqual:
                    // 同一のため追加しない
                    return null;
                case ImportTask.Invalid:
                    // 不正（ライブラリにて除去するはずのため発生しない）
                    return null;
                case ImportTask.SaveOtherName:
                    return this.CreateOtherNamed(arg);
                case ImportTask.Keep:
                    // インポートしない
                    return null;
                case ImportTask.Overwrite:
                    // インポート中の項目
                    // 辞書GUI側の範囲で上書き保存
                    return arg.Importing;
                default:
                    // 上記に該当しない場合は（異常）
                    return this.CreateOtherNamed(arg);
            }
        }

        /// <summary>
        /// 別名で項目を作成する。
        /// </summary>
        /// <param name="arg">辞書項目。</param>
        private VoiceDictionaryEntry CreateOtherNamed(ImportingDicEntry arg)
        {
            // The copy takes reading, kind and option from the imported entry; only the word is
            // replaced, by a free variant of the row's Word.
            return new VoiceDictionaryEntry
            {
                Word = this.EnsureUniqueWord(arg.Word),
                Reading = arg.Importing.Reading,
                Kind = arg.Importing.Kind,
                Option = arg.Importing.Option
            };
        }

        /// <summary>
        /// 名前を付け直して。
        /// </summary>
        private string EnsureUniqueWord(string w)
        {
            // The do-while always appends a suffix, even when the original word is free. For
            // example, if the dictionary holds "単語" and "単語（１）", i=1 gives "単語（１）", which is
            // taken, and i=2 gives "単語（２）", which is returned.
            var result = w;
            var i = 1;

            do
            {
                result = this.GetModified(w, i);
                i++;
            }
            while (this.diationary.Contains(result));

            return result;
        }

        /// <summary>
        /// 改変語を取得する。
        /// </summary>
        /// <param name="orig">もとの単語。</param>
        /// <param name="i">代替番号。</param>
        /// <returns>改変語。</returns>
        private string GetModified(string orig, int i)
        {
            // 全角
            var nstr = Microsoft.VisualBasic.Strings.StrConv($"({i})", Microsoft.VisualBasic.VbStrConv.Wide);
            // StrConv with Wide turns the half-width "(i)" into full-width characters, so i=3
            // appends "（３）" to the original word.
            return $"{orig}{nstr}";
        }
    }
}
