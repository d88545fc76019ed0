// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): plain
// stand-in whose sign-in always succeeds and whose achievements are only logged. Social.Active is
// a local platform until PlayGamesPlatform.Activate() replaces it.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null)
                {
                    active = new Local();
                }
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }

    public class Local : ISocialPlatform
    {
        private readonly Impl.LocalUser user = new Impl.LocalUser();

        public ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// The name the platform's log lines start with.
        /// </summary>
        protected virtual string logName
        {
            get { return "Social"; }
        }

        /// <summary>
        /// Logs the achievement; the callback is told whether the user is signed in.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log(logName + ": achievement " + achievementID + " progress " + progress);
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        /// <summary>
        /// Signs in at once, always with success.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social: signed in");
            authenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
