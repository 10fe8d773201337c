using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Collections
{
	/// <summary>
	/// Pairs a paged item list with the Start, Show and TotalAvailable values inherited from
	/// ResultPage.
	/// </summary>
	[DataContract( Name = "ResultPage", Namespace = "urn:enterprise:entities" )]
	[DataRoot( "page" )]
	public class ResultPage<T>	: ResultPage
	{
    [DataMember()]
    [DataList( "item", DataSetType.Content, DataSetType.Inherit )]
    public IList<T> Items { get; set; }

    /// <summary>
    ///   Modifies <see cref="Items"/> based on the given Start and Show parameters, and sets the Start, Show
    ///   and TotalAvailable values of this page.
    /// </summary>
    /// <param name="start">
    ///   The start (zero-based) index retrieved from the query
    /// </param>
    /// <param name="show">
    ///   The length, or number of items, retrieved from the query
    /// </param>
    public void Trim( int start, int show )
    {
      // The static Trim removes items from Items in place, so the list is cut before the page
      // values are copied.
      var trim = Trim( Items, start, show );

      Start     = trim.Start;
      Show      = trim.Show;
      TotalAvailable    = trim.TotalAvailable;
    }

    /// <summary>
    ///   Trims the given items to the requested range.
    /// </summary>
    /// <param name="items">
    ///   An IList-derived collection.
    /// </param>
    /// <param name="start">
    ///   The zero-based index to start including items.
    /// </param>
    /// <param name="show">
    ///   The number of items to show.
    /// </param>
    /// <returns>
    ///   A ResultPage holding the start index, the number of items to show and the number of items that were available
    /// </returns>
    public static ResultPage Trim( IList<T> items, int start, int show )
    {
      // A negative start counts as zero. Limit is the exclusive end, so start 10 with show 5 keeps
      // indexes 10 to 14.
      int offset  = start < 0 ? 0 : start, 
          limit   = offset + show;

      // When start is past the end, offset is moved to limit, so the offset < limit test fails and
      // the list is cleared.
      if ( offset > items.Count )
        offset = limit;

       var page = new ResultPage(){
         Start    = offset, 
         Show     = show,
         TotalAvailable   = items.Count
       };

      // Trailing items are removed before leading ones, so the indexes used for the tail are still
      // the original ones.
      if ( offset < limit )
      {
        // Counting down keeps the remaining indexes valid while RemoveAt shifts the later items.
        for ( var i = items.Count-1; i >= limit; --i )
          items.RemoveAt( i );

        for ( var i = offset-1; i >= 0; --i )
          items.RemoveAt( i );
      }
      else
        items.Clear();

      // TotalAvailable holds the count from before trimming, so callers can compute how many pages
      // there are.
      return page;
    
    }

    /// <summary>
    /// Applies the Start and Show of another page to this page's own Items.
    /// </summary>
    public void Trim( ResultPage page )
    {
      Trim( page.Start, page.Show );
    }
  }
}
