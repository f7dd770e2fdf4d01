// Stand-in for websocket-sharp's internal Ext.GetMessage, which the package keeps internal:
// the vendored src/WebSocketSharp fragment calls it to word a close status code.
namespace WebSocketSharp
{
    public static class Ext
    {
        public static string GetMessage(this CloseStatusCode code)
        {
            return code == CloseStatusCode.Abnormal
                   ? "An exception has occurred."
                   : code.ToString();
        }
    }
}
