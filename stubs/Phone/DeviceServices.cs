// Stand-in host: registers the device services that the phone's platform head gives the app
// through DependencyService.
using RalreLia.BioMetrics;
using RalreLia.Helpers.Camera;
using RalreLia.Interfaces;
using Phone.Services;
using Xamarin.Forms;

namespace Phone
{
    public static class DeviceServices
    {
        public static void Register(Host host)
        {
            DependencyService.RegisterSingleton<ILoadingPageService>(new LoadingPageService(host));
            DependencyService.RegisterSingleton<ILocalize>(new Localize());
            DependencyService.RegisterSingleton<RalreLia.PlatformSpecificInterface>(new PlatformSpecific(host));
            DependencyService.RegisterSingleton<RalreLia.IUrlEmailPhone>(new UrlEmailPhone(host));
            DependencyService.RegisterSingleton<IBiometricAuthentication>(new BiometricAuthentication(host));
            DependencyService.RegisterSingleton<IWNBBiometricAuthenication>(new BiometricPrompt(host));
            DependencyService.RegisterSingleton<IImageSize>(new ImageSize());
            DependencyService.RegisterSingleton<ICameraProvider>(new CameraProvider(host));
            DependencyService.RegisterSingleton<IDownloader>(new Downloader(host));
            DependencyService.RegisterSingleton<IPrintService>(new PrintService(host));
            DependencyService.RegisterSingleton<IDocumentSharingService>(new DocumentSharingService(host));
            DependencyService.RegisterSingleton<Plugin.Toasts.IToastNotificator>(new Toasts(host));
            Plugin.Fingerprint.CrossFingerprint.Current = new Fingerprint(host);
            Plugin.Media.CrossMedia.Current = new Camera(host);
        }
    }
}
