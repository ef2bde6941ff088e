// Stand-in for the Scripting runtime's Dictionary (COM, not on this machine): keys and items in
// the order added, with only the members that the library calls.
namespace Scripting
{
    using System.Collections.Generic;

    public class Dictionary
    {
        private readonly OrderedDictionary<object, object> entries = new OrderedDictionary<object, object>();

        public int Count
        {
            get { return entries.Count; }
        }

        public void Add(object key, object item)
        {
            entries.Add(key, item);
        }

        public object Keys()
        {
            return new List<object>(entries.Keys).ToArray();
        }

        public object Items()
        {
            return new List<object>(entries.Values).ToArray();
        }
    }
}
