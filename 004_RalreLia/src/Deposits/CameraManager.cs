/*
 * Opens the device camera for one side of a deposit image and hands the captured picture back to
 * the page that created it. The constructor builds a camera helper from the platform camera
 * provider and subscribes to its ImageCaptured event, which is the only path by which results come
 * back. TakePicture first checks that the platform permissions are granted and then runs the
 * helper's command with the side flag. The capture handler later sends the picture to the front or
 * back setter on the page and closes the camera page.
 */
using System;
using Xamarin.Essentials;
using RalreLia.Helpers;
using RalreLia.Helpers.Camera;
using Xamarin.Forms;
using RalreLia.Interfaces;
using static Xamarin.Essentials.Permissions;

namespace RalreLia.Deposits
{
    public class CameraManager
    {
        DepositsModalPage caller;
        CameraHelper cameraHelper;
        /// <summary>
        /// Fixed at construction. It is both the argument passed to the helper's command and the
        /// switch that picks which page setter receives the picture.
        /// </summary>
        private bool IsFront;
        public CameraManager(DepositsModalPage caller, bool front)
        {
            this.caller = caller;
            IsFront = front;
            cameraHelper = new CameraHelper(DependencyService.Get<ICameraProvider>());
            cameraHelper.ImageCaptured += CameraHelper_ImageCaptured;
        }

        private void CameraHelper_ImageCaptured(object sender, CameraResult e)
        {
            // With a null picture no image is set, but the pop below still runs, so the page
            // closes either way.
            if (e.Picture != null)
            {
                if (IsFront == true)
                {
                    caller.SetFrontImage(e);
                }
                else
                {
                    caller.SetBackImage(e);
                }
            }
            caller.Navigation.PopAsync();
        }

        public async void TakePicture()        
        {
            if (Device.RuntimePlatform == "Android")
            {
                DependencyService.Get<ILoadingPageService>().DismissLoadingPage();
                // Permissions are requested only on OS version 23 and above; below that the
                // command runs with no checks. The three requests run in order, and the first
                // denial shows an alert and ends the method, so later permissions are never asked
                // for.
                if (DependencyService.Get<PlatformSpecificInterface>().OSVersion >= 23)
                {
                    var statuscamera = await EssentialsHelper.CheckAndRequestPermissionAsync<Camera>(new Camera());                    
                    if (statuscamera != PermissionStatus.Granted)
                    {
                        await caller.DisplayAlert("Need camera", "Need permission to use camera", "OK");
                        return;
                    }
                    var statuswrite = await EssentialsHelper.CheckAndRequestPermissionAsync<StorageWrite>(new StorageWrite());
                    if (statuswrite != PermissionStatus.Granted)
                    {
                        await caller.DisplayAlert("Need storage", "Need permission to Write storage", "OK");
                        return;
                    }

                    var statusread = await EssentialsHelper.CheckAndRequestPermissionAsync<StorageRead>(new StorageRead());
                    if (statusread != PermissionStatus.Granted)
                    {
                        await caller.DisplayAlert("Need storage", "Need permission to Read storage", "OK");
                        return;
                    }
                }                
                cameraHelper.TakePicture.Execute(IsFront);
            }

            // iOS asks only for camera permission before running the command; any other platform
            // does nothing.
            if (Device.RuntimePlatform == "iOS")
            {                
                var status2 = await EssentialsHelper.CheckAndRequestPermissionAsync<Camera>(new Camera());

                if (status2 != PermissionStatus.Granted)
                {
                    await caller.DisplayAlert("Need camera", "Need permission to use camera", "OK");
                    return;
                }
                cameraHelper.TakePicture.Execute(IsFront);

            }
        }
    }
}
