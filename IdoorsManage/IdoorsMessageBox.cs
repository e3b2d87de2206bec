/*
 * Wraps the Windows Forms MessageBox so callers choose a dialog by an IdoorsMessageBoxType instead
 * of by buttons and icon. Every overload ends in show(message, caption, type), which maps the type
 * to a button set and an icon and returns the user's DialogResult. Overloads without a caption use
 * the shared static default caption, and overloads without a type use OK. Caption reads that same
 * static field.
 */
using System.Windows.Forms;

namespace IdoorsManage
{
    /// <summary>
    /// メッセージボックスのクラス
    /// </summary>
    public static class IdoorsMessageBox
    {
        /// <summary>
        /// Static and not readonly, so any assignment changes the title of every later call that
        /// relies on the default caption, and also changes the value that Caption returns.
        /// </summary>
        private static string DEFAULT_CAPTION = "iDoors";
        /// <summary>
        /// メッセージボックスを表示します
        /// </summary>
        /// <param name="message">表示するメッセージ</param>
        /// <param name="type">メッセージボックスで表示する種類</param>
        /// <returns></returns>
        public static DialogResult show(string message, IdoorsMessageBoxType type)
        {
            return IdoorsMessageBox.show(message, DEFAULT_CAPTION, type);
        }
        /// <summary>
        /// メッセージボックスを表示します
        /// </summary>
        /// <param name="message">表示するメッセージ</param>
        /// <param name="caption">タイトル</param>
        /// <param name="type">メッセージボックスで表示する種類</param>
        /// <returns></returns>
        public static DialogResult show(string message, string caption, IdoorsMessageBoxType type)
        {
            // Starts from a plain OK box with no icon; each defined type in the switch then sets
            // both the buttons and the icon.
            MessageBoxButtons mbb = MessageBoxButtons.OK;
            MessageBoxIcon mbi = MessageBoxIcon.None;
            // Confirm and Question both give Yes/No buttons, so callers compare the result with
            // DialogResult.Yes. Error and Warning get the same Hand icon and differ only in name.
            switch (type)
            {
                case IdoorsMessageBoxType.OK:
                    mbb = MessageBoxButtons.OK;
                    mbi = MessageBoxIcon.Asterisk;
                    break;
                case IdoorsMessageBoxType.Confirm:
                    mbb = MessageBoxButtons.YesNo;
                    mbi = MessageBoxIcon.Question;
                    break;
                case IdoorsMessageBoxType.Error:
                    mbb = MessageBoxButtons.OK;
                    mbi = MessageBoxIcon.Hand;
                    break;
                case IdoorsMessageBoxType.Warning:
                    mbb = MessageBoxButtons.OK;
                    mbi = MessageBoxIcon.Hand;
                    break;
                case IdoorsMessageBoxType.Question:
                    mbb = MessageBoxButtons.YesNo;
                    mbi = MessageBoxIcon.Asterisk;
                    break;
                default:
                    DEFAULT_CAPTION = string.Empty;
                    mbb = MessageBoxButtons.OK;
                    mbi = MessageBoxIcon.None;
                break ;
            }

            return MessageBox.Show(message, caption, mbb, mbi);
        }
        /// <summary>
        /// メッセージボックスを表示します
        /// </summary>
        /// <param name="message">表示するメッセージ</param>
        /// <returns></returns>
        public static DialogResult show(string message)
        {
            // A message alone gets the OK type, that is an OK button and the Asterisk icon, under
            // the default caption.
            return show( message , IdoorsMessageBoxType.OK );
        }
        /// <summary>
        /// メッセージボックスを表示します
        /// </summary>
        /// <param name="message">表示するメッセージ</param>
        /// <param name="caption">タイトル</param>
        /// <returns></returns>
        public static DialogResult show(string message, string caption)
        {
            return show(message, caption, IdoorsMessageBoxType.OK);
        }

        /// <summary>
        /// デフォルトのメッセージボックスのタイトル部分の表示文字列を取得
        /// </summary>
        public static string Caption
        {
            get
            {
                return IdoorsMessageBox.DEFAULT_CAPTION;
            }
        }
    }
}
