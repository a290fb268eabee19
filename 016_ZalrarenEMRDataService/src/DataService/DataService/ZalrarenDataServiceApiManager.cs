/*
 * Wraps a reception-scoped document store client. Init trades an auth token and reception ID for a
 * service token, four feature flags and a public key, and writes the key to a temporary .pem file.
 * The metadata calls then register the visit's paper counts. Each upload encrypts a document with
 * a fresh data key, wraps that key with the .pem public key, uploads the encrypted file, and posts
 * the returned file key with the wrapped key and any encrypted payload. The client, flags and .pem
 * path set by Init are shared by all later calls, so Init must run first; receipt, fee-detail and
 * patient-prescription uploads also need metadata to exist.
 */
using System;
using System.IO;
using System.Text;
using Zalraren.API.Reception;
using Zalraren.Api.DataService;
using Zalraren.EMR.DataService.Error;
using Zalraren.EMR.DataService.Model;
using Zalraren.EMR.DataService.Model.Metadata;
using Zalraren.EMR.DataService.Model.PaymentFeeDetail;
using Zalraren.EMR.DataService.Model.PaymentReceipt;
using Zalraren.EMR.DataService.Model.PrescriptionModel;
using Zalraren.EMR.DataService.Util;
using Zalraren.Payment.Cryptography;
using Newtonsoft.Json;

using PaymentMetadata = Zalraren.EMR.DataService.Model.Metadata.Metadata;

namespace Zalraren.EMR.DataService
{
	public class ZalrarenDataServiceApiManager
	{
		/// <summary>
		/// Null until Init succeeds; every public upload and delete checks it and throws
		/// NullReferenceException when it is still null.
		/// </summary>
		private ZalrarenDataServiceAPI zalrarenDataServiceAPI;
		/// <summary>
		/// The Test default is replaced by the constructor argument, and the value is fixed
		/// afterwards.
		/// </summary>
		private readonly ServerEnv serverEnv = ServerEnv.Test;
		/// <summary>
		/// Set by SetMetadata and by the nullable ChangeMetadata overload, and reset to empty by
		/// DocumentClear.
		/// </summary>
		private string MetadataID { get; set; }
		/// <summary>
		/// Path of the .pem file written by Init. EncryptDataKey reads it to wrap each data key,
		/// and the finalizer deletes it.
		/// </summary>
		private string CertificateFilePath { get; set; }

		/// <summary>
		/// 진료비 영수증 사용 가능 여부
		/// </summary>
		public bool UseFee { get; set; }

		/// <summary>
		/// 진료내역서 사용 가능 여부
		/// </summary>
		public bool UseFeeDetail { get; set; }

		/// <summary>
		/// 환자 보관용 처방전 사용 가능 여부
		/// </summary>
		public bool UsePrescriptionPatient { get; set; }

		/// <summary>
		/// 약국 제출용 처방전 사용 가능 여부
		/// </summary>
		public bool UsePrescriptionDrugStore { get; set; }

		/// <summary>
		/// 접수 ID
		/// </summary>
		private string CurrentReceptionId { get; set; }

		/// <summary>
		/// ZalrarenDataServiceApiManager 생성자
		/// </summary>
		/// <param name="env">접속대상(서버타입)</param>
		public ZalrarenDataServiceApiManager( ServerEnv env )
		{
			// Only the environment is stored; no network call happens until Init.
			serverEnv = env;
		}

		/// <summary>
		/// ZalrarenDataServiceApiManager 소멸자
		/// </summary>
		~ZalrarenDataServiceApiManager()
		{
			// Runs when the object is collected; if Init never got as far as writing the .pem, the
			// path is null and there is nothing to delete.
			if (string.IsNullOrWhiteSpace(CertificateFilePath))
			{
				return;
			}

			if (File.Exists(CertificateFilePath))
			{
				File.Delete(CertificateFilePath);
			}
		}

		/// <summary>
		/// API 연결 초기화
		/// </summary>
		/// <param name="token">인증서버 인증토큰</param>
		/// <param name="receptionID">접수 ID</param>
		/// <returns>true or false</returns>
		public bool Init( string token, string receptionID )
		{
			// The reception API is built from the caller's auth token and is used only to fetch
			// the data-service token below.
			ZalrarenReceptionAPI api = new ZalrarenReceptionAPI(serverEnv, token);
			PapersTokenResponse result = api.GetToken(receptionID);

			// Stored before the checks below, so a later NationalMedicalExamResultUpload uses this
			// ID even if Init then throws.
			CurrentReceptionId = receptionID;

			// An empty token or key throws rather than returning false, so the bool result is true
			// whenever Init returns.
			if (string.IsNullOrWhiteSpace(result.Token))
			{
				throw new AuthorizationTokenNullException("메디박스 서류 보관함 API"); 
			}

			if (string.IsNullOrWhiteSpace(result.PublicKey))
			{
				throw new NullReferenceException("PublicKey is null");
			}

			Console.WriteLine("publicKey : {0}", result.PublicKey);
			Console.WriteLine("진료비 영수증 사용 가능 여부 : {0}", result.UseFee);
			Console.WriteLine("환자 보관용 처방전 사용 가능 여부 : {0}", result.UsePrescriptionPatient);
			Console.WriteLine("약국 제출용 처방전 사용 가능 여부 : {0}", result.UsePrescriptionDrugStore);

			// These copies gate the uploads: each upload method throws ZalrarenException when its
			// matching flag is false.
			UseFee = result.UseFee;
			UseFeeDetail = result.UseFeeDetail;
			UsePrescriptionPatient = result.UsePrescriptionPatient;
			UsePrescriptionDrugStore = result.UsePrescriptionDrugStore;

			// The data-service client is authenticated with the token from the reply, not with the
			// caller's original token.
			zalrarenDataServiceAPI = new ZalrarenDataServiceAPI(serverEnv, result.Token);

			Console.WriteLine("==== pem 파일 생성 시작 ====");
			// A GUID in "N" format gives 32 hex digits with no hyphens, so calling Init again
			// writes a new file in the working directory rather than overwriting the old one.
			string certificateFilePath = Path.Combine(Environment.CurrentDirectory, Guid.NewGuid().ToString("N") + ".pem");
			// The stored path is the one CreatePemFile returns, not necessarily the one built
			// above.
			CertificateFilePath = Zalraren.Payment.Cryptography.Util.CreatePemFile(result.PublicKey, certificateFilePath);
			Console.WriteLine("'.pem' file path : {0}", CertificateFilePath);
			Console.WriteLine("==== pem 파일 생성 완료 ====");

			return true;
		}

		/// <summary>
		/// 공통 : 메타데이터 등록 [실제사용]
		/// </summary>
		/// <param name="metadata">Metadata</param>
		/// <returns>메타데이터 ID를 반환</returns>
		public string SetMetadata( PaymentMetadata metadata )
		{
			// The ID from the service is cached in MetadataID as well as returned.
			MetadataID = zalrarenDataServiceAPI.MetadataCreate(metadata);
			return MetadataID;
		}
		
		/// <summary>
		/// 공통 : 메타데이터 등록 [Test용]
		/// </summary>
		/// <param name="patientAmount">본인부담금</param>
		/// <param name="hasDieaseCode">질병코드 여부</param>
		/// <param name="feeCount">진료비 영수증 건수</param>
		/// <param name="feeDetailCount">진료비 세부건수</param>
		/// <param name="prescriptionCount">처방전 건수</param>
		/// <returns>메타데이터 ID를 반환</returns>
		public string SetMetadata( double patientAmount, bool hasDieaseCode, int feeCount, int feeDetailCount, int prescriptionCount )
		{
			// Each argument is lifted to a Nullable before it goes into the metadata, so every
			// field is sent with a value, unlike the ChangeMetadata overload, whose defaults leave
			// fields null.
			System.Nullable<double> tmppatientAmount = patientAmount;
			System.Nullable<bool> tmphasDieaseCode = hasDieaseCode;
			System.Nullable<int> tmpfeeCount = feeCount;
			System.Nullable<int> tmpfeeDetailCount = feeDetailCount;
			System.Nullable<int> tmpprescriptionCount = prescriptionCount;

			MetadataID = zalrarenDataServiceAPI.MetadataCreate(new PaymentMetadata
			{
				PatientAmount = tmppatientAmount,
				HasDieaseCode = tmphasDieaseCode,
				PaperCount = new PaperCount {
					Fee = tmpfeeCount,
					FeeDetail = tmpfeeDetailCount,
					Prescription = tmpprescriptionCount
				}
			});
			return MetadataID;
		}

		/// <summary>
		/// 공통 : 메타데이터 수정 [실제사용]
		/// </summary>
		/// <param name="metadata">Metadata</param>
		/// <returns>존재하는 메타데이터 ID를 반환</returns>
		public string ChangeMetadata( PaymentMetadata metadata )
		{
			// Unlike the other overload, this one returns the service's ID without storing it in
			// MetadataID.
			return zalrarenDataServiceAPI.MetadataModify(metadata);
		}
		
		/// <summary>
		/// 공통 : 메타데이터 수정 [Test용]
		/// </summary>
		/// <param name="patientAmount">본인부담금</param>
		/// <param name="hasDieaseCode">질병 코드 여부</param>
		/// <param name="feeCount">진료비 영수증 건수</param>
		/// <param name="feeDetailCount">진료비 세부건수</param>
		/// <param name="prescriptionCount">처방전 건수</param>
		/// <returns>존재하는 메타데이터 ID를 반환</returns>
		public string ChangeMetadata(double? patientAmount = null, bool? hasDieaseCode = null, int? feeCount = null, int? feeDetailCount = null, int? prescriptionCount = null)
		{
			// Any argument left at its default stays null in the metadata sent to MetadataModify.
			MetadataID = zalrarenDataServiceAPI.MetadataModify(new PaymentMetadata
			{
				PatientAmount = patientAmount,
				HasDieaseCode = hasDieaseCode,
				PaperCount = new PaperCount {
					Fee = feeCount,
					FeeDetail = feeDetailCount,
					Prescription = prescriptionCount
				}
			});
			return MetadataID;
		}

		/// <summary>
		/// 공통 : 메타데이터 삭제
		/// </summary>
		/// <returns>true or false</returns>
		public bool DeleteMetadata()
		{
			// Removes the metadata for the session the client was built with; MetadataID is not
			// cleared here, unlike in DocumentClear.
			return zalrarenDataServiceAPI.MetadataRemove();
		}

		/// <summary>
		/// 약국 제출용 처방전 업로드
		/// </summary>
		/// <param name="filePath">문서 파일 경로</param>
		/// <param name="expireDate">만료일자</param>
		/// <param name="isFileDelete">파일 자동 삭제</param>
		/// <returns>Document ID 반환</returns>
		public string PrescriptionUpload( string filePath, string expireDate, bool isFileDelete = false )
		{
			Console.WriteLine("==== 약국 제출용 처방전 업로드 ====");
			if (string.IsNullOrWhiteSpace(filePath))
			{
				throw new ArgumentNullException("filePath");
			}

			if (string.IsNullOrWhiteSpace(expireDate))
			{
				throw new ArgumentNullException("expireDate");
			}

			// FileValidationCheck throws FileNotFoundException with the path in the message rather
			// than returning false, so its result need not be checked.
			Utils.FileValidationCheck(filePath);

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			// Only the drug-store flag is checked here; this upload does not require metadata to
			// exist.
			if (!UsePrescriptionDrugStore)
			{
				throw new ZalrarenException("약국 제출용 처방전 발급 대상이 아닙니다.");
			}

			FileInfo fileInfo = new FileInfo(filePath);
			// The encrypted copy is named from the text before the first dot plus ".enc" and the
			// original extension, in the same folder: "rx.pdf" becomes "rx.enc.pdf", and
			// "rx.v2.pdf" becomes "rx.enc.pdf" too.
			string encryptedFileName = fileInfo.Name.Split(new[] { '.' })[0] + ".enc" + fileInfo.Extension;
			string encryptedFilePath = Path.Combine(fileInfo.Directory.ToString(), encryptedFileName);

			Encrypt encrypt = new Encrypt();
			// A new data key is made per upload; the file is encrypted with its Cipher, and the
			// whole key is then wrapped with the public key from Init so that only the key holder
			// can read it.
			DataKey dataKey = encrypt.MakeDataKey();
			Console.WriteLine("=== dataKey 생성 완료 ===");

			byte[] encryptedFileData = encrypt.EncryptPaper(dataKey.Cipher, filePath);
			// WriteAllBytes overwrites any file already at the .enc path.
			File.WriteAllBytes(encryptedFilePath, encryptedFileData);
			Console.WriteLine("=== 파일 암호화 완료 ===");

			string encryptDataKey = encrypt.EncryptDataKey(CertificateFilePath, dataKey);
			Console.WriteLine("=== datakey 암호화 완료 ===");

			// The encrypted copy is what gets uploaded, and isFileDelete is passed on with it; the
			// plain source file is not touched.
			string fileKey = zalrarenDataServiceAPI.FileUpload(encryptedFilePath, isFileDelete);
			Console.WriteLine("FileKey : {0}", fileKey);

			// The upload returns a file key, and the document is only registered when that key is
			// posted with the wrapped data key and the expiry date.
			string documentId = zalrarenDataServiceAPI.PrescriptionDataupload(fileKey, encryptDataKey, expireDate);
			Console.WriteLine("Document ID : {0}", documentId);

			return documentId;
		}

		/// <summary>
		/// 약국 제출용 처방전 업로드 (QR CODE Ver.)
		/// </summary>
		/// <param name="filePath">QR 코드 이미지 파일 경로</param>
		/// <param name="expireDate">문서 만료일자</param>
		/// <param name="isFileDelete">파일 자동 삭제</param>
		/// <returns>성공 : true, 실패 : false</returns>
		public bool PrescriptionQRCodeUpload( string filePath, string expireDate, bool isFileDelete = false )
		{
			// Unlike PrescriptionUpload, an empty expireDate is not checked here and is passed on
			// as given.
			Console.WriteLine("==== 약국 제출용 처방전 QR코드 업로드 ====");
			if (string.IsNullOrWhiteSpace(filePath))
			{
				throw new ArgumentNullException("filePath");
			}

			Utils.FileValidationCheck(filePath);

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			if (!UsePrescriptionDrugStore)
			{
				throw new ZalrarenException("약국 제출용 처방전 발급 대상이 아닙니다.");
			}

			// 처방전으로 사용한 QRCode 이미자 파일이 .bmp 일 경우 처리 .png로 변환하여 업로드
			var tmpFileInfo = new FileInfo(filePath);
			FileInfo fileInfo;

			// The comparison is case-sensitive, so "qr.bmp" is converted but "qr.BMP" is uploaded
			// as-is. A converted "qr.bmp" is saved beside it as "qr.png", overwriting any file
			// with that name.
			if (tmpFileInfo.Extension.Equals(".bmp"))
			{
				var tmpFileName = tmpFileInfo.Name.Split(new[] { '.' })[0] + ".png";
				var tmpFilePath = Path.Combine(tmpFileInfo.DirectoryName, tmpFileName);

				System.Drawing.Bitmap bmp1 = new System.Drawing.Bitmap(tmpFileInfo.FullName);
				bmp1.Save(tmpFilePath, System.Drawing.Imaging.ImageFormat.Png);

				fileInfo = new FileInfo(tmpFilePath);
			}
			else
			{
				fileInfo = tmpFileInfo;
			}


			string encryptedFileName = fileInfo.Name.Split(new[] { '.' })[0] + ".enc" + fileInfo.Extension;
			string encryptedFilePath = Path.Combine(fileInfo.Directory.ToString(), encryptedFileName);

			Encrypt encrypt = new Encrypt();
			DataKey dataKey = encrypt.MakeDataKey();
			Console.WriteLine("=== dataKey 생성 완료 ===");

			// From here on the flow matches PrescriptionUpload, but it works on fileInfo, which
			// after conversion is the PNG rather than the caller's path.
			byte[] encryptedFileData = encrypt.EncryptPaper(dataKey.Cipher, fileInfo.FullName);
			File.WriteAllBytes(encryptedFilePath, encryptedFileData);
			Console.WriteLine("=== 파일 암호화 완료 ===");

			string encryptDataKey = encrypt.EncryptDataKey(CertificateFilePath, dataKey);
			Console.WriteLine("=== datakey 암호화 완료 ===");

			string fileKey = zalrarenDataServiceAPI.FileUpload(encryptedFilePath, isFileDelete);
			Console.WriteLine("FileKey : {0}", fileKey);

			string documentId = zalrarenDataServiceAPI.PrescriptionQRDataUpload(fileKey, encryptDataKey, expireDate);
			Console.WriteLine("Document ID : {0}", documentId);

			// The document ID returned by the QR upload is only logged; the method returns true
			// once every step has completed without throwing.
			return true;
		}

		/// <summary>
		/// 환자 보관용 처방전 업로드
		/// </summary>
		/// <param name="filePaths">다운로드 받은 파일경로목록</param>
		/// <param name="prescriptionData">처방전 데이터</param>
		/// <param name="expireDate">문서 만료일자</param>
		/// <param name="isFileDelete">파일 자동 삭제</param>
		/// <returns>DocumentID or null</returns>
		public string[] PatientPrescriptionUpload(string[] filePaths, Prescription prescriptionData, string expireDate, bool isFileDelete = false)
		{
			Console.WriteLine("==== 환자 보관용 처방전 업로드 ====");
			if (filePaths == null)
			{
				throw new ArgumentNullException("filePaths");
			}
			// Every path is checked before any file is encrypted or uploaded, so a bad entry
			// anywhere fails the call with nothing sent.
			foreach (string filePath in filePaths)
			{
				if (string.IsNullOrWhiteSpace(filePath))
				{
					throw new ArgumentNullException("filePath");
				}
				Utils.FileValidationCheck(filePath);
			}
			
			if (string.IsNullOrWhiteSpace(expireDate))
			{
				throw new ArgumentNullException("expireDate");
			}

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			if (!UsePrescriptionPatient)
			{
				throw new ZalrarenException("환자 보관용 처방전이 발급되지 않았습니다.");
			}

			// Patient copies need metadata registered first, usually through SetMetadata.
			if (!zalrarenDataServiceAPI.MetadataExists())
			{
				throw new MetadataNotFoundException();
			}
			
			// Both arrays are indexed like filePaths, so documentIds[i] is the document for
			// filePaths[i]; an empty filePaths array passes every check and returns an empty
			// array.
			string[] documentIds = new string[filePaths.Length];
			string[] encryptDataKeys = new string[filePaths.Length];
			for (var i = 0; i < filePaths.Length; i++)
			{
				FileInfo fileInfo = new FileInfo(filePaths[i]);
				string encryptedFileName = fileInfo.Name.Split(new[] {'.'})[0] + ".enc" + fileInfo.Extension;
				string encryptedFilePath = Path.Combine(fileInfo.Directory.ToString(), encryptedFileName);

				Encrypt encrypt = new Encrypt();
				// Each file gets its own data key, so each wrapped key in encryptDataKeys belongs
				// to one file only.
				DataKey dataKey = encrypt.MakeDataKey();
				Console.WriteLine("=== dataKey 생성 완료 ===");

				byte[] encryptedFileData = encrypt.EncryptPaper(dataKey.Cipher, filePaths[i]);
				File.WriteAllBytes(encryptedFilePath, encryptedFileData);
				Console.WriteLine("=== 파일 암호화 완료 ===");

				encryptDataKeys[i] = encrypt.EncryptDataKey(CertificateFilePath, dataKey);
				Console.WriteLine("=== datakey 암호화 완료 ===");

				// This upload always passes false for deletion, whatever isFileDelete is.
				string fileKey = zalrarenDataServiceAPI.FileUpload(encryptedFilePath, false);

				// Only the first file carries the prescription data: it is serialized to JSON and
				// encrypted with that file's data key, so one key covers both the file and its
				// payload.
				if (i == 0)
				{
					string jsonPrescriptionData = JsonConvert.SerializeObject(prescriptionData);
					string encryptedPayload = encrypt.EncryptPaperPayload(dataKey.Cipher, jsonPrescriptionData);
					string documentId = zalrarenDataServiceAPI.PatientPrescriptionDataUpload(fileKey, encryptDataKeys[i], encryptedPayload, expireDate);
					documentIds[i] = documentId;
				}
				else
				{
					// Later files are posted as additional pages with a 1-based position: with
					// three files, i = 1 and i = 2 are sent as 2 and 3.
					string documentId = zalrarenDataServiceAPI.PatientAdditionalPrescriptionDataUpload(fileKey, encryptDataKeys[i], expireDate, i + 1);
					documentIds[i] = documentId;
				}
			}

			return documentIds;
		}

		/// <summary>
		/// 환자 보관용 처방전 업로드
		/// </summary>
		/// <param name="docuFilePaths">문서 파일 경로 (복수, selection없어도 단일)</param>
		/// <param name="dataFilePath">처방전 데이터 파일 경로</param>
		/// <param name="expireDate">만료일자</param>
		/// <param name="isFileDelete">파일 자동 삭제</param>
		/// <returns>Document ID (복수, selection없어도 단일)</returns>
		public string[] PatientPrescriptionUpload( string[] docuFilePaths, string dataFilePath, string expireDate, bool isFileDelete = false )
		{
			Console.WriteLine("==== 환자 보관용 처방전 업로드 ====");
			if (docuFilePaths == null)
			{
				throw new ArgumentNullException("docuFilePaths");
			}
			foreach (string docuFilePath in docuFilePaths)
			{
				if (string.IsNullOrWhiteSpace(docuFilePath))
				{
					throw new ArgumentNullException("filePath");
				}
				Utils.FileValidationCheck(docuFilePath);
			}
			if (string.IsNullOrWhiteSpace(dataFilePath))
			{
				throw new ArgumentNullException("dataFilePath");
			}
			if (string.IsNullOrWhiteSpace(expireDate))
			{
				throw new ArgumentNullException("expireDate");
			}

			// The data file is checked only after both argument checks, so a missing expireDate is
			// reported before a missing data file.
			Utils.FileValidationCheck(dataFilePath);

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			if (!UsePrescriptionPatient)
			{
				throw new ZalrarenException("환자 보관용 처방전이 발급되지 않았습니다.");
			}

			if (!zalrarenDataServiceAPI.MetadataExists())
			{
				throw new MetadataNotFoundException();
			}

			string[] documentIds = new string[docuFilePaths.Length];
			string[] encryptDataKeys = new string[docuFilePaths.Length];
			for (var i = 0; i < docuFilePaths.Length; i++)
			{
				FileInfo fileInfo = new FileInfo(docuFilePaths[i]);
				string encryptedFileName = fileInfo.Name.Split(new[] { '.' })[0] + ".enc" + fileInfo.Extension;
				string encryptedFilePath = Path.Combine(fileInfo.Directory.ToString(), encryptedFileName);
				
				Encrypt encrypt = new Encrypt();
				DataKey dataKey = encrypt.MakeDataKey();
				Console.WriteLine("=== dataKey 생성 완료 ===");

				byte[] encryptedFileData = encrypt.EncryptPaper(dataKey.Cipher, docuFilePaths[i]);
				File.WriteAllBytes(encryptedFilePath, encryptedFileData);
				Console.WriteLine("=== 파일 암호화 완료 ===");

				encryptDataKeys[i] = encrypt.EncryptDataKey(CertificateFilePath, dataKey);
				Console.WriteLine("=== datakey 암호화 완료 ===");

				// Unlike the Prescription-object overload, isFileDelete is passed to each upload
				// here.
				string fileKey = zalrarenDataServiceAPI.FileUpload(encryptedFilePath, isFileDelete);

				if (i == 0)
				{
					// The data file is read as UTF-8 text and encrypted unchanged, so it must
					// already hold the JSON the service expects; it is read only for the first
					// file.
					string documentData = File.ReadAllText(dataFilePath, Encoding.UTF8);
					string encryptedPayload = encrypt.EncryptPaperPayload(dataKey.Cipher, documentData);
					string documentId = zalrarenDataServiceAPI.PatientPrescriptionDataUpload(fileKey, encryptDataKeys[i], encryptedPayload, expireDate);
					documentIds[i] = documentId;
				}
				else
				{
					string documentId = zalrarenDataServiceAPI.PatientAdditionalPrescriptionDataUpload(fileKey, encryptDataKeys[i], expireDate, i + 1);
					documentIds[i] = documentId;
				}
			}

			return documentIds;
		}

		/// <summary>
		/// 진료비 영수증 업로드
		/// </summary>
		/// <param name="filepath">파일 경로</param>
		/// <param name="feeReceiptData">진료비 영수증 데이터</param>
		/// <param name="isFileDelete">파일 자동 삭제</param>
		/// <returns>Document ID</returns>
		public string PaymentReceiptUpload(string filepath, FeeReceipt feeReceiptData, bool isFileDelete = false)
		{
			Console.WriteLine("==== 진료비 영수증 업로드 ====");
			if (string.IsNullOrWhiteSpace(filepath))
			{
				throw new ArgumentNullException("filepath");
			}

			Utils.FileValidationCheck(filepath);

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			if (!UseFee)
			{
				throw new ZalrarenException("진료비 영수증이 발급되지 않았습니다.");
			}

			if (!zalrarenDataServiceAPI.MetadataExists())
			{
				throw new MetadataNotFoundException();
			}

			// The receipt file is uploaded without encryption and the receipt data is passed as an
			// object, so no data key or .pem is used on this path.
			string fileKey = zalrarenDataServiceAPI.FileUpload(filepath, isFileDelete);
			return zalrarenDataServiceAPI.FeeReceiptDataUpload(fileKey, feeReceiptData);
		}


		/// <summary>
		/// 진료비 영수증 업로드
		/// </summary>
		/// <param name="docuFilePath">문서 파일 경로</param>
		/// <param name="dataFilePath">영수증 데이터 파일 경로</param>
		/// <param name="isFileDelete">파일 자동 삭제</param>
		/// <returns>Document ID</returns>
		public string PaymentReceiptUpload( string docuFilePath, string dataFilePath, bool isFileDelete = false )
		{
			Console.WriteLine("==== 진료비 영수증 업로드 ====");
			if (string.IsNullOrWhiteSpace(docuFilePath))
			{
				throw new ArgumentNullException("docuFilePath");
			}
			if (string.IsNullOrWhiteSpace(dataFilePath))
			{
				throw new ArgumentNullException("dataFilePath");
			}

			Utils.FileValidationCheck(docuFilePath);
			Utils.FileValidationCheck(dataFilePath);

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			if (!UseFee)
			{
				throw new ZalrarenException("진료비 영수증이 발급되지 않았습니다.");
			}

			if (!zalrarenDataServiceAPI.MetadataExists())
			{
				throw new MetadataNotFoundException();
			}

			// The data file is parsed into a FeeReceipt before the upload, so malformed JSON
			// throws before anything is sent.
			FeeReceipt feeReceiptData = JsonConvert.DeserializeObject<FeeReceipt>(File.ReadAllText(dataFilePath, Encoding.UTF8));
			string fileKey = zalrarenDataServiceAPI.FileUpload(docuFilePath, isFileDelete);
			return zalrarenDataServiceAPI.FeeReceiptDataUpload(fileKey, feeReceiptData);
		}

		/// <summary>
		/// 진료비 세부내역서 업로드
		/// </summary>
		/// <param name="docuFilePaths">문서 파일 경로 (복수, selection없어도 단일)</param>
		/// <param name="dataFilePath">진료비 세부내역서 데이터 파일 경로</param>
		/// <param name="isFileDelete">파일 자동 삭제</param>
		/// <returns>Document ID (복수, selection없어도 단일)</returns>
		public string[] PaymentFeeDetailUpload( string[] docuFilePaths, string dataFilePath, bool isFileDelete = false )
		{
			Console.WriteLine("==== 진료비 세부내역서 업로드 ====");
			if (docuFilePaths == null)
			{
				throw new ArgumentNullException("docuFilePaths");
			}
			foreach (string docuFilePath in docuFilePaths)
			{
				if (string.IsNullOrWhiteSpace(docuFilePath))
				{
					throw new ArgumentNullException("docuFilePaths");
				}
				Utils.FileValidationCheck(docuFilePath);
			}
			if (string.IsNullOrWhiteSpace(dataFilePath))
			{
				throw new ArgumentNullException("dataFilePath");
			}

			Utils.FileValidationCheck(dataFilePath);

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			if (!UseFeeDetail)
			{
				throw new ZalrarenException("진료비 세부내역서가 발급되지 않았습니다.");
			}

			if (!zalrarenDataServiceAPI.MetadataExists())
			{
				throw new MetadataNotFoundException();
			}

			// Same pattern as the patient upload: the first file's data key encrypts the
			// fee-detail payload, and later files are posted as additions with 1-based positions.
			string[] documentIds = new string[docuFilePaths.Length];
			string[] encryptDataKeys = new string[docuFilePaths.Length];
			for (var i = 0; i < docuFilePaths.Length; i++)
			{
				FileInfo fileInfo = new FileInfo(docuFilePaths[i]);
				string encryptedFileName = fileInfo.Name.Split(new[] { '.' })[0] + ".enc" + fileInfo.Extension;
				string encryptedFilePath = Path.Combine(fileInfo.Directory.ToString(), encryptedFileName);

				Encrypt encrypt = new Encrypt();
				DataKey dataKey = encrypt.MakeDataKey();
				Console.WriteLine("=== dataKey 생성 완료 ===");

				byte[] encryptedFileData = encrypt.EncryptPaper(dataKey.Cipher, docuFilePaths[i]);
				File.WriteAllBytes(encryptedFilePath, encryptedFileData);
				Console.WriteLine("=== 파일 암호화 완료 ===");

				encryptDataKeys[i] = encrypt.EncryptDataKey(CertificateFilePath, dataKey);
				Console.WriteLine("=== datakey 암호화 완료 ===");

				// Encrypted copies are always uploaded with deletion off, whatever isFileDelete
				// is.
				string fileKey = zalrarenDataServiceAPI.FileUpload(encryptedFilePath, false);

				if (i == 0)
				{
					// The data file is read again for the first file only, as UTF-8, and encrypted
					// with that file's data key.
					string encryptedPayload = encrypt.EncryptPaperPayload(dataKey.Cipher, File.ReadAllText(dataFilePath, Encoding.UTF8));
					string documentId = zalrarenDataServiceAPI.FeeDetailDataUpload(fileKey, encryptDataKeys[i], encryptedPayload);
					documentIds[i] = documentId;
				}
				else
				{
					string documentId = zalrarenDataServiceAPI.AdditionalFeeDetailDataUpload(fileKey, encryptDataKeys[i], i + 1);
					documentIds[i] = documentId;
				}
			}

			return documentIds;
		}

		/// <summary>
		/// 진료비 세부내역서 업로드
		/// </summary>
		/// <param name="docuFilePaths">문서 파일 경로 (복수, selection없어도 단일)</param>
		/// <param name="feeDetailData">진료비 세부내역서 데이터</param>
		/// <param name="isFileDelete">파일 자동 삭제</param>
		/// <returns>Document ID (복수, selection없어도 단일)</returns>
		public string[] PaymentFeeDetailUpload(string[] docuFilePaths, FeeDetail feeDetailData, bool isFileDelete = false)
		{
			Console.WriteLine("==== 진료비 세부내역서 업로드 ====");
			if (docuFilePaths == null)
			{
				throw new ArgumentNullException("docuFilePaths");
			}
			foreach (string docuFilePath in docuFilePaths)
			{
				if (string.IsNullOrWhiteSpace(docuFilePath))
				{
					throw new ArgumentNullException("docuFilePaths");
				}

				Utils.FileValidationCheck(docuFilePath);
			}
			// This overload also rejects a null data object, which the Prescription overload does
			// not check.
			if (feeDetailData == null)
			{
				throw new ArgumentNullException("feeDetailData");
			}

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			if (!UseFeeDetail)
			{
				throw new ZalrarenException("진료비 세부내역서가 발급되지 않았습니다.");
			}

			if (!zalrarenDataServiceAPI.MetadataExists())
			{
				throw new MetadataNotFoundException();
			}

			string[] documentIds = new string[docuFilePaths.Length];
			string[] encryptDataKeys = new string[docuFilePaths.Length];
			for (var i = 0; i < docuFilePaths.Length; i++)
			{
				FileInfo fileInfo = new FileInfo(docuFilePaths[i]);
				string encryptedFileName = fileInfo.Name.Split(new[] { '.' })[0] + ".enc" + fileInfo.Extension;
				string encryptedFilePath = Path.Combine(fileInfo.Directory.ToString(), encryptedFileName);

				Encrypt encrypt = new Encrypt();
				DataKey dataKey = encrypt.MakeDataKey();
				Console.WriteLine("=== dataKey 생성 완료 ===");

				byte[] encryptedFileData = encrypt.EncryptPaper(dataKey.Cipher, docuFilePaths[i]);
				File.WriteAllBytes(encryptedFilePath, encryptedFileData);
				Console.WriteLine("=== 파일 암호화 완료 ===");

				encryptDataKeys[i] = encrypt.EncryptDataKey(CertificateFilePath, dataKey);
				Console.WriteLine("=== datakey 암호화 완료 ===");

				string fileKey = zalrarenDataServiceAPI.FileUpload(encryptedFilePath, false);

				if (i == 0)
				{
					// The object is serialized with default JsonConvert settings before
					// encryption, so the property names come from its JSON attributes or its
					// member names.
					string docuData = JsonConvert.SerializeObject(feeDetailData);
					string encryptedPayload = encrypt.EncryptPaperPayload(dataKey.Cipher, docuData);
					string documentId = zalrarenDataServiceAPI.FeeDetailDataUpload(fileKey, encryptDataKeys[i], encryptedPayload);
					documentIds[i] = documentId;
				}
				else
				{
					string documentId = zalrarenDataServiceAPI.AdditionalFeeDetailDataUpload(fileKey, encryptDataKeys[i], i + 1);
					documentIds[i] = documentId;
				}
			}

			return documentIds;
		}

		/// <summary>
		/// 국가건강검진 결과지 업로드
		/// </summary>
		/// <param name="docuFilePath">문서 파일 경로</param>
		/// <param name="dataFilePath">검진 결과 데이터 파일 경로</param>
		/// <param name="isFileDelete">파일 자동 삭제</param>
		/// <returns>Document ID</returns>
		public string NationalMedicalExamResultUpload( string docuFilePath, string dataFilePath, bool isFileDelete = false )
		{
			Console.WriteLine("==== 국가건강검진 결과지 업로드 ====");

			if (string.IsNullOrWhiteSpace(docuFilePath))
			{
				throw new ArgumentNullException("docuFilePath");
			}
			if (string.IsNullOrWhiteSpace(dataFilePath))
			{
				throw new ArgumentNullException("dataFilePath");
			}

			Utils.FileValidationCheck(docuFilePath);
			Utils.FileValidationCheck(dataFilePath);

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			// Looks up any exam result already stored for the reception ID saved by Init; this
			// method does not check metadata or a feature flag.
			string nationalMedicalExamResultDocumentId = zalrarenDataServiceAPI.GetNationalMedicalExamResult(CurrentReceptionId);

			// An existing result is deleted before the new one goes up, so a reception keeps at
			// most one exam result; a failed delete stops the upload before anything is encrypted.
			if (!string.IsNullOrWhiteSpace(nationalMedicalExamResultDocumentId)
				&& !NationalMedicalExamResultDocumentRemove(nationalMedicalExamResultDocumentId))
			{
				throw new Exception("기존에 업로드된 파일 삭제에 실패하였습니다.");
			}


			FileInfo fileInfo = new FileInfo(docuFilePath);
			string encryptedFileName = fileInfo.Name.Split(new[] { '.' })[0] + ".enc" + fileInfo.Extension;
			string encryptedFilePath = Path.Combine(fileInfo.Directory.ToString(), encryptedFileName);

			Encrypt encrypt = new Encrypt();
			DataKey dataKey = encrypt.MakeDataKey();
			Console.WriteLine("=== dataKey 생성 완료 ===");

			byte[] encryptedFileData = encrypt.EncryptPaper(dataKey.Cipher, docuFilePath);
			File.WriteAllBytes(encryptedFilePath, encryptedFileData);
			Console.WriteLine("=== 파일 암호화 완료 ===");

			string encryptedDataKey = encrypt.EncryptDataKey(CertificateFilePath, dataKey);
			Console.WriteLine("=== datakey 암호화 완료 ===");

			string fileKey = zalrarenDataServiceAPI.FileUpload(encryptedFilePath, isFileDelete);
			Console.WriteLine("FileKey : {0}", fileKey);

			// Unlike the multi-file uploads, the payload is encrypted after the file upload, still
			// with the same data key as the file.
			string payload = encrypt.EncryptPaperPayload(dataKey.Cipher, File.ReadAllText(dataFilePath, Encoding.UTF8));

			string documentId = zalrarenDataServiceAPI.NationalMedicalExamResultDataUpload(fileKey, encryptedDataKey, payload);
			Console.WriteLine("Document ID : {0}", documentId);

			return documentId;
		}

		/// <summary>
		/// Used only after NationalMedicalExamResultUpload has checked the client, so it repeats
		/// neither that check nor the metadata check that DocumentRemove makes.
		/// </summary>
		private bool NationalMedicalExamResultDocumentRemove( string paperId )
		{
			Console.WriteLine("==== 서류 삭제 ====");
			if (string.IsNullOrWhiteSpace(paperId))
			{
				throw new ArgumentNullException("paperId");
			}

			return zalrarenDataServiceAPI.FileRemove(paperId);
		}

		/// <summary>
		/// 서류 삭제 (국가건강검진 결과지 제외)
		/// </summary>
		/// <param name="paperId">Document ID</param>
		/// <returns>true or false</returns>
		public bool DocumentRemove( string paperId )
		{
			Console.WriteLine("==== 서류 삭제 ====");
			if (string.IsNullOrWhiteSpace(paperId))
			{
				throw new ArgumentNullException("paperId");
			}

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			// Deleting a single document requires metadata, unlike the exam-result replacement
			// above.
			if (!zalrarenDataServiceAPI.MetadataExists())
			{
				throw new MetadataNotFoundException();
			}

			return zalrarenDataServiceAPI.FileRemove(paperId);
		}

		/// <summary>
		/// 서류 전체 삭제(Document ID 복수)
		/// </summary>
		/// <param name="paperIdArray">Document ID목록</param>
		/// <returns>true or false</returns>
		public bool DocumentClear(string[] paperIdArray)
		{
			Console.WriteLine("==== 서류 전체 삭제 ====");

			if (paperIdArray == null)
			{
				throw new ArgumentNullException("paperIdArray");
			}

			// An empty array throws rather than returning, so metadata is never removed without at
			// least one document ID.
			if (paperIdArray.Length == 0)
			{
				throw new ZalrarenException("배열이 빈 값입니다.");
			}

			if (zalrarenDataServiceAPI == null)
			{
				throw new NullReferenceException("잘못된 접근입니다.");
			}

			if (!zalrarenDataServiceAPI.MetadataExists())
			{
				throw new MetadataNotFoundException();
			}

			// Metadata is removed before the documents and MetadataID is cleared. The result of
			// MetadataRemove and of each FileRemove is not checked, so the method returns true
			// once the loop ends.
			zalrarenDataServiceAPI.MetadataRemove();
			MetadataID = string.Empty;

			foreach (string paperId in paperIdArray)
			{
				zalrarenDataServiceAPI.FileRemove(paperId);
			}

			return true;
		}
	}
}
