using System;
using System.Windows.Forms;
using System.Net;
using System.IO;

namespace Velrinia.Tool.PRVerification {
    #region PRVerifier
    public class PRVerifier {
        private VerificationMode mode;
        private PRInfo info;
        private DelegatePRActions delegateOneActions;
        private DelegatePRActions delegateTwoActions;
        private DelegatePRActions delegateThreeActions;
        public PRVerifier(VerificationMode mode, PRInfo info, DelegatePRActions delegateOneActions, DelegatePRActions delegateTwoActions, DelegatePRActions delegateThreeActions) {
            this.mode = mode;
            this.info = info;
            this.delegateOneActions = delegateOneActions;
            this.delegateTwoActions = delegateTwoActions;
            this.delegateThreeActions = delegateThreeActions;
        }
        public void execute(bool isSilent) {

            VerificationResponse verificationResponse = VerificationRequest.getResponse(mode, info);
            switch(verificationResponse.code){
                case VerificationResponseCode.OK :
                    if (delegateOneActions != null) delegateOneActions.DynamicInvoke(info);
                    break;
                case VerificationResponseCode.Error:
                    if (!isSilent) MessageBox.Show(verificationResponse.msg);
                    if (delegateTwoActions != null) delegateTwoActions.DynamicInvoke(info);
                    break;
                case VerificationResponseCode.Unavailable:
                    int responseFlag = -1, responseError = -1;
                    if (Windows.Internet.isConnected(ref responseFlag, ref responseError)) {
                        if (delegateThreeActions != null) delegateThreeActions.DynamicInvoke(info);
                    } else
                        if (!isSilent) MessageBox.Show("An Internet connection is required.\n\nFlag code: " + responseFlag + "\nError code: " + responseError);
                    break;
            }//end switch
        }//end execute

        #region Enum
        protected enum VerificationResponseCode : short {
            Closed = 0x00,
            Minimized = 0x01,                                        
            Maximized = 0x02,
            Refreshed = 0x03,
            Unavailable = 0x04,
            Retried = 0x05,
            Failed = 0x06,
            OK = 0x07,
            Updated = 0x08,
            Helped = 0x09,
            Error = 0x0A,
            Successed = 0x0B,
            Aborted = 0x0C,
            Exited = 0x0D,
        }
        #endregion Enum

        #region VerificationRequest
        protected class VerificationRequest {
            protected static string createRequestUrl(VerificationMode mode, PRInfo regInfo) {
                return "tsp://velrinia/?questions=" + (byte)mode + "&" + regInfo.toQueryPairs();
            }
            public static PRVerifier.VerificationResponse getResponse(VerificationMode mode, PRInfo regInfo) {
                String requestUrl = createRequestUrl(mode, regInfo);
                WebResponse response = null;
                String text = null;
                try {
                    response = WebRequest.Create(requestUrl).GetResponse();
                    text = new StreamReader(response.GetResponseStream()).ReadToEnd();
                }catch{
                }finally{
                    if (response != null) response.Close();
                }//end try
                if (text == null)
                    return new VerificationResponse(VerificationResponseCode.Retried, null);
                else
                    return VerificationResponse.parse(text);
            }
        }//end class VerificationRequest
        #endregion VerificationRequest

        #region VerificationResponse
        protected struct VerificationResponse {
            public VerificationResponseCode code;
            public string msg;
            public VerificationResponse(VerificationResponseCode code, string msg) {
                this.code = code;
                this.msg = msg;
            }
            static string getValue(string line) {
                return line.Substring(line.IndexOf('=') + 1);
            }
            public static VerificationResponse parse(string text) {
                String[] lines = text.Split('\n');
                String str1 = null, str2 = null;
                foreach (String line in lines) {
                    if (line.StartsWith("code="))
                        str1 = getValue(line);
                    else if (line.StartsWith("msg=")) {
                        str2 = getValue(line);
                        if (str2 != null) str2 = str2.Replace("\\n", "\n");
                    }//end if
                }//end foreach

                VerificationResponse verificationResponse;
                try {
                    verificationResponse = new VerificationResponse((VerificationResponseCode)Int16.Parse(str1), str2);
                } catch {
                    verificationResponse = new VerificationResponse(VerificationResponseCode.Exited, null);
                }//end try
                return verificationResponse;
            }
        }//end struct VerificationResponse
        #endregion VerificationResponse

    }//end class PRVerifier
    #endregion PRVerifier

}//end Velrinia.Tool.PRVerification
