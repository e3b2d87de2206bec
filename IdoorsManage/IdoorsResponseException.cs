using System;

namespace IdoorsManage
{
    /// <summary>
    /// 回應錯誤狀態
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>
        /// 沒有問題
        /// </summary>
        NoIssue = 0,

        /// <summary>
        /// 該終端機不存在
        /// </summary>
        TerminalNotFound = 1,

        /// <summary>
        /// 終端機通訊逾時未回應答
        /// </summary>
        TerminalCommunicationFault = 2,

        /// <summary>
        /// 因控制元件代號有誤，導至錯誤
        /// </summary>
        TerminalResultError = 3,

        /// <summary>
        /// 收到物件為空
        /// </summary>
        ObjectIsNull = 4,

        /// <summary>
        /// 沒必要的長度
        /// </summary>
        NoLength = 5,

        /// <summary>
        /// sql指令中斷
        /// </summary>
        SqlError = 6,

        /// <summary>
        /// 伺服器中斷(程式傳回來就有的)
        /// </summary>
        ServerError = 7,

        /// <summary>
        /// 設備維護中
        /// </summary>
        Maintenance = 8,

        /// <summary>
        /// 沒有資料
        /// </summary>
        NoData = 9,

        /// <summary>
        /// 伺服器不存在
        /// </summary>
        NoServer = 10,

        /// <summary>
        /// 連線失敗
        /// </summary>
        ConnectError = 11

    }

    /// <summary>
    /// Idoors 回應訊息之錯誤
    /// </summary>
    public class IdoorsResponseException : Exception
    {
        /// <summary>
        /// 錯誤狀態
        /// </summary>
        protected ResponseStatus _status;

        /// <summary>
        /// The status is fixed when the exception is created. Status exposes it read-only, while
        /// subclasses can still change _status.
        /// </summary>
        public IdoorsResponseException(string message, ResponseStatus status)
            : base(message)
        {
            _status = status;
        }

        /// <summary>
        /// 錯誤狀態
        /// </summary>
        public ResponseStatus Status { get { return _status; } }
    }

    /// <summary>
    /// 使用者的類型
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// UnKnown is -1, so it cannot collide with the defined types, which start at zero.
        /// </summary>
        UnKnown = -1,
        NormalUser = 0,
        SuperUser = 1,
        Visitor = 2
    }

    public enum IoAlertType
    {
        Normal=0,
        Error=1,
        OverLimit=2,
        StopHeartBeat=3
    }
}
