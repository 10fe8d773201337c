/*
 * A read-only description of a device background image: id and hash, content type and optional
 * length, an optional From–Thru window, and optional aspect and alignments. A null member means
 * the value is unset.
 */
using System;

namespace Core.Consumer.Announce.Backgrounds
{
    using Core.Common.Public.Media;
    using Enterprise;
    using Enterprise.Serialization;

    [DataRoot("background", DefaultType = typeof(DeviceBackground))]
    public interface IDeviceBackground
    {
        string Id { get; }

        string Hash { get; }

        string ContentType { get; }

        long? ContentLength { get; }

        DateTime? From { get; }

        DateTime? Thru { get; }

        ContentAspect? Aspect { get; }

        ContentAlignment? HorizontalAlignment { get; }
        ContentAlignment? VerticalAlignment { get; }
    }
}
