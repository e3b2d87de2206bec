using System;

namespace IdoorsManage
{
    /// <summary>
    /// 遠端物件類別.
    /// (注意：此物件必須以 MarshalByRefObject 方式做遠端溝通)
    /// 
    /// http://msdn.microsoft.com/zh-tw/library/74k49d5d.aspx
    /// http://msdn.microsoft.com/zh-tw/library/kk712x4e.aspx
    /// </summary>
    public class IdoorsRemotingObject : MarshalByRefObject 
    {
        /// <summary>
        /// 宣告了一個 "事件 - event" (這個事件類型很可能不適用在此案，故先行將其修改為
        /// SendRequestEventHandler)
        /// </summary>
        public event SendRequestEventHandler SendRequest;

        /// <summary>
        /// 初始化遠端物件 (本 Funciton 會由 Remoting 框架自動呼叫)
        /// http://msdn.microsoft.com/zh-tw/library/kk712x4e.aspx
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService() 
        {
            // Keeps the default remoting lease, so the object can be disconnected once its lease
            // runs out without renewal.
            return base.InitializeLifetimeService();
        }

        #region "功能函數"

        /// <summary>
        /// 傳送指令
        /// </summary>
        /// <param name="terminalId"> 終端機代號 </param>
        /// <param name="command"> 控制指令 </param>
        /// <param name="args"> 其他引數 </param>
        /// <returns> object[] </returns>
        public object[] Request(int terminalId, string command, object[] args)
        {
            // This overload always asks for errors to be written.
            SendRequestEventArgs e = new SendRequestEventArgs(terminalId, command, args, true);
            return OnSendRequest(e);
        }

        /// <summary>
        /// 傳送指令
        /// </summary>
        /// <param name="terminalId"> 終端機代號 </param>
        /// <param name="command"> 控制指令 </param>
        /// <param name="args"> 其他引數 </param>
        /// <returns> object[] </returns>
        public object[] Request(int terminalId, string command, object[] args, bool writeError)
        {
            SendRequestEventArgs e = new SendRequestEventArgs(terminalId, command, args, writeError);
            return OnSendRequest(e);
        }
        #endregion

        #region "檢查回應"

        //這邊定義物件回應錯誤的狀況
        public ResponseStatus CheckObject(object[] o)
        {
            if (o == null)//object[] null
            {
                return ResponseStatus.ObjectIsNull;
            }

            // An empty array throws here, because index 0 is read before any length check.
            if (o[0] is ResponseStatus)
            {
                // A status in the first slot takes precedence over any message in the second.
                return (ResponseStatus)o[0];
            }

            if (o.Length > 1)//也許是錯誤訊息
            {
                // Only a string other than "0" counts as a terminal error; non-string values fall
                // through to NoIssue.
                if (o[1] is string) //是文字錯誤訊息
                 if ((String)o[1] != "0")
                 {
                     return ResponseStatus.TerminalResultError; //都錯誤都表示終端機有不正常
                 }
            }

            return ResponseStatus.NoIssue;
        }

        #endregion

        #region "事件與事件處理的相關功能"

        /// <summary>
        /// 建置/通知 請求事件
        /// </summary>
        /// <param name="e"> 事件引數 </param>
        /// <returns></returns>
        protected virtual object[] OnSendRequest(SendRequestEventArgs e)
        {
            // With no subscriber, SendRequest is null and this call throws. With several
            // subscribers, only the last handler's array is returned.
            return (SendRequest(this, e));
        }

        #endregion
    }
}
