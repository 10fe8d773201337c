/*
 * Attribute naming an ACL and the Access permissions it requires, placeable on any target; Channel
 * can be set only through a named argument.
 */
using System;

namespace Enterprise.Security
{
	[
	AttributeUsage(AttributeTargets.All),
	]
	public class CheckAccessAttribute : Attribute
	{
		public CheckAccessAttribute(string acl, Access permissions)
		{
			this.ACL = acl;
			this.Permissions = permissions;
		}

		public string ACL
		{
			get;
			set;
		}

		public Access Permissions
		{
			get;
			set;
		}
		public string Channel
		{
			get;
			set;
		}
	}
}
