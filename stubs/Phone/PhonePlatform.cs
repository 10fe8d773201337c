// Stand-in host: the platform services that Xamarin.Forms' Forms.Init installs on a phone
// (Device.PlatformServices, Device.Info, the system styles and the application property store),
// here for a plain console "Android" device.
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// Device.PlatformServices of the stand-in phone: reports Android, runs main-thread work on the
    /// host's main thread, fires timers and answers named sizes.
    /// </summary>
    public sealed class PhonePlatformServices : IPlatformServices
    {
        readonly MainThread mainThread;
        readonly Host host;
        static readonly HttpClient httpClient = new HttpClient();

        public PhonePlatformServices(MainThread mainThread, Host host)
        {
            this.mainThread = mainThread;
            this.host = host;
        }

        /// <summary>
        /// Always false in this stub, even on a thread-pool thread, unlike Android, which reports
        /// true off the UI thread.
        /// </summary>
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Fixed to Light in this stub, unlike Android, which follows the system night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            mainThread.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new PhoneTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return string.Concat(hash.Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Sizes in device-independent units as Android gives them for text.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Default:
                    return 14;
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 18;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                default:
                    throw new ArgumentOutOfRangeException(nameof(size));
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return httpClient.GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new PhoneStorage(Path.Combine(host.DataFolder, "IsolatedStorage"));
        }

        public void OpenUriAction(Uri uri)
        {
            // Only reports the link at the host, unlike Android, which starts an activity to view
            // it.
            host.Say("opened link: " + uri);
        }

        /// <summary>
        /// Timers fire on a thread-pool timer and run their callback on the main thread; a callback
        /// that returns false stops its timer.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => mainThread.Post(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
                else
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
            }, background: true), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            // Only reports and flags the quit for the host loop, unlike Android, which finishes
            // the activity.
            host.Say("app quit");
            host.HasQuit = true;
        }

        /// <summary>
        /// No views are drawn; text measures by its length and font size.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            double fontSize = view is Label label ? label.FontSize : 14;
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? string.Empty;
            // A rough estimate, unlike Android, which measures the native view: a Label's text
            // "Pay" at font size 14 gives 3 × 14 × 0.55 = 23.1 wide (capped at the width
            // constraint) and 14 × 1.2 = 16.8 high. Buttons and entries always use size 14.
            double width = Math.Min(widthConstraint, Math.Max(1, text.Length) * fontSize * 0.55);
            double height = fontSize * 1.2;
            return new SizeRequest(new Size(width, height));
        }
    }

    /// <summary>
    /// The stand-in phone has system animations switched off (as Android's animator duration scale
    /// 0): animations jump to their end.
    /// </summary>
    sealed class PhoneTicker : Ticker
    {
        public override bool SystemEnabled => false;

        /// <summary>
        /// Empty in this stub, so the ticker never fires, unlike Android's ticker, which drives
        /// frames from a repeating value animator.
        /// </summary>
        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    /// <summary>
    /// A phone-sized portrait screen.
    /// </summary>
    sealed class PhoneDeviceInfo : DeviceInfo
    {
        public PhoneDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        /// <summary>
        /// Fixed size, unlike Android, which reads the display metrics. The scaled size is 1080 /
        /// 2.625 ≈ 411.4 by 1920 / 2.625 ≈ 731.4, and the orientation stays portrait.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);

        public override double ScalingFactor => 2.625;
    }

    /// <summary>
    /// The system styles (Device.Styles) that Application asks for through DependencyService.
    /// </summary>
    sealed class PhoneSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            dictionary[Device.Styles.TitleStyleKey] = LabelStyle(NamedSize.Title);
            dictionary[Device.Styles.SubtitleStyleKey] = LabelStyle(NamedSize.Subtitle);
            dictionary[Device.Styles.BodyStyleKey] = LabelStyle(NamedSize.Body);
            dictionary[Device.Styles.CaptionStyleKey] = LabelStyle(NamedSize.Caption);
            dictionary[Device.Styles.ListItemTextStyleKey] = LabelStyle(NamedSize.Medium);
            dictionary[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(NamedSize.Small);
            return dictionary;
        }

        static Style LabelStyle(NamedSize size)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) });
            return style;
        }
    }

    /// <summary>
    /// Application.Properties kept in a file of the data folder, written with a data contract
    /// serializer as the phone platforms do.
    /// </summary>
    sealed class PhonePropertyStore : IDeserializer
    {
        readonly string path;

        public PhonePropertyStore(string folder)
        {
            path = Path.Combine(folder, "PropertyStore.forms");
        }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(path))
            {
                return Task.FromResult<IDictionary<string, object>>(null);
            }

            using (var stream = File.OpenRead(path))
            {
                var serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
                return Task.FromResult<IDictionary<string, object>>((IDictionary<string, object>)serializer.ReadObject(stream));
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
            {
                var serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
                serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            }

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The application's isolated storage: a folder under the data folder.
    /// </summary>
    sealed class PhoneStorage : IIsolatedStorageFile
    {
        readonly string root;

        public PhoneStorage(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(File.Open(Full(path), mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }
    }

    /// <summary>
    /// Counts HTTP requests in flight in this process (from System.Net.Http's event source), so the
    /// host can wait for the app's calls to the bank service to finish.
    /// </summary>
    sealed class HttpActivity : EventListener
    {
        int inFlight;
        long lastChangeTicks = Environment.TickCount64;

        public int InFlight => Volatile.Read(ref inFlight);

        public long IdleMilliseconds => InFlight > 0 ? 0 : Environment.TickCount64 - Interlocked.Read(ref lastChangeTicks);

        protected override void OnEventSourceCreated(EventSource eventSource)
        {
            if (eventSource.Name == "System.Net.Http")
            {
                EnableEvents(eventSource, EventLevel.Informational);
            }
        }

        protected override void OnEventWritten(EventWrittenEventArgs eventData)
        {
            if (eventData.EventName == "RequestStart")
            {
                Interlocked.Increment(ref inFlight);
            }
            else if (eventData.EventName == "RequestStop")
            {
                Interlocked.Decrement(ref inFlight);
            }
            else
            {
                return;
            }

            Interlocked.Exchange(ref lastChangeTicks, Environment.TickCount64);
        }
    }
}
