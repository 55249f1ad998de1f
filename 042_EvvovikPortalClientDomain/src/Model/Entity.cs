/*
 * Forms the base for the model classes: a Uid, change notification through setProperty and
 * onPropertyChanged, and a Dispose that drops every PropertyChanged subscriber.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Evvovik.PortalClient.Domain.Model.Event;

namespace Evvovik.PortalClient.Domain.Model {
    public class Entity : INotifyPropertyChanged, IDisposable {
        /// <summary>
        /// The public event forwards to a private one so that Dispose can clear all handlers at
        /// once by nulling the backing delegate.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChanged += value;
            }
            remove {
                this.propertyChanged -= value;
            }
        }

        private event PropertyChangedEventHandler propertyChanged;

        private Guid uid = Guid.Empty;
        /// <summary>
        /// XmlIgnore keeps XmlSerializer from reading or writing Uid.
        /// </summary>
        [XmlIgnore]
        public virtual Guid Uid {
            get {
                return this.uid;
            }
            set {
                this.setProperty(ref this.uid, value, nameof(this.Uid));
            }
        }

        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default, which for reference types without an
        /// Equals override means identity; only a differing value is stored and announced, so
        /// repeating the same value is silent.
        /// </summary>
        protected void setProperty<T>(ref T storage, T value, [CallerMemberName]string propertyName = null) {
            if (!EqualityComparer<T>.Default.Equals(storage, value)) {
                storage = value;
                this.onPropertyChanged(value, propertyName);
            }
        }

        /// <summary>
        /// Sends EntityPropertyChangedEventArgs, which carries the new value as well as the
        /// property name; with no subscribers nothing is created.
        /// </summary>
        protected void onPropertyChanged<T>(T selectedValue, [CallerMemberName]string caller = null) {
            if (this.propertyChanged != null) {
                this.propertyChanged(this, new EntityPropertyChangedEventArgs(selectedValue, caller));
            }
        }

        public void Dispose() {
            this.propertyChanged = null;
            GC.SuppressFinalize(this);
        }

        public override string ToString() {
            return string.Format("Uid = {0} | ", this.Uid);
        }
    }
}
