// Stand-in for Firebase (sign-in and analytics), a service that can't be reached here. The
// dependency check always finds the SDK available, and events are printed, never sent.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public const string EventPostScore = "post_score";
        public const string ParameterScore = "score";

        public static void LogEvent(string name)
        {
            Console.WriteLine("analytics " + name);
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Console.WriteLine("analytics " + name + " " + parameterName + " " + parameterValue);
        }
    }
}
