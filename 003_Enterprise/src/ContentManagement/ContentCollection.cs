/*
 * A plain list of Content objects whose attributes give it a "sections" root and, for data
 * contract serialization, the item name "Section".
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Each entry ties one element name to one Content subtype, so every listed subtype is written
    /// under its own tag, such as "article" for ContentArticle.
    /// </summary>
    [DataRoot("sections")]
    [DataEnumeration("section", typeof(ContentSection), DataSetType.Content, DataSetType.Inherit)]
    [DataEnumeration("article", typeof(ContentArticle), DataSetType.Content, DataSetType.Inherit)]
    [DataEnumeration("reference", typeof(ContentReference), DataSetType.Content, DataSetType.Inherit)]
    [DataEnumeration("binary", typeof(ContentBinary), DataSetType.Content, DataSetType.Inherit)]
    [DataEnumeration("summary", typeof(ContentSummary), DataSetType.Content, DataSetType.Inherit)]
    [DataEnumeration("xml", typeof(ContentXml), DataSetType.Content, DataSetType.Inherit)]
    [DataEnumeration("template", typeof(ContentTemplate), DataSetType.Content, DataSetType.Inherit)]
    [DataEnumeration("basic", typeof(BasicContent), DataSetType.Content, DataSetType.Inherit)]
    [System.Runtime.Serialization.CollectionDataContract(Name="ContentCollection", Namespace="urn:enterprise:content", ItemName="Section")]
    public class ContentCollection : List<Content>
    {
    }
}
