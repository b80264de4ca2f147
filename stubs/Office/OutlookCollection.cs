// Stand-in for Outlook/Office: what the object model's collections share (Count, a 1-based indexer by number or
// by name, enumeration over a snapshot, so a loop may move or delete what it walks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public abstract class OutlookCollection<T> : IEnumerable where T : class
    {
        internal readonly List<T> list = new List<T>();

        public int Count
        {
            get { lock (list) { return list.Count; } }
        }

        /// <summary>1-based position, or the name the collection keys its members by.</summary>
        public T this[object Index]
        {
            get
            {
                lock (list)
                {
                    string name = Index as string;
                    if (name == null && Index is IConvertible)
                    {
                        int position = Convert.ToInt32(Index);
                        if (position >= 1 && position <= list.Count)
                        {
                            return list[position - 1];
                        }
                    }
                    else if (name != null)
                    {
                        T found = list.Find(member => string.Equals(KeyOf(member), name, StringComparison.OrdinalIgnoreCase));
                        if (found != null)
                        {
                            return found;
                        }
                    }
                    throw NotFound();
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (list)
            {
                return list.ToArray().GetEnumerator();
            }
        }

        /// <summary>The name a member is found by; null for collections reached by position only.</summary>
        protected virtual string KeyOf(T member)
        {
            return null;
        }

        internal void AddMember(T member)
        {
            lock (list) { list.Add(member); }
        }

        internal bool RemoveMember(T member)
        {
            lock (list) { return list.Remove(member); }
        }

        internal int PositionOf(T member)
        {
            lock (list) { return list.IndexOf(member) + 1; }
        }

        internal static COMException NotFound()
        {
            return new COMException("The attempted operation failed. An object could not be found.");
        }

        /// <summary>Whether an optional COM argument was given (not null and not Type.Missing).</summary>
        internal static bool Given(object argument)
        {
            return argument != null && !(argument is Missing);
        }
    }
}
