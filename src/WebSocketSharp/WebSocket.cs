/*
 * Enums for WebSocket frame fields and connection state; Fin, Mask and Rsv each hold a single
 * on/off bit.
 */
namespace WebSocketSharp {
    internal enum Fin : byte {
        More,
        Final,
    }

    internal enum Mask : byte {
        Off,
        On,
    }

    public enum ByteOrder {
        Little,
        Big,
    }

    public enum CompressionMethod : byte {
        None = 0x0,
        Deflate = 0x1,
    }

    /// <summary>
    /// These numbers match the readyState values of the browser WebSocket API.
    /// </summary>
    public enum WebSocketState : ushort {
        Connecting = 0,
        Open = 1,
        Closing = 2,
        Closed = 3,
    }

    internal enum Rsv : byte {
        Off,
        On,
    }

    /// <summary>
    /// Opcodes 3 to 7 and 0xb to 0xf are reserved by the WebSocket protocol, so they have no
    /// members.
    /// </summary>
    internal enum Opcode : byte {
        Cont = 0x0,
        Text = 0x1,
        Binary = 0x2,

        Close = 0x8,
        Ping = 0x9,
        Pong = 0xa,
    }
}
