using System;
using System.Windows.Forms;
using System.Net;
using System.IO;

namespace App.Settings {
    #region PRVerifier
    /// <summary>
    /// Online registration check. The server address comes from the environment variable
    /// APP_REGISTRATION_URL; without it the placeholder below is used, which no request reaches.
    /// </summary>
    public partial class StatusPresenter {
        private static string RequestBase { get { return Environment.GetEnvironmentVariable("APP_REGISTRATION_URL") ?? "tsp://velrinia/"; } }
        private byte mode;
        private string query;
        private object[] args;
        private Delegate delegateOneActions;
        private Delegate delegateTwoActions;
        private Delegate delegateThreeActions;
        public StatusPresenter(JobState mode, ItemInfo info, ItemCallback delegateOneActions, ItemCallback delegateTwoActions, ItemCallback delegateThreeActions)
            : this((byte)mode, info.ToQueryPairs(), new object[] { info }, delegateOneActions, delegateTwoActions, delegateThreeActions) {
        }
        // UpdateChecker uses the same request with its own query and callback arguments.
        protected StatusPresenter(byte mode, string query, object[] args, Delegate delegateOneActions, Delegate delegateTwoActions, Delegate delegateThreeActions) {
            this.mode = mode;
            this.query = query;
            this.args = args;
            this.delegateOneActions = delegateOneActions;
            this.delegateTwoActions = delegateTwoActions;
            this.delegateThreeActions = delegateThreeActions;
        }
        public void ShowStatus(bool isSilent) {

            VerificationResponse verificationResponse = VerificationRequest.getResponse(mode, query);
            switch(verificationResponse.code){
                case VerificationResponseCode.OK :
                    if (delegateOneActions != null) delegateOneActions.DynamicInvoke(args);
                    break;
                case VerificationResponseCode.Error:
                    if (!isSilent) MessageBox.Show(verificationResponse.msg);
                    if (delegateTwoActions != null) delegateTwoActions.DynamicInvoke(args);
                    break;
                case VerificationResponseCode.Unavailable:
                    int responseFlag = -1, responseError = -1;
                    if (WinInet.EnsureConnected(ref responseFlag, ref responseError)) {
                        if (delegateThreeActions != null) delegateThreeActions.DynamicInvoke(args);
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
            protected static string createRequestUrl(byte mode, string query) {
                return RequestBase + "?questions=" + mode + "&" + query;
            }
            public static StatusPresenter.VerificationResponse getResponse(byte mode, string query) {
                String requestUrl = createRequestUrl(mode, query);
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

    }//end class StatusPresenter
    #endregion PRVerifier

}//end App.Settings
