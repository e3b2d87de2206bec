// iDoors管理サーバーの代役 (stand-in) です。実際の管理サーバーはドアコントローラーを操作しますが、
// ここではメモリ上のターミナル、ユーザー、ターミナルごとのユーザー、状態ログから応答します。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using IdoorsManage;

namespace IdoorsServer
{
    /// <summary>
    /// iDoors管理サーバーの代役です。
    /// </summary>
    public class IdoorsServerStandIn
    {
        private DataTable terminals = new DataTable();
        private DataTable users = NewUserTable();
        private Dictionary<int, DataTable> terminalUsers = new Dictionary<int, DataTable>();
        private List<object[]> statusLogs = new List<object[]>();

        /// <summary>
        /// 引数: ポート番号 サービス名 ターミナル番号:シリアル番号 ...
        /// 例) 8085 IdoorsManage 1:T001 2:T002
        /// </summary>
        public static void Main(string[] args)
        {
            string[] terminalArgs = new string[args.Length - 2];
            Array.Copy(args, 2, terminalArgs, 0, terminalArgs.Length);
            new IdoorsServerStandIn(terminalArgs).Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("tcp://127.0.0.1:" + args[0] + "/" + args[1] + " で待ち受けています。");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 代役サーバーを生成します。
        /// </summary>
        /// <param name="terminalArgs">「ターミナル番号:シリアル番号」の配列</param>
        public IdoorsServerStandIn(string[] terminalArgs)
        {
            terminals.Columns.Add("TerminalNo", typeof(int));
            terminals.Columns.Add("SerialNo", typeof(string));
            foreach (string arg in terminalArgs)
            {
                string[] pair = arg.Split(':');
                terminals.Rows.Add(int.Parse(pair[0]), pair[1]);
                terminalUsers[int.Parse(pair[0])] = NewUserTable();
            }
        }

        /// <summary>
        /// 127.0.0.1のTcpChannelでリモートオブジェクトを公開し、待ち受けを始めます。
        /// </summary>
        /// <param name="port">ポート番号</param>
        /// <param name="service">Remotingサービス名</param>
        public void Start(int port, string service)
        {
            Hashtable props = new Hashtable();
            props["port"] = port;
            props["bindTo"] = "127.0.0.1";
            props["authorizationModule"] = typeof(IdoorsAuthorizeRemotingConnection).AssemblyQualifiedName;
            ChannelServices.RegisterChannel(new TcpChannel(props, null, null), false);

            IdoorsRemotingObject remotingObject = new IdoorsRemotingObject();
            remotingObject.SendRequest += SendRequest;
            RemotingServices.Marshal(remotingObject, service);
            // 待ち受け中に呼び出しがなくてもリースが切れないよう更新し続けます
            new ClientSponsor().Register(remotingObject);
        }

        /// <summary>
        /// 受け取った状態ログ (ユーザーID, ステータス, コンピューター名, IPアドレス, 日時, 打鍵回数)
        /// </summary>
        public List<object[]> StatusLogs
        {
            get { return statusLogs; }
        }

        /// <summary>
        /// SendRequestイベントを処理し、要求を表示して応答を返します。
        /// </summary>
        public object[] SendRequest(object sender, SendRequestEventArgs e)
        {
            object[] args = new object[Math.Max(e.Length, 0)];
            for (int i = 0; i < args.Length; i++)
            {
                args[i] = e[i];
            }
            Console.WriteLine("[" + DateTime.Now + "] " + e.TerminalID + " " + e.Command + " " + string.Join(", ", args));
            lock (this)
            {
                return Answer(e.TerminalID, e.Command, args);
            }
        }

        private object[] Answer(int terminalId, string command, object[] args)
        {
            DataTable target = users;
            if (terminalId != 0 && !terminalUsers.TryGetValue(terminalId, out target))
            {
                return new object[] { ResponseStatus.TerminalNotFound };
            }
            switch (command)
            {
                case "GetControllers":
                    return new object[] { terminals.Copy() };
                case "GetIdoorsUserIDList":
                    return new object[] { users.DefaultView.ToTable(false, "UserID", "CardNo") };
                case "GetIdoorsUserData":
                    return new object[] { Find(users, args[0]) };
                case "GetUserData":
                    return new object[] { Find(target, args[0]), "0" };
                case "RegIdoorsUser":
                    Store(users, args);
                    return new object[] { true };
                case "RegUserData":
                    Store(target, args);
                    return new object[] { true, "0" };
                case "DeleteIdoorsUser":
                    Remove(users, args[0]);
                    return new object[] { true };
                case "DeleteUser":
                    Remove(target, args[0]);
                    return new object[] { true, "0" };
                case "InsertUserWinStatusLog":
                    statusLogs.Add(args);
                    return new object[] { true };
            }
            return new object[] { ResponseStatus.ServerError };
        }

        private static DataTable NewUserTable()
        {
            DataTable table = new DataTable();
            foreach (string name in Enum.GetNames(typeof(IdoorsUserColumn)))
            {
                table.Columns.Add(name, typeof(object));
            }
            return table;
        }

        private static DataTable Find(DataTable table, object userId)
        {
            DataTable found = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                if (row[0].ToString() == userId.ToString())
                {
                    found.ImportRow(row);
                }
            }
            return found;
        }

        private static void Store(DataTable table, object[] values)
        {
            Remove(table, values[0]);
            DataRow row = table.NewRow();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                row[i] = values[i] ?? DBNull.Value;
            }
            table.Rows.Add(row);
        }

        private static void Remove(DataTable table, object userId)
        {
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                if (table.Rows[i][0].ToString() == userId.ToString())
                {
                    table.Rows.RemoveAt(i);
                }
            }
        }
    }
}
