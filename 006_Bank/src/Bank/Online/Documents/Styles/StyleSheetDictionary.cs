/*
 * Dictionary of style sheets keyed by name, compared ignoring case just like StyleSheet.Global.
 */
using System;
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("styles")]
	public class StyleSheetDictionary : Dictionary<string, StyleSheet>
	{
		public StyleSheetDictionary() : base(StringComparer.OrdinalIgnoreCase) { }
	}
}
