/*
 * Fetches the iDoors user ID list through an IdoorsServerObject and keeps it as this list's
 * DataTable. get returns either that table or an IdoorsUserListResponse error value, so callers
 * must check the type of the result. ResponseMessage turns such a value into display text.
 */
using System.Data;

namespace IdoorsManage
{
    public class IdoorsUserList : IdoorsDataList
    {
        /// <summary>
        /// サーバ情報からユーザーリストクラスのインスタンスを取得
        /// </summary>
        /// <param name="server"></param>
        public IdoorsUserList(IdoorsServerObject server)
        {
            this.server = server;
        }

        /// <summary>
        /// ユーザーIDリストを取得する
        /// </summary>
        /// <returns></returns>
        public object get()
        {
            //サーバのインスタンスがnullだったらユーザー一覧取得不可
            if (this.server == null)
            {
                return IdoorsUserListResponse.IdoorsServerNotSet;
            }
            //取得してくる
            object[] data = this.server.GetIdoorsUserIDList(new object[] { "0" });

            //結果のチェック
            if (data[0].GetType() == typeof(ResponseStatus))
            {
                ResponseStatus status = (ResponseStatus)data[0];
                switch (status) {
                    // NoData is treated like NoIssue, so an empty user list yields an empty
                    // DataTable rather than an error; any other status returns GettingError and
                    // leaves DataTable unchanged.
                    case ResponseStatus.NoIssue:
                    case ResponseStatus.NoData:
                        break;
                    default:
                        return IdoorsUserListResponse.GettingError;
                }
                //データなし
                DataTable = new DataTable();
                return DataTable;
            }

            //取得したユーザーIDリストをデータテーブルに展開して返す
            DataTable = (DataTable)data[0];
            return DataTable;
        }
        
        /// <summary>
        /// レスポンスに対応するメッセージを取得します。
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static string ResponseMessage(IdoorsUserListResponse response)
        {
            // OK, and any value without a case, return an empty string.
            string message = string.Empty;
            switch (response)
            {
                case IdoorsUserListResponse.OK:
                    break;
                case IdoorsUserListResponse.GettingError:
                    message = "ユーザーの取得中にエラーが発生しました。";
                    break;
                case IdoorsUserListResponse.IdoorsServerNotSet:
                    message = "管理サーバー情報が設定されていません。";
                    break;
                case IdoorsUserListResponse.ConnectError:
                    // The message contains a CRLF line break, so it spans two lines when shown.
                    message = "管理サーバーに接続できませんでした。\r\n設定を確認してください。";
                    break;
            }
            return message;
        }
    }
}
