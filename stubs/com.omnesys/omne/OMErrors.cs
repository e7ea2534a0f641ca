// Stand-in for the broker's R|API: the text of the reply codes that this stand-in's engine gives.
namespace com.omnesys.omne.om
{
    public static class OMErrors
    {
        public const int OK = 0;
        public const int NO_DATA = 7;
        public const int NOT_PERMITTED = 13;
        public const int BAD_REQUEST = 17;

        public static string OMgetErrorDesc(int rpCode) => rpCode switch
        {
            OK => "ok",
            NO_DATA => "no data",
            NOT_PERMITTED => "permission denied",
            BAD_REQUEST => "bad request",
            _ => "error " + rpCode
        };
    }
}
