// Stands in for BestHTTP's HTTPMethods and HTTPRequestStates enums.
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get
    }

    public enum HTTPRequestStates
    {
        Initial,
        Finished,
        Error,
        TimedOut,
        ConnectionTimedOut
    }
}
