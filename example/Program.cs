/*
 * Runs one pass against an iDoors server: lists terminals, checks a card number, registers a user,
 * then reads that user back. One server object is passed to every call. Any failed step prints its
 * response message and stops the run.
 */
using System;
using System.Data;
using IdoorsManage;

namespace IdoorsManageExample
{
    /// <summary>
    /// 使用例: ターミナル一覧、カード番号の照合、ユーザー登録、登録内容の読み込み
    /// 引数: ホスト ポート番号 サービス名 ユーザーID 名前 カード番号 シリアル番号[,シリアル番号...]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Arguments 0 to 2 give host, port and service name. Non-numeric port or user ID makes
            // int.Parse throw, and missing arguments throw on indexing.
            IdoorsServerObject server = new IdoorsServerObject(args[0], int.Parse(args[1]), args[2]);
            int userId = int.Parse(args[3]);

            // get returns either a DataTable of terminals or an IdoorsTerminalListResponse; the
            // type test picks the error path.
            object terminals = new IdoorsTerminalList(server).get();
            if (terminals is IdoorsTerminalListResponse)
            {
                Console.WriteLine(IdoorsTerminalList.ResponseMessage((IdoorsTerminalListResponse)terminals));
                return;
            }
            foreach (DataRow row in ((DataTable)terminals).Rows)
            {
                Console.WriteLine("ターミナル " + row[0] + " : " + row[1]);
            }

            IdoorsUser user = new IdoorsUser(userId, server);
            // The check uses the converted card number, while registration below stores args[5] as
            // given. Only a result of IdoorsUserResponse.OK lets the run reach registration.
            object check = user.CheckCardNo(IdoorsClientUtility.ConvertControllerMifareCardNo(args[5]));
            if (check is IdoorsUserListResponse)
            {
                Console.WriteLine(IdoorsUserList.ResponseMessage((IdoorsUserListResponse)check));
                return;
            }
            if ((IdoorsUserResponse)check != IdoorsUserResponse.OK)
            {
                Console.WriteLine(IdoorsUser.ResponseMessage((IdoorsUserResponse)check));
                return;
            }

            // Each value set here stays on this same user object until register sends it.
            user.set(IdoorsUserColumn.UserID, userId);
            user.set(IdoorsUserColumn.Name, args[4]);
            user.set(IdoorsUserColumn.CardNo, args[5]);
            user.set(IdoorsUserColumn.uPassword, "0000");
            user.set(IdoorsUserColumn.RegTerminals, args[6]);
            IdoorsUserResponse response = user.register();
            foreach (string log in user.LogStringArray)
            {
                Console.WriteLine(log);
            }
            Console.WriteLine(IdoorsUser.ResponseMessage(response));

            // A new object is loaded by user ID, so the printout shows what the server stored. The
            // fields are printed even when the load response is not OK.
            IdoorsUser stored = new IdoorsUser(server);
            Console.WriteLine(IdoorsUser.ResponseMessage(stored.SetIdoorsUserData(userId)));
            Console.WriteLine("ユーザー " + stored.get(IdoorsUserColumn.UserID) + " " + stored.get(IdoorsUserColumn.Name)
                + " カード " + stored.get(IdoorsUserColumn.CardNo) + " ターミナル " + stored.get(IdoorsUserColumn.RegTerminals));
        }
    }
}
