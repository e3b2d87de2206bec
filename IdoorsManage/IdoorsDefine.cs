using System;

namespace IdoorsManage
{
    /// <summary>
    /// OKボタン表示、OK,キャンセルボタン表示、Yes,No表示のタイプ選択
    /// </summary>
    public enum IdoorsMessageBoxType 
    {
        /// <summary>
        /// OKボタン表示
        /// </summary>
        OK = 0,
        /// <summary>
        /// OK,キャンセルボタン表示
        /// </summary>
        Confirm = 1,
        /// <summary>
        /// Yes,No表示
        /// </summary>
        Question = 2,
        /// <summary>
        /// エラーアイコン表示
        /// </summary>
        Error = 3,
        /// <summary>
        /// 警告表示
        /// </summary>
        Warning = 4
    }

    /// <summary>
    /// クライアントメソッドのレスポンスタイプ
    /// </summary>
    public enum IdoorsClientObjectResponse
    {
        /// <summary>
        /// 未設定
        /// </summary>
        Default = 0,
        /// <summary>
        /// OK
        /// </summary>
        OK = 1,
        /// <summary>
        /// 一部成功
        /// </summary>
        PartError = 2,
        /// <summary>
        /// 失敗
        /// </summary>
        Error = 3
    }

    /// <summary>
    /// ユーザー取得メソッドのレスポンスタイプ
    /// </summary>
    public enum IdoorsUserResponse
    {
        /// <summary>
        /// 正常取得
        /// </summary>
        OK = 0,
        /// <summary>
        /// 接続失敗
        /// </summary>
        ConnectError = 1,
        /// <summary>
        /// iDoorsユーザー未検出
        /// </summary>
        IdoorsUserNotFound = 2,
        /// <summary>
        /// iDoorsユーザー取得失敗
        /// </summary>
        IdoorsUserGetFailure = 3,
        /// <summary>
        /// ユーザー設定未取得
        /// </summary>
        NoSetUser = 4,
        /// <summary>
        /// ユーザー設定カラム未設定
        /// </summary>
        NoSetUserColumn = 5,
        /// <summary>
        /// iDoorsユーザー登録失敗
        /// </summary>
        IdoorsUserRegisterFailure = 6,
        /// <summary>
        /// ターミナルへのユーザー登録失敗
        /// </summary>
        TerminalUserRegisterFailure = 7,
        /// <summary>
        /// iDoorsユーザー削除失敗
        /// </summary>
        IdoorsUserDeleteFailure = 8,
        /// <summary>
        /// ターミナル個人情報削除失敗
        /// </summary>
        TerminalUserDeleteFailure = 9,
        /// <summary>
        /// カード番号重複
        /// </summary>
        CardNoDuplicate = 10,
        /// <summary>
        /// Members 11 and 12 have no description. Like the rest they are numbered explicitly, so
        /// new members belong after 12 to keep existing values unchanged.
        /// </summary>
        InsertSystemStatusLogFailure = 11,
        AuthenticationFailure = 12
    }

    /// <summary>
    /// ターミナルリスト取得メソッドのレスポンスタイプ
    /// </summary>
    public enum IdoorsTerminalListResponse
    {
        /// <summary>
        /// 取得
        /// </summary>
        OK = 0,
        /// <summary>
        /// iDoors管理サーバ設定未実施
        /// </summary>
        NoSetServer = 1,
        /// <summary>
        /// 接続失敗
        /// </summary>
        ConnectError = 2,
        /// <summary>
        /// ターミナル機器情報取得失敗
        /// </summary>
        GettingError = 3,
        /// <summary>
        /// 指定したシリアル番号が存在しない（検索）
        /// </summary>
        SerialNoNotFound = 4
    }

    /// <summary>
    /// ユーザー登録時のCSV一括登録再の列設定情報
    /// </summary>
    public enum IdoorsUserColumn
    {
        /// <summary>
        /// Values run from 0 to 24 without gaps, one per column of the bulk-registration CSV.
        /// Inserting or renumbering a member shifts every later value, so this order has to match
        /// the CSV column order.
        /// </summary>
        UserID = 0,
        Name = 1,
        CardNo = 2,
        OverWrite = 3,
        Type = 4,
        uStatus = 5,
        G1 = 6,
        G2 = 7,
        G3 = 8,
        G4 = 9,
        CheckExpire = 10,
        /// <summary>
        /// Start date, start time, end date and end time each take their own column, 11 to 14.
        /// </summary>
        ExpireDateStart = 11,
        TimeStart = 12,
        ExpireDateEnd = 13,
        TimeEnd = 14,
        uPassword = 15,
        ByPassTZ = 16,
        NameKana = 17,
        EnableIOManage = 18,
        RegTerminals = 19,
        Tel = 20,
        Mail1 = 21,
        Mail2 = 22,
        Message = 23,
        /// <summary>
        /// OpenContact is the last column, 24, so a full row has 25 columns.
        /// </summary>
        OpenContact = 24
    }

    /// <summary>
    /// iDoorsユーザー取得メソッドのレスポンスタイプ
    /// </summary>
    public enum IdoorsUserListResponse
    {
        /// <summary>
        /// 取得
        /// </summary>
        OK = 0,
        /// <summary>
        /// iDoors管理サーバ設定未実施
        /// </summary>
        IdoorsServerNotSet = 1,
        /// <summary>
        /// 接続失敗
        /// </summary>
        ConnectError = 2,
        /// <summary>
        /// 取得失敗
        /// </summary>
        GettingError = 3
    }

    /// <summary>
    /// ログファイルの種類
    /// 普通のログとCSVログを選択できます
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// 普通のログを出力します
        /// </summary>
        Normal = 0,
        /// <summary>
        /// csv形式でログを出力します
        /// </summary>
        Csv = 1
    }

    /// <summary>
    /// ターミナルおよびiDoorsユーザーのWiegand出力ステータス
    /// </summary>
    public enum IdoorsUserWinStatus
    {
        /// <summary>
        /// Wiegand出力停止中
        /// </summary>
        OFF = 0,
        /// <summary>
        /// Wiegand出力中
        /// </summary>
        ON = 1,
        /// <summary>
        /// 未判別
        /// </summary>
        Default = 2,
        /// <summary>
        /// 取得失敗
        /// </summary>
        Error = -1
    }
}
