using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Tobii.ISConfig.Common.ViewModel
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for a property given by name or by an
    /// expression such as () => IsValid.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> property)
        {
            NotifyPropertyChanged(MemberExpressionToString(property));
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Gives the name of the member that the expression reads, e.g. "IsValid" for () => IsValid.
        /// </summary>
        protected static string MemberExpressionToString<T>(Expression<Func<T>> property)
        {
            var member = property.Body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression does not read a member: " + property, "property");
            }

            return member.Member.Name;
        }
    }
}
