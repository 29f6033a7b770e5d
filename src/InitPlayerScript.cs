/*
 * On Android, reads the running activity's application info through JNI, quits when the debuggable
 * flag is set, and passes a signing-certificate string to BeginScript.InitSettings on the same
 * GameObject. Start runs DoChecks once, and only while ApplicationScript.bActive is false and the
 * current thread attaches to the Java VM (a return of 0). Any AndroidJavaException thrown by the
 * Java calls is caught, so a failed lookup skips the remaining steps.
 */
using UnityEngine;

public class InitPlayerScript : MonoBehaviour
{
    void Start()
    {
        if (ApplicationScript.bActive == false)
        {
            // Get the current Android Java environment
            if (AndroidJNI.AttachCurrentThread() == 0)
            {
                DoChecks();
            }
        }
    }

    void Update()
    {

    }

    // Do the checks that are previously done in Java but now can be done in C#.
    private void DoChecks()
    {
        // This outer catch covers the activity lookup and the ApplicationInfo reads.
        try
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity != null)
            {
                // Package name
                string packageName = activity.Call<string>("getPackageName");

                // flags
                AndroidJavaObject appInfo = activity.Call<AndroidJavaObject>("getApplicationInfo");
                if (appInfo != null)
                {
                    // app flags
                    int flags = appInfo.Get<int>("flags");
                    // Bit 0x2 of ApplicationInfo.flags is the debuggable flag. Application.Quit
                    // does not return from this method, so the signature lookup below still runs
                    // in this call.
                    if ((flags & 0x00000002) == 0x00000002)
                    {
                        // don't allow debuggable
                        Application.Quit();
                    }
                    else
                        flags &= 0x00000002;

                    // target SDK Version
                    int targetVersion = appInfo.Get<int>("targetSdkVersion");

                    // data directory
                    packageName = appInfo.Get<string>("dataDir");

                    // process name
                    packageName = appInfo.Get<string>("processName");
                }

                // This inner try means a failure in the package-manager lookup ends only this
                // part.
                try
                {
                    AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
                    if (packageManager != null)
                    {
                        const int PackageManager_Flag_GET_SIGNATURES = 0x00000040;
                        // packageName now holds whatever was assigned last: the processName if
                        // appInfo was found, otherwise the activity's package name.
                        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, PackageManager_Flag_GET_SIGNATURES);
                        if (packageInfo != null)
                        {
                            AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
                            if (signatures != null)
                            {
                                // Each pass overwrites packageName, so only the last signature's
                                // string reaches InitSettings. With an empty array, the name
                                // string from above is passed instead.
                                for (int i = 0; i < signatures.Length; i++)
                                {
                                    packageName = signatures[i].Call<string>("toCharsString");
                                }
								BeginScript script = GetComponent<BeginScript>();
								if (script != null) {
									script.InitSettings(packageName);
								}
                            }
                        }
                    }
                }
                catch (AndroidJavaException)
                {
                }
            }
        }
        catch (AndroidJavaException)
        {
        }
    }
}
