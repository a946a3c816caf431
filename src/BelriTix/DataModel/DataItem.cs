using System;
using System.Windows;
using NLog;

namespace BelriTix.DataModel
{
    /// <summary>
    /// Base for scan results; value is filled by Update and stays null until then.
    /// </summary>
    abstract class DataItem
    {
        protected static Logger logger = LogManager.GetCurrentClassLogger();
        
        protected String name;
        protected String value;
        protected bool active;
        /// <summary>
        /// Inactive items are still kept in the model; the flag is only exposed through IsActive.
        /// </summary>
        public DataItem(String _name, bool _active)
        {
            name = _name;
            active = _active;
        }
        public DataItem(String _name)
        {
            name = _name;
            active = true;
        }
        public abstract int GetDataSize();
        public abstract int GetThreatCount();
        public abstract void Update(APIHandler handler);
        public String GetName()
        {
            return name;
        }
        public String GetValue()
        {
            return value;
        }
        public bool IsActive()
        {
            return active;
        }
    }
}
