/*
 * A place's id, name and type as strings. Id is marked as an attribute while name and type are
 * properties, and all setters are protected internal.
 */
using System;
using Enterprise.Serialization;
namespace Bank.Online.Geography
{
	[ DataRoot("place")]
    public partial class PlaceDetail
    {
		[ DataAttribute("id", DataSet = DataSetType.All)]
        public string Id
        { get; protected internal set; }

		[ DataProperty("name", DataSet = DataSetType.All)]
        public string Name
        { get; protected internal set; }

		[ DataProperty("type", DataSet = DataSetType.All)]
        public string Type
        { get; protected internal set; }

    }
}
