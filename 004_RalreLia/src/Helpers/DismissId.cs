/*
 * Holds a dismissed ad id together with its expiry as a date string. The single-id constructor
 * sets the expiry 120 days from today, formatted as a current-culture short date, and the
 * parameterless constructor leaves both values null.
 */
using System;

namespace RalreLia.Helpers
{
	public class DismissId
	{
		public string Id
		{
			get; set;
		}
		public string DeleteDate
		{
			get; set;
		}
		public DismissId()
		{
		}

		public  DismissId(string _id)
		{
			this.Id = _id;
			
			DateTime d = DateTime.Today;
			d = d.AddDays(120);
			this.DeleteDate = d.ToShortDateString();
		}

		public DismissId(string _id, string _expireDate)
		{
			this.Id = _id;
			this.DeleteDate = _expireDate;
		}
	}
}
