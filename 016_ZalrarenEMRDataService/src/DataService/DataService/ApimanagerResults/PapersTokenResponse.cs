/*
 * JSON shape of the papers token reply: a service token, a public key, and four flags saying which
 * document kinds the reception may upload.
 */
using Zalraren.API;
using Newtonsoft.Json;
namespace Zalraren.EMR.DataService
{
	public struct PapersTokenResponse
	{
		[JsonProperty( "token" )]
		public string Token { get; set; }

		[JsonProperty( "publicKey" )]
		public string PublicKey { get; set; }

		[JsonProperty( "useFee" )]
		public bool UseFee { get; set; }

		[JsonProperty( "useFeeDetail" )]
		public bool UseFeeDetail { get; set; }

		[JsonProperty( "usePrescriptionPatient" )]
		public bool UsePrescriptionPatient { get; set; }

		[JsonProperty( "usePrescriptionDrugStore" )]
		public bool UsePrescriptionDrugStore { get; set; }
	}
}
