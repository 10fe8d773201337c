/*
 * Wraps two background-image endpoints as requests built by ApiCore and sent on behalf of an
 * optional page. GetBackgroundsAvailable posts the platform, and its success callback receives a
 * device background page. GetBackground posts an id and installs a DeviceBackgroundHandler on the
 * request. That handler accepts only a fixed set of image content types, copies the raw body into
 * its own memory stream and returns an empty view object, so the image bytes end up on the handler
 * and not in the result.
 */
using Core.Consumer.Announce.Backgrounds;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using RalreLia.Services;
using Core.Consumer.Announce;
using RalreLia.Interfaces;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.IO;

namespace RalreLia.DeviceBackground
{
    class DeviceBackgroundClient : RalreLia.Services.ApiClientBase
    {
        public DeviceBackgroundClient(Page caller = null)
        {
            this.Caller = caller;
        }

        public Task GetBackgroundsAvailable(ApiCoreCallback<IDeviceBackgroundPage, DeviceBackgroundPageAnomaly> success,
            DevicePlatform platform,
            ApiCoreFailureCallback<IDeviceBackgroundPage, DeviceBackgroundPageAnomaly> failure = null, bool silent = true)
        {
            var request = ApiCore<IDeviceBackgroundPage, DeviceBackgroundPageAnomaly>.Create(this.Caller, HttpMethod.Post, "/announce/background/", null);
            // silent defaults to true, so no loading indicator shows unless a caller passes false;
            // failure is attached only to the bad-request path.
            request.ShowLoading = !silent;
            request.OnSuccess = success;
            request.OnBadRequest = failure;
            request.Add("platform", platform);
            request.IsBackgroundRequest = true;

            return request.Call();
        }

        public Task GetBackground(ApiCoreCallback<IDeviceBackgroundView, DeviceBackgroundViewAnomaly> success, string id,
            string sourceFilePath, 
            ApiCoreFailureCallback<IDeviceBackgroundView, DeviceBackgroundViewAnomaly> failure = null, bool silent = true)
        {

            var request = ApiCore<IDeviceBackgroundView, DeviceBackgroundViewAnomaly>.Create(this.Caller, HttpMethod.Post,
                    "/announce/background/view/", null);
            request.AddImageDesiralzer(new DeviceBackgroundHandler(sourceFilePath));
            request.ShowLoading = !silent;
            request.OnSuccess = success;
            request.OnBadRequest = failure;
            request.Add("id", id);
            request.IsBackgroundRequest = true;

            return request.Call();
        }
    }

    public class DeviceBackgroundHandler : IImageDeserializerHandler
    {
        /// <summary>
        /// Lookups ignore case, so "IMAGE/PNG" matches. The field is public and mutable, so each
        /// handler's list can be changed after construction.
        /// </summary>
        public HashSet<string> AllowedTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "image/webp", "image/svg+xml", "image/png", "image/gif", "image/jpeg"
            };
        private string sourceFilePath;

        public DeviceBackgroundHandler(string _sourceFilePath)
        {            
            this.sourceFilePath = _sourceFilePath;
            // Each handler gets its own empty buffer, so each GetBackground call collects its
            // bytes separately.
            this.ContentStream = new MemoryStream();
        }
        
        public MemoryStream ContentStream
        {
            get;
            set;
        }

        public string ContentType
        {
            get;
            set;
        }

        public long ContentLength
        {
            get;
            set;
        }

        public bool IsAllowedContentType(string contentType)
        {
            if (string.IsNullOrWhiteSpace(contentType))
            {
                return false;
            }

            // Only surrounding whitespace is trimmed, so " image/png " is accepted but "image/png;
            // charset=x" is rejected. Null or blank types are rejected before the lookup.
            return this.AllowedTypes.Contains(contentType.Trim());
        }

        public async Task<TResponse> GetResponseAsync<TResponse>(HttpResponseMessage response)
        {
            var stream = await response.Content.ReadAsStreamAsync();
            // Appends the whole body at the stream's current position and leaves the position at
            // the end, so a reader must seek back to zero before reading the image.
            await stream.CopyToAsync(this.ContentStream);
            // The cast succeeds only when TResponse is IDeviceBackgroundView or a type the block
            // converts to; any other type argument throws InvalidCastException at runtime.
            return (TResponse)(IDeviceBackgroundView)new DeviceBackgroundBlock();
        }

        public bool CanDeserialize(HttpResponseMessage response, string contentType)
        {
            // Only the content type decides; the response itself is not inspected.
            return IsAllowedContentType(contentType);
        }

        class DeviceBackgroundBlock : IDeviceBackgroundView
        {
            public Task<Stream> GetContentStream()
            {
                return null;
            }
        }        
    }
}
