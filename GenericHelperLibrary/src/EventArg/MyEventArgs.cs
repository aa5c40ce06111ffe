/*
 * Three EventArgs subclasses, each carrying one bool, int or string value that is fixed when it is
 * constructed and exposed read-only, so an event handler receives a single typed value.
 */
using System;

namespace GenericHelperLibrary.EventArg
{
    public class BoolEventArgs: EventArgs
    {
        /// <summary>
        /// Only the constructor sets this field and there is no setter, so the value cannot change
        /// after the event is raised.
        /// </summary>
        private bool _value;
        public bool Value
        {
            get
            {
                return _value;
            }
        }

        public BoolEventArgs(bool value)
        {
            _value = value;
        }
    }

    public class IntEventArgs : EventArgs
    {
        private int _value;
        public int Value
        {
            get
            {
                return _value;
            }
        }

        public IntEventArgs(int value)
        {
            _value = value;
        }
    }

    public class StringEventArgs : EventArgs
    {
        /// <summary>
        /// Stores whatever reference is passed in, null included.
        /// </summary>
        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
        }

        public StringEventArgs(string value)
        {
            _value = value;
        }
    }
}
