using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Common.MVVM
{
    /// <summary>
    /// Base for bindable items: raises PropertyChanged under the name of the property that the
    /// expression reads.
    /// </summary>
    public abstract class ObservableItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var name = ((MemberExpression) property.Body).Member.Name;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
