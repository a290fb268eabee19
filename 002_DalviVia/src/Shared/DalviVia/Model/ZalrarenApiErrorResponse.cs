/*
 * Error reply shape: an "error" object with a numeric status, a name and a message, bound by field
 * name.
 */
namespace DalviVia.Model
{
    public class ZalrarenApiErrorResponseBody
    {
        public int status;
        public string name;
        public string message;
    }
    public class ZalrarenApiErrorResponse
    {
        public ZalrarenApiErrorResponseBody error;
    }
}
