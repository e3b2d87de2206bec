/*
 * Fetches the terminal list from the management server and resolves a terminal's serial number to
 * its terminal number. get() calls the server and turns a missing server, an exception or an error
 * status into an IdoorsTerminalListResponse; otherwise it stores and returns a DataTable.
 * getTerminalNo() calls get() and scans that table. Both methods return object, so callers test
 * the result's type against the response enum before casting. ResponseMessage turns a response
 * into text the user can read.
 */
using System;
using System.Data;

namespace IdoorsManage
{
    public class IdoorsTerminalList : IdoorsDataList
    {
        /// <summary>
        /// ターミナルリストを取得するクラスをインスタンス化します
        /// </summary>
        public IdoorsTerminalList(IdoorsServerObject server)
        {
            this.server = server;
        }

        /// <summary>
        /// リストを取得する
        /// </summary>
        /// <returns>データが取れたらDataTable、エラーならResponse</returns>
		public object get()
        {
            // ターミナルIDの取得
            object[] result;
            // A null server is reported as NoSetServer without contacting anything.
            if (server == null)
            {
                return IdoorsTerminalListResponse.NoSetServer;
            }
            try
            {
                // Any exception from this call, not only a socket error, is reported as
                // ConnectError.
                result = server.GetTerminals();
            }
            catch (Exception)
            {
                return IdoorsTerminalListResponse.ConnectError;
            }
			// The server reports a status by putting a ResponseStatus in the first slot instead of
			// a table. NoIssue and NoData fall through and give an empty table; every other status
			// becomes GettingError.
			if (result[0].GetType() == typeof(ResponseStatus))
			{
                switch ((ResponseStatus)result[0])
                {
                    case ResponseStatus.NoIssue:
                        break;
                    case ResponseStatus.NoData:
                        break;
                    case ResponseStatus.NoServer:
                        return IdoorsTerminalListResponse.GettingError;
                    case ResponseStatus.ServerError:
                        return IdoorsTerminalListResponse.GettingError;
                    case ResponseStatus.ConnectError:
                    default:
                        return IdoorsTerminalListResponse.GettingError;
				}
                // データなし
                DataTable = new DataTable();
                return this.DataTable;
			}
            // Each successful call replaces the stored DataTable with the fresh result.
            DataTable = (DataTable)result[0];
			return this.DataTable;
		}

        /// <summary>
        /// IdoorsTerminalListResponseのレスポンスメッセージを返します。
        /// </summary>
        /// <param name="response">IdoorsTerminalListResponse</param>
        /// <returns>レスポンスメッセージ</returns>
        public static string ResponseMessage(IdoorsTerminalListResponse response)
        {
            string rtString = string.Empty;
            // OK maps to an empty string, not a message. A value outside the listed cases throws
            // instead of returning text.
            switch (response)
            {
                case IdoorsTerminalListResponse.OK:
                    break;
                case IdoorsTerminalListResponse.GettingError:
                    rtString = "ターミナルの取得中にエラーが発生しました。";
                    break;
                case IdoorsTerminalListResponse.NoSetServer:
                    rtString = "管理サーバー情報が設定されていません。";
                    break;
                case IdoorsTerminalListResponse.ConnectError:
                    rtString = "管理サーバーに接続できませんでした。";
                    break;
                case IdoorsTerminalListResponse.SerialNoNotFound:
                    rtString = "ターミナルが見つかりませんでした。";
                    break;
                default:
                    throw new Exception("IdoorsTerminalListResponse列挙体に定義されていない値です。( " + response.ToString() + " )");
            }
            return rtString;
        }
        
        /// <summary>
        /// シリアル番号でターミナル番号を返します
        /// </summary>
        /// <param name="serialNo">string</param>
        /// <returns>int: ターミナル番号</returns>
        public object getTerminalNo(string serialNo)
        {
            // Every lookup calls get() and so fetches the whole list from the server again, which
            // means a loop over several serials makes one server call per serial.
            object terminfo = this.get();
            if (terminfo.GetType() == typeof(IdoorsTerminalListResponse))
            {
                return terminfo;
            }

            DataTable dt = (DataTable)terminfo;
            foreach (DataRow dr in dt.Rows)
            {
                // Column 0 holds the terminal number and column 1 the serial. The first row whose
                // serial matches exactly wins: a row (5, "X1") looked up with "X1" returns the int
                // 5.
                string tnum = dr[0].ToString();
                string tserial = dr[1].ToString();

                if (serialNo == tserial)
                {
						return int.Parse( tnum );
                }
            }

            // A serial with no matching row is reported through the response enum, not as null or
            // -1.
            return IdoorsTerminalListResponse.SerialNoNotFound;
        }
    }
}
