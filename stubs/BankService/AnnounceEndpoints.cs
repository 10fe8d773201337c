// Stand-in for the bank's online service (stubs/BankService): version check and announcements shown before sign-in.
using System;
using System.Linq;
using Core.Common.Public.Media;
using Core.Consumer.Announce.Backgrounds;
using Core.Consumer.Announce.Notice;
using Core.VersionInfo;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BankService
{
    public static class AnnounceEndpoints
    {
        public static void Map(WebApplication app)
        {
            app.Core<IVersionInformation, VersionInformationAnomaly>("POST", "version/check", CheckVersion, auth: false);
            app.Core<IPlatformNoticePage, PlatformNoticePageAnomaly>("POST", "announce/notice/current", CurrentNotices, auth: false);
            app.Core<IDeviceBackgroundPage, DeviceBackgroundPageAnomaly>("POST", "announce/background", Backgrounds, auth: false);
            app.Core<IDeviceBackgroundView, DeviceBackgroundViewAnomaly>("POST", "announce/background/view", BackgroundImage, auth: false);
        }

        /// <summary>
        /// Compares the app's version with the current and the oldest supported one: older than the
        /// obsolete version must update, older than the current one is asked to.
        /// </summary>
        private static IVersionInformation CheckVersion(Call c)
        {
            var request = c.Require<CheckVersionRequest>("request");
            if (!Version.TryParse(request.Version, out var version))
            {
                throw new Fault(400, "The application version is not valid.", "version");
            }
            var current = Version.Parse(c.Bank.Version.Current);
            var obsolete = Version.Parse(c.Bank.Version.Obsolete);
            // ApplicationUpdateAction: none, recommend, force, in that order.
            var action = version <= obsolete ? 2 : version < current ? 1 : 0;
            return new VersionInformation
            {
                Current = c.Bank.Version.Current,
                Obsolete = c.Bank.Version.Obsolete,
                UpdateAction = (ApplicationUpdateAction)action,
            };
        }

        private static IPlatformNoticePage CurrentNotices(Call c)
        {
            var platform = c.Text("platform") ?? "Android";
            var culture = c.Text("culture") ?? "en";
            var now = DateTime.Now;
            var notices = new PlatformNoticeCollection();
            foreach (var n in c.Bank.Notices.Where(n => SamePlatform(n.Platform, platform) &&
                     string.Equals(n.Culture, culture, StringComparison.OrdinalIgnoreCase) && n.From <= now && now <= n.Thru))
            {
                notices.Add(new PlatformNotice
                {
                    Id = n.Id,
                    Platform = Enum.Parse<NoticePlatform>(n.Platform, true),
                    Severity = Enum.Parse<NoticeSeverity>(n.Severity, true),
                    Description = n.Description,
                });
            }
            return new PlatformNoticePage { End = true, Notices = notices };
        }

        private static IDeviceBackgroundPage Backgrounds(Call c)
        {
            var platform = c.Text("platform") ?? "Android";
            var now = DateTime.Now;
            var list = new DeviceBackgroundCollection();
            foreach (var b in c.Bank.Backgrounds.Where(b => SamePlatform(b.Platform, platform) && b.From <= now && now <= b.Thru))
            {
                list.Add(new DeviceBackground
                {
                    Id = b.Id,
                    Hash = b.Hash,
                    ContentType = b.ContentType,
                    ContentLength = b.Bytes.Length,
                    From = b.From,
                    Thru = b.Thru,
                    Aspect = ContentAspect.Cover,
                    HorizontalAlignment = ContentAlignment.Center,
                    VerticalAlignment = ContentAlignment.Center,
                });
            }
            return new DeviceBackgroundPage { End = true, Backgrounds = list };
        }

        /// <summary>The image itself: its bytes with its own content type, which the app's image handler reads.</summary>
        private static IDeviceBackgroundView BackgroundImage(Call c)
        {
            var id = c.Text("id");
            var background = c.Bank.Backgrounds.FirstOrDefault(b => b.Id == id);
            if (background == null)
            {
                throw new Fault(404, "The background was not found.", "id");
            }
            c.RawBody = background.Bytes;
            c.RawContentType = background.ContentType;
            return null;
        }

        /// <summary>Platform names compare without case ("iOS", "Ios"); a number is the enumeration's value.</summary>
        private static bool SamePlatform(string stored, string requested)
        {
            if (int.TryParse(requested, out var value))
            {
                requested = ((NoticePlatform)value).ToString();
            }
            return string.Equals(stored, requested, StringComparison.OrdinalIgnoreCase);
        }
    }
}
