/*
 * A two-level dictionary in which each outer key maps to an inner dictionary that is created on
 * demand.
 */
using System.Collections.Generic;


public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    new public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> s;
            TryGetValue(key, out s);
            return s;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> s;
        this.TryGetValue(key1, out s);

        // TryGetValue leaves s null for a missing key1, so this check never adds an entry, unlike
        // the indexer.
        if (s == null)
            return false;
        return s.ContainsKey(key2);
    }
}
