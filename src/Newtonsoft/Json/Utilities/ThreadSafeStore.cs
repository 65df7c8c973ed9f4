/*
 * Caches values made by a creator function per key, with reads that take no lock. Get looks in the
 * current dictionary and, only on a miss, calls AddValue, which builds the value and publishes a
 * new copy of the dictionary under the lock. A published dictionary is not written to afterwards,
 * so readers never see one being changed.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly Func<TKey, TValue> _creator;
        private readonly object _lock = new object();

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
            {
                return AddValue(key);
            }

            TValue value;
            if (!_store.TryGetValue(key, out value))
            {
                return AddValue(key);
            }

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads missing the same key may both run
            // it. The value already stored wins and the other is dropped.
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = value;
                }
                else
                {
                    // double check locking
                    TValue value2;
                    if (_store.TryGetValue(key, out value2))
                    {
                        return value2;
                    }

                    // Copies and then swaps instead of writing into _store, because Get reads
                    // _store without locking.
                    Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>(_store);
                    dictionary[key] = value;

                    _store = dictionary;
                }

                return value;
            }
        }
    }
}
