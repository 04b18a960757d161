/*
 * Holds SearchDefinition objects in an array that grows by one on each Add and exposes it through
 * IList and its own enumerator. LoadSearchDefinitions and FilterByDomain both fill lists through
 * Add.
 */
using System;
using System.Collections;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
    public class SearchDefinitionList : IList
    {
        public SearchDefinitionList()
        {
        }

        public SearchDefinitionList FilterByDomain(string domain)
        {
            SearchDefinitionList newList = new SearchDefinitionList();
            // The domain is passed by ref, so whatever the call assigns to it is what later
            // definitions are compared with.
            foreach (SearchDefinition sd in searchDefs)
            {
                if (UrlUtility.AreDomainsEquivalent(ref domain, sd.SiteDomain, sd.IgnorePort))
                {
                    newList.Add(sd);
                }
            }
            return newList;
        }
        public void LoadSearchDefinitions(string xmlDir)
        {
            // Each matching file is parsed right away; a file that fails to load throws and stops
            // the remaining ones. Entries are appended to any already held.
            ArrayList fileNames = FileSystemServices.ExtractFileListFromDirectory(
                xmlDir,
                "*SearchDefinition.xml");

            foreach (string fileName in fileNames)
            {
                SearchDefinition searchDef = new SearchDefinition(fileName);
                this.Add(searchDef);
            }
        }

        #region IList Members

        public bool IsReadOnly
        {
            get { return false; }
        }

        public object this[int index]
        {
            get
            {
                if (index < 0 || index >= this.searchDefs.Length)
                    throw new IndexOutOfRangeException();

                return searchDefs[index];
            }
            set
            {
                // Replacing an entry always throws.
                throw new InvalidOperationException();
            }
        }

        private SearchDefinition[] searchDefs = new SearchDefinition[] { };
        #region not implemented
        /// <summary>
        /// The methods in this region leave the array unchanged, except Clear; Contains always
        /// returns false and IndexOf always 0.
        /// </summary>
        public void RemoveAt(int index)
        {
        }

        public void Insert(int index, object value)
        {
        }

        public void Remove(object value)
        {
        }

        public bool Contains(object value)
        {
            return false;
        }

        public void Clear()
        {
            this.searchDefs = new SearchDefinition[] { };
        }

        public int IndexOf(object value)
        { // not implemented
            return 0;
        }
        #endregion
        public int Add(object value)
        {
            // The exact type must match, so derived types are rejected, and a null value throws on
            // GetType.
            if (value.GetType() != typeof(SearchDefinition))
                throw new System.ArgumentException(String.Format("Only objects of type [{0}] maybe added.", typeof(SearchDefinition)));

            // Enlarge the item array
            SearchDefinition[] target =
                new SearchDefinition[this.searchDefs.Length + 1];
            // Example: with 2 entries, a 3-slot array receives the copies, the new item goes into
            // slot 2, and 2 is returned.
            Array.Copy(this.searchDefs, target, this.searchDefs.Length);
            this.searchDefs = target;

            // Add
            this.searchDefs[this.searchDefs.Length - 1] = (SearchDefinition)value;

            return this.searchDefs.Length - 1;
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get { return this.searchDefs.Length; }
        }

        public void CopyTo(Array array, int index)
        {
            // Writes from index onward; bounds errors come from SetValue.
            foreach (SearchDefinition sd in this.searchDefs)
            {
                array.SetValue(sd, index);
                index = index + 1;
            }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Reads through the list's indexer, so each step sees the list's current array.
        /// </summary>
        public class Enumerator : IEnumerator
        {
            private SearchDefinitionList sdList;
            private int index = -1;//initialized before first element

            public Enumerator(SearchDefinitionList sdl)
            {
                this.sdList = sdl;
            }

            #region IEnumerator Members

            public bool MoveNext()
            {
                this.index = this.index + 1;
                if (this.index < this.sdList.Count)
                {
                    return true;
                }
                // After the end, the next MoveNext starts again at 0; with Count 2 the results run
                // true, true, false, then true again.
                index = -1; //reached the end so reset
                return false;
            }

            public object Current
            {
                get
                {
                    // Current throws before the first MoveNext and after the end.
                    if (index <= -1)
                        throw new InvalidOperationException();
                    return sdList[index];
                }
            }

            public void Reset()
            {
                index = -1;
            }

            #endregion
        }

        #endregion
    }
}
