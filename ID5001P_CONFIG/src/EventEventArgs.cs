using System;

namespace ID5000_CONFIG
{
    /// <summary>
    /// Carries one EventData that cannot change after construction.
    /// </summary>
    public class EventEventArgs : EventArgs
    {
        private EventData _value;
        public EventData Value
        {
            get
            {
                return _value;
            }
        }

        public EventEventArgs(EventData value)
        {
            _value = value;
        }
    }
}
