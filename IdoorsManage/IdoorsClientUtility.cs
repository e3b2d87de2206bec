/*
 * Shared stateless helpers for the client: a numeric check, a lookup from a server ResponseStatus
 * to a Japanese message, and conversions of card number strings. The two MIFARE fields tie the
 * card methods together. An 8-character number is a raw card number that gets the 8-zero prefix. A
 * longer value whose first 8 characters match that prefix counts as already converted.
 */
using System;
using System.Windows.Forms;

namespace IdoorsManage
{
    /// <summary>
    /// クライアントを操作する電算ユーティリティクラス
    /// </summary>
    public static class IdoorsClientUtility
    {
        /// <summary>
        /// Both fields are public, static and not readonly, so any assignment changes the behaviour
        /// of every card method below.
        /// </summary>
        public static int MIFARE_CARD_NO_LENGTH = 8;
        public static string MIFARE_CARD_NO_HEAD_STRING = "00000000";

        /// <summary>
        /// 受け取った文字列が数値か判定する
        /// </summary>
        /// <param name="stTarget">判定対象の文字列</param>
        /// <returns>数値の場合はTrueを返します</returns>
        public static bool IsNumeric(string stTarget)
        {
            double result;
            // NumberStyles.Any with a null provider parses with the current culture, so signs,
            // separators, currency symbols and exponents pass; a null or empty string returns
            // false instead of throwing.
            return double.TryParse(stTarget, System.Globalization.NumberStyles.Any, null, out result);
        }

        /// <summary>
        /// iDoosResponseのResponseStatusコードの説明文字列が返却されます
        /// </summary>
        /// <returns>結果ステータスの説明文字列</returns>
        public static string IdoorsGetMessage(ResponseStatus status)
        {
            // A status not listed below leaves the message empty, so callers get string.Empty
            // rather than an error.
            string message = string.Empty;
            switch (status)
            {
                //正常に成功
                case ResponseStatus.NoIssue: message = "正常に処理が完了しました。"; break;
                //管理サーバーの処理結果配列に情報がない場合
                case ResponseStatus.NoLength: message = "管理サーバーの処理結果配列に情報がありません。"; break;
                //管理サーバーの処理結果にObjectがnull
                case ResponseStatus.ObjectIsNull: message = "ObjectNull"; break;
                //管理サーバーでSystemExceptionが発生
                case ResponseStatus.ServerError: message = "管理サーバーでエラーが発生しました。"; break;
                //管理サーバーでSQLExceptionが発生
                case ResponseStatus.SqlError: message = "管理サーバーでSQLエラーが発生しました。"; break;
                //ターミナルが存在しない場合
                case ResponseStatus.TerminalNotFound: message = "ターミナルが見つかりませんでした。"; break;
            }
            return message;
        }

        /// <summary>
        /// 8桁のカード番号の先頭に「00000000」を付ける
        /// 例)「12345678」→「0000000012345678」
        /// </summary>
        /// <param name="cardno">カード番号</param>
        /// <returns>コントローラ側から取得したiDoorsユーザーのカード番号</returns>
        public static string ConvertControllerMifareCardNo(string cardno)
        {
            // Only exactly 8 characters are prefixed, so "12345678" becomes "0000000012345678";
            // other lengths come back unchanged, and a null cardno throws.
            if (cardno.Length == MIFARE_CARD_NO_LENGTH)
            {
                cardno = MIFARE_CARD_NO_HEAD_STRING + cardno;
            }
            return cardno;
        }

        /// <summary>
        /// MiFare化カード申請のカード番号を変換します
        /// 例)「00123456」→「0000000056341200」
        /// </summary>
        /// <param name="cardno">カード番号</param>
        /// <returns>iDoorsから取得したMiFareカードのカード番号</returns>
        public static string ConvertMifareCardNo(string cardno)
        {
            string result = cardno;

            // The four two-character pairs are written in reverse order and the prefix put in
            // front, so for "00123456" the pairs 00,12,34,56 become "0000000056341200".
            if (cardno.Length == MIFARE_CARD_NO_LENGTH)
            {
                result = MIFARE_CARD_NO_HEAD_STRING + 
                    cardno.Substring(6, 2) +
                    cardno.Substring(4, 2) +
                    cardno.Substring(2, 2) +
                    cardno.Substring(0, 2);
            }

            return result;
        }

        /// <summary>
        /// カードがMifareカードかを返します
        /// </summary>
        /// <param name="cardno">カード番号</param>
        /// <returns>MIFAREの場合はtrue</returns>
        public static bool IsMifare(string cardno)
        {
            try
            {
                // An 8-character number short-circuits to true. Otherwise the first 8 characters
                // must equal the prefix. A shorter string makes Substring throw and null makes
                // Length throw, and the catch turns both into false, so "123" gives false.
                return cardno.Length == MIFARE_CARD_NO_LENGTH || cardno.Substring(0, MIFARE_CARD_NO_LENGTH) == MIFARE_CARD_NO_HEAD_STRING;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
