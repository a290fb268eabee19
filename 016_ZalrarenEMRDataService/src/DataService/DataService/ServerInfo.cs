/*
 * Adds data-service endpoints to the shared server info: two base server URLs, one per
 * environment, and relative paths for metadata, the papers token, upload, fee, prescription and QR
 * calls. PAPER_UPLOAD_FIELD names the multipart form field that carries the file.
 */
namespace Zalraren.EMR.DataService
{
	internal class ServerInfo : Zalraren.ServerInfo
	{
		public ServerInfo() : base()
		{
		}

		// Server URL
		public static string PROD_DATA_API_SERVER_URL = "https://api.data.paperbox.example";
		/// <summary>
		/// Only these two URL fields are writable; the path constants below are readonly.
		/// </summary>
		public static string TEST_DATA_API_SERVER_URL = "https://test.api.data.paperbox.example";

		// Metadata URI
		public static readonly string METADATA_URI = "v1/paper-metadatas";
		// Paper API URL
		public static readonly string PAPER_TOKEN_URI = "api/v2/papers/token";
		public static readonly string PAPER_UPLOAD_URI = "v1/papers/upload";
		public static readonly string PAPER_FEE_URI = "v1/papers/fee";
		public static readonly string PAPER_PRESCRIPTION_PATIENT_URI = "v1/papers/prescription";
		public static readonly string PAPER_PRESCRIPTION_PATIENT_ADD_URI = "v1/papers/prescription/additional";
		public static readonly string PAPER_PRESCRIPTION_DRUGSTORE_URI = "v1/papers/prescription/drug-store";
		public static readonly string PAPER_PRESCRIPTION_DRUGSTORE_QR_URI = "v1/papers/prescription/qr-code";
		public static readonly string PAPER_UPLOAD_FIELD = "file";

	}
}
