/*
 * Typed wrapper over ArrayList for ClientScriptsRow items. AddRange adds each element through Add,
 * so an element that is not a row fails the cast. ToArray returns a ClientScriptsRow array.
 */
using System.Collections;

namespace Midebex.Enterprise.PortalFramework
{
	public class ClientScriptsRowList : System.Collections.ArrayList
	{
		#region ArrayList OverRides
		public virtual int Add(ScriptFiles.ClientScriptsRow value)
		{
			return base.Add(value);
		}

		public override void AddRange(System.Collections.ICollection clientScriptsRows)
		{
			foreach (ScriptFiles.ClientScriptsRow row in clientScriptsRows)
			{
				Add(row);
			}
		}

		public virtual void Remove(ScriptFiles.ClientScriptsRow row)
		{
			base.Remove(row);
		}

		public override object[] ToArray()
		{
			return (ScriptFiles.ClientScriptsRow[])base.ToArray(typeof(ScriptFiles.ClientScriptsRow));
		}
		#endregion ArrayList OverRides
	}
}
