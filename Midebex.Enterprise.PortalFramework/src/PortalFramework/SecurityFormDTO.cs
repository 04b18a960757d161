/*
 * Holds URL security settings as four strings: a trigger pattern, an exception pattern, a
 * destination URL and application exceptions. The constructor fills all four, so a new instance
 * has no null member until a caller assigns one. After that the properties store whatever is
 * assigned, with no check that it is a valid pattern or URL.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
    [ClassInterface(ClassInterfaceType.None), Guid("CDA25AD4-D2E6-48ed-9689-C10A45EF9537")]
    public class SecurityFormDTO: ISecurityFormDTO
    {
        private string _enterpriseTriggers;
        private string _enterpriseExceptions;
        private string _destinationUrl;
        private string _applicationExceptions;

        public SecurityFormDTO()
        {
            // Default trigger pattern in regular expression syntax; each letter is written as
            // alternatives covering the plain character and its percent-encoded forms, so encoded
            // spellings match the same way as plain ones.
            this.EnterpriseTriggers = "(:|%3a)|((h|%48|%68)(t|%54|%74)(t|%54|%74)(p|%50|%70)((S|s|%53|%73)*)(:|%3a))|\r\n((f|%46|%66)(t|%54|%74)(p|%50|%70)(:|%3a))|\r\n((t|%54|%74)(e|%45|%65)(l|%4c|%6c)(n|%4e|%6e)(e|%45|%65)(t|%54|%74)(:|%3a))|\r\n((m|%4d|%6d)(a|%41|%61)(i|%49|%69)(l|%4c|%6c)(:|%3a))|\r\n((\\/|%2f)(\\/|%2f))";
            // Default exception pattern built the same way, allowing upper case, lower case and
            // both hex encodings for each letter, and anchored at the end with $.
            this.EnterpriseExceptions = "(H|h|%48|%68)(T|t|%54|%74)(T|t|%54|%74)(P|p|%50|%70)((S|s|%53|%73)*)(:|%3A)(/|%2F)(/|%2F)(.*(\\.|%2E))*(((P|p|%50|%70)(O|o|%4F|%6F)(R|r|%52|%72)(T|t|%54|%74)(A|a|%41|%61)(L|l|%4C|%6C)(\\.|%2E)(E|e|%45|%65)(X|x|%58|%78)(A|a|%41|%61)(M|m|%4D|%6D)(P|p|%50|%70)(L|l|%4C|%6C)(E|e|%45|%65))|\r\n((P|p|%50|%70)(A|a|%41|%61)(R|r|%52|%72)(T|t|%54|%74)(N|n|%4E|%6E)(E|e|%45|%65)(R|r|%52|%72)(\\.|%2E)(E|e|%45|%65)(X|x|%58|%78)(A|a|%41|%61)(M|m|%4D|%6D)(P|p|%50|%70)(L|l|%4C|%6C)(E|e|%45|%65))|\r\n((((D|d|%44|%64)(M|m|%4D|%6D)(Z|z|%5A|%7A)(L|l|%4C|%6C)(B|b|%42|%62))|((P|p|%50|%70)(R|r|%52|%72)(O|o|%4F|%6F)((D|d|%44|%64)|((D|d|%44|%64)(L|l|%4C|%6C)(B|b|%42|%62)))))(\\.|%2E)(I|i|%49|%69)(N|n|%4E|%6E)(T|t|%54|%74)(R|r|%52|%72)(A|a|%41|%61)(N|n|%4E|%6E)(E|e|%45|%65)(T|t|%54|%74)(\\.|%2E)(E|e|%45|%65)(X|x|%58|%78)(A|a|%41|%61)(M|m|%4D|%6D)(P|p|%50|%70)(L|l|%4C|%6C)(E|e|%45|%65))\r\n)$";
            this.DestinationUrl = "http://www.portal.example/InvalidCharError.html";
            // Starts as an empty string rather than null.
            this.ApplicationExceptions = "";
        }  

        public string EnterpriseTriggers
        {
            get { return _enterpriseTriggers; }
            set { _enterpriseTriggers = value; }
        }

        public string EnterpriseExceptions
        {
            get { return _enterpriseExceptions; }
            set { _enterpriseExceptions = value; }
        }

        public string DestinationUrl
        {
            get { return _destinationUrl; }
            set { _destinationUrl = value; }
        }

        public string ApplicationExceptions
        {
            get { return _applicationExceptions; }
            set { _applicationExceptions = value; }
        }
    }
}
