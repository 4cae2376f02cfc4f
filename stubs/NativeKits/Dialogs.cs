// Stand-in for the native kits' dialogs and sharing (Android and iOS): records what the player would see, posts nothing.
using System;
using SA.Common.Models;
using UnityEngine;

namespace SA.IOSNative.Core
{
    public static class IOSNativePopUpManager
    {
        public static void showMessage(string title, string message)
        {
            Engine.Record("message", title + " / " + message);
        }
    }
}

public class AndroidMessage
{
    /// <summary>
    /// Records only; no native dialog appears.
    /// </summary>
    public static AndroidMessage Create(string title, string message)
    {
        Engine.Record("message", title + " / " + message);
        return new AndroidMessage();
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string subject)
    {
        Engine.Record("share", caption + " / " + message);
    }
}

public class IOSSocialManager
{
    static IOSSocialManager instance;
    public static IOSSocialManager Instance => instance ??= new IOSSocialManager();

    public static event Action<Result> OnFacebookPostResult;
    public static event Action<Result> OnTwitterPostResult;
    public static event Action<Result> OnInstagramPostResult;

    // Only tests call these, to deliver a post's outcome.
    public static void RaiseFacebookPostResult(Result result) { OnFacebookPostResult?.Invoke(result); }
    public static void RaiseTwitterPostResult(Result result) { OnTwitterPostResult?.Invoke(result); }
    public static void RaiseInstagramPostResult(Result result) { OnInstagramPostResult?.Invoke(result); }

    /// <summary>
    /// Records only; no share sheet opens, and no result event follows.
    /// </summary>
    public void ShareMedia(string text, Texture2D image)
    {
        Engine.Record("share", text + (image != null ? " (with image)" : ""));
    }
}
