/*
 * States for parsing HTTP input: stages of a chunked body, request line versus headers, and CR/LF
 * line tracking.
 */
namespace WebSocketSharp.Net {
    internal enum InputChunkState {
        None,
        Data,
        DataEnded,
        Trailer,
        End,
    }

    internal enum InputState {
        RequestLine,
        Headers,
    }

    internal enum LineState {
        None,
        Cr,
        Lf,
    }
}
