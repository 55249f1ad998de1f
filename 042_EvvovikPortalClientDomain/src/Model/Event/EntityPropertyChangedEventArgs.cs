using System.ComponentModel;

namespace Evvovik.PortalClient.Domain.Model.Event
{
    /// <summary>
    /// PropertyChanged arguments of an Entity that also carry the new value (Entity.setProperty
    /// raises it; 043 reads NewValue).
    /// </summary>
    public class EntityPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public EntityPropertyChangedEventArgs(object newValue, string propertyName)
            : base(propertyName)
        {
            NewValue = newValue;
        }

        public object NewValue { get; }
    }
}
