/*
 * Fills a template string by replacing each $name$ token, made of word characters between dollar
 * signs, with the value set for it through SetAttribute. One compiled regex is built on first
 * construction and shared by all instances. A token with no value, or with a null value, becomes
 * an empty string.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Midebex.Enterprise.Portal.Utilities
{
  public  class StringTemplate
  {
    private string _template;
    private Hashtable _variablesToReplace;
	  static Regex _reg;

    public StringTemplate(string templateStr)
    {
      _template = templateStr;
      _variablesToReplace = new Hashtable();
	    if (null == _reg)
	    {
		    string regExpStr = @"(?<tag>\$\w+\$)";
		    _reg = new Regex(regExpStr, RegexOptions.Singleline  | RegexOptions.Compiled);
	    }
    }

    public void SetAttribute(string varname, object val)
    {
      // Keys keep the dollar signs so they equal Match.Value directly; setting a name again keeps
      // the last value.
      _variablesToReplace["$" + varname + "$"] = val;
    }

    public override string ToString()
    {
	    MatchEvaluator me = new MatchEvaluator(TemplateVariableReplacer);
	    return _reg.Replace(_template, me);
    }

    public string TemplateVariableReplacer(Match m)
    {
      object val = _variablesToReplace[m.Value];
      if (null == val)
      {
        return "";
      }
      return val.ToString();
    }

  }
}
