/*
 * Runs login and password workflows through the native UBInterface.dll. Each request opens a
 * session with fixed service, company and software codes, then sends one request identified by an
 * InterfaceKind number, with its parameters joined by backspace characters. The session is then
 * closed with the key that the open call returned. CheckUserLogin sends a Login request and, for a
 * valid user, checks password expiry locally, which can lead into ChangePassword.
 * CheckPasswordInitializeUser sends a change-password request for users with no stored password.
 * Return codes are compared with CheckLoginResult values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using ValdaLin.Data;
using System.Windows.Forms;
using ValdaLin.Properties;
using System.Linq;
using TorreLio.Model;

namespace ValdaLin
{
    public class UBLoginProcess
    {
        const string ServiceNumber = "1001";
        const string CompanyCode = "101";
        const string SoftwareCode = "101";

        /// <summary>
        /// Checks for the DLL under the exe subfolder of UBYsrFolder.GetFolder(). The DllImports
        /// below load UBInterface.dll through the normal loader search, not necessarily from this
        /// path.
        /// </summary>
        public static bool IsExistUBInterfaceFile
        {
            get
            {
                return File.Exists(UBYsrFolder.GetFolder() + "\\exe\\UBInterface.dll");
            }
        }
        
        /// <summary>
        /// The numeric values are sent to the DLL as decimal text. Renumbering or reordering
        /// members changes which operation the DLL performs.
        /// </summary>
        public enum InterfaceKind : int
        {
            Login = 0,
            ChangePassword = 1,
            InitPassword = 2,
            ChangePriviledge = 3,
            PersonalInformationViewRecord = 4,
            PersonalInformationManagermentRecord = 5,
            PersonalInformationUseRecord = 6,

            RemoteSupportRecord = 7,
            FingerCognition = 8,
            PersonalInformationDeleteRecord = 9,
            PersonalInformationAccessRecord = 10,
            PersonalInformationUpdateRecord = 11
        };

        [DllImport("UBInterface.dll", EntryPoint = "COpenUBInterface", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static extern int COpenUBInterfaceFunc(StringBuilder serviceNumber, StringBuilder companyCode, StringBuilder softwareCode, StringBuilder dbConnectionInfo, StringBuilder keyValue);

        [DllImport("UBInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static extern int CCloseUBInterface(StringBuilder keyValue);
        
        [DllImport("UBInterface.dll", EntryPoint = "CUBInterfaceRequest", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static extern int CUBInterfaceRequestFunc(StringBuilder ubInterfaceProcessKind, StringBuilder keyValue, StringBuilder inputData, StringBuilder outputData);

        [DllImport("UBInterface.dll", EntryPoint = "CUBSetFPLoginCallBack", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static extern void CUBSetFPLoginCallBackFUNC();

        /// <summary>
        /// The request is sent and the reply copied into output only if the open call returns
        /// nonzero. If opening returns 0, that 0 is returned and output keeps its previous value.
        /// </summary>
        public static int CallUBInterfaceByYSR(InterfaceKind kind, ref string output, List<string> paramList = null)
        {
            StringBuilder sbServiceNumber = new StringBuilder(ServiceNumber);
            StringBuilder sbCompanyCode = new StringBuilder(CompanyCode);
            StringBuilder sbSoftwareCode = new StringBuilder(SoftwareCode);
            StringBuilder sbDbConnectionInfo = new StringBuilder("");
            // This 2048-character buffer receives the session key written by the open call and is
            // passed back to the request and close calls.
            StringBuilder sbKeyValue = new StringBuilder(2048);

            int nResult = 0;
            nResult = COpenUBInterfaceFunc(sbServiceNumber, sbCompanyCode, sbSoftwareCode, sbDbConnectionInfo, sbKeyValue);
            if (nResult != 0)
            {
                StringBuilder sbOutputData = new StringBuilder(2048);
                var paramString = SetUBInterfaceInputDataByYSR(paramList); //method local scope

                nResult = CUBInterfaceRequestFunc(new StringBuilder(((int)kind).ToString()), 
                                                    sbKeyValue,
                                                    new StringBuilder(paramString), 
                                                    sbOutputData);

                output = sbOutputData.ToString();
                // Closing uses the same key, and only a session that opened successfully is
                // closed.
                CCloseUBInterface(sbKeyValue);
            }

            return nResult;
        }

        /// <summary>
        /// Follows the same sequence as the overload above, but discards the reply text and returns
        /// only the request's result code.
        /// </summary>
        public static int CallUBInterfaceByYSR(InterfaceKind kind, List<string> paramList = null)
        {
            StringBuilder sbServiceNumber = new StringBuilder(ServiceNumber);
            StringBuilder sbCompanyCode = new StringBuilder(CompanyCode);
            StringBuilder sbSoftwareCode = new StringBuilder(SoftwareCode);
            StringBuilder sbDbConnectionInfo = new StringBuilder("");
            StringBuilder sbKeyValue = new StringBuilder(2048);

            int nResult = 0;
            nResult = COpenUBInterfaceFunc(sbServiceNumber, sbCompanyCode, sbSoftwareCode, sbDbConnectionInfo, sbKeyValue);
            if (nResult != 0)
            {
                StringBuilder sbOutputData = new StringBuilder(2048);
                var paramString = SetUBInterfaceInputDataByYSR(paramList); //method local scope

                nResult = CUBInterfaceRequestFunc(new StringBuilder(((int)kind).ToString()),
                                                    sbKeyValue,
                                                    new StringBuilder(paramString),
                                                    sbOutputData);

                CCloseUBInterface(sbKeyValue);
            }

            return nResult;
        }

        /// <summary>
        /// Appends a backspace character after each parameter. For example, {"u1","pw","2","1"}
        /// becomes u1&lt;BS&gt;pw&lt;BS&gt;2&lt;BS&gt;1&lt;BS&gt;. The string always ends in a
        /// backspace, so TrimEnd of spaces removes nothing. A null or empty list gives an empty
        /// string.
        /// </summary>
        private static string SetUBInterfaceInputDataByYSR(List<string> paramList = null)
        {
            if(paramList == null)
                return string.Empty;
            var paramFormat = "{0}\x08";

            return paramList.Aggregate(string.Empty, (current, param) => current + string.Format(paramFormat, param)).TrimEnd(new[]{' '});
        }

        /// <summary>
        /// Acts only when no password is stored. It then sends a ChangePassword request with the
        /// user id as both of the first two parameters, type 2 and flag 1, and returns true when
        /// the DLL answers ValidUser. A non-empty dbPassword returns false without calling the DLL.
        /// </summary>
        public static bool CheckPasswordInitializeUser(string userID, string dbPassword, bool isAccessDeniedUser)
        {
            if (string.IsNullOrEmpty(dbPassword))
            {
                var param = new List<string>(){userID, userID, ((int) 2).ToString(), "1"};
                int nLoginResult = CallUBInterfaceByYSR(UBLoginProcess.InterfaceKind.ChangePassword, param);

                if (nLoginResult == (int)CheckLoginResult.ValidUser)
                    return true;
            }
            return false;
        }

        
        /// <summary>
        /// 회원 로그인을 체크한다
        /// </summary>
        public static bool CheckUserLogin(UserInfoData user, string password)
        {
            // Parameters are sent in this order: user id, entered password,
            // CheckPasswordType.Basic as a number, then 1.
            var param = new List<string>(){user.userid, password, ((int)CheckPasswordType.Basic).ToString(), "1"};
            int nResult = UBLoginProcess.CallUBInterfaceByYSR(UBLoginProcess.InterfaceKind.Login, param);
            
            // Only ValidUser and NeedToChangePassword can lead to true. Any other code, including
            // 0 from a failed session open, returns false.
            switch (nResult)
            {
                case ((int)CheckLoginResult.ValidUser):
                    // The DLL accepting the password is not enough on its own. The local expiry
                    // status decides whether login completes at once, after an optional change, or
                    // only after a forced change.
                    UserInfoData.ValidPassword typeValidPassword = user.CheckValidPassword();

                    switch (typeValidPassword)
                    {
                        case (UserInfoData.ValidPassword.Valid):
                            return true;
                        
                        // Near expiry, the user is asked whether to change the password now. Yes
                        // returns the result of the change, No allows the login, and any other
                        // dialog result breaks out and returns false.
                        case (UserInfoData.ValidPassword.Before15day):
                            UBMsgBox warningMsg = new UBMsgBox();
                            DialogResult dr = warningMsg.Show(string.Format("비밀번호 만료일이 {0}일이 남았습니다.\n 지금 비밀번호를 변경하시겠습니까?", user.GetRemainDay()), "안내", MessageBoxButtons.YesNo);
                            switch(dr)
                            {
                                case DialogResult.Yes:
                                    return ChangePassword(user);
                                case DialogResult.No:
                                    return true;
                            }
                            break;

                        // An expired password shows a notice, and login then succeeds only if the
                        // change succeeds.
                        case (UserInfoData.ValidPassword.Closed):
                            UBMsgBox closedMsg = new UBMsgBox();
                            closedMsg.Show("비밀번호 유효기간(6개월)이 만료되었습니다.\n비밀번호 재설정 화면으로 이동합니다.", "안내", MessageBoxButtons.OK);
                            return ChangePassword(user);
                    }
                    // Any other ValidPassword value reaches this break, and the method returns
                    // false.
                    break;

                case (int)CheckLoginResult.NeedToChangePassword:
                    return ChangePassword(user);
            }
            return false;
        }

        /// <summary>
        /// Hands the change to the DLL with the user id in both of the first two parameters and
        /// CheckChangePasswordType.Basic. Returns true only when the result code equals ValidUser.
        /// </summary>
        public static bool ChangePassword(UserInfoData user)
        {
            string outputData = "";
            var param = new List<string>(){user.userid, user.userid, ((int) CheckChangePasswordType.Basic).ToString(), "1"};

            int nResult = UBLoginProcess.CallUBInterfaceByYSR(UBLoginProcess.InterfaceKind.ChangePassword, ref outputData, param);
            if (nResult == (int)CheckLoginResult.ValidUser)
                return true;

            return false;
        }
    }
}
