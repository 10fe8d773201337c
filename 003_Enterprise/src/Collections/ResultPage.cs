using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Collections
{
    /// <summary>
    /// Represents a simple result-paging object for a message response.
    /// </summary>
    [DataRoot("page")]
    [DataContract(Name = "ResultPage", Namespace = "urn:enterprise:entities")]
    public class ResultPage
    {
        /// <summary>
        /// Gets or sets the position of the first record of the page.
        /// </summary>
        [DataMember]
        [DataAttribute("start", DataSetType.Content)]
        public int Start { get; set; }

        /// <summary>
        /// Gets or sets the number of items in the collection.
        /// </summary>
        [DataMember]
        [DataAttribute("show", DataSetType.Content)]
        public int Show { get; set; }

        /// <summary>
        /// Gets the optionally available number of documents in the query.
        /// </summary>
        [DataMember]
        [DataAttribute("available", DataSetType.Content)]
        public int? TotalAvailable { get; set; }

        /// <summary>
        /// Trims the specified collection to hold only the items specified by the starting
        /// and show values.
        /// </summary>
        /// <param name="items">The collection of items to trim.</param>
        /// <param name="start">Returns the paging start value.</param>
        /// <param name="show">The number of items to show.</param>
        /// <returns>A page-summary of the query.</returns>
        public static ResultPage Trim(IList items, int start, int show)
        {
            // A negative start is clamped to 0. Show is not checked, so a negative or zero show
            // clears the list.
            int showStart = (start < 0) ? 0 : start;
            int showEnd = showStart + show;
            // A start past the end clears the list: with 5 items, start 8 and show 3, the trimmed
            // list is empty.
            if (showStart > items.Count)
            {
                showStart = showEnd;
            }
            // Start and Show echo the requested window and TotalAvailable is the count before
            // trimming, so Show may exceed the items left. For 10 items with start 8 and show 5,
            // two remain but Show is 5.
            var page = new ResultPage { Start = showStart, Show = show, TotalAvailable = items.Count };
            if (showStart < showEnd)
            {
                // The tail is removed first so the indexes of the leading items stay valid.
                // Removing from the end backwards also keeps each RemoveAt cheap on array lists.
                for (int i = items.Count - 1; i >= showEnd; i--)
                {
                    items.RemoveAt(i);
                }
                // This removes everything before the window. For 10 items with start 2 and show 3,
                // items 5 to 9 go first, then 1 and 0, leaving the original items 2, 3 and 4.
                for (int i = showStart - 1; i >= 0; i--)
                {
                    items.RemoveAt(i);
                }
            }
            else
            {
                items.Clear();
            }
            return page;
        }
    }
}
