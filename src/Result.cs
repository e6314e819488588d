/*
 * Holds a payload, a numeric status and a message; status carries ResultStatusEnum values as int,
 * so Ok is 0 and Exception is 1.
 */
namespace QuaviVex
{
    public enum ResultStatusEnum
    {
        Ok,
        Exception
    }

    public class Result
    {
        public Result(object result, int status, string message)
        {
            this.result = result;
            this.status = status;
            this.message = message;
        }

        public object result { get; }
        public int status { get; }
        public string message { get; }
    }
}
