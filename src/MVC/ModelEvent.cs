using System;

namespace MVC
{
    /// <summary>
    /// Payload passed to model listeners; key tells the listener how to read value (a count, an
    /// item or a text key).
    /// </summary>
    public class ModelEvent
    {
        private Object _value;
        public Object value
        {
            get { return _value; }
            set { _value = value; }
        }
        private EventType _key;
        public EventType key
        {
            get { return _key; }
            set { _key = value; }
        }

        public ModelEvent(Object _value, EventType _key)
        {
            value = _value;
            key = _key;
        }
    }
}
