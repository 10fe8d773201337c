/*
 * Asks for one message definition by namespace, name and version; the DataObject names "request"
 * and "requests" label the single and list forms.
 */
using System.Collections.Generic;
using Foundation.Documentation;

namespace Foundation.Serialization.Documentation
{
	[DataObject("request")]
	public class MessageDefinitionRequest
	{
		[DataProperty("namespace")]
		public string Namespace { get; set; }

		[DataProperty("name")]
		public string Name { get; set; }

		[DataProperty("version")]
		public string Version { get; set; }
	}

    [DataObject("requests")]
	public class MessageDefinitionRequestCollection : List<MessageDefinitionRequest>
	{ }
}
