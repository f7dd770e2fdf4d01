/*
 * Each value is a single distinct bit, so schemes can be combined with bitwise OR; None is zero.
 */
namespace WebSocketSharp.Net {
    public enum AuthenticationSchemes {
        None = 0x0,
        Digest = 0x1,
        Basic = 0x8,
        Anonymous = 0x8000,
    }
}
