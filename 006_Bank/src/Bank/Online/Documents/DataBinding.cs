/*
 * Holds one binding entry for a document component: a target, a path, a value of any type and a
 * format string, each marked with its serialized name.
 */
using System;
using Enterprise.Serialization;
using _Data = System.Runtime.Serialization;
namespace Bank.Online.Documents
{
	[DataRoot("binding")]
	public partial class DataBinding
	{
		[ DataProperty("target")]
		public string Target
        { get; set; }

		[ DataProperty("path", DataSet = DataSetType.All)]
        public string Path
        { get; set; }

		[ DataProperty("value", DataSet = DataSetType.All)]
        public Object Value
        { get; set; }

		[ DataProperty("format", DataSet = DataSetType.All)]
        public string Format
        { get; set; }
    }
}
