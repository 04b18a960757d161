/*
 * Builds jQuery script text for a tabbed page. TabView collects ITab items, and its Render emits
 * tab and content id variables, an AddDynamicTabs function holding each DynaTab's script, a ready
 * handler that initializes dynatabs and then calls AddDynamicTabs, and then each RefreshTab's
 * script. DynaTab and RefreshTab each render one fragment. DynaTab's script refers to tabDivID,
 * which only TabView's output declares.
 */
using System;
using System.Collections;
using System.Text;

namespace Midebex.Enterprise.Portal.Utilities
{
    public class DynaTab : ITab
    {
        private string _tabTitle = String.Empty;
        private string _contentEl = String.Empty;
        private bool _active = false;

        public DynaTab(string tabTitle, string contentEl) : this(tabTitle, contentEl, false) 
        {          
        }
        public DynaTab(string tabTitle, string contentEl, bool selected)
        {
            _tabTitle = tabTitle;
            _contentEl = contentEl;
            _active = selected;
        }
        public string Render()
        {
            // Doubled braces are string.Format escapes for literal braces. DynaTab("Home",
            // "homeDiv") renders $.addDynaTab({ tabID: tabDivID, type: 'div', divID: 'homeDiv',
            // tabTitle: 'Home' });
            string html= string.Format("$.addDynaTab({{ tabID: tabDivID, type: 'div', divID: '{0}', tabTitle: '{1}' }});", _contentEl, _tabTitle);
            return html;
        }
    }
    
    public class RefreshTab : ITab
    {
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Defaults used by the parameterless constructor; Id can replace the element id before
        /// Render.
        /// </summary>
        private string _callbackFunction = "STA4JS.jq.refreshButtonClick()";
        private string _id = "refresh_button";

        public RefreshTab()
        {
        }
        public RefreshTab(string callbackFunction)
        {
            _callbackFunction = callbackFunction;
        }

        /// <summary>
        /// On document ready the script finds the first element with class tabs. Once that list has
        /// li children, it appends an li with a div carrying _id and the callback as its onClick.
        /// </summary>
        public string Render()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(System.Environment.NewLine);
            sb.Append("var refreshTabDivID = '';");
            sb.Append("$(function() {");
            sb.Append("refreshTabDivID = $('.tabs').attr('id');");
            sb.Append(System.Environment.NewLine);
            sb.Append("$.waitFor('#' + refreshTabDivID + ' > li').done(function () { \n");
            sb.Append(string.Format("$('#' + refreshTabDivID).append('<li><div id=\"{0}\" onClick=\"{1}\"></div></li>');", _id, _callbackFunction));
            sb.Append("});");
                                                
            sb.Append("});");

            return sb.ToString();
           

        }
    }

    public class TabView : CollectionBase
    {
        public bool enabled = false;

        public TabView()
        {

        }

        public string Render()
        {
            // An empty collection renders nothing, so no variables or functions are declared.
            if (this.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(System.Environment.NewLine);
            sb.Append("var tabDivID = '';");
            sb.Append("var tabBodyDivID = '';");
            sb.Append(System.Environment.NewLine);

            sb.Append("$(function() {");
            sb.Append("tabDivID = $('.tabs').attr('id');");
            sb.Append("tabBodyDivID = $('.tabcontents').attr('id');");                       
            sb.Append("});");

            sb.Append(System.Environment.NewLine); 
            sb.Append("function AddDynamicTabs() {");
            short selectedTabs = 0;
            foreach (ITab t in this.List)
            {
                // Items are chosen by type name text. Types whose full name contains "DynaTab" go
                // into AddDynamicTabs, and those containing "Refresh" are rendered after it. A
                // type matching neither renders nothing, and one matching both renders twice.
                if (t.GetType().FullName.Contains("DynaTab"))
                {
                    sb.Append(t.Render()).Append(System.Environment.NewLine);
                    selectedTabs++;
                }
            }

            sb.Append("$('#' + tabDivID).dynatabs({");
            // defaultTab is the DynaTab count minus one, the zero-based index of the last one
            // added: three DynaTabs give 2, and none gives -1.
            sb.Append(string.Format("defaultTab :{0}", selectedTabs-1));
            sb.Append("});");

            sb.Append("}");
            

            sb.Append(System.Environment.NewLine);
            // jQuery runs ready handlers in registration order, so the earlier handler sets
            // tabDivID and tabBodyDivID before this one initializes the tabs and then calls
            // AddDynamicTabs.
            sb.Append(@"$(function () {
             $('#' + tabDivID).dynatabs({
                    tabBodyID: tabBodyDivID,
                    showCloseBtn: true,
                    confirmDelete: true
            }); AddDynamicTabs(); });"); 
          
            sb.Append(System.Environment.NewLine);
            foreach (ITab t in this.List)
            {
                if (t.GetType().FullName.Contains("Refresh"))
                {
                    sb.Append(t.Render()).Append(System.Environment.NewLine);
                }
            }

            sb.Append(System.Environment.NewLine);
            return sb.ToString();
        }

        public int Add(ITab value)
        {
            // Returns the index at which the underlying list stored the tab.
            return (List.Add((object)value));
        }

        public void Clear()
        {
            List.Clear();
        }

        public bool Contains(ITab value)
        {
            return (List.Contains(value));
        }

        public int IndexOf(ITab value)
        {
            return (List.IndexOf(value));
        }

        public void Insert(int index, ITab value)
        {
            List.Insert(index, (object)value);
        }

        public bool IsFixedSize
        {
            get
            {
                return (List.IsFixedSize);
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return (List.IsReadOnly);
            }
        }

        public void Remove(ITab value)
        {
            // The index is looked up first; a tab not in the list gives -1, which RemoveAt rejects
            // with an exception.
            List.RemoveAt(IndexOf(value));
        }

        public void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }

        public ITab this[int index]
        {
            get
            {
                return (ITab)(List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }
        public int Count
        {
            get
            {
                return (List.Count);
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return (List.IsSynchronized);
            }
        }

        public object SyncRoot
        {
            get
            {
                // Returns this collection itself as the lock object, not the inner list's root.
                return (this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }
}
