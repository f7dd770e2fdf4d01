/*
 * Result objects display errors to the user if something wrong happens.
 * SimpleResultObject has only code in it.
 * ResultObject has a different type data as well.
 */

namespace TelneMex.BattleMedal.SocketIO
{

    /// <summary>
    /// code carries the outcome. data stays default(T) when a result has no payload.
    /// </summary>
    public class ResultObject<T>
    {
        public int code { get; set; }
        public T data { get; set; }
    }

    public class SimpleResultObject
    {
        public int code { get; set; }
    }

}
