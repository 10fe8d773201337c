/*
 * Builds an AdsView from an XML ad description and keeps track of which ads the user has
 * dismissed. Dismissed ids are stored as a serialized List<DismissId> in
 * Settings.AdvertisementIds. Every read deserializes the whole list and every write reserializes
 * it. BuildAdd asks CheckForDismiss about the ad's id, and that check also prunes expired entries
 * and saves the list as a side effect.
 */
using System;
using System.Collections.Generic;
using RalreLia.Controls;
using System.Xml.Linq;

namespace RalreLia.Helpers
{
    public class AdvViews
    {
        /// <summary>
        /// Appends without checking for duplicates. The new entry takes the default expiry from
        /// DismissId(string). Returns this so calls can be chained.
        /// </summary>
        public AdvViews AddDismissed(string text)
        {
            var advDismissed = GetAdvertisementIds();

            advDismissed.Add(new DismissId(text));

            Settings.AdvertisementIds = StringHelper.Serialize(advDismissed);

            return this;
        }

        public AdsView BuildAdd(string title, string context)
        {
            // XElement.Parse runs outside the try, so malformed XML throws to the caller. Failures
            // after parsing make the method return null.
            var document = XElement.Parse(context);
            try
            {
                var upSaleIdElement = document.Element("id");

                var upSaleId = upSaleIdElement != null ? upSaleIdElement.Value : null;

				// An ad whose id is on the dismissed list yields null. An ad with no id is never
				// checked.
				if(!string.IsNullOrWhiteSpace(upSaleId))
				{
					bool dismissed = CheckForDismiss(upSaleId);
					if (dismissed)
					{
						return null;
					}
				}

				var body = document.Element("description");

                // Without a non-blank description no view is built, and the method falls through
                // to return null.
                if (body != null && !string.IsNullOrWhiteSpace(body.Value))
                {
                    AdsView viewAdv = new AdsView
                    {
                        AdTitle = title,
                        AdText = body.Value,
                    };

                    var links = document.Element("links");
                    if (links != null)
                    {
                        var linkText = links.Element("title");
                        // The link is set only when both title and url are non-blank; otherwise
                        // LinkText and LinkUrl are left unset.
                        if (linkText != null && !string.IsNullOrWhiteSpace(linkText.Value))
                        {
                            var url = links.Element("url");
                            if (url != null && !string.IsNullOrWhiteSpace(url.Value))
                            {
                                viewAdv.LinkText = linkText.Value;
                                viewAdv.LinkUrl = url.Value;
                            }
                        }
                    }

                    var dismiss = document.Element("dismiss");
                    if (dismiss != null && !string.IsNullOrWhiteSpace(dismiss.Value))
                    {
                        // Uses a case-sensitive ordinal match, so "True" or " true" gives false.
                        viewAdv.AllowDismiss = dismiss.Value.Equals("true");
                    }
                    else
                        viewAdv.AllowDismiss = false;

					if(upSaleIdElement != null && !string.IsNullOrWhiteSpace(upSaleIdElement.Value))
					{
						viewAdv.AdvertiseId = upSaleIdElement.Value;
					}

					return viewAdv;
                }
            }
            catch (System.Exception)
            {
            }
            return null;
        }

        private bool CheckForDismiss(string idValue)
        {
            bool ret = false;
            var advDismissed = GetAdvertisementIds();
            if (advDismissed.Count > 0)
			{
				// Walks backwards so that RemoveAt(i) does not shift entries not yet visited. An
				// id match still returns true even when the same pass removes that entry for being
				// expired. Entries whose DeleteDate fails to parse are dropped as well.
				for (int i = advDismissed.Count - 1; i > -1; i--)
                {
                    if (idValue.Equals(advDismissed[i].Id))
                    {
                        ret = true;
                    }

                    // TryParse uses the current culture, matching the ToShortDateString format
                    // that DismissId writes. A date stored under a different culture may fail to
                    // parse and be removed.
                    if (DateTime.TryParse(advDismissed[i].DeleteDate, out DateTime expireDate))
                    {
                        if (expireDate <= DateTime.Today)
                            advDismissed.RemoveAt(i);
                    }
                    else
                        advDismissed.RemoveAt(i);
                }
				Settings.AdvertisementIds = StringHelper.Serialize(advDismissed);
            }

            return ret;
        }

        /// <summary>
        /// Returns an empty list when the setting is empty or when deserialization throws.
        /// </summary>
        private List<DismissId> GetAdvertisementIds()
        {
            List<DismissId> addIds = new List<DismissId>();

			try
			{
				var json = Settings.AdvertisementIds;
				if (!string.IsNullOrEmpty(json))
				{
					addIds = StringHelper.Deserialize<List<DismissId>>(json);
				}
			}
			catch { }

            return addIds;
        }
    }
}
