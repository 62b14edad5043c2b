/*
 * Runs a static startup sequence that signs in to the platform game services and then starts the
 * cloud key-value store, ending with a GAME_SERVICES_AND_CLOUD_READY message. Init creates a
 * ten-second timeout and tries sign-in only if a marker file from an earlier successful sign-in
 * exists in persistent data; AttemptConnection forces the attempt without the marker. On success
 * it sets UsingGameService, writes the marker, notifies OnDontTryToLogOnAgain, loads achievements
 * and starts the cloud store before posting ready. A failure, the timeout, an unavailable service
 * or a missing marker all go straight to SetupComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using MSGS;
using IXVELIX.Messages;
using IXVELIX.Extensions;
using IXVELIX.Coroutines;

[InitializeClass(-3)]
public static class GameServiceAndCloudInitializer
{
    const string enabledFileName = "UsingGameService.rrcom";
    public static bool UsingGameService = false;
    public static bool UsingCloudService = false;
    public static System.Action OnDontTryToLogOnAgain;
    public static CoroutineWrapper timeout;

    [InitializeMethod]
    public static void Init()
    {
        Debug.Log("Game Service Initialize");
		// The timeout wrapper must exist before EnableCloudService runs, because both that method
		// and SetupComplete use it.
		timeout = new CoroutineWrapper(Timeout());
		EnableCloudService(false);
	}
    
    public static void EnableCloudService(bool force)
    {
        
        if (File.Exists(Application.persistentDataPath + "/" + enabledFileName) || force)
        {
            Debug.Log("Before Pragma");
#pragma warning disable CS0162 // Unreachable code detected
            // Sign-in is attempted only on a device where game services are available, not in the
            // editor.
            if (NPBinding.GameServices.IsAvailable() && !Application.isEditor)
#pragma warning restore CS0162 // Unreachable code detected
            {
                if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
                {
                    Debug.Log("Authenticating User");
                    NPBinding.GameServices.LocalUser.Authenticate(OnUserAuthenticated);
                    // Each attempt restarts the ten-second window, so a forced retry gets its full
                    // time.
                    if(timeout.isRunning)
                    {
                        timeout.Stop();
                    }
                    timeout.Start();
                }
                else
                {
                    //Already authenticated and ready to go
                    Debug.Log("User were already authenticated");
                    OnUserAuthenticated(true, string.Empty);
                }
            }
            else
            {
                Debug.LogError("GameServices is not available for this device");
                OnDoNotLogInAgain();
                SetupComplete();
            }
        }
        else
        {
            SetupComplete();
        }
    }

    public static IEnumerable Timeout()
	{
		yield return new WaitForSeconds(10);
		// Success sets UsingGameService. If that has not happened after ten seconds, the attempt
		// is reported as a failure.
		if(!UsingGameService)
		{
            OnUserAuthenticated(false, "Google Play Timeout");
		}
	}

    public static void AttemptConnection()
    {
        EnableCloudService(true);
    }


    private static void OnUserAuthenticated(bool _success, string _error)
    {
        if (_success == false)
        {
            Debug.LogError(_error);
            SetupComplete();
        }
        else
        {
            Debug.Log("game service authentication successful");
            UsingGameService = true;
            // An empty marker file is enough; the using block closes the handle at once so the
            // file is not held open.
            using (File.Create(Application.persistentDataPath + "/" + enabledFileName)) { }
            OnDoNotLogInAgain();

            NPBinding.GameServices.LoadAchievements(
                (achievements, error) =>
                {
                    Debug.Log(achievements.ListAll());
                    Debug.Log(error);
                    EnableCloud();
                    SetupComplete();
            });
        }
    }

    static void OnDoNotLogInAgain()
    {
        if (OnDontTryToLogOnAgain != null)
        {
            OnDontTryToLogOnAgain();
        }
    }

    static void EnableCloud()
    {
        Debug.Log("Initialise cloud service");
        // UsingCloudService takes the success flag that comes back when the key-value store
        // finishes initialising.
        CloudServices.KeyValueStoreDidInitialiseEvent += _success => UsingCloudService = _success;
        NPBinding.CloudServices.Initialise();
    }

    public static void SetupComplete()
    {
        Debug.Log("Setup Complete");

		// Stops the timeout so it cannot report a failure after setup has already finished.
		if (timeout.isRunning)
		{
			timeout.Stop();
		}

        MSGer.Post<MSGS.GAME_SERVICES_AND_CLOUD_READY>((MSGS.GAME_SERVICES_AND_CLOUD_READY msg) =>
        {

        });
    }
}
