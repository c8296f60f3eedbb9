/*
 * Pairs a display string with a value for WPF binding and exposes both under two property names
 * that read and write the same two fields. ToString returns the display text, so controls that
 * show an item without a display path still show that text.
 */
namespace Cydevex.JukeDoX.ViewModels
{
    public class BindingItem<T>
    {
        //タプルが使えないC#4のWPFとのバインディング用項目クラス
        string display;
        T value;

        public BindingItem(string display, T value)
        {
            this.display = display;
            this.value = value;
        }

        public BindingItem() { }

        public string DisplayValue { get { return display; } set { display = value; } }
        public T Value { get { return value; } set { this.value = value; } }
        //互換性のため
        public string Item1 { get { return display; } set { display = value; } }
        public T Item2 { get { return value; } set { this.value = value; } }

        /// <summary>
        /// Returns null when the parameterless constructor was used and no display text was set
        /// afterwards.
        /// </summary>
        public override string ToString()
        {
            return display;
        }
    }
}
