/*
 * Appends text to one file whose path is fixed at construction. Each WriteLine or Write call opens
 * the file in append mode with the default encoding, writes, flushes and closes it in finally. No
 * handle stays open between calls, and the file is created if absent. Exceptions from opening or
 * writing reach the caller.
 */
using System;
using System.Text;
using System.IO;

namespace IdoorsManage
{
    /// <summary>
    /// ファイルロガー
    /// </summary>
    public class Logger
    {
        private string path;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="path">保存パス</param>
        public Logger(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// ログファイルに文字列を保存します
        /// </summary>
        /// <param name="log">出力文字列</param>
        public void WriteLine(string log)
        {
            System.IO.StreamWriter file = null;
            try
            {
                // The true argument selects append, so earlier content is kept; this method adds a
                // line terminator while Write below does not.
                file = new StreamWriter(path, true, System.Text.Encoding.Default);
                file.WriteLine(log);
                file.Flush();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The file stays null if the constructor threw, so this check keeps Close from
                // replacing that exception with a NullReferenceException.
                if (file != null) file.Close();
            }
        }

        /// <summary>
        /// ログファイルに文字列を保存します
        /// </summary>
        /// <param name="log">出力文字列</param>
        public void Write(string log)
        {
            System.IO.StreamWriter file = null;
            try
            {
                file = new StreamWriter(path, true, System.Text.Encoding.Default);
                file.Write(log);
                file.Flush();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (file != null) file.Close();
            }
        }

        /// <summary>
        /// ファイルパスゲッター
        /// </summary>
        public string FilePath
        {
            get { return path; }
        }
    }
    
}
