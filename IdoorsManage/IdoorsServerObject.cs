/*
 * Client-side wrapper for a .NET Remoting service. Host, port and service name form a tcp URL, and
 * each public call obtains a proxy for IdoorsRemotingObject at that URL and forwards one named
 * operation through its Request method with an object[] of arguments. Every operation returns the
 * object[] that Request gives back, unchanged. Calls without a terminalId parameter send the
 * terminalId field.
 */
using System;
using System.Data.Common;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;

namespace IdoorsManage
{
    /// <summary>
    /// iDoors管理Remotingオブジェクトを扱うクラスです。
    /// </summary>
    public class IdoorsServerObject
    {
        private string host = string.Empty;
        private int port = -1;
        private string service = string.Empty;

        /// <summary>
        /// Starts at 0 and is never reassigned in this class, so operations that take no terminalId
        /// argument always send 0.
        /// </summary>
        private int terminalId = 0;

        /// <summary>
        /// 新しいServerObjectクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="host">IPアドレス</param>
        /// <param name="port">ポート番号</param>
        /// <param name="service">Remotingサービス名</param>
        public IdoorsServerObject(string host, int port, string service)
        {
            Host = host;
            Port = port;
            Service = service;
        }

        /// <summary>
        /// iDoors管理Remotingオブジェクトを取得します。
        /// </summary>
        private IdoorsRemotingObject IdoorsRmtObj
        {
            get {
                // Activator.GetObject builds a proxy without contacting the server, and it runs on
                // every property access, so each call uses the current Host, Port and Service.
                return (IdoorsRemotingObject)Activator.GetObject(typeof(IdoorsRemotingObject), Url);
            }
        }

        /// <summary>
        /// 端末一覧を取得します。
        /// </summary>
        /// <returns></returns>
        public object[] GetTerminals()
        {
            // The operation name sent is GetControllers, not the method's own name, and no
            // arguments are passed.
            return this.IdoorsRmtObj.Request(this.terminalId, "GetControllers", null);
        }

        /// <summary>
        /// ユーザー一覧を取得
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public object[] GetIdoorsUserIDList(object[] args)
        {
            return this.IdoorsRmtObj.Request(terminalId, "GetIdoorsUserIDList",args);
        }

        /// <summary>
        /// ユーザーの取得を行います。
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public object[] GetIdoorsUserData(object[] args) {
            return IdoorsRmtObj.Request(terminalId, "GetIdoorsUserData", args);
        }

        /// <summary>
        /// ユーザーの登録を行います。
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public object[] RegIdoorsUser(object[] args)
        {
            return this.IdoorsRmtObj.Request(terminalId, "RegIdoorsUser", args);
        }

        /// <summary>
        /// ユーザー情報の登録を行います。
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public object[] RegUserData(int terminalId, object[] args)
        {
            // The terminalId parameter hides the field, so this call, like DeleteUser and
            // GetUserData, targets whatever terminal the caller passes.
            return this.IdoorsRmtObj.Request(terminalId, "RegUserData", args);
        }

        /// <summary>
        /// iDoorsにユーザーの削除を依頼します。
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public object[] DeleteIdoorsUser(int userId)
        {
            // The numeric id is sent as its string form inside a one-element array, so 42 becomes
            // { "42" }.
            return this.IdoorsRmtObj.Request(terminalId, "DeleteIdoorsUser", new object[] { userId.ToString() });
        }

        /// <summary>
        /// 指定ユーザーを削除を依頼します。
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public object[] DeleteUser(int terminalId, object[] args)
        {
            return this.IdoorsRmtObj.Request(terminalId, "DeleteUser", args);
        }

        /// <summary>
        /// 指定ユーザーのユーザーデータの取得を依頼します。
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public object[] GetUserData(int terminalId, object[] args)
        {
            return this.IdoorsRmtObj.Request(terminalId, "GetUserData", args);
        }

        public object[] InsertSystemStatusLog(int userid, byte status, string computername, string ipaddres, long keytouchcount)
        {
            // Convenience overload that stamps the entry with the local time at the moment of the
            // call.
            return InsertSystemStatusLog(userid, status, computername, ipaddres, keytouchcount, DateTime.Now);
        }
        public object[] InsertSystemStatusLog(int userid, byte status, string computername, string ipaddress, long keytouchcount, DateTime datetime)
        {
            // Sent as InsertUserWinStatusLog, and the array puts datetime before keytouchcount,
            // unlike the parameter order.
            return this.IdoorsRmtObj.Request(terminalId, "InsertUserWinStatusLog", new object[] {userid, status, computername, ipaddress, datetime, keytouchcount});
        }
                
        /// <summary>
        /// クラスをチェックして値が入っていればtrueを返します。
        /// </summary>
        /// <returns></returns>
        public bool checkSetting()
        {
            // True only when no field still holds its initial marker: an empty Host or Service, or
            // a port of -1; port 0 or any other number passes.
            return Host != string.Empty && Port != -1 && Service != string.Empty;
        }

        /// <summary>
        /// IPアドレスまたはホスト名を取得または設定します。
        /// </summary>
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        /// <summary>
        /// ポート番号を取得または設定します。
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// Remotingサービス名を取得または設定します。
        /// </summary>
        public string Service
        {
            get { return service; }
            set { service = value; }
        }

        /// <summary>
        /// URLを取得します。
        /// </summary>
        public string Url
        {
            get { return "tcp://" + Host + ":" + Port + "/" + Service; }
        }
    }
}
