/*
 * Wraps an ASP.NET ClientScriptManager so that script and stylesheet includes either go through
 * the consolidating base manager or straight to the page's own manager. Every include call reads
 * ConsolidationSettings.ParticipateInScriptConsolidation. When it is true, registration, lookup
 * and markup use the base class's request list. When it is false, they are passed to the wrapped
 * ClientScriptManager and this class generates no include markup of its own. All other members
 * forward unchanged to the wrapped manager.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Built from the HttpContext, which goes to the base manager, and the page's
	/// ClientScriptManager. The base keeps its own per-instance list of requested includes.
	/// </summary>
	public class ClientScriptManagerAdapter : ConsolidatedClientScriptManager
	{
		private ClientScriptManager mClientScript;

		public ClientScriptManagerAdapter(HttpContext context, ClientScriptManager clientScript) : base(context)
		{
			ClientScript = clientScript;
		}
	
		/// <summary>
		/// Returns a manager for another context that still forwards to this same
		/// ClientScriptManager. The base field initializer gives it a fresh, empty list of
		/// requested includes.
		/// </summary>
		public override ConsolidatedClientScriptManager Clone(HttpContext context)
		{
			return new ClientScriptManagerAdapter(context, ClientScript);
		}


		public ClientScriptManager ClientScript
		{
			get {return mClientScript;}
			// The setter is protected, so only this class and its subclasses can retarget the
			// wrapped manager.
			protected set {mClientScript = value;}
		}

		/// <summary>
		/// Returns an empty string when consolidation is off, because includes registered then went
		/// to the ClientScriptManager and not to the base list.
		/// </summary>
		protected override string GenerateClientScriptIncludesMarkupImpl(bool excludeSpecifiedLocations, params ScriptMarkupLocation[] targetLocations)
		{
			return ConsolidationSettings.ParticipateInScriptConsolidation
				? base.GenerateClientScriptIncludesMarkupImpl(excludeSpecifiedLocations, targetLocations) 
				: string.Empty;
		}

		protected override bool IsClientScriptIncludeRegisteredImpl(System.Type type, String key)
		{
			// A null type selects the key-only ClientScriptManager overload, in line with the base
			// class treating a null type as an empty type name.
			if (ConsolidationSettings.ParticipateInScriptConsolidation) return base.IsClientScriptIncludeRegisteredImpl(type, key);
			if (type == null)
			{
				return ClientScript.IsClientScriptIncludeRegistered(key);
			}
			else
			{
				return ClientScript.IsClientScriptIncludeRegistered(type, key);
			}
		}

		protected override void RegisterClientScriptIncludeImpl(System.Type type, String key, String url, ScriptMarkupLocationGroup atLocation)
		{
			// With consolidation on, the base records a row with its location and group, and
			// nothing reaches the ClientScriptManager.
			if (ConsolidationSettings.ParticipateInScriptConsolidation) 
			{
				base.RegisterClientScriptIncludeImpl(type, key, url, atLocation);
				return;
			}

			// With consolidation off, atLocation is ignored: the ClientScriptManager places the
			// include itself, and a null type again picks the key-only overload.
			if (type == null)
			{
				ClientScript.RegisterClientScriptInclude(key, url);
			}
			else
			{
				ClientScript.RegisterClientScriptInclude(type, key, url);
			}
		}

		#region Generic Accessor Methods

		/// <summary>
		/// Members in this region forward straight to the wrapped ClientScriptManager whatever the
		/// consolidation setting. Startup scripts, script blocks, postback references and event
		/// validation therefore never enter the consolidated list.
		/// </summary>
		public bool IsStartupScriptRegistered(string key)
		{
			return ClientScript.IsStartupScriptRegistered(key);
		}

		public bool IsStartupScriptRegistered(Type type, string key)
		{
			return ClientScript.IsStartupScriptRegistered(type, key);
		}

		public void RegisterStartupScript(System.Type type, string key, string script)
		{
			ClientScript.RegisterStartupScript(type, key, script);
		}

		public void RegisterStartupScript(System.Type type, string key, string script, bool addScriptTags)
		{
			ClientScript.RegisterStartupScript(type, key, script, addScriptTags);
		}

		public bool IsClientScriptBlockRegistered(string key)
		{
			return ClientScript.IsClientScriptBlockRegistered(key);
		}
			
		public bool IsClientScriptBlockRegistered(System.Type type, string key)
		{
			return ClientScript.IsClientScriptBlockRegistered(type, key);
		}

		public void RegisterClientScriptBlock(System.Type type, System.String key, System.String script)
		{
			ClientScript.RegisterClientScriptBlock(type, key, script);
		}
		
		public void RegisterClientScriptBlock(System.Type type, System.String key, String script, bool addScriptTags)
		{
			ClientScript.RegisterClientScriptBlock(type, key, script, addScriptTags);
		}

		/// <summary>
		/// The four GetCallbackEventReference overloads differ only in which ClientScriptManager
		/// overload they reach; the last one takes a target string instead of a control.
		/// </summary>
		public string GetCallbackEventReference(System.Web.UI.Control control, System.String argument, System.String clientCallback, System.String context)
		{
			return ClientScript.GetCallbackEventReference(control, argument, clientCallback, context);
		}

		public string GetCallbackEventReference(System.Web.UI.Control control, System.String argument, System.String clientCallback, System.String context, bool useAsync)
		{
			return ClientScript.GetCallbackEventReference(control, argument, clientCallback, context, useAsync);
		}

		public string GetCallbackEventReference(System.Web.UI.Control control, System.String argument, System.String clientCallback, System.String context, System.String clientErrorCallback, bool useAsync)
		{
			return ClientScript.GetCallbackEventReference(control, argument, clientCallback, context, clientErrorCallback, useAsync);
		}

		public string GetCallbackEventReference(System.String target, System.String argument, System.String clientCallback, System.String context, System.String clientErrorCallback, bool useAsync)
		{
			return ClientScript.GetCallbackEventReference(target, argument, clientCallback, context, clientErrorCallback, useAsync);
		}

		/// <summary>
		/// Registration and ValidateEvent work as a pair. An ID, or ID and argument, registered
		/// here during rendering is what ValidateEvent checks on postback, through the same wrapped
		/// manager.
		/// </summary>
		public void RegisterForEventValidation(PostBackOptions options)
		{
			ClientScript.RegisterForEventValidation(options);
		}
		
		public void RegisterForEventValidation(System.String uniqueId)
		{
			ClientScript.RegisterForEventValidation(uniqueId);
		}
		
		public void RegisterForEventValidation(System.String uniqueId, System.String argument)
		{
			ClientScript.RegisterForEventValidation(uniqueId, argument);
		}

		public void ValidateEvent(System.String uniqueId)
		{
			ClientScript.ValidateEvent(uniqueId);
		}

		public void ValidateEvent(System.String uniqueId, System.String argument)
		{
			ClientScript.ValidateEvent(uniqueId, argument);
		}
		
		public string GetPostBackClientHyperlink(System.Web.UI.Control control, System.String argument)
		{
			return ClientScript.GetPostBackClientHyperlink(control, argument);
		}
		
		/// <summary>
		/// Passing true also registers the control and argument for event validation, as the
		/// matching GetPostBackEventReference overloads do.
		/// </summary>
		public string GetPostBackClientHyperlink(System.Web.UI.Control control, System.String argument, bool registerForEventValidation)
		{
			return ClientScript.GetPostBackClientHyperlink(control, argument, registerForEventValidation);
		}
		
		public string GetPostBackEventReference(PostBackOptions options)
		{
			return ClientScript.GetPostBackEventReference(options);
		}
		
		public string GetPostBackEventReference(System.Web.UI.Control control, System.String argument)
		{
			return ClientScript.GetPostBackEventReference(control, argument);
		}

		public string GetPostBackEventReference(PostBackOptions options, bool registerForEventValidation)
		{
			return ClientScript.GetPostBackEventReference(options, registerForEventValidation);
		}

		public string GetPostBackEventReference(System.Web.UI.Control control, System.String argument, bool registerForEventValidation)
		{
			return ClientScript.GetPostBackEventReference(control, argument, registerForEventValidation);
		}

		/// <summary>
		/// Embedded resource URLs and registrations are handled by the wrapped manager and never
		/// become rows in the consolidated include list.
		/// </summary>
		public string GetWebResourceUrl(System.Type type, System.String resourceName)
		{
			return ClientScript.GetWebResourceUrl(type, resourceName);
		}
		
		public void RegisterClientScriptResource(System.Type type, System.String resourceName)
		{
			ClientScript.RegisterClientScriptResource(type, resourceName);
		}

		/// <summary>
		/// Submit statements are tracked only by the wrapped manager, so the consolidation setting
		/// has no effect on them.
		/// </summary>
		public bool IsOnSubmitStatementRegistered(string key)
		{
			return ClientScript.IsOnSubmitStatementRegistered(key);
		}
		
		public bool IsOnSubmitStatementRegistered(Type type, string key)
		{
			return ClientScript.IsOnSubmitStatementRegistered(type, key);
		}
		
		public void RegisterOnSubmitStatement(System.Type type, System.String key, System.String script)
		{
			ClientScript.RegisterOnSubmitStatement(type, key, script);
		}

		/// <summary>
		/// Array declarations, expando attributes and hidden fields below are likewise rendered by
		/// the wrapped manager, outside the consolidated include markup.
		/// </summary>
		public void RegisterArrayDeclaration(System.String arrayName, System.String arrayValue)
		{
			ClientScript.RegisterArrayDeclaration(arrayName, arrayValue);
		}

		public void RegisterExpandoAttribute(System.String controlId, System.String attributeName, System.String attributeValue)
		{
			ClientScript.RegisterExpandoAttribute(controlId, attributeName, attributeValue);
		}
		
		public void RegisterExpandoAttribute(System.String controlId, System.String attributeName, System.String attributeValue, bool encode)
		{
			ClientScript.RegisterExpandoAttribute(controlId, attributeName, attributeValue, encode);
		}

		public void RegisterHiddenField(System.String hiddenFieldName, System.String hiddenFieldInitialValue)
		{
			ClientScript.RegisterHiddenField(hiddenFieldName, hiddenFieldInitialValue);
		}
		#endregion Generic Accessor Methods
	}
}
