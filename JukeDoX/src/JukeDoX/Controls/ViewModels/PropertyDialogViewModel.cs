/*
 * Holds a document's property set for a property dialog and notifies bindings when a different set
 * is assigned.
 */
using Cydevex.JukeDoX.Documents;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.Controls.ViewModels
{
    public class PropertyDialogViewModel : INotifyPropertyChanged
    {
        public string Title { get; } = "ドキュメントのプロパティ";
        public PropertyDialogViewModel()
        {

        }

        private DocumentProperty _Properties;
        public DocumentProperty Properties
        {
            get { return this._Properties; }
            set { this.SetField(ref _Properties, value); }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns the field and raises PropertyChanged only when the default equality comparer
        /// reports a change. For the Properties setter, CallerMemberName supplies "Properties" as
        /// the name. The method returns false and raises nothing when the value is equal.
        /// </summary>
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.RaisePropertyChanged(name);
            return true;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            // With no subscribers, PropertyChanged is null and nothing is raised.
            if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
