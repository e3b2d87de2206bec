/*
 * Base for client-side objects that hold a response value, starting at Default, and a list of
 * timestamped log lines that subclasses append through addLogStrings and callers read through
 * LogStringArray.
 */
using System;
using System.Collections;

namespace IdoorsManage
{
    /// <summary>
    /// クライアントで使用するRemotingクラスの親となるクラスです。
    /// </summary>
    public class IdoorsClientObject
    {
        /// <summary>
        /// 応答結果
        /// </summary>
        protected IdoorsClientObjectResponse response = IdoorsClientObjectResponse.Default;

        /// <summary>
        /// 保留中のログを保存します。
        /// </summary>
        protected ArrayList logstrs = null;

        /// <summary>
        /// 応答結果を取得/セットします。
        /// </summary>
        public IdoorsClientObjectResponse Response
        {
            get { return response; }
            set { response = value; }
        }

        /// <summary>
        /// 日時を付けたログを保留中のログに追加します。
        /// </summary>
        /// <param name="log"></param>
        protected void addLogStrings(string log)
        {
            // The list is created on first use, so LogStringArray returns null until a line has
            // been logged.
            if (logstrs == null) { logstrs = new ArrayList(); }
            // The time comes from the local clock and is formatted by the current culture.
            log = "[" + DateTime.Now + "] " + log;
            this.logstrs.Add(log);
        }

        /// <summary>
        /// クライアントオブジェクトのログストリングを配列として返します。
        /// </summary>
        public ArrayList LogStringArray {
            get { return this.logstrs; }
        }
    }
}
