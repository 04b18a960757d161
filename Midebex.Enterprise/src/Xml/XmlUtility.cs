/*
 * Reads values out of an XML file by element name, reopening and scanning the file from the start
 * on every call. getValue returns the text after the first matching element, and getValues gathers
 * the text of every matching element joined to its result attribute. Both wrap any read failure in
 * a new Exception carrying the original exception's text.
 */
namespace Midebex.Enterprise.Xml
{
	using System;
    using System.Collections;
	using System.Xml;

	public class XmlUtility
	{
		private string _fileName;

        /// <summary>
        /// Constructor used when you only need to 
        /// evaluate a node - no Xml file used
        /// </summary>
        public XmlUtility()
        {
        }

		public XmlUtility(string fileName)
		{
			_fileName = fileName;
		}

		public string getValue(string elementName)
		{
			XmlTextReader reader = null;
			string retVal = null;
			
			try
			{
				reader = new XmlTextReader(_fileName);
				// With no resolver, the reader fetches no external resources such as a DTD.
				reader.XmlResolver = null;

				while (reader.Read()) 
				{
					reader.MoveToContent();

					if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(elementName))
					{
						// Steps past the start tag to its text node; for an empty element, the
						// value comes from whatever node follows.
						reader.Read();
                        return reader.Value;
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.ToString());
			}
			finally
			{
				try
				{
					// If the reader was never created, calling Close on null throws, and that
					// exception is swallowed here.
					reader.Close();
				}
				catch(Exception){}
			}
			
			return retVal;
		}

        public string[] getValues(string elementName)
        {
            ArrayList myList = new ArrayList();
            XmlTextReader reader = null;
            string result;
			
            try
            {
                reader = new XmlTextReader(_fileName);
                reader.XmlResolver = null;

                while (reader.Read()) 
                {
                    reader.MoveToContent();

                    if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(elementName))
                    {
                        // A missing result attribute gives null, so <x>abc</x> becomes "abc^",
                        // while <x result="1">abc</x> becomes "abc^1".
                        result = reader.GetAttribute("result");
                        reader.Read();
                        // Put the result where we can get it later.
                        // We also added 'result' as an attribute for the
                        // 'suspiciousPattern' element.
                        myList.Add(reader.Value + "^" + result);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                try
                {
                    reader.Close();
                }
                catch(Exception){}
            }

			string[] returnArray = new string[myList.Count];

            int i = 0;
            IEnumerator myEnumerator = myList.GetEnumerator();
            while ( myEnumerator.MoveNext() )
            {
                returnArray[i++] = (string) myEnumerator.Current;
            }

            return returnArray;
        }
	}
}
