/*
 * Base holder that pairs a server connection object with the DataTable fetched through it; both
 * start null and subclasses such as IdoorsUserList set them.
 */
using System.Data;

namespace IdoorsManage
{
    public class IdoorsDataList
    {
        protected IdoorsServerObject server = null;
        protected DataTable table = null;
        
        /// <summary>
        /// Leaves both fields null; IdoorsUserList implicitly runs this constructor before it
        /// stores its own server.
        /// </summary>
        public IdoorsDataList()
        {
        }

        /// <summary>
        /// サーバ情報からIDリストクラスのインスタンスを取得
        /// </summary>
        /// <param name="server"></param>
        public IdoorsDataList(IdoorsServerObject server)
        {
            this.server = server;
        }

        /// <summary>
        /// データテーブルを取得/セットします
        /// </summary>
        public DataTable DataTable {
            get { return this.table; }
            set { this.table = value; }
        }

        public IdoorsServerObject Server
        {
            get { return this.server; }
            set { this.server = value; }
        }
    }
}
