using System.Collections.Generic;
using System;
using MVC;
using System.Threading;
using BelriTix.DataModel;

namespace BelriTix
{
    /// <summary>
    /// Holds the scan tree and reports progress through OnChange as each item is updated.
    /// </summary>
    class DefaultModel : IModel
    {
        private const int MIN_SLEEP_TIME = 500;
        private const int MAX_SLEEP_TIME = 1500;

        private List<DataItem> data;
        public event ModelChangeHandler OnChange;

        protected void raise_OnChange(ModelEvent evt)
        {
            // Copying the delegate first keeps a listener removed on another thread from causing a
            // null call between check and invoke.
            ModelChangeHandler onChange = OnChange;
            if (onChange != null)
            {
                onChange(evt);
            }
        }

        /// <summary>
        /// The random pause of 500 to 1499 ms paces updates; Next excludes the upper bound.
        /// </summary>
        private void FireChangeEvent(ModelEvent evt, bool sleep)
        {
            // A new Random per call is seeded from the clock, so calls made close together can
            // repeat the same delay.
            Random random = new Random();
            int time = random.Next(MIN_SLEEP_TIME, MAX_SLEEP_TIME);
            if (sleep)
            {
                Thread.Sleep(time);
            }
            raise_OnChange(evt);
        }
        /// <summary>
        /// Top-level order here is the order items are updated and reported; categories must be
        /// added after their properties so they count them.
        /// </summary>
        private void InitData()
        {
            Category category;
            data.Add(new Property("IsOnline"));
            data.Add(new Property("NewestCyteno", false));

            category = new Category("OSPrivacy");

            category.AddProperty(new Property("LoginName"));
            category.AddProperty(new Property("OSName"));
            category.AddProperty(new Property("MachineName"));

            data.Add(category);

            category = new Category("ConnectionPrivacy");

            category.AddProperty(new Property("ip"));
            category.AddProperty(new Property("city"));
            category.AddProperty(new Property("koords-lat"));
            category.AddProperty(new Property("isp"));
            category.AddProperty(new Property("Connections"));

            data.Add(category);

            category = new Category("HistoryPrivacy");

            category.AddProperty(new Property("GGNumber"));
            category.AddProperty(new Property("ICQNumber"));
            category.AddProperty(new Property("AIMProfile"));
            category.AddProperty(new Property("Torrent"));

            data.Add(category);

            data.Add(new Property("ports"));
            data.Add(new Property("virus"));
            data.Add(new Property("spy"));
            data.Add(new Property("Features", false));
        }
        /// <summary>
        /// Categories count their children and properties count themselves, so this is the progress
        /// total sent before the scan.
        /// </summary>
        private int GetDataSize()
        {
            int result = 0;
            foreach (DataItem item in data)
            {
                result = result + item.GetDataSize();
            }
            return result;
        }
        private int GetThreatCount()
        {
            int result = 0;
            foreach (DataItem item in data)
            {
                result = result + item.GetThreatCount();
            }
            return result;
        }

        public DefaultModel()
        {
            data = new List<DataItem>();
            InitData();
        }
        /// <summary>
        /// Blocks the calling thread for the whole scan because of the sleeps between updates.
        /// </summary>
        public void UpdateData()
        {
            try
            {
                // The total is sent before the server lookup, so listeners get a size even when
                // every server is offline.
                FireChangeEvent(new ModelEvent(GetDataSize(), EventType.SERVERS_COUNT_EVENT), false);
                APIHandler handler = new APIHandler();
                foreach (DataItem currItem in data)
                {
                    // Exact type match: a subclass of Category would not have its children
                    // updated.
                    if (currItem.GetType() == typeof(Category))
                    {
                        // Children update before the category itself so the category's threat
                        // count sums fresh results.
                        foreach (Property property in ((Category)currItem).GetProperties())
                        {
                            property.Update(handler);
                            FireChangeEvent(new ModelEvent(property, EventType.NEW_COUNT_EVENT), true);
                        }
                    }
                    // A category's Update only sums its children, so it must follow the child loop
                    // above.
                    currItem.Update(handler);
                    FireChangeEvent(new ModelEvent(currItem, EventType.NEW_COUNT_EVENT), true);
                }
                FireChangeEvent(new ModelEvent(GetThreatCount(), EventType.THREAT_EVENT), false);
            }
            catch (OnlineServerException)
            {
                // Only server lookup failure is caught; the text key is resolved by the listener,
                // and no threat count is sent.
                FireChangeEvent(new ModelEvent("ServersOffline", EventType.NO_SERVERS_EVENT), false);
            }
        }
    }
}
