using System.Collections.Generic;
using System;

namespace BelriTix.DataModel
{
    /// <summary>
    /// Groups properties; its size is the child count and its threat count is the children's sum.
    /// </summary>
    class Category : DataItem
    {
        private IList<DataItem> items;
        public Category(String _name, bool _active) : base(_name, _active)
        {
            items = new List<DataItem>();
        }
        public Category(String _name) : base(_name)
        {
            items = new List<DataItem>();
        }
        /// <summary>
        /// Only Property instances may be added, because GetThreatCount casts every child to
        /// Property.
        /// </summary>
        public void AddProperty(DataItem d)
        {
            items.Add(d);
        }
        public void RemoveProperty(DataItem d)
        {
            items.Remove(d);
        }
        public IList<DataItem> GetProperties()
        {
            return items;
        }
        public override int GetDataSize()
        {
            // Counts direct children only; a nested category would count as one.
            return items.Count;
        }
        public override int GetThreatCount()
        {
            int i = 0;
            foreach (Property property in items)
            {
                i += property.GetThreatCount();
            }
            return i;
        }

        /// <summary>
        /// Ignores the handler and stores the children's threat total as text, for example "2" when
        /// two children report one threat each.
        /// </summary>
        public override void Update(APIHandler handler)
        {
            value = Convert.ToString(GetThreatCount());
        }
    }
}
