using Zalraren.API.Reception;
using Zalraren.Api.DataService;
using Zalraren.EMR.DataService.Log;
using Zalraren.EMR.DataService.Model;
using Zalraren.EMR.DataService.Model.Metadata;
using Zalraren.EMR.DataService.Model.PaymentFeeDetail;
using Zalraren.EMR.DataService.Model.PaymentReceipt;
using Zalraren.EMR.DataService.Util;

namespace Zalraren.EMR.DataService
{
    public interface IZalrarenDataService
    {
        #region 진료비 세부이력서
        /// <summary>
        /// 진료비 수납 정보 업로드(서류파일 내포)
        /// </summary>
        /// <param name="filepath">파일 대상 경로</param>
        /// <param name="feeReceiptData">진료비 영수증 객체</param>
        /// <param name="isFileDelete">서류파일 삭제 유무</param>
        /// <returns>진료비 영수증 고유ID</returns>
        string PaymentReceiptUpload(string filepath, FeeReceipt feeReceiptData, bool isFileDelete = false);

        /// <summary>
        /// 진료비 수납 정보 업로드
        /// </summary>
        /// <param name="docuFilePath">파일 대상 경로</param>
        /// <param name="dataFilePath">데이터 파일 경로</param>
        /// <param name="isFileDelete">서류파일 삭제 유무</param>
        /// <returns>진료비 영수증 고유ID</returns>
        string PaymentReceiptUpload(string docuFilePath, string dataFilePath, bool isFileDelete = false);

        /// <summary>
        /// 진료비 세부이력서 데이터 외부 파일 업로드
        /// </summary>
        /// <param name="docuFilePaths">파일 대상 경로(배열)</param>
        /// <param name="dataFilePath">파일 대상 경로</param>
        /// <param name="isFileDelete">서류파일 삭제 유무</param>
        /// <returns>진료비 세부이력서 고유ID</returns>
        string[] PaymentFeeDetailUpload(string[] docuFilePaths, string dataFilePath, bool isFileDelete = false);

        /// <summary>
        /// 진료비 세부이력서 데이터 외부 파일 업로드
        /// </summary>
        /// <param name="docuFilePaths">파일 대상 경로(배열)</param>
        /// <param name="FeeDetailData">진료비 세부이력서 객체</param>
        /// <param name="isFileDelete">서류파일 삭제 유무</param>
        /// <returns>진료비 세부이력서 고유ID</returns>
        string[] PaymentFeeDetailUpload(string[] docuFilePaths, FeeDetail FeeDetailData, bool isFileDelete = false);
        #endregion

        #region 국가건강검진 결과지
        /// <summary>
        /// 국가건강검진 결과지 업로드
        /// </summary>
        /// <param name="docuFilePath">서류파일 경로</param>
        /// <param name="dataFilePath">결과지 데이터 경로</param>
        /// <param name="isFileDelete">서류파일 삭제 유무</param>
        /// <returns>서류 고유ID</returns> 
        string NationalMedicalExamResultUpload(string docuFilePath, string dataFilePath, bool isFileDelete = false);

        /// <summary>
        /// 국가건강검진 결과지 업로드
        /// </summary>
        /// <param name="docuFilePath">서류파일 경로</param>
        /// <param name="medicalExamResultData">결과지 데이터 객체</param>
        /// <param name="isFileDelete">서류파일 삭제 유무</param>
        /// <returns>서류 고유ID</returns>
        string NationalMedicalExamResultUpload(string docuFilePath, object medicalExamResultData, bool isFileDelete = false);
        #endregion

        #region 서류 삭제

        /// <summary>
        /// 서류 삭제
        /// </summary>
        /// <param name="paperId">문서 ID</param>
        /// <returns></returns>
        bool DocumentRemove(string paperId);

        /// <summary>
        /// 서류 전체 삭제
        /// </summary>
        /// <param name="paperIdArray">문서 ID 문자 배열</param>
        /// <returns>""와 ""가 아니면 성공</returns>
        bool DocumentClear(string[] paperIdArray);
        #endregion
    }
}
