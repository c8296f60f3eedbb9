/*
 * Supplies pairs of display text and value for ImportTask choice lists. GetDataSource offers the
 * three tasks a user can pick for a row, and GetDataSourceEx adds the two fixed states AllEqual
 * and Invalid. GetDisplayValue gives each task its Japanese label.
 */
namespace Cydevex.Voices.GUI.Model
{
    using System;
    using System.Linq;

    /// <summary>
    /// インポートタスク。
    /// </summary>
    public static class ImportTaskUtil
    {
        /// <summary>
        /// 編集を行うことなく。
        /// </summary>
        /// <returns>タスクの配列。</returns>
        public static Tuple<string, ImportTask>[] GetDataSource()
        {
            return new[]
            {
                ImportTask.SaveOtherName,
                ImportTask.Keep,
                ImportTask.Overwrite
            }.Select(i => Tuple.Create(i.GetDisplayValue(), i)).ToArray();
        }

        /// <summary>
        /// 特殊操作を含めたデータソースを取得する。
        /// 表示している辞書項目でしか使用しない。
        /// </summary>
        /// <returns>タスクの配列。</returns>
        public static Tuple<string, ImportTask>[] GetDataSourceEx()
        {
            return new[]
            {
                ImportTask.AllEqual,
                ImportTask.Invalid,
                ImportTask.SaveOtherName,
                ImportTask.Keep,
                ImportTask.Overwrite
            }.Select(i => Tuple.Create(i.GetDisplayValue(), i)).ToArray();
        }
    }

    /// <summary>
    /// This extension lets any ImportTask value produce its label; both the lists above and
    /// ImportingDicEntry use it.
    /// </summary>
    public static class ImportTaskExtention
    {
        public static string GetDisplayValue(this ImportTask t)
        {
            switch (t)
            {
                case ImportTask.AllEqual:
                    return "同一内容のためインポート不用";
                case ImportTask.Invalid:
                    return "非対応形式のためインポート不可";
                case ImportTask.SaveOtherName:
                    return "別名で保存";
                case ImportTask.Keep:
                    return "登録済みを保持";
                case ImportTask.Overwrite:
                    return "インポート中で上書き";
                default:
                    return "";
            }
        }
    }

}
