using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using IdoorsManage;
using IdoorsServer;
using Xunit;

namespace IdoorsManage.Tests
{
    /// <summary>
    /// テストプロセス内の代役管理サーバーへTCPで接続する機能のテスト
    /// </summary>
    public class ServerJobTests
    {
        private static readonly IdoorsServerStandIn standIn = new IdoorsServerStandIn(new[] { "1:T001", "2:T002" });
        private static readonly IdoorsServerObject server = new IdoorsServerObject("127.0.0.1", FreePort(), "IdoorsManage");

        static ServerJobTests()
        {
            // Static field initializers run in textual order before this body, so standIn and
            // server, with its port, already exist here.
            standIn.Start(server.Port, server.Service);
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// 同じチャネルに別のサービス名で、指定した応答を返すリモートオブジェクトを公開します
        /// </summary>
        private static IdoorsServerObject Serve(string service, SendRequestEventHandler handler)
        {
            IdoorsRemotingObject remotingObject = new IdoorsRemotingObject();
            remotingObject.SendRequest += handler;
            // This publishes on the channel the static constructor registered, so the returned
            // object reuses server.Port with the new service name.
            RemotingServices.Marshal(remotingObject, service);
            return new IdoorsServerObject("127.0.0.1", server.Port, service);
        }

        private static IdoorsUser NewUser(int userId, string cardNo, string terminals, IdoorsServerObject through = null)
        {
            IdoorsUser user = new IdoorsUser(userId, through ?? server);
            user.set(IdoorsUserColumn.UserID, userId);
            user.set(IdoorsUserColumn.Name, "Tanaka");
            user.set(IdoorsUserColumn.CardNo, cardNo);
            user.set(IdoorsUserColumn.uPassword, "1234");
            user.set(IdoorsUserColumn.RegTerminals, terminals);
            return user;
        }

        private static IdoorsUser Stored(int userId)
        {
            IdoorsUser stored = new IdoorsUser(server);
            Assert.Equal(IdoorsUserResponse.OK, stored.SetIdoorsUserData(userId));
            return stored;
        }

        private static int CopiesOnTerminal(int terminalNo, int userId)
        {
            // GetUserData replies with the matching rows as a DataTable in its first element, so
            // for one user on one terminal the count is 0 or 1.
            return ((DataTable)server.GetUserData(terminalNo, new object[] { userId })[0]).Rows.Count;
        }

        [Fact]
        public void TerminalsAreListedAndFoundBySerial()
        {
            Assert.True(server.checkSetting());
            IdoorsTerminalList terminals = new IdoorsTerminalList(server);
            DataTable table = (DataTable)terminals.get();
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("T002", table.Rows[1][1]);
            Assert.Equal(2, terminals.getTerminalNo("T002"));
            Assert.Equal(IdoorsTerminalListResponse.SerialNoNotFound, terminals.getTerminalNo("T009"));

            // A NoData reply gives an empty table rather than an error, so a serial lookup is
            // still SerialNoNotFound; an SqlError reply makes get return GettingError instead of a
            // table.
            IdoorsTerminalList none = new IdoorsTerminalList(Serve("NoTerminals", (s, e) => new object[] { ResponseStatus.NoData }));
            Assert.Empty(((DataTable)none.get()).Rows);
            Assert.Equal(IdoorsTerminalListResponse.SerialNoNotFound, none.getTerminalNo("T001"));
            IdoorsServerObject failing = Serve("SqlError", (s, e) => new object[] { ResponseStatus.SqlError });
            Assert.Equal(IdoorsTerminalListResponse.GettingError, new IdoorsTerminalList(failing).get());
        }

        [Fact]
        public void RegisterPutsTheUserOnTheServerAndOnItsTerminals()
        {
            IdoorsUser user = NewUser(201, "0000000000000201", "T001,T002");
            Assert.Equal(IdoorsUserResponse.OK, user.register());
            // Default means no part failed; compare with PartError in the update test.
            Assert.Equal(IdoorsClientObjectResponse.Default, user.Response);
            Assert.Contains("ユーザーID 201 のユーザー情報登録", (string)user.LogStringArray[0]);

            IdoorsUser stored = Stored(201);
            Assert.True(stored.isData());
            Assert.Equal("Tanaka", stored.get(IdoorsUserColumn.Name));
            Assert.Equal("T001,T002", stored.get(IdoorsUserColumn.RegTerminals));
            // ExpireDateStart and Tel were never set, yet they come back as today and as an empty
            // string.
            Assert.Equal(DateTime.Today, stored.get(IdoorsUserColumn.ExpireDateStart));
            Assert.Equal(string.Empty, stored.get(IdoorsUserColumn.Tel));

            DataTable list = (DataTable)new IdoorsUserList(server).get();
            Assert.Contains(list.Rows.Cast<DataRow>(), row => row[0].Equals(201) && row[1].Equals("0000000000000201"));
            Assert.Equal(1, CopiesOnTerminal(1, 201));
            Assert.Equal(1, CopiesOnTerminal(2, 201));
        }

        [Fact]
        public void UpdateMovesTheUserAndCarriesOverPasswordAndContact()
        {
            IdoorsUser user = NewUser(202, "0000000000000202", "T001");
            user.set(IdoorsUserColumn.Tel, "03-0000-0202");
            Assert.Equal(IdoorsUserResponse.OK, user.register());

            IdoorsUser changed = NewUser(202, "0000000000000202", "T002");
            changed.set(IdoorsUserColumn.Name, "Tanaka Taro");
            // An empty password on update keeps the stored one, and Tel, which is not set on
            // changed, keeps its stored value too.
            changed.set(IdoorsUserColumn.uPassword, string.Empty);
            Assert.Equal(IdoorsUserResponse.OK, changed.update());

            IdoorsUser stored = Stored(202);
            Assert.Equal("Tanaka Taro", stored.get(IdoorsUserColumn.Name));
            Assert.Equal("1234", stored.get(IdoorsUserColumn.uPassword));
            Assert.Equal("03-0000-0202", stored.get(IdoorsUserColumn.Tel));
            Assert.Equal("T002", stored.get(IdoorsUserColumn.RegTerminals));
            // Moving from T001 to T002 removes the copy on terminal 1 and adds one on terminal 2.
            Assert.Equal(0, CopiesOnTerminal(1, 202));
            Assert.Equal(1, CopiesOnTerminal(2, 202));

            IdoorsUser kept = NewUser(202, "0000000000000202", "T001", Serve("DeleteFails", (s, e) =>
                e.Command == "DeleteUser" && e.TerminalID == 2 ? new object[] { true, "1" } : standIn.SendRequest(s, e)));
            Assert.Equal(IdoorsUserResponse.OK, kept.update());
            // The update still returns OK but reports PartError. The user stays listed on T002 as
            // well as T001, because the delete there failed.
            Assert.Equal(IdoorsClientObjectResponse.PartError, kept.Response);
            Assert.Equal("T001,T002", Stored(202).get(IdoorsUserColumn.RegTerminals));

            // An empty terminal list takes the user off every terminal while Stored still finds it
            // on the server.
            changed.set(IdoorsUserColumn.RegTerminals, string.Empty);
            Assert.Equal(IdoorsUserResponse.OK, changed.update());
            Assert.Equal(string.Empty, Stored(202).get(IdoorsUserColumn.RegTerminals));
            Assert.Equal(0, CopiesOnTerminal(1, 202) + CopiesOnTerminal(2, 202));
        }

        [Fact]
        public void DeleteRemovesTheUserFromItsTerminalsAndTheServer()
        {
            Assert.Equal(IdoorsUserResponse.OK, NewUser(203, "0000000000000203", "T001,T002").register());

            // Only the ID is given, yet both terminals from the stored RegTerminals are cleared.
            Assert.Equal(IdoorsUserResponse.OK, new IdoorsUser(203, server).delete());
            Assert.Equal(IdoorsUserResponse.IdoorsUserNotFound, new IdoorsUser(server).SetIdoorsUserData(203));
            Assert.Equal(0, CopiesOnTerminal(1, 203));
            Assert.Equal(0, CopiesOnTerminal(2, 203));
        }

        [Fact]
        public void CardCheckFindsAControllerCardOnceRegistered()
        {
            IdoorsUser user = NewUser(204, "87654321", "T001");
            Assert.Equal(IdoorsUserResponse.OK, user.CheckCardNo("0000000087654321"));
            Assert.Equal(IdoorsUserResponse.OK, user.register());
            // The zero-padded sixteen-digit form matches the stored eight-digit card, so both
            // forms count as one card.
            Assert.Equal(IdoorsUserResponse.CardNoDuplicate, new IdoorsUser(server).CheckCardNo("0000000087654321"));
            // A NoData reply, meaning no users at all, counts as no duplicate.
            IdoorsServerObject noUsers = Serve("NoUsers", (s, e) => new object[] { ResponseStatus.NoData });
            Assert.Equal(IdoorsUserResponse.OK, new IdoorsUser(noUsers).CheckCardNo("0000000087654321"));
        }

        [Fact]
        public void AuthenticationComparesTheStoredPassword()
        {
            Assert.Equal(IdoorsUserResponse.OK, NewUser(205, "0000000000000205", "T001").register());

            IdoorsUser user = new IdoorsUser(server);
            // Success also keeps user 205 loaded, so the one-argument call below checks its
            // password against that user.
            Assert.Equal(IdoorsUserResponse.OK, user.Authentication(205, "1234"));
            Assert.Equal(IdoorsUserResponse.AuthenticationFailure, user.Authentication("4321"));
            Assert.Equal(IdoorsUserResponse.AuthenticationFailure, user.Authentication(205, "4321"));
            Assert.Equal(IdoorsUserResponse.IdoorsUserNotFound, user.Authentication(295, "1234"));
            // With no user loaded, the one-argument form has nothing to compare against.
            Assert.Equal(IdoorsUserResponse.NoSetUser, new IdoorsUser(server).Authentication("1234"));
        }

        [Fact]
        public void StatusLogReachesTheServerOnlyWithTheRightPassword()
        {
            Assert.Equal(IdoorsUserResponse.OK, NewUser(206, "0000000000000206", "T001").register());
            DateTime when = new DateTime(2026, 12, 11, 9, 30, 0);
            IdoorsUser user = new IdoorsUser(server);

            Assert.Equal(IdoorsUserResponse.OK, user.InsertSystemStatusLog(206, "1234", 1, "PC-206", "192.0.2.6", 42, when));
            Assert.Equal(new object[] { 206, (byte)1, "PC-206", "192.0.2.6", when, 42L }, standIn.StatusLogs.Last());

            int count = standIn.StatusLogs.Count;
            // This call leaves out the time. The wrong password is refused before anything is
            // sent, so the log count does not change.
            Assert.Equal(IdoorsUserResponse.AuthenticationFailure, user.InsertSystemStatusLog(206, "4321", 1, "PC-206", "192.0.2.6", 43));
            Assert.Equal(count, standIn.StatusLogs.Count);
        }

        [Fact]
        public void NoServerOrNothingListeningIsReported()
        {
            Assert.Equal(IdoorsTerminalListResponse.NoSetServer, new IdoorsTerminalList(null).get());
            Assert.Equal(IdoorsUserListResponse.IdoorsServerNotSet, new IdoorsUserList(null).get());
            // A port that was just released has nothing listening, so get reports ConnectError.
            IdoorsServerObject nowhere = new IdoorsServerObject("127.0.0.1", FreePort(), "IdoorsManage");
            Assert.Equal(IdoorsTerminalListResponse.ConnectError, new IdoorsTerminalList(nowhere).get());
        }

        [Fact]
        public void UnknownSerialsAndUsersAreReported()
        {
            IdoorsUser user = NewUser(207, "0000000000000207", "T001,T009");
            // An unknown serial does not fail registration: it adds a log line ending in the
            // terminal-not-found message and is dropped from RegTerminals.
            Assert.Equal(IdoorsUserResponse.OK, user.register());
            Assert.Contains(user.LogStringArray.Cast<string>(), log => log.EndsWith("ターミナルが見つかりませんでした。"));
            Assert.Equal("T001", Stored(207).get(IdoorsUserColumn.RegTerminals));

            IdoorsUser unknown = new IdoorsUser(server);
            // On a user with no data, get returns NoSetUser in place of a value, and delete does
            // the same.
            Assert.Equal(IdoorsUserResponse.NoSetUser, unknown.get(IdoorsUserColumn.Name));
            Assert.Equal(IdoorsUserResponse.IdoorsUserNotFound, unknown.SetIdoorsUserData(297));
            Assert.Equal(IdoorsUserResponse.NoSetUser, new IdoorsUser(server).delete());
        }
    }
}
