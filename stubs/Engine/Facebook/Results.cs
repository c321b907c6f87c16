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
        public FacebookResult(bool cancelled, string error)
        {
            Cancelled = cancelled;
            Error = error;
        }

        public string Error { get; private set; }
        public bool Cancelled { get; private set; }
        public string RawResult { get { return ""; } }
        public string Url { get { return ""; } }
    }

    // Nobody is logged in, so there is no current token.
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }

        public string UserId { get; private set; }
    }
}
