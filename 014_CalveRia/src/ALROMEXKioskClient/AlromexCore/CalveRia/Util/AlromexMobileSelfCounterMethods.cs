using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using LanmeVia.Constant;
using LanmeVia.CommonType;
using LanmeVia.Log;
using LanmeVia.Util;

namespace CalveRia.Util
{
    /// <summary>
    /// 모바일 셀프 접수수납 DLL을 사용하기 위한 메서드 모음
    /// </summary>
    public static class AlromexMobileSelfCounterMethods
    {
        /// <summary>
        /// Capacity of every output StringBuilder passed to the DLL. The marshaller sizes the
        /// native buffer from the capacity, not from the length, so this is the most the DLL has
        /// room to write.
        /// </summary>
        private const int Capacity = 2048;

        #region Alromex New 접수수납 Dll
        /// <summary>
        /// Alromex Qr인식 Dll method
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="pcID"></param>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool CheckPatientQRCode(StringBuilder userID,
                                                      StringBuilder pcID,
                                                      StringBuilder qrcode,
                                                      StringBuilder ouputData);

        /// <summary>
        /// Alromex 신환접수 Dll method
        /// </summary>
        /// <param name="patientPrivate1Info"></param>
        /// <param name="patientVisitRoute"></param>
        /// <param name="authCheck"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        /// <param name="ouputData"></param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool RegisterNewPatient(StringBuilder patientPrivate1Info,
                                                      StringBuilder patientVisitRoute,
                                                      StringBuilder authCheck,
                                                      StringBuilder consultationRoomId,
                                                      StringBuilder jsUserId,
                                                      StringBuilder ouputData);

        /// <summary>
        /// Alromex 진료 접수 Dll method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        /// <param name="outputData"></param>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool RegisterOutPatient(StringBuilder patientNumber,
                                                      StringBuilder consultationRoomId,
                                                      StringBuilder jsUserId,
                                                      StringBuilder ouputData);

        /// <summary>
        /// Alromex 명찰 발급 Dll method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        /// <param name="jsInfo"></param>
        /// <param name="outputData"></param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool RegisterOutPatientByZalraren(StringBuilder patientNumber,
                                                               StringBuilder consultationRoomId,
                                                               StringBuilder jsUserId,
                                                               StringBuilder jsInfo,
                                                               StringBuilder ouputData);

        /// <summary>
        /// Alromex 명찰 예약 발급 Dll method
        /// </summary>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool RegisterOutPatientByZalrarenRsv(StringBuilder patientNumber,
                                                               StringBuilder consultationRoomId,
                                                               StringBuilder jsUserId,
                                                               StringBuilder jsInfo,
                                                               StringBuilder ouputData);

        /// <summary>
        /// Alromex 명찰 일정연계 발급 Dll method
        /// </summary>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool RegisterOutPatientByZalrarenSched(StringBuilder patientNumber,
                                                               StringBuilder consultationRoomId,
                                                               StringBuilder jsUserId,
                                                               StringBuilder jsInfo,
                                                               StringBuilder ouputData);

        /// <summary>
        /// Alromex 접수 여부 확인 Dll method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="subjectCode"></param>
        /// <param name="outputData"></param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool CheckHaveReception(StringBuilder patientNumber,
                                                      StringBuilder subjectCode,
                                                      StringBuilder ouputData);

        /// <summary>
        /// Alromex 처방전 출력 Dll method
        /// </summary>
        /// <param name="patientNumber">
        /// 환자번호
        /// 48093513
        /// </param>
        /// <param name="visitNumber">
        /// 접수/내원 번호
        /// 0045
        /// </param>
        /// <param name="jsDate">
        /// 진료일자 YYYYMMDD형식의 문자열
        /// 기본값  : 현재일자
        /// 예      : 20170208
        /// </param>
        /// <param name="consultationRoomId">
        /// 진령실코드(의사 ID 대신 진료실 코드로 처리)
        /// 예 : 001
        /// </param>
        /// <param name="doctorId">
        /// 의사사번
        /// 처방전 출력자의 멤버 고유번호
        /// 예: 10001
        /// (* 본원에서는 의료진 고유번호의 앞에 | 를 붙여줘야 한다. 연계에서는 금지)
        /// <param name="printConfig">
        /// 비고    : 문자열 내부의 서로 다른 값을 구별하기 위해 구분자를 필요로 할 경우 “_”(underbar) 사용
        /// 각 값의 의미
        /// 1       / 1
        /// "암호화" / 처방전 단일 출력 체크
        /// 3                /        2            /       0       /     1
        /// 작성자 서명 포함 여부
        /// 1 : 의사 사인 파일명 Patern(DOC{의료진사번}1.bmp, DOC{의료진사번}2.bmp)
        /// 2 : 진료과장 사인 파일명 Patern(CMD{의료진사번}1.bmp)
        /// 3 : 의사 인장 파일명 Patern(IMP{의료진사번}1.bmp, IMP{의료진사번}2.bmp)
        /// 4 : 병원장 인장 파일명 Patern(IMP{의료진사번}1.bmp)
        /// 
        /// signOption
        /// 0 : Print all (Signature option) )
        /// 1 : Doctor             (Signature option)
        /// 2 : CMD                (Signature option)
        /// 3 : Doctor's seal      (Signature option)
        /// 4 : Seal of hospital   (Signature option)
        /// 
        /// Signature =========
        /// 2 의사 서명 or 처방전발행
        /// 3 병원장 서명 or 처방전발행
        /// 처방전발행 버튼
        /// 정상        : 0 or Null
        /// 사용        : 1 or 다른 숫자가 들어가면 처방전 발행 new (2021.11.29)
        /// </param>
        /// </param>
        /// <param name="outputMessage">출력 결과</param>
        /// <returns>출력 성공 : true, 출력 실패 : false</returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool PrintPrescription(StringBuilder patientNumber,
                                                     StringBuilder visitNumber,
                                                     StringBuilder jsDate,
                                                     StringBuilder consultationRoomId,
                                                     StringBuilder doctorId,
                                                     StringBuilder printConfig,
                                                     StringBuilder ouputData);

        /// <summary>
        /// 영수증  출력(미수금 등록 후 처방전 출력)
        /// </summary>
        /// <param name="patientNumber">기본값 : 검색한 웹 클라이언트 환자번호</param>
        /// <param name="visitNumber">기본값 : 검색한 웹 클라이언트 내원번호</param>
        /// <param name="jsdate">서명 : 기본값 : 현재 YYYYMMDD(시행일자)</param>
        /// <param name="consultationRoomID">웹 클라이언트 진료실 아이디 : 기본값 : NULL</param>
        /// <param name="doctorId">기본값 : 웹 클라이언트에서 선택한 의사 아이디</param>
        /// <param name="printConfig">서명 : "10" : 의사  (1)</param>
        /// <param name="ouputData"></param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool PrintReceiptPayment(StringBuilder patientNumber,
                                                     StringBuilder visitNumber,
                                                     StringBuilder jsDate,
                                                     StringBuilder consultationRoomId,
                                                     StringBuilder doctorId,
                                                     StringBuilder printConfig,
                                                     StringBuilder ouputData);

        /// <summary>
        /// Alromex 수납 가능 여부 확인 Dll method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="visitNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        /// <param name="doctorId"></param>
        /// <param name="ouputData"></param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool GetPaymentInformation(StringBuilder patientNumber,
                                                     StringBuilder visitNumber,
                                                     StringBuilder jsDate,
                                                     StringBuilder consultationRoomId,
                                                     StringBuilder jsUserId,
                                                     StringBuilder doctorId,
                                                     StringBuilder ouputData);

        /// <summary>
        /// 수납 처리
        /// </summary>
        /// <param name="patientNumber">기본값 : 검색한 웹 클라이언트 환자번호</param>
        /// <param name="visitNumber">기본값 : 검색한 웹 클라이언트 내원번호</param>
        /// <param name="jsdate">서명 : 기본값 : 현재 YYYYMMDD(시행일자)</param>
        /// <param name="consultationRoomID">웹 클라이언트 진료실 아이디 : 기본값 : NULL</param>
        /// <param name="jsUserId">웹 클라이언트 사번 : 기본값 : 웹 클라이언트 사번</param>
        /// <param name="doctorId">기본값 : 웹 클라이언트에서 선택한 의사 아이디</param>
        /// <param name="paymentInfo">
        /// 서명 : "TotalPrice*ReceiptedPrice*TaxablePrice*...D3YKOG@...20160322110920";
        /// TotalPrice       | 요양급여비용총액
        /// InsurancePrice   | 보험자부담금      → √ 반드시 사용
        /// ==============================================
        /// ReceiptedPrice   | 본인부담       → 무시 
        /// TaxablePrice     | 과세대상금액     → √ 반드시 사용
        /// NoneTaxablePrice | 비과세금액      → √ 반드시 사용
        /// PaymentId        | 수납ID       → 무시
        /// </param>
        /// <param name="ouputData"></param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool SetPaymentResult(StringBuilder patientNumber,
                                                     StringBuilder visitNumber,
                                                     StringBuilder jsDate,
                                                     StringBuilder consultationRoomId,
                                                     StringBuilder jsUserId,
                                                     StringBuilder doctorId,
                                                     StringBuilder paymentInfo,
                                                     StringBuilder ouputData);
        /// <summary>
        /// 수납 취소(미수금 취소 등)
        /// </summary>
        /// <param name="paymentInfo">수납정보</param>
        /// <param name="procUserId">처리 사번 Ex) 입력 가.일 200111, 1111111</param>
        /// <param name="ouputData">※ 삭제 "취소 가능한 수납 건이 아닙니다" 또는 "해당 입원 수납건을 취소 하시려면 퇴원정산 취소를 먼저 실행해 주세요"</param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern
            int CancelPayment(StringBuilder paymentInfo,
                         StringBuilder procUserId,
                         StringBuilder ouputData);

        /// <summary>
        /// 미수금 취소(신규 포멧, 아직 전병원 배포 완료되지 않음)
        /// </summary>
        /// <param name="paymentInfo">
        /// ※ 삭제 : 수납정보 받아옴 
        /// InOutNumber*TotalPrice*ReceiptedPrice*TaxablePrice*NoneTaxablePrice*PaymentId*PatientNumber*PaidAmount*MisuPaymentID
        /// ex) 37483*21500*0*0*21500*37484*37483*11160*32168</param>
        /// <param name="procUserId">처리 사번 Ex) 입력 가.일 200111, 1111111</param>
        /// <param name="ouputData">※ 삭제 "취소 가능한 수납 건이 아닙니다" 또는 "해당 입원 수납건을 취소 하시려면 퇴원정산 취소를 먼저 실행해 주세요"</param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern
            int CancelLastPayment(StringBuilder paymentInfo,
                         StringBuilder procUserId,
                         StringBuilder ouputData);
        /// <summary>
        /// 계산서 등 발행 대상 확인 method
        /// </summary>
        /// <param name="hospitalNumber">병원 고유번호</param>
        /// <param name="patientNumber">환자번호</param>
        /// <param name="visitNumber">접수/내원 번호</param>
        /// <param name="jsDate">
        /// 진료일자 YYYYMMDD형식의 문자열
        /// 기본값  : 현재일자
        /// 예      : 20170208
        /// </param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int HasTaxableItem(StringBuilder hospitalNumber,
                                                 StringBuilder patientNumber,
                                                 StringBuilder visitNumber,
                                                 StringBuilder jsDate);

        #region 자격조회
        /// <summary>
        /// Older entry point without ignorePolicy. Its int result goes back to the caller
        /// unchanged.
        /// </summary>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int UpdatePatientInsuranceQualification(StringBuilder patientNumber,
                                                                      StringBuilder jsDate,
                                                                      StringBuilder visitNumber,
                                                                      StringBuilder consultationRoomId,
                                                                      StringBuilder jsUserId);
        /// <summary>
        /// Alromex 자격조회 선택/무시 기능 Dll7.25.significant.23 이후 버젼
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="visitNumber"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        /// <param name="ignorePolicy">
        /// c# bool 타입이 Dll 호출시 에러발생해서 int로 전환- int를 bool로 변환해서 dll에 전달함
        /// 자격조회 예외 완전 제외하는 기능(결제까지 기다리지 않고 일단칩) true 1, false 0
        /// </param>
        /// <returns></returns>
        [DllImport("AlromexMobileSelfCounter.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int UpdatePatientInsuranceQualification2(StringBuilder patientNumber, StringBuilder jsDate, StringBuilder visitNumber, StringBuilder consultationRoomId, StringBuilder jsUserId, Int32 ignorePolicy);
        #endregion
        #endregion

        #region Alromex New 접수수납 Dll Method
        /// <summary>
        /// Ysr기기를 통해 환자 QR정보로 체크인 하기
        /// </summary>
        /// <param name="QRcode"></param>
        /// <param name="userID"></param>
        /// <param name="pcID"></param>
        /// <param name="outputData"></param>
        /// <returns></returns>
        public static bool CheckPatientQRCode(string qrcode, string userID, string pcID, ref string outputData)
        {
            // Native failures that surface as exceptions, such as a missing DLL or entry point,
            // are logged and turned into false.
            try
            {
                LogService.Instance.Info($"[CheckPatientQRCode] qrcode: {qrcode}");
                // Must run before the P/Invoke call. The DLL is loaded on the first call into it,
                // and that load searches the directory set here. Every wrapper below repeats this
                // step for that reason.
                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());
                var ouputData = new StringBuilder(Capacity);

                // The native order is userID, pcID, qrcode, which differs from this method's
                // parameter order. Keep the positions if either signature changes.
                var result = CheckPatientQRCode(new StringBuilder(userID), new StringBuilder(pcID), new StringBuilder(qrcode), ouputData);
                // outputData is set only when the native call returns. On an exception it keeps
                // the caller's value.
                outputData = ouputData.ToString();

                return result;
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[qrcode]: " + qrcode);
                // Logs the caller's original outputData, because the exception can happen before
                // the assignment above.
                LogService.Instance.Error("[outputData]: " + outputData);
                return false;
            }
        }

        /// <summary>
        /// 진료접수 method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        /// <param name="jsInfo"></param>
        public static bool Receipt(string patientNumber, string consultationRoomId, string jsUserId, string jsInfo, ref string outputData)
        {
            // The start and end logs bracket the native call, including the fallback path, so its
            // duration can be read from the log.
            LogService.Instance.Info($"========={MethodBase.GetCurrentMethod().Name} 시작: {DateTime.Now}===========");

            try
            {
                LogService.Instance.Info("[Receipt] patientNumber: " + patientNumber + ", consultationRoomId: " + consultationRoomId + ", jsUserId: " + jsUserId + ", jsInfo: " + jsInfo);
                NativeMethods.SetDllDirectory(@PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                LogService.Instance.Info($"[RegisterOutPatientByZalraren] Prepare");
                // Uses the name-tag entry point, which also takes jsInfo.
                var result = RegisterOutPatientByZalraren(new StringBuilder(patientNumber),
                                                        new StringBuilder(consultationRoomId),
                                                        new StringBuilder(jsUserId),
                                                        new StringBuilder(jsInfo),
                                                        outputBuffer);
                LogService.Instance.Info($"[{nameof(RegisterOutPatientByZalraren)}] Done : {result}");

                outputData = outputBuffer.ToString();
                LogService.Instance.Info("[RegisterOutPatientByZalraren OutputData : " + outputData);

                return result;
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[consultationRoomId]: " + consultationRoomId);
                LogService.Instance.Error("[jsUserId]: " + jsUserId);
                LogService.Instance.Error("[jsInfo]: " + jsInfo);
                // Only an exception whose message contains the Korean word for "entry point" takes
                // the fallback. This catches a DLL that lacks RegisterOutPatientByZalraren. The
                // match is on message text, so it depends on the language the runtime reports
                // exceptions in.
                if(e.Message.Contains("진입점"))
                {
                    var returnStr = string.Empty;
                    // The fallback registers through RegisterOutPatient, which has no jsInfo
                    // parameter, so jsInfo is dropped on this path.
                    if (!ReceiptWithoutJsInfo(patientNumber, consultationRoomId, jsUserId, ref returnStr))
                    {
                        return false;
                    }
                    else
                    {
                        // On a successful fallback, the caller gets the fallback's output and
                        // true, just as if the first call had succeeded.
                        outputData = returnStr;
                        LogService.Instance.Info("[ReceiptWithoutJsInfo OutputData : " + outputData);
                        return true;
                    }
                }
                else
                    return false;
            }
            finally
            {
                // Runs on every return path, including the fallback and the false returns.
                LogService.Instance.Info($"========={MethodBase.GetCurrentMethod().Name} 종료: {DateTime.Now}===========");
            }
        }

        /// <summary>
        /// Same flow as Receipt, but it calls the reservation entry point. If that entry point is
        /// missing, it falls back to the same RegisterOutPatient call without jsInfo.
        /// </summary>
        public static bool ReceiptRsv(string patientNumber, string consultationRoomId, string jsUserId, string jsInfo, ref string outputData)
        {
            try
            {
                LogService.Instance.Info("[Receipt] patientNumber: " + patientNumber + ", consultationRoomId: " + consultationRoomId + ", jsUserId: " + jsUserId + ", jsInfo: " + jsInfo);
                NativeMethods.SetDllDirectory(@PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                var result = RegisterOutPatientByZalrarenRsv(new StringBuilder(patientNumber),
                                                        new StringBuilder(consultationRoomId),
                                                        new StringBuilder(jsUserId),
                                                        new StringBuilder(jsInfo),
                                                        outputBuffer);
                outputData = outputBuffer.ToString();
                // The native result is returned as-is, so false from the DLL goes back to the
                // caller with outputData filled.
                return result;
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[consultationRoomId]: " + consultationRoomId);
                LogService.Instance.Error("[jsUserId]: " + jsUserId);
                LogService.Instance.Error("[jsInfo]: " + jsInfo);
                if (e.Message.Contains("진입점"))
                {
                    var returnStr = string.Empty;
                    if (!ReceiptWithoutJsInfo(patientNumber, consultationRoomId, jsUserId, ref returnStr))
                    {
                        return false;
                    }
                    else
                    {
                        // No return here. Execution falls through to the return true after the
                        // catch.
                        outputData = returnStr;
                    }
                }
                else
                    return false;
            }
            // Reached only after a successful fallback in the catch block.
            return true;
        }

        /// <summary>
        /// Same flow as ReceiptRsv, but it calls the schedule-linked entry point and has the same
        /// fallback without jsInfo.
        /// </summary>
        public static bool ReceiptSched(string patientNumber, string consultationRoomId, string jsUserId, string jsInfo, ref string outputData)
        {
            try
            {
                LogService.Instance.Info("[Receipt] patientNumber: " + patientNumber + ", consultationRoomId: " + consultationRoomId + ", jsUserId: " + jsUserId + ", jsInfo: " + jsInfo);
                NativeMethods.SetDllDirectory(@PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                var result = RegisterOutPatientByZalrarenSched(new StringBuilder(patientNumber),
                                                        new StringBuilder(consultationRoomId),
                                                        new StringBuilder(jsUserId),
                                                        new StringBuilder(jsInfo),
                                                        outputBuffer);
                outputData = outputBuffer.ToString();
                // The native result is returned as-is, and outputData is filled whether it is true
                // or false.
                return result;
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[consultationRoomId]: " + consultationRoomId);
                LogService.Instance.Error("[jsUserId]: " + jsUserId);
                LogService.Instance.Error("[jsInfo]: " + jsInfo);
                if (e.Message.Contains("진입점"))
                {
                    var returnStr = string.Empty;
                    if (!ReceiptWithoutJsInfo(patientNumber, consultationRoomId, jsUserId, ref returnStr))
                    {
                        return false;
                    }
                    else
                    {
                        // No return here. Execution falls through to the return true after the
                        // catch.
                        outputData = returnStr;
                    }
                }
                else
                    return false;
            }
            // Reached only after a successful fallback in the catch block.
            return true;
        }

        /// <summary>
        /// 신환 접수 method
        /// </summary>
        /// <param name="patientPrivateInfo"></param>
        /// <param name="patientVisitRoute"></param>
        /// <param name="authCheck"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        public static bool RegisterNewPatient(string patientPrivateInfo, string patientVisitRoute, string authCheck, string consultationRoomId, string jsUserId, ref string outputData)
        {
            try
            {
                // patientPrivateInfo is split on SplitChar2 only to build a masked log line. Field
                // 0 is masked as an SSN and field 2 as a phone number. With fewer than three
                // fields an exception is thrown, and the method returns false before the DLL is
                // called.
                var parameters = patientPrivateInfo.Split(Constants.Literals.Symbols.SplitChar2);
                // Keeps the first 8 characters and adds six asterisks. For example,
                // "900101-1234567" is logged as "900101-1******". A field 0 shorter than 8
                // characters throws, so the DLL is never called.
                var ssn = parameters[0].Substring(0, 8) + "******";
                var phoneNumber = parameters[2];
                // Only numbers of 4 or more characters are masked. For example, "010-1234-5678"
                // becomes "***-****-5678". A shorter value is logged unmasked.
                if (phoneNumber.Length >= 4)
                {
                    phoneNumber = "***-****-" + parameters[2].Substring(parameters[2].Length - 4, 4);
                }

                LogService.Instance.Info("[RegisterNewPatient] ssn: " + ssn + ", phoneNumber: " + phoneNumber + ", patientVisitRoute: " + patientVisitRoute + ", authCheck: " + authCheck + ", consultationRoomId: " + consultationRoomId + ", jsUserId: " + jsUserId);
            
                NativeMethods.SetDllDirectory(@PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);
                // The full, unmasked patientPrivateInfo is what goes to the DLL. The split above
                // is never sent.
                var result = RegisterNewPatient(new StringBuilder(patientPrivateInfo),
                                                new StringBuilder(patientVisitRoute),
                                                new StringBuilder(authCheck),
                                                new StringBuilder(consultationRoomId),
                                                new StringBuilder(jsUserId),
                                                outputBuffer);
                // outputData receives the DLL's message on both success and failure, so callers
                // can show the failure text.
                if (result == false)
                {
                    outputData = outputBuffer.ToString();
                    return false;
                }

                outputData = outputBuffer.ToString();
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                // Only the length of the private info is logged here, so no personal fields reach
                // the error log.
                LogService.Instance.Error("[patientPrivateInfo length]: " + (patientPrivateInfo?.Length ?? 0));
                LogService.Instance.Error("[consultationRoomId]: " + consultationRoomId);
                LogService.Instance.Error("[jsUserId]: " + jsUserId);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 진료 접수 여부 확인 method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="subjectCode"></param>
        /// <returns></returns>
        public static bool CheckHaveReception(string patientNumber, string subjectCode, ref string outputData)
        {
            try
            {
                LogService.Instance.Info("[CheckHaveReception] patientNumber: " + patientNumber + ", subjectCode: " + subjectCode);
                NativeMethods.SetDllDirectory(@PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                // outputData is set only when the DLL returns true. On false it keeps the caller's
                // value.
                if (CheckHaveReception(new StringBuilder(patientNumber), new StringBuilder(subjectCode), outputBuffer))
                {
                    outputData = outputBuffer.ToString();
                    return true;
                }
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[subjectCode]: " + subjectCode);
                return false;
            }

            // A native false and an exception both end as false. Callers cannot tell them apart
            // from the return value.
            return false;
        }

        /// <summary>
        /// 처방전 출력 method
        /// </summary>
        /// <param name="patientNumber">
        /// 환자번호
        /// 48093513
        /// </param>
        /// <param name="visitNumber">
        /// 접수/내원 번호
        /// 0045
        /// </param>
        /// <param name="jsDate">
        /// 진료일자 YYYYMMDD형식의 문자열
        /// 기본값  : 현재일자
        /// 예      : 20170208
        /// </param>
        /// <param name="consultationRoomId">
        /// 진령실코드(의사 ID 대신 진료실 코드로 처리)
        /// 예 : 001
        /// </param>
        /// <param name="doctorId">
        /// 의사사번
        /// 처방전 출력자의 멤버 고유번호
        /// 예: 10001
        /// (* 본원에서는 의료진 고유번호의 앞에 | 를 붙여줘야 한다. 연계에서는 금지)
        /// <param name="printConfig">
        /// 비고    : 문자열 내부의 서로 다른 값을 구별하기 위해 구분자를 필요로 할 경우 “_”(underbar) 사용
        /// 각 값의 의미
        /// 1       / 1
        /// "암호화" / 처방전 단일 출력 체크
        /// 3                /        2            /       0       /     1
        /// 작성자 서명 포함 여부
        /// 1 : 의사 사인 파일명 Patern(DOC{의료진사번}1.bmp, DOC{의료진사번}2.bmp)
        /// 2 : 진료과장 사인 파일명 Patern(CMD{의료진사번}1.bmp)
        /// 3 : 의사 인장 파일명 Patern(IMP{의료진사번}1.bmp, IMP{의료진사번}2.bmp)
        /// 4 : 병원장 인장 파일명 Patern(IMP{의료진사번}1.bmp)
        /// 
        /// signOption
        /// 0 : Print all (Signature option) )
        /// 1 : Doctor             (Signature option)
        /// 2 : CMD                (Signature option)
        /// 3 : Doctor's seal      (Signature option)
        /// 4 : Seal of hospital   (Signature option)
        /// 
        /// Signature =========
        /// 2 의사 서명 or 처방전발행
        /// 3 병원장 서명 or 처방전발행
        /// 처방전발행 버튼
        /// 정상        : 0 or Null
        /// 사용        : 1 or 다른 숫자가 들어가면 처방전 발행 new (2021.11.29)
        /// </param>
        /// </param>
        /// <param name="outputMessage">출력 결과</param>
        /// <returns>출력 성공 : true, 출력 실패 : false</returns>
        public static bool PrintPrescription(string patientNumber, string visitNumber, string jsDate, string consultationRoomId, string doctorId, string printConfig, ref string outputMessage)
        {
            try
            {
                LogService.Instance.Info("[PrintPrescription] patientNumber: " + patientNumber + ", visitNumber: " + visitNumber + ", jsDate: " + jsDate + ", consultationRoomId: " + consultationRoomId + ", doctorId: " + doctorId + ", printConfig: " + printConfig);

                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                // outputMessage is set only on a native true. On false it keeps the caller's value
                // and nothing is logged.
                if (PrintPrescription(new StringBuilder(patientNumber),
                                      new StringBuilder(visitNumber),
                                      new StringBuilder(jsDate),
                                      new StringBuilder(consultationRoomId),
                                      new StringBuilder(doctorId),
                                      new StringBuilder(printConfig),
                                      outputBuffer))
                {
                    outputMessage = outputBuffer.ToString();
                    LogService.Instance.Info("[PrintPrescription] outputMessage : " + outputMessage);
                    return true;
                }
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber + ", [visitNumber]: " + visitNumber);
                LogService.Instance.Error("[jsDate]: " + jsDate + ", [consultationRoomId]: " + consultationRoomId + ", [doctorId]: " + doctorId);
                // outputMessage here is whatever the caller passed in, because it is assigned only
                // after a successful call.
                LogService.Instance.Error("[printConfig]: " + printConfig + ", [outputMessage]: " + outputMessage);
                return false;
            }

            return false;
        }

        /// <summary>
        /// 영수증 출력 method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="visitNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="doctorId"></param>
        /// <param name="printConfig"></param>
        /// <param name="outputMessage"></param>
        /// <returns></returns>
        public static bool PrintReceiptPayment(string patientNumber, string visitNumber, string jsDate, string consultationRoomId, string doctorId, string printConfig, ref string outputMessage)
        {
            try
            {
                LogService.Instance.Info("[PrintReceiptPayment] patientNumber: " + patientNumber + ", visitNumber: " + visitNumber + ", jsDate: " + jsDate + ", consultationRoomId: " + consultationRoomId + ", doctorId: " + doctorId + ", printConfig: " + printConfig);

                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                // Same contract as PrintPrescription: outputMessage changes only when the DLL
                // returns true.
                if (PrintReceiptPayment(new StringBuilder(patientNumber),
                                      new StringBuilder(visitNumber),
                                      new StringBuilder(jsDate),
                                      new StringBuilder(consultationRoomId),
                                      new StringBuilder(doctorId),
                                      new StringBuilder(printConfig),
                                      outputBuffer))
                {
                    outputMessage = outputBuffer.ToString();
                    LogService.Instance.Info("[PrintReceiptPayment] outputMessage : " + outputMessage);
                    return true;
                }
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber + ", [visitNumber]: " + visitNumber);
                LogService.Instance.Error("[jsDate]: " + jsDate + ", [consultationRoomId]: " + consultationRoomId + ", [doctorId]: " + doctorId);
                LogService.Instance.Error("[printConfig]: " + printConfig + ", [outputMessage]: " + outputMessage);
                return false;
            }

            return false;
        }

        /// <summary>
        /// 수납 가능 여부 확인 method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="visitNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="doctorId"></param>
        /// <param name="outputPaymentInfo"></param>
        /// <returns></returns>
        public static bool GetPaymentInformation(string patientNumber, string visitNumber, string jsDate, string consultationRoomId, string jsUserId, string doctorId, ref string outputPaymentInfo)
        {
            try
            {
                // All six inputs, including jsUserId, are logged because the DLL requires it.
                LogService.Instance.Info("[GetPaymentInformation] patientNumber: " + patientNumber + ", visitNumber: " + visitNumber + ", jsDate: " + jsDate + ", consultationRoomId: " + consultationRoomId + ", doctorId: " + doctorId + ", jsUserId: " + jsUserId);

                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                // 지정한 형식으로 plugin에 전달하면서 outputBuffer에서 AccessViolationException 발생됨
                // jsUserId 를 넣지 않으면 plugin에서 Exception이 발생함.
                if (GetPaymentInformation(new StringBuilder(patientNumber),
                                          new StringBuilder(visitNumber),
                                          new StringBuilder(jsDate),
                                          new StringBuilder(consultationRoomId),
                                          new StringBuilder(jsUserId),
                                          new StringBuilder(doctorId),
                                          outputBuffer))
                {
                    // outputPaymentInfo is set only when the DLL returns true. On false the
                    // caller's value stays.
                    outputPaymentInfo = outputBuffer.ToString();
                    LogService.Instance.Info("[GetPaymentInformation RESULT] " + outputPaymentInfo);
                    return true;
                }
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber + ", [visitNumber]: " + visitNumber);
                LogService.Instance.Error("[jsDate]: " + jsDate + ", [consultationRoomId]: " + consultationRoomId + ", [jsUserId]: " + jsUserId);
                LogService.Instance.Error("[outputPaymentInfo]: " + outputPaymentInfo);
                return false;
            }

            return false;
        }

        /// <summary>
        /// 수납 처리 method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="visitNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        /// <param name="doctorId"></param>
        /// <param name="paymentInfo"></param>
        /// <param name="outputData"></param>
        /// <returns></returns>
        public static bool SetPaymentResult(string patientNumber, string visitNumber, string jsDate, string consultationRoomId, string jsUserId, string doctorId, string paymentInfo, ref string outputData)
        {
            try
            {
                LogService.Instance.Info("[SetPaymentResult] patientNumber: " + patientNumber + ", visitNumber: " + visitNumber + ", jsDate: " + jsDate + ", consultationRoomId: " + consultationRoomId + ", doctorId: " + doctorId + ", jsUserId: " + jsUserId + ", paymentInfo: " + paymentInfo);

                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                // Unlike the print and check wrappers, outputData is copied whatever the native
                // result is. The native bool is marshalled as one byte, per the I1 return
                // attribute.
                var result = SetPaymentResult(new StringBuilder(patientNumber),
                                                new StringBuilder(visitNumber),
                                                new StringBuilder(jsDate),
                                                new StringBuilder(consultationRoomId),
                                                new StringBuilder(jsUserId),
                                                new StringBuilder(doctorId),
                                                new StringBuilder(paymentInfo),
                                                outputBuffer);

                outputData = outputBuffer.ToString();

                LogService.Instance.Info($"[{nameof(SetPaymentResult)} RESULT] {outputBuffer}");

                return result;
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber + ", [visitNumber]: " + visitNumber);
                LogService.Instance.Error("[jsDate]: " + jsDate + ", [consultationRoomId]: " + consultationRoomId + ", [jsUserId]: " + jsUserId);
                LogService.Instance.Error("[paymentInfo]: " + paymentInfo);
                // outputData is the caller's original value if the exception happened before the
                // copy above.
                LogService.Instance.Error("[outputData]: " + outputData);
                return false;
            }
        }

        /// <summary>
        /// 수납 취소(미수금 취소)
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="paymentInfo"></param>
        /// <param name="procUserId"></param>
        /// <param name="outputData"></param>
        /// <returns></returns>
        public static AlromexCancelPaymentResultTypes CancelPayment(string patientNumber, string paymentInfo, string procUserId, ref string outputData)
        {
            // Cleared first, so the caller never sees a stale value, whichever path is taken.
            outputData = string.Empty;

            try
            {
                LogService.Instance.Info($"[CancelPayment] patientNumber: {patientNumber}, procUserId: {procUserId}, paymentInfo: {paymentInfo}");

                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                // patientNumber is used only in the logs. The DLL receives paymentInfo and
                // procUserId.
                var result = CancelPayment(new StringBuilder(paymentInfo),
                                                new StringBuilder(procUserId),
                                                outputBuffer);
                // Enum.ToObject does not check that the value is defined. An unexpected native
                // code comes back as an unnamed AlromexCancelPaymentResultTypes value, not as
                // Failure.
                var resultInfo = (AlromexCancelPaymentResultTypes)Enum.ToObject(typeof(AlromexCancelPaymentResultTypes), result);
                outputData = outputBuffer.ToString();

                LogService.Instance.Info($"[{nameof(SetPaymentResult)} RESULT] {resultInfo}, {outputBuffer}");

                return resultInfo;
            }
            catch (Exception e)
            {
                // On an exception, outputData carries the exception message and the result is
                // Failure.
                outputData = e.Message;

                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[procUserId]: " + procUserId);
                LogService.Instance.Error("[paymentInfo]: " + paymentInfo);
                LogService.Instance.Error("[outputData]: " + outputData);
                return AlromexCancelPaymentResultTypes.Failure;
            }
        }

        /// <summary>
        /// 수납 취소(미수금 취소)
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="paymentInfo"></param>
        /// <param name="procUserId"></param>
        /// <param name="outputData"></param>
        /// <returns></returns>
        public static AlromexCancelPaymentResultTypes CancelLastPayment(string patientNumber, string paymentInfo, string procUserId, ref string outputData)
        {
            // Cleared first, so the caller never sees a stale value, whichever path is taken.
            outputData = string.Empty;

            try
            {
                LogService.Instance.Info($"[CancelLastPayment] patientNumber: {patientNumber}, procUserId: {procUserId}, paymentInfo: {paymentInfo}");

                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                // Same contract as CancelPayment, through the newer entry point. patientNumber is
                // only logged.
                var result = CancelLastPayment(new StringBuilder(paymentInfo),
                                                new StringBuilder(procUserId),
                                                outputBuffer);
                // As in CancelPayment, an undefined native code is cast through without being
                // checked.
                var resultInfo = (AlromexCancelPaymentResultTypes)Enum.ToObject(typeof(AlromexCancelPaymentResultTypes), result);
                outputData = outputBuffer.ToString();

                LogService.Instance.Info($"[{nameof(SetPaymentResult)} RESULT] {resultInfo}, {outputBuffer}");

                return resultInfo;
            }
            catch (Exception e)
            {
                // On an exception, outputData carries the exception message and the result is
                // Failure.
                outputData = e.Message;

                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[procUserId]: " + procUserId);
                LogService.Instance.Error("[paymentInfo]: " + paymentInfo);
                LogService.Instance.Error("[outputData]: " + outputData);
                return AlromexCancelPaymentResultTypes.Failure;
            }
        }

        /// <summary>
        /// 진료접수 method
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        private static bool ReceiptWithoutJsInfo(string patientNumber, string consultationRoomId, string jsUserId, ref string outputData)
        {
            // Called only from the Receipt fallbacks, after the jsInfo entry point was missing.
            LogService.Instance.Info($"========={MethodBase.GetCurrentMethod().Name} 시작: {DateTime.Now}===========");

            try
            {
                LogService.Instance.Info("[ReceiptWithoutJsInfo] patientNumber: " + patientNumber + ", consultationRoomId: " + consultationRoomId + ", jsUserId: " + jsUserId);
                NativeMethods.SetDllDirectory(@PathUtil.GetYsrMobilePath());
                var outputBuffer = new StringBuilder(Capacity);

                LogService.Instance.Info($"[RegisterOutPatient] Prepare");
                // outputData is left unchanged when RegisterOutPatient returns false. It is set
                // only on success.
                if (!RegisterOutPatient(new StringBuilder(patientNumber),
                                                    new StringBuilder(consultationRoomId),
                                                    new StringBuilder(jsUserId),
                                                    outputBuffer))
                {
                    LogService.Instance.Info($"[RegisterOutPatient] Done : False");
                    return false;
                }
                LogService.Instance.Info($"[RegisterOutPatient] Done : True");

                outputData = outputBuffer.ToString();
                return true;
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[consultationRoomId]: " + consultationRoomId);
                LogService.Instance.Error("[jsUserId]: " + jsUserId);
                return false;
            }
            finally
            {
                // Runs on every return path, so each start log has a matching end log.
                LogService.Instance.Info($"========={MethodBase.GetCurrentMethod().Name} 종료: {DateTime.Now}===========");
            }
        }
        #endregion

        /// <summary>
        /// 계산서 등 발행 대상 확인 method
        /// </summary>
        /// <param name="hospitalNumber">병원 고유번호</param>
        /// <param name="patientNumber">환자번호</param>
        /// <param name="visitNumber">접수/내원 번호</param>
        /// <param name="jsDate">
        /// 진료일자 YYYYMMDD형식의 문자열
        /// 기본값  : 현재일자
        /// 예      : 20170208
        /// </param>
        /// <returns></returns>
        public static bool HasTaxableItem(string hospitalNumber, string patientNumber, string visitNumber, string jsDate)
        {
            try
            {
                LogService.Instance.Info("[HasTaxableItem] hospitalNumber: " + hospitalNumber + ", patientNumber: " + patientNumber + ", visitNumber: " + visitNumber + ", jsDate: " + jsDate);

                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());

                // Only a native return of exactly 1 counts as true. Any other value, like an
                // exception, gives false.
                if (HasTaxableItem(new StringBuilder(hospitalNumber),
                                      new StringBuilder(patientNumber),
                                      new StringBuilder(visitNumber),
                                      new StringBuilder(jsDate)) == 1)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[hospitalNumber]: " + hospitalNumber);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[visitNumber]: " + visitNumber);
                LogService.Instance.Error("[jsDate]: " + jsDate);
                return false;
            }

            return false;
        }

        /// <summary>
        /// 자격조회 선택/무시 기능 Dll 
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="visitNumber"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        /// <returns></returns>
        public static int UpdatePatientInsuranceQualification(string patientNumber, string jsDate, string visitNumber, string consultationRoomId, string jsUserId)
        {
            try
            {
                LogService.Instance.Info("[UpdatePatientInsuranceQualification] patientNubmer: " + patientNumber + ", jsDate: " + jsDate + ", visitNumber: " + visitNumber + ", consultationRoomId: " + consultationRoomId + ", jsUserId: " + jsUserId);
                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());
                // The native int is returned unchanged.
                return UpdatePatientInsuranceQualification(new StringBuilder(patientNumber),
                                                    new StringBuilder(jsDate),
                                                    new StringBuilder(visitNumber),
                                                    new StringBuilder(consultationRoomId),
                                                    new StringBuilder(jsUserId));
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[jsDate]: " + jsDate);
                LogService.Instance.Error("[visitNumber]: " + visitNumber);
                LogService.Instance.Error("[consultationRoomId]: " + consultationRoomId);
                LogService.Instance.Error("[jsUserid]: " + jsUserId);
                // 0 is returned on an exception, so a caller cannot tell it from a native 0.
                return 0;
            }
        }

        /// <summary>
        /// Alromex 자격조회 선택/무시 기능 Dll7.25.significant.23 이후 버젼
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="visitNumber"></param>
        /// <param name="consultationRoomId"></param>
        /// <param name="jsUserId"></param>
        /// <param name="ignorePolicy">
        /// c# bool 타입이 Dll 호출시 에러발생해서 int로 전환- int를 bool로 변환해서 dll에 전달함
        /// 자격조회 예외 완전 제외하는 기능(결제까지 기다리지 않고 일단칩) true 1, false 0
        /// </param>
        /// <returns></returns>
        public static int UpdatePatientInsuranceQualification2(string patientNumber, string jsDate, string visitNumber, string consultationRoomId, string jsUserId, int ignorePolicy)
        {
            try
            {
                LogService.Instance.Info($"[{nameof(UpdatePatientInsuranceQualification2)}] patientNubmer: {patientNumber}, jsDate: {jsDate}, visitNumber: {visitNumber}, consultationRoomId: {consultationRoomId}, jsUserId: {jsUserId}, ignorePolicy: {ignorePolicy}");
                NativeMethods.SetDllDirectory(PathUtil.GetYsrMobilePath());
                // ignorePolicy goes to the DLL as a 32-bit int, 1 for true and 0 for false, per
                // the native declaration.
                return UpdatePatientInsuranceQualification2(new StringBuilder(patientNumber),
                                                    new StringBuilder(jsDate),
                                                    new StringBuilder(visitNumber),
                                                    new StringBuilder(consultationRoomId),
                                                    new StringBuilder(jsUserId),
                                                    ignorePolicy);
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
                LogService.Instance.Error("[patientNumber]: " + patientNumber);
                LogService.Instance.Error("[jsDate]: " + jsDate);
                LogService.Instance.Error("[visitNumber]: " + visitNumber);
                LogService.Instance.Error("[consultationRoomId]: " + consultationRoomId);
                LogService.Instance.Error("[jsUserid]: " + jsUserId);
                LogService.Instance.Error($"[ignorePolicy]: {ignorePolicy}");
                // 0 is returned on an exception, so a caller cannot tell it from a native 0.
                return 0;
            }
        }
    }
}
