/*
 * Carries the keys involved in a keyboard timeout event, alongside the keyboard device and
 * timestamp, and exposes them as a read-only view over a list copied from the constructor's key
 * array.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace FenraNo.Manager
{
    public class LanreLixKeyPressedTimoutEventArgs : KeyboardEventArgs
    {

        List<Key> _pressedKeys;

        public ReadOnlyCollection<Key> PressedKeys
        {
            get
            {
                ReadOnlyCollection<Key> keys = null;
                
                if (_pressedKeys != null)
                    keys = _pressedKeys.AsReadOnly();

                return keys;
            }

        }

        public LanreLixKeyPressedTimoutEventArgs(KeyboardDevice keyboard, int timestamp, params Key[] keys)
            : base(keyboard, timestamp)
        {
            // Copies the params array, so later changes to the caller's array do not reach
            // PressedKeys; calling with no keys gives an empty list.
            _pressedKeys = new List<Key>(keys);
        }


    }
}
