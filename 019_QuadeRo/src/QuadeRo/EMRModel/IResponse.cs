using System;
using System.Collections.Generic;
using System.Drawing;

using QuadeRo.Zalraren;

namespace QuadeRo.EMRModel
{
    #region GetMedicalFees 응답

    /// <summary>
    /// EMR 서버에 특정 환자의 처방정보 또는 진료기록에 대한 질의 요청의 결과값을 리턴하는 인터페이스 (재가공된 데이터)
    /// </summary>
    public class IResponse
    {
        public Chart[] Chart { get; set; }

        /// <summary>
        /// 외부 표준 문서에서 사용하는 진료비 데이터.
        /// </summary>
        public DetailFee[] DetailFeeArray { get; set; }

        public Image[] Document { get; set; }

        public Exception Error { get; set; }

        public Fee[] Fee { get; set; }

        public Hospital Hospital { get; set; }

        public string Message { get; set; } = string.Empty;

        public Receipt Receipt { get; set; }

        public bool Result { get; set; } = false; // 성공 또는 실패 한 경우 성공은 1

        public string StringValue { get; set; } = string.Empty;

        public int IntValue { get; set; } = 0;

        public Dictionary<string, string> DictionaryValue { get; set; }

        public CheckPatientQRResult CheckPatientQRResult { get; set; }
    }

    #endregion GetMedicalFees 응답
}
