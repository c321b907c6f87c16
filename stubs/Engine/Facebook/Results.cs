// Stand-in for the Facebook SDK's result interfaces (IResult, ILoginResult, IGraphResult, IAppRequestResult, IAppLinkResult) and AccessToken.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    internal class FacebookResult : ILoginResult, IGraphResult, IAppRequestResult, IAppLinkResult
    {
        public FacebookResult(bool cancelled, string error, string rawResult = "")
        {
            Cancelled = cancelled;
            Error = error;
            RawResult = rawResult;
        }

        public string Error { get; private set; }
        public bool Cancelled { get; private set; }
        public string RawResult { get; private set; }
        public string Url { get { return ""; } }
    }

    // The token of the user FB logged in; none while logged out.
    public class AccessToken
    {
        internal AccessToken(string userId)
        {
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }
    }
}
