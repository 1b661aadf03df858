// Stand-in for a sign-in service: the Google Play Games plug-in and the engine's Social API, not
// the service. Nothing leaves this machine: Authenticate signs the one local user in, a server
// auth code is a new token while signed in, and SignOut signs out.
using System;
using GooglePlayGames.BasicApi;

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
    }

    public class LocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
        Success,
        SuccessCached,
        SignInRequired
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class PlayGamesHelperObject
    {
        /// <summary>
        /// The stand-in answers on the calling thread, which is the game thread.
        /// </summary>
        public static void RunOnGameThread(Action action)
        {
            action();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
        {
            if (UnityEngine.Social.localUser.authenticated)
            {
                callback(CommonStatusCodes.Success, Guid.NewGuid().ToString("N"));
            }
            else
            {
                callback(CommonStatusCodes.SignInRequired, null);
            }
        }

        public void SignOut()
        {
            UnityEngine.Social.localUser.authenticated = false;
        }
    }
}
