/*
 * Signs the local user in through Unity's Social API when not yet connected, and reports the
 * stored connection result.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class DataHelper : MonoBehaviour {
  
    private bool isConnectedToGoogleServices;

    public void init()
    {

    }

    public bool ConnectToGoogleServices()
    {
        if (!isConnectedToGoogleServices)
        {
            Social.localUser.Authenticate((success) =>
            {
                isConnectedToGoogleServices = success;
            });
        }

        // The callback may run later, so this can return false before sign-in finishes.
        return isConnectedToGoogleServices;
    }
}
