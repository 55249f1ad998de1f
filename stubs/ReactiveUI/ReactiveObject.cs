// Stands for ReactiveUI 6's ReactiveObject and its RaiseAndSetIfChanged/RaisePropertyChanged extensions
// (ReactiveUI 6 is not served): property change notification for the view models and download jobs.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ReactiveUI
{
    public interface IReactiveObject : INotifyPropertyChanged
    {
        void RaisePropertyChanged(string propertyName);
    }

    /// <summary>
    /// Unlike ReactiveUI's ReactiveObject, this one has no PropertyChanging event, no Changing or
    /// Changed observables and no way to suppress notifications.
    /// </summary>
    public class ReactiveObject : IReactiveObject
    {
        public event PropertyChangedEventHandler PropertyChanged;

        void IReactiveObject.RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class IReactiveObjectExtensions
    {
        /// <summary>Sets the field and raises PropertyChanged when the value differs.</summary>
        public static TRet RaiseAndSetIfChanged<TObj, TRet>(this TObj This, ref TRet backingField, TRet newValue,
            [CallerMemberName] string propertyName = null) where TObj : IReactiveObject
        {
            if (EqualityComparer<TRet>.Default.Equals(backingField, newValue))
            {
                return newValue;
            }
            // ReactiveUI raises PropertyChanging before this assignment; here only PropertyChanged
            // follows it.
            backingField = newValue;
            This.RaisePropertyChanged(propertyName);
            return newValue;
        }

        public static void RaisePropertyChanged<TObj>(this TObj This, [CallerMemberName] string propertyName = null)
            where TObj : IReactiveObject
        {
            This.RaisePropertyChanged(propertyName);
        }
    }

    public interface IReactivePropertyChangedEventArgs<out TSender>
    {
        string PropertyName { get; }
        TSender Sender { get; }
    }

    public class ReactivePropertyChangedEventArgs<TSender> : IReactivePropertyChangedEventArgs<TSender>
    {
        public ReactivePropertyChangedEventArgs(TSender sender, string propertyName)
        {
            Sender = sender;
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
        public TSender Sender { get; private set; }
    }
}
