// Stand-in for the Facebook SDK (Facebook.Unity): initialises at once, is never signed in, and sends nothing to Facebook.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    // The answer of a Graph request: the text and error of the finished WWW.
    public class GraphResult : IGraphResult
    {
        public GraphResult(WWW www)
        {
            Error = www.error;
            RawResult = string.IsNullOrEmpty(www.error) ? www.text : null;
        }

        public string Error { get; private set; }
        public string RawResult { get; private set; }
    }

    public static class Constants
    {
        public const string GraphApiUserAgent = "FBUnitySDK";
    }

    // Adds SDK components to one shared object that outlives scene changes.
    public static class ComponentFactory
    {
        private static GameObject s_FacebookGameObject;

        public static T AddComponent<T>() where T : MonoBehaviour
        {
            if (s_FacebookGameObject == null)
            {
                s_FacebookGameObject = new GameObject("UnityFacebookSDKPlugin");
                UnityEngine.Object.DontDestroyOnLoad(s_FacebookGameObject);
            }
            return s_FacebookGameObject.AddComponent<T>();
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        // Logs an app launch event; the stand-in records nothing.
        public static void ActivateApp()
        {
        }
    }
}
