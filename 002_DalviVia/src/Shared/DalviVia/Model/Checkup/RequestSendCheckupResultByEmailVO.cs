/*
 * Holds a reception id together with a result file's full path and its bare file name.
 */
namespace DalviVia.Model.Checkup
{
    using System.IO;

    public class RequestSendCheckupResultByEmailVO
    {
        public readonly string receptionId;
        public readonly string filepath;
        public readonly string filename;

        public RequestSendCheckupResultByEmailVO(string receptionId, string filename)
        {
            this.receptionId = receptionId;
            this.filepath = filename;
            // Path.GetFileName keeps only the last path segment, so "out/r1.pdf" gives "r1.pdf".
            this.filename = Path.GetFileName(filename);
        }
    }
}
