/*
 * Plain data holder for an error's status, name and message.
 */
namespace Zalraren.Rest
{
    public class ResponseError
    {
        public int Status { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
    }
}
