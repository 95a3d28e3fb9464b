/*
 * Captures a square screenshot on the first render after the share camera is enabled, saves it as
 * a JPEG in the app's persistent data folder, and starts an Android ACTION_SEND intent with it.
 * ShareManager turns the object on, and OnEnable arms the capture. OnPostRender encodes the
 * picture, writes the file and calls FBShare. FBShare builds the intent with the subject, text and
 * file URI, starts it from Unity's current activity and turns the object off. shareScrn is shown
 * at Start and hidden after the share.
 */
using UnityEngine;
using System.IO;
using System;

public class ShareCamera : MonoBehaviour {

    Texture2D shareTexture;

    public UnityEngine.UI.RawImage tempRawImage;

    public GameObject shareScrn;

    byte[] savedImage;

    string destination;

    public Diffusion diffusion;

    string title = "My CYRATIA-Ultimate Rush Team!";
    string subject = "My CYRATIA-Ultimate Rush Team!";
    string text = "My CYRATIA-Ultimate Rush Team!";

    bool grab = true;

    void Start()
    {        
        shareScrn.SetActive(true);
    }

    void OnEnable()
    {
        // Each share turns the camera on again, and takes a new picture.
        grab = true;
    }

    void OnPostRender()
    {
        if (grab)
        {
            // Both sides are Screen.width, so on a 1080 by 1920 screen it reads a 1080 by 1080
            // square starting at pixel (0, 0).
            shareTexture = new Texture2D(Screen.width, Screen.width, TextureFormat.RGB24, false);
            shareTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.width), 0, 0);
            shareTexture.Apply();
            savedImage = shareTexture.EncodeToJPG();
            // Only the first render after the camera is turned on is captured.
            grab = false;
        }

        // The file name is fixed, so each share overwrites the previous picture.
        destination = System.IO.Path.Combine(Application.persistentDataPath, "cyratia-team.jpg");

        System.IO.File.WriteAllBytes(destination, savedImage);

        FBShare();

        shareScrn.SetActive(false);
    }

    void FBShare()
    {
        AndroidJavaClass intentCls = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObj = new AndroidJavaObject("android.content.Intent");
        intentObj.Call<AndroidJavaObject>("setAction", intentCls.GetStatic<string>("ACTION_SEND"));
        intentObj.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_SUBJECT"), title);
        intentObj.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_TEXT"), text);
        intentObj.Call<AndroidJavaObject>("setType", "text/plain");
        AndroidJavaClass uriCls = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObj = uriCls.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
        intentObj.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_STREAM"), uriObj);
        // This second setType replaces text/plain, so the intent goes out as image/jpeg carrying
        // both the text extras and the file stream.
        intentObj.Call<AndroidJavaObject>("setType", "image/jpeg");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObj);
        gameObject.SetActive(false);
    }
}
