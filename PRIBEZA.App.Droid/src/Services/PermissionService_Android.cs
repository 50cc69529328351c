/*
 * Maps the app's Permission values to Android manifest permission strings, then checks, explains
 * and requests those runtime permissions. RequestPermission stores a static TaskCompletionSource,
 * asks the current activity for the permissions on the main thread, and awaits that source. The
 * static OnRequestPermissionsResult turns the platform's result arrays back into a
 * Permission-to-bool dictionary and completes the source. Because the source is static, a result
 * completes whichever request stored it most recently.
 */
using Android;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PRIBEZA.App.Droid.Services
{
    internal class PermissionService_Android : IPermissionService
    {
        /// <summary>
        /// Shared between the instance request and the static result callback, and replaced on
        /// every RequestPermission call.
        /// </summary>
        private static TaskCompletionSource<Dictionary<Permission, bool>> PermissionTask { get; set; }
        /// <summary>
        /// Read on each use, so checks and requests target whichever activity is current at that
        /// moment.
        /// </summary>
        private Android.App.Activity Activity => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        public bool HasPermission(Permission permission)
        {
            // Fine location is checked only as AccessFineLocation here, although RequestPermission
            // asks for coarse location alongside it.
            var permissionString = permission switch
            {
                Permission.Storage => Manifest.Permission.WriteExternalStorage,
                Permission.LocationRough => Manifest.Permission.AccessCoarseLocation,
                Permission.LocationFine => Manifest.Permission.AccessFineLocation,
                Permission.PostNotifications => Manifest.Permission.PostNotifications,
                _ => null,
            };

            // Unmapped enum values are reported as not granted without asking the system.
            if (string.IsNullOrEmpty(permissionString))
            {
                return false;
            }

            var contextCompat = ContextCompat.CheckSelfPermission(Activity, permissionString);
            return (Android.Content.PM.Permission.Granted == contextCompat);
        }

        public bool HasUserDeniedPermission(Permission permission)
        {
            // Android's rationale check returns true when the user has denied the permission
            // before without choosing not to be asked again. It returns false both before the
            // first request and after a permanent denial.
            switch (permission)
            {
                case Permission.Storage:
                    return ActivityCompat.ShouldShowRequestPermissionRationale(Activity, Manifest.Permission.WriteExternalStorage);

                case Permission.LocationRough:
                    return ActivityCompat.ShouldShowRequestPermissionRationale(Activity, Manifest.Permission.AccessCoarseLocation);

                case Permission.LocationFine:
                    return ActivityCompat.ShouldShowRequestPermissionRationale(Activity, Manifest.Permission.AccessFineLocation);

                case Permission.PostNotifications:
                    return ActivityCompat.ShouldShowRequestPermissionRationale(Activity, Manifest.Permission.PostNotifications);

                // Unmapped values are treated as denied.
                default:
                    return true;
            }
        }

        public async Task<Dictionary<Permission, bool>> RequestPermission(Permission permission)
        {
            // For an unmapped value the list stays empty, and an empty array is still requested.
            var permissions = new List<string>();

            switch (permission)
            {
                case Permission.Storage:
                    // Only WriteExternalStorage is mapped back to Storage in the result, so the
                    // outcome for the read permission does not appear in the dictionary.
                    permissions.AddRange(new[]
                                            {
                                                Manifest.Permission.WriteExternalStorage,
                                                Manifest.Permission.ReadExternalStorage
                                            });
                    break;

                case Permission.LocationRough:
                    {
                        permissions.AddRange(new[]
                        {
                           Manifest.Permission.AccessCoarseLocation
                         });

                        break;
                    }

                case Permission.LocationFine:
                    {
                        // Requesting fine location also requests coarse location, so the result
                        // carries both a LocationRough and a LocationFine entry.
                        permissions.AddRange(new[]
                        {
                           Manifest.Permission.AccessCoarseLocation,
                           Manifest.Permission.AccessFineLocation
                         });

                        break;
                    }

                case Permission.PostNotifications:
                    {
                        permissions.AddRange(new[]
                         {
                           Manifest.Permission.PostNotifications
                         });

                        break;
                    }
            }

            // The source must exist before the request is posted, because the result callback
            // completes this field.
            PermissionTask = new TaskCompletionSource<Dictionary<Permission, bool>>();
            ServiceUtilities.MainThread.BeginInvokeOnMainThread(() =>
            {
                // Request code 0 is passed here and is not checked when the result arrives.
                ActivityCompat.RequestPermissions(Activity, permissions.ToArray(), 0);
            });

            var result = await PermissionTask.Task;
            return result;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // If either array is null, the source is completed with an empty dictionary.
            Dictionary<Permission, bool> resultDictionary = new();

            if ((permissions != null) && grantResults != null)
            {
                for (int i = 0; i < permissions.Length; i++)
                {
                    // grantResults is indexed in step with permissions, with one outcome for each
                    // requested string.
                    var permissionGranted = grantResults[i] == Android.Content.PM.Permission.Granted;

                    switch (permissions[i])
                    {
                        case Manifest.Permission.WriteExternalStorage:
                            resultDictionary.Add(Permission.Storage, permissionGranted);
                            break;

                        case Manifest.Permission.AccessCoarseLocation:
                            resultDictionary.Add(Permission.LocationRough, permissionGranted);
                            break;

                        case Manifest.Permission.AccessFineLocation:
                            resultDictionary.Add(Permission.LocationFine, permissionGranted);
                            break;

                        case Manifest.Permission.PostNotifications:
                            resultDictionary.Add(Permission.PostNotifications, permissionGranted);
                            break;

                        default:
                            break;
                    }
                }
            }

            // TrySetResult ignores a second completion of the same source instead of throwing.
            PermissionTask.TrySetResult(resultDictionary);
        }
    }
}
