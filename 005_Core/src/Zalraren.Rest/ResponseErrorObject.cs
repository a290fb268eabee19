/*
 * Wraps a single ResponseError in one public field named Error.
 */
namespace Zalraren.Rest
{
        public class ResponseErrorObject
        {
            public ResponseError Error;
        }
}
