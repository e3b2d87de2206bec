using System;

namespace IdoorsManage
{
    /// <summary>
    /// 請求事件的相關引數
    /// </summary>
    public class SendRequestEventArgs : EventArgs
    {
        #region 定義成員

        /// <summary>
        /// 終端機代號
        /// </summary>
        protected int _terminalId;

        /// <summary>
        /// 控制指令
        /// </summary>
        protected string _command;

        /// <summary>
        /// 其他引數
        /// </summary>
        protected object[] _args;

        /// <summary>
        /// 錯誤處理
        /// </summary>
        protected bool _writeError;
        #endregion

        #region 定義建構
        /// <summary>
        /// 請求事件引數
        /// </summary>
        /// <param name="terminalId"> 終端機代號 </param>
        /// <param name="command"> 控制指令 </param>
        /// <param name="args"> 其他引數 </param>
        public SendRequestEventArgs(int terminalId, string command, object[] args, bool writeError)
        {
            _terminalId = terminalId;
            _command = command;
            // The array is kept by reference, so later changes by the caller show through the
            // indexer and Length.
            _args = args;
            _writeError = writeError;
        }
        #endregion

        #region 定義屬性
        /// <summary>
        /// 終端機代號
        /// </summary>
        public int TerminalID
        {
            get
            {
                return _terminalId;
            }
        }

        /// <summary>
        /// 控制指令
        /// </summary>
        public string Command
        {
            get
            {
                return _command;
            }
        }

        /// <summary>
        /// 存取其他引數
        /// </summary>
        public object this[int index]
        {
            get
            {
                // A null array gives null for any index. On a non-null array, an out-of-range
                // index throws.
                if (_args == null)
                    return null;
                return _args[index];
            }
        }

        /// <summary>
        /// 其他引數的長度
        /// </summary>
        public int Length
        {
            get
            {
                // -1 marks a null array, so callers can tell it apart from an empty one, which
                // gives 0.
                if (_args == null)
                    return -1;
                return _args.Length;
            }
        }

        /// <summary>
        /// 錯誤處理
        /// </summary>
        public bool WriteError
        {
            get
            {
                return _writeError;
            }
        }

        #endregion
    }

}
