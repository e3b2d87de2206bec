/*
 * Holds one user record: it loads the user's row from the management server into a table keyed by
 * column, exposes it through get and set, and writes it back to the server and to each terminal.
 * register() first stores the user on the management server with an empty terminal list. It then
 * sends the full record to every terminal in RegTerminals, removes the user from terminals dropped
 * on update, and finally stores the terminals that actually took the record. delete() removes the
 * user from each terminal, and from the server only if every removal succeeds. Progress and
 * failures go to the inherited log strings and Response.
 */
using System;
using System.Net.Sockets;
using System.Data;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting;
using System.Collections;
namespace IdoorsManage
{
    public class IdoorsUser : IdoorsClientObject
    {
        private IdoorsServerObject server;
        /// <summary>
        /// Keyed by the IdoorsUserColumn name. It stays null until SetIdoorsUserData or set stores
        /// a value, and get and isData treat that null as meaning no user.
        /// </summary>
        private Hashtable data;

        /// <summary>
        /// ユーザーオブジェクトを生成します。
        /// </summary>
        /// <param name="server">IdoorsServerObjectインスタンス</param>
        public IdoorsUser(IdoorsServerObject server)
            : this(-1, server) { }

        /// <summary>
        /// -1 means no id; delete and Authentication(string) refuse to run with it. Loading by id
        /// replaces this field, but set(UserID, ...) leaves it unchanged.
        /// </summary>
        private int userId = -1;
        /// <summary>
        /// ユーザーオブジェクトを生成します。
        /// </summary>
        /// <param name="server">IdoorsServerObjectインスタンス</param>
        /// <param name="userId">ユーザーID</param>
        public IdoorsUser(int userId, IdoorsServerObject server)
        {
            this.userId = userId;
            this.server = server;
        }


        /// <summary>
        /// ユーザーデータを取得して、オブジェクトに保存します。
        /// </summary>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse SetIdoorsUserData(int userId)
        {
            // Replaces the stored id before loading, so later update() and delete() calls act on
            // this id.
            this.userId = userId;
            return SetIdoorsUserData();
        }
        /// <summary>
        /// ユーザーデータを取得して、オブジェクトに保存します。
        /// </summary>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse SetIdoorsUserData()
        {
            object[] objs;
            try
            {
                objs = server.GetIdoorsUserData(new object[] { userId });

                if (objs == null)
                {
                    // A null reply goes through the same catch as a socket failure, so both become
                    // ConnectError; exceptions of other types propagate to the caller.
                    throw new SocketException();
                }
                else if (objs[0].GetType() == typeof(ResponseStatus))
                {
                    // A status instead of a table means the server failed the query.
                    return IdoorsUserResponse.IdoorsUserGetFailure;
                }
            }
            catch (SocketException)
            {
                return IdoorsUserResponse.ConnectError;
            }

            DataTable dt = (DataTable)objs[0];
            DataRowCollection rows = dt.Rows;
            // Only the first row is used. An empty table leaves data untouched and reports
            // IdoorsUserNotFound.
            if (rows.Count <= 0)
            {
                return IdoorsUserResponse.IdoorsUserNotFound;
            }

            // SetData reads each value at the enum's numeric value, so IdoorsUserColumn must list
            // the columns in the same order as the server's row. Values already in data under
            // other keys are kept.
            object[] obj = rows[0].ItemArray;

            SetData(obj, IdoorsUserColumn.UserID);
            SetData(obj, IdoorsUserColumn.Name);
            SetData(obj, IdoorsUserColumn.CardNo);
            SetData(obj, IdoorsUserColumn.G1);
            SetData(obj, IdoorsUserColumn.G2);
            SetData(obj, IdoorsUserColumn.G3);
            SetData(obj, IdoorsUserColumn.G4);
            SetData(obj, IdoorsUserColumn.ByPassTZ);
            SetData(obj, IdoorsUserColumn.CheckExpire);
            SetData(obj, IdoorsUserColumn.ExpireDateStart);
            SetData(obj, IdoorsUserColumn.TimeStart);
            SetData(obj, IdoorsUserColumn.ExpireDateEnd);
            SetData(obj, IdoorsUserColumn.TimeEnd);
            SetData(obj, IdoorsUserColumn.Type);
            SetData(obj, IdoorsUserColumn.uPassword);
            SetData(obj, IdoorsUserColumn.uStatus);
            SetData(obj, IdoorsUserColumn.NameKana);
            SetData(obj, IdoorsUserColumn.EnableIOManage);
            SetData(obj, IdoorsUserColumn.RegTerminals);
            SetData(obj, IdoorsUserColumn.Tel);
            SetData(obj, IdoorsUserColumn.Mail1);
            SetData(obj, IdoorsUserColumn.Mail2);
            SetData(obj, IdoorsUserColumn.Message);
            SetData(obj, IdoorsUserColumn.OpenContact);
            return IdoorsUserResponse.OK;
        }

        /// <summary>
        /// 指定した項目の属性を返します。
        /// </summary>
        /// <param name="column">列挙型IdoorsUserColumn</param>
        /// <returns>object型</returns>
        public object get(IdoorsUserColumn column)
        {
            object obj;

            // Before any load or set, callers get the NoSetUser response instead of a value, so
            // they must check the type before using the result.
            if (data == null)
            {
                return IdoorsUserResponse.NoSetUser;
            }

            // A column that was never stored gives null from the Hashtable indexer, not DBNull,
            // and so skips the defaults below.
            obj = data[column.ToString()];

            // Database nulls become usable defaults: today's date for both expiry dates, the
            // current time as a short-time string for both times, "0000" for the password, empty
            // strings for terminals and contact fields, and false for OpenContact. Other columns
            // return DBNull unchanged.
            if (obj == DBNull.Value)
            {
                switch (column)
                {
                    case IdoorsUserColumn.ExpireDateStart:
                        obj = DateTime.Today; break;
                    case IdoorsUserColumn.TimeStart:
                        obj = DateTime.Now.ToString("t"); break;
                    case IdoorsUserColumn.ExpireDateEnd:
                        obj = DateTime.Today; break;
                    case IdoorsUserColumn.TimeEnd:
                        obj = DateTime.Now.ToString("t"); break;
                    case IdoorsUserColumn.uPassword:
                        obj = "0000"; break;
                    case IdoorsUserColumn.RegTerminals:
                    case IdoorsUserColumn.Tel:
                    case IdoorsUserColumn.Mail1:
                    case IdoorsUserColumn.Mail2:
                    case IdoorsUserColumn.Message:
                        obj = string.Empty; break;
                    case IdoorsUserColumn.OpenContact:
                        obj = false; break;
                }
            }
            return obj;
        }

        /// <summary>
        /// 指定した項目に指定した値を設定します
        /// </summary>
        /// <param name="column">列挙型IdoorsUserColumn</param>
        /// <param name="value">object</param>
        public void set(IdoorsUserColumn column, object value)
        {
            // Lets a caller build a new user with set() alone, without loading first.
            if (data == null)
            {
                data = new Hashtable();
            }
            // Overwrites any loaded value; nothing reaches the server until register or update
            // runs.
            data[column.ToString()] = value;
        }

        /// <summary>
        /// データが存在しているが確認します
        /// </summary>
        /// <returns>存在していたらtrue、でなければfalse</returns>
        public bool isData()
        {
            // True once any value has been stored, whether it was loaded or set by hand.
            return data != null;
        }

        private void SetData(object[] obj, IdoorsUserColumn column)
        {
            if (data == null)
            {
                data = new Hashtable();
            }
            // A column whose numeric value falls outside the row throws IndexOutOfRangeException.
            data[column.ToString()] = obj[(int)column];
        }

        /// <summary>
        /// ユーザーを登録します。
        /// </summary>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse register()
        {
            // Without update, no stored record is read, so nothing is carried over from an earlier
            // registration and no terminal loses the user.
            return this.register(false);
        }

        /// <summary>
        /// ユーザーのデータを更新します（登録されたデータベースを削除されたデータベースには登録しません）。
        /// </summary>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse update()
        {
            // An update first reads the stored record for this object's userId to learn the old
            // terminals and the old password.
            return this.register(true);
        }

        /// <summary>
        /// ユーザーを登録します。
        /// </summary>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse register(bool update)
        {
            object checkobj;
            string userIdText = get(IdoorsUserColumn.UserID).ToString();
            string userName = get(IdoorsUserColumn.Name).ToString();
            // Each register run starts a fresh log, so log lines already on this object are
            // discarded.
            if (logstrs != null)
            {
                logstrs.Clear();
            }
            addLogStrings("ユーザーID " + userIdText + " のユーザー情報登録");

            string oldRegTerm = string.Empty;
            string oldPass = string.Empty;
            if (update)
            {
                // A separate instance loads the stored record so that values set locally on this
                // object are not overwritten. It uses the userId field, not the UserID column.
                IdoorsUser client = new IdoorsUser(userId, server);
                checkobj = client.SetIdoorsUserData();
                if (checkobj.GetType() == typeof(IdoorsUserResponse))
                {
                    if ((IdoorsUserResponse)checkobj != IdoorsUserResponse.OK)
                    {
                        addLogStrings(IdoorsUser.ResponseMessage((IdoorsUserResponse)checkobj));
                        // A failed load of the stored record stops the update before anything is
                        // written.
                        this.Response = IdoorsClientObjectResponse.Error;
                        return (IdoorsUserResponse)checkobj;
                    }
                }

                // The old terminal list decides later which terminals lose the user and which
                // failed terminals stay in the list.
                checkobj = client.get(IdoorsUserColumn.RegTerminals);
                if (checkobj.GetType() == typeof(IdoorsUserResponse))
                {
                    addLogStrings("登録しているターミナルの取得に失敗しました。");
                    this.Response = IdoorsClientObjectResponse.Error;
                    return (IdoorsUserResponse)checkobj;
                }
                oldRegTerm = checkobj.ToString();

                checkobj = client.get(IdoorsUserColumn.uPassword);
                if (checkobj.GetType() == typeof(IdoorsUserResponse))
                {
                    addLogStrings("パスワードの取得に失敗しました。");
                    this.Response = IdoorsClientObjectResponse.Error;
                    return (IdoorsUserResponse)checkobj;
                }
                oldPass = checkobj.ToString();

                // On update these columns always come from the stored record and replace anything
                // the caller set for them. Only name, card, type, status, password, bypass, kana,
                // the I/O flag and the terminals come from this object.
                try
                {
                    object o_stime = client.get(IdoorsUserColumn.TimeStart);
                    if (o_stime != DBNull.Value)
                    {
                        // Stored times are converted to the current culture's short-time pattern,
                        // the same form get uses for its defaults, before they are copied.
                        o_stime = Convert.ToDateTime(o_stime).ToString("t");
                    }
                    object o_etime = client.get(IdoorsUserColumn.TimeEnd);
                    if (o_etime != DBNull.Value)
                    {
                        o_etime = Convert.ToDateTime(o_etime).ToString("t");
                    }
                    set(IdoorsUserColumn.G1, client.get(IdoorsUserColumn.G1));
                    set(IdoorsUserColumn.G2, client.get(IdoorsUserColumn.G2));
                    set(IdoorsUserColumn.G3, client.get(IdoorsUserColumn.G3));
                    set(IdoorsUserColumn.G4, client.get(IdoorsUserColumn.G4));
                    set(IdoorsUserColumn.CheckExpire, client.get(IdoorsUserColumn.CheckExpire));
                    set(IdoorsUserColumn.ExpireDateStart, client.get(IdoorsUserColumn.ExpireDateStart));
                    set(IdoorsUserColumn.TimeStart, o_stime);
                    set(IdoorsUserColumn.ExpireDateEnd, client.get(IdoorsUserColumn.ExpireDateEnd));
                    set(IdoorsUserColumn.TimeEnd, o_etime);
                    set(IdoorsUserColumn.Tel, client.get(IdoorsUserColumn.Tel));
                    set(IdoorsUserColumn.Mail1, client.get(IdoorsUserColumn.Mail1));
                    set(IdoorsUserColumn.Mail2, client.get(IdoorsUserColumn.Mail2));
                    set(IdoorsUserColumn.Message, client.get(IdoorsUserColumn.Message));
                    set(IdoorsUserColumn.OpenContact, client.get(IdoorsUserColumn.OpenContact));
                }
                catch (Exception ex)
                {
                    addLogStrings("データの引き継ぎでエラーが発生しました。");
                    this.Response = IdoorsClientObjectResponse.Error;
                    throw ex;
                }
            }
            checkobj = get(IdoorsUserColumn.RegTerminals).ToString();
            if (checkobj.GetType() == typeof(IdoorsUserResponse))
            {
                addLogStrings("登録するターミナルの設定に失敗しました。");
                this.Response = IdoorsClientObjectResponse.Error;
                return (IdoorsUserResponse)checkobj;
            }
            string newRegTerm = checkobj.ToString(); // 新しい登録すべきターミナル
            checkobj = get(IdoorsUserColumn.uPassword).ToString();
            if (checkobj.GetType() == typeof(IdoorsUserResponse))
            {
                addLogStrings("新しいパスワードの設定に失敗しました。");
                this.Response = IdoorsClientObjectResponse.Error;
                return (IdoorsUserResponse)checkobj;
            }
            // An empty new password keeps the stored one on update. On a fresh register oldPass is
            // empty, so the password stays empty. Because get turns a database null into "0000",
            // only a value set to empty on purpose takes this path.
            string newPass = checkobj.ToString();
            if ( newPass == string.Empty )
            {
                newPass = oldPass;
            }
            // データベースに登録するオブジェクトの生成
            object[] regObj;
            // The array is positional: its order, not the order SetData uses, is the layout sent
            // to both the server and the terminals.
            try
            {
                regObj = new object[] {
                get(IdoorsUserColumn.UserID),
                get(IdoorsUserColumn.Name),
                get(IdoorsUserColumn.CardNo),
                true,
                get(IdoorsUserColumn.Type),
                get(IdoorsUserColumn.uStatus),
                get(IdoorsUserColumn.G1),
                get(IdoorsUserColumn.G2),
                get(IdoorsUserColumn.G3),
                get(IdoorsUserColumn.G4),
                get(IdoorsUserColumn.CheckExpire),
                get(IdoorsUserColumn.ExpireDateStart),
                get(IdoorsUserColumn.TimeStart),
                get(IdoorsUserColumn.ExpireDateEnd),
                get(IdoorsUserColumn.TimeEnd),
                newPass,
                get(IdoorsUserColumn.ByPassTZ),
                get(IdoorsUserColumn.NameKana),
                get(IdoorsUserColumn.EnableIOManage),
                newRegTerm, // ターミナルは一旦管理サーバーに登録しないで更新
                
                get(IdoorsUserColumn.Tel),
                get(IdoorsUserColumn.Mail1),
                get(IdoorsUserColumn.Mail2),
                get(IdoorsUserColumn.Message),
                get(IdoorsUserColumn.OpenContact)
            };
            }
            catch (Exception ex)
            {
                addLogStrings("新しいデータの設定に失敗しました。");
                this.Response = IdoorsClientObjectResponse.Error;
                throw ex;
            }
            // 管理サーバーへの登録
            try
            {
                // Clone makes a shallow copy, so blanking the terminal slot in the copy leaves
                // newRegTerm in regObj for the terminals. Writing at
                // (int)IdoorsUserColumn.RegTerminals assumes that enum value equals newRegTerm's
                // position in regObj, which is index 19.
                object[] excuteobj = (object[])(regObj.Clone());
                excuteobj[(int)IdoorsUserColumn.RegTerminals] = string.Empty;
                object[] result = server.RegIdoorsUser(excuteobj);
                // Only ConnectError and ServerError abort here; other statuses go on. The
                // exceptions thrown inside this try are caught below, logged a second time and
                // rethrown.
                if (result[0].GetType() == typeof(ResponseStatus))
                {
                    switch ((ResponseStatus)result[0])
                    {
                        case ResponseStatus.ConnectError://サーバ接続不可
                            addLogStrings("管理サーバーへの登録中にサーバーエラーが発生しました。");
                            throw new Exception("管理サーバーへの登録中にサーバーエラーが発生しました。");
                        case ResponseStatus.ServerError://サーバ側での何らかのエラー
                            addLogStrings("管理サーバーへの登録中にエラーが発生しました。");
                            throw new Exception("管理サーバーへの登録中にエラーが発生しました。");
                    }
                }
            }
            catch (Exception ex)
            {
                addLogStrings( "管理サーバーへの登録中に例外が発生しました。" );
                this.Response = IdoorsClientObjectResponse.Error;
                throw ex;
            }

            // 登録するターミナルも削除するターミナルもない時はここで終了
            if (newRegTerm == string.Empty && oldRegTerm == string.Empty)
            {
                return IdoorsUserResponse.OK;
            }

            // Terminal lists are comma-separated serials. Take an update from "A,B" to "B,C": B
            // succeeds and C fails, so regTerminals becomes "B," and is trimmed to "B". The
            // removal loop then deletes the user from A and leaves B alone.
            string[] newArrlist = newRegTerm.Split( ',' );
            string regTerminals = string.Empty;
            IdoorsTerminalList terminalList = null;

            if ( newArrlist.Length > 0 )
            {
                // Both loops share one terminal list object, but each lookup still fetches the
                // list again.
                terminalList = new IdoorsTerminalList( server );
            }
            
            // 新規に登録したターミナルに追加
            foreach (string serialno in newArrlist)
            {
                object chk_termno = terminalList.getTerminalNo(serialno);
                // A serial that can't be resolved is logged and skipped. It does not change
                // Response and is not kept in the list.
                if (chk_termno.GetType() == typeof(IdoorsTerminalListResponse))
                {
                    addLogStrings(IdoorsTerminalList.ResponseMessage((IdoorsTerminalListResponse)chk_termno));
                    continue;
                }

                try
                {
                    object[] result = server.RegUserData((int)chk_termno, regObj);
                    // Success needs a first item that is not a status and a second item whose text
                    // is "0". Anything else counts as a failure for this terminal only.
                    if (result[0].GetType() != typeof(ResponseStatus) && result[1].ToString() == "0")
                    {// 成功
                        regTerminals = regTerminals + serialno + ",";
                    }
                    else
                    {
                        if (result[0].GetType() == typeof(ResponseStatus))
                        {
                            addLogStrings(IdoorsClientUtility.IdoorsGetMessage((ResponseStatus)result[0]));
                        }
                        addLogStrings("ターミナル " + chk_termno + " に登録失敗しました。");
                        // PartError records that some terminals failed; a later failure in this
                        // method can still raise it to Error.
                        this.Response = IdoorsClientObjectResponse.PartError;
                        //過去の登録も残す
                        if (update && oldRegTerm.Contains(serialno))
                        {
                            // On update, a failed terminal that was already registered stays in
                            // the list, so the stored list keeps naming it.
                            regTerminals = regTerminals + serialno + ",";
                        }
                    }
                }
                catch (Exception)
                {
                    addLogStrings("ターミナル " + chk_termno + " への登録中に例外が発生しました。");
                    this.Response = IdoorsClientObjectResponse.PartError;
                    //過去の登録も残す
                    if (update && oldRegTerm.Contains(serialno))
                    {
                        regTerminals = regTerminals + serialno + ",";
                    }
                }
            }
            if (regTerminals != string.Empty)
            {
                // Drops the trailing comma left by the append pattern, so "B,C," becomes "B,C".
                regTerminals = regTerminals.Substring(0, regTerminals.Length - 1);
            }
            // 更新で、 既に登録していたターミナルの中で今回登録しないターミナルの削除
            if ( update && oldRegTerm != string.Empty )
            {
                // Each old serial missing from the successful or kept list loses the user. An
                // empty regTerminals splits into one empty string, which matches no serial.
                string[] oldArrlist = oldRegTerm.Split( ',' );
                string[] reglist = regTerminals.Split( ',' );

                foreach ( string serialno in oldArrlist )
                {
                    bool found = false;
                    foreach ( string serialno2 in reglist )
                    {
                        if ( serialno == serialno2 )
                        {
                            found = true;
                           break;
                        }
                    }
                    if ( found )
                        continue;

                    try
                    {
                        checkobj = terminalList.getTerminalNo(serialno);
                        if (checkobj.GetType() == typeof(IdoorsTerminalListResponse))
                        {
                            addLogStrings(IdoorsTerminalList.ResponseMessage((IdoorsTerminalListResponse)checkobj));
                            // An old terminal that can't be resolved sets Error and is dropped
                            // from the list, whereas a failed removal keeps it.
                            this.Response = IdoorsClientObjectResponse.Error;
                            continue;
                        }

                        // Removal here sends only the user id.
                        object[] result = server.DeleteUser((int)checkobj, new object[] { userId });


                        if (result[0].GetType() != typeof(ResponseStatus) && result[1].ToString() == "0")
                        {// 成功
                            addLogStrings("ターミナル " + checkobj + " からユーザーを削除しました。");
                        }
                        else
                        {
                            addLogStrings("ターミナル " + checkobj + " のユーザー削除に失敗しました。");
                            this.Response = IdoorsClientObjectResponse.PartError;
                            //過去の登録も残す
                            if (update && oldRegTerm.Contains(serialno))
                            {
                                // regTerminals is already trimmed, so entries are joined with a
                                // leading comma instead of a trailing one: "B" plus a failed A
                                // becomes "B,A".
                                regTerminals = regTerminals == string.Empty ? serialno : regTerminals + "," + serialno;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        addLogStrings("ターミナル " + serialno + " のユーザー削除中に例外が発生しました。");
                        this.Response = IdoorsClientObjectResponse.PartError;
                        //過去の登録も残す
                        if (update && oldRegTerm.Contains(serialno))
                        {
                            regTerminals = regTerminals == string.Empty ? serialno : regTerminals + "," + serialno;
                        }
                    }
                }
            }

            // 管理サーバーに登録成功したターミナルを登録
            try
            {
                object[] excuteobj = (object[])(regObj.Clone());
                // Strips a trailing comma if one is still there before the list is stored.
                if (regTerminals != string.Empty && regTerminals[regTerminals.Length - 1].ToString() == ",")
                {
                    regTerminals = regTerminals.Substring(0, regTerminals.Length - 1);
                }
                excuteobj[(int)IdoorsUserColumn.RegTerminals] = regTerminals;
                // Second write of the same record, now with the terminals that hold the user. A
                // status reply here fails the whole call, even though the terminals have already
                // been changed.
                object[] result = server.RegIdoorsUser(excuteobj);
                if (result[0].GetType() == typeof(ResponseStatus))
                {
                    addLogStrings( IdoorsClientUtility.IdoorsGetMessage((ResponseStatus)result[0]) );
                    this.Response = IdoorsClientObjectResponse.Error;
                    return IdoorsUserResponse.IdoorsUserRegisterFailure;
                }
            }
            catch (Exception ex)
            {
                addLogStrings( "登録したターミナルを管理サーバーに登録中にエラーが発生しました。" );
                this.Response = IdoorsClientObjectResponse.Error;
                throw ex;
            }
            // Returns OK even after PartError, so callers read Response to see partial failures.
            return IdoorsUserResponse.OK;
        }

        /// <summary>
        /// ユーザーを削除します。
        /// </summary>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse delete()
        {
            if ( logstrs != null )
            {
                logstrs.Clear();
            }
            this.addLogStrings( "ユーザーID " + userId + " のユーザー削除" );

            // Depends on the userId field; a user built only with set(UserID, ...) still has -1
            // here.
            if (userId == -1)
            {
                this.addLogStrings("ユーザーIDが設定されていませんので、ユーザー削除しませんでした。");
                return IdoorsUserResponse.NoSetUser;
            }

            // Reloads the stored record into this object and replaces local values, so
            // RegTerminals below is the server's list.
            object checkobj = this.SetIdoorsUserData(userId);
            if (checkobj.GetType() == typeof(IdoorsUserResponse))
            {
                if ((IdoorsUserResponse)checkobj != IdoorsUserResponse.OK)
                {
                    this.addLogStrings(IdoorsUser.ResponseMessage((IdoorsUserResponse)checkobj));
                    this.Response = IdoorsClientObjectResponse.Error;
                    return (IdoorsUserResponse)checkobj;
                }
            }

            // 削除するターミナルの取得
            string delRegTerm = get(IdoorsUserColumn.RegTerminals).ToString();
            string regTerminals = string.Empty;
            if (delRegTerm != string.Empty)
            {
                string[] arrlist = delRegTerm.Split(',');
                IdoorsTerminalList terminalList = null;

                if ( arrlist.Length > 0 )
                {
                    terminalList = new IdoorsTerminalList( server );
                }

                foreach (string serialno in arrlist)
                {
                    try
                    {
                        // Every failure in this loop, an unresolved serial included, becomes an
                        // exception so that the catch keeps that serial.
                        object termId = terminalList.getTerminalNo(serialno);
                        if (termId.GetType() == typeof(IdoorsTerminalListResponse))
                        {
                            this.addLogStrings(IdoorsTerminalList.ResponseMessage((IdoorsTerminalListResponse)termId));
                            throw new Exception("シリアル番号(" + serialno + ")のターミナルIDの取得に失敗しました。");
                        }
                        // Here the argument array carries the terminal number after the user id.
                        object[] result = server.DeleteUser((int)termId, new object[] { userId, (int)termId });
                        if (result[0].GetType() == typeof(ResponseStatus))
                        {
                            this.addLogStrings(IdoorsClientUtility.IdoorsGetMessage((ResponseStatus)result[0]));
                            throw new Exception("ターミナルID " + termId + " のターミナルのユーザー削除に失敗しました。");
                        }
                        if (result[1].ToString() != "0")
                        {
                            // A second item other than "0" counts as a failure for this terminal.
                            throw new Exception();
                        }
                    }
                    catch (Exception ex)
                    {
                        this.Response = IdoorsClientObjectResponse.PartError;
                        this.addLogStrings(ex.Message);
                        // Failed serials collect with a trailing comma, giving "B," when only B
                        // failed.
                        regTerminals = regTerminals + serialno + ",";
                    }
                }
            }

            // The management server record is removed only when every terminal removal succeeded.
            if (regTerminals == string.Empty)
            {
                // すべてのターミナルから削除成功
                try
                {
                    // A status reply returns IdoorsUserDeleteFailure with the user still stored;
                    // an exception sets Error and is rethrown.
                    object[] result = server.DeleteIdoorsUser(userId);
                    if (result[0].GetType() == typeof(ResponseStatus))
                    {
                        this.addLogStrings(IdoorsClientUtility.IdoorsGetMessage((ResponseStatus)result[0]));
                        this.addLogStrings("ユーザーID " + userId + "　の管理サーバーのユーザー削除に失敗しました。");
                        this.Response = IdoorsClientObjectResponse.Error;
                        return IdoorsUserResponse.IdoorsUserDeleteFailure;
                    }
                }
                catch (Exception ex)
                {
                    this.Response = IdoorsClientObjectResponse.Error;
                    throw ex;
                }
            }
            else
            {
                // 管理サーバでの ターミナルIDの持っている分を登録できなかったターミナル番号だけにする。

                this.set(IdoorsUserColumn.RegTerminals, regTerminals);
            
                // register(false) stores the reduced list on the management server and sends the
                // record to those terminals again.
                IdoorsUserResponse regResponse = this.register( false );
                if ( regResponse != IdoorsUserResponse.OK )
                {
                    this.addLogStrings( IdoorsUser.ResponseMessage( regResponse ) );
                    this.addLogStrings("ユーザーID " + userId + " の更新に失敗しました。");
                    this.Response = IdoorsClientObjectResponse.Error;
                    return regResponse;
                }
            }
            return IdoorsUserResponse.OK;
        }


        /// <summary>
        /// カード番号を照合します。
        /// </summary>
        /// <param name="cardNo">照合するカード番号</param>
        /// <returns>IdoorsUserResponse</returns>
        public object CheckCardNo(string cardNo)
        {
            // Compares against every user in the list, this user included if already stored. Each
            // stored number in column 1 is converted by ConvertControllerMifareCardNo first, so
            // cardNo must already be in the converted form.
            IdoorsUserList ulist = new IdoorsUserList(server);
            object result = ulist.get();
            if (result.GetType() == typeof(IdoorsUserListResponse))
            {
                // A list error comes back as an IdoorsUserListResponse, so callers must check for
                // that type as well.
                return result;
            }
            DataTable dt = (DataTable)result;
            foreach (DataRow dr in dt.Rows)
            {
                string c = dr[1].ToString();
                c = IdoorsClientUtility.ConvertControllerMifareCardNo(c);
                if (cardNo == c)
                {
                    return IdoorsUserResponse.CardNoDuplicate;
                }
            }

            return IdoorsUserResponse.OK;
        }

        /// <summary>
        /// システムの状態ログを挿入します。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="password">パスワード</param>
        /// <param name="status">OpenとかCloseとか</param>
        /// <param name="computername">コンピューター名</param>
        /// <param name="ipaddress">IPアドレス</param>
        /// <param name="keytouchcount">打鍵回数</param>
        /// <param name="datetime">日時</param>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse InsertSystemStatusLog(int userId, string password, byte status, string computername, string ipaddress, long keytouchcount, DateTime datetime)
        {
            // Authenticating loads the given user into this object, replacing its data and userId,
            // before the log is written.
            IdoorsUserResponse iur = this.Authentication(userId, password);
            if (iur != IdoorsUserResponse.OK)
            {
                return iur;
            }
            return this.InsertSystemStatusLog(userId, status, computername, ipaddress, keytouchcount, datetime);
        }
        /// <summary>
        /// システムの状態ログを挿入します。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="password">パスワード</param>
        /// <param name="status">OpenとかCloseとか</param>
        /// <param name="computername">コンピューター名</param>
        /// <param name="ipaddress">IPアドレス</param>
        /// <param name="keytouchcount">打鍵回数</param>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse InsertSystemStatusLog(int userid, string password, byte status, string computername , string ipaddress, long keytouchcount)
        {
            // Stamps the entry with the local current time.
            return this.InsertSystemStatusLog(userid, password, status, computername, ipaddress, keytouchcount, DateTime.Now);
        }
        /// <summary>
        /// システムの状態ログを挿入します。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="status">OpenとかCloseとか</param>
        /// <param name="computername">コンピューター名</param>
        /// <param name="ipaddress">IPアドレス</param>
        /// <param name="keytouchcount">打鍵回数</param>
        /// <param name="datetime">日時</param>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse InsertSystemStatusLog(int userid, byte status, string computername, string ipaddress, long keytouchcount, DateTime datetime)
        {
            try
            {
                object[] objs = this.server.InsertSystemStatusLog(userid, status, computername, ipaddress, keytouchcount, datetime);
                // Only a boolean true in the first item counts as success; a status or any other
                // type is a failure.
                if (objs[0].GetType() != typeof(Boolean) || Convert.ToBoolean(objs[0]) == false)
                {
                    return IdoorsUserResponse.InsertSystemStatusLogFailure;
                }
                else
                {
                    return IdoorsUserResponse.OK;
                }
            }
            catch (SocketException)
            {
                // Only SocketException is mapped; other exceptions propagate.
                return IdoorsUserResponse.ConnectError;
            }
        }
        /// <summary>
        /// システムの状態ログを挿入します。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="status">OpenとかCloseとか</param>
        /// <param name="computername">コンピューター名</param>
        /// <param name="ipaddress">IPアドレス</param>
        /// <param name="keytouchcount">打鍵回数</param>
        /// <returns>IdoorsUserResponse</returns>
        public IdoorsUserResponse InsertSystemStatusLog(int userid, byte status, string computername, string ipaddress, long keytouchcount)
        {
            // Stamps the entry with the local current time.
            return this.InsertSystemStatusLog(userid, status, computername, ipaddress, keytouchcount, DateTime.Now);
        }

        /// <summary>
        /// 認証します
        /// </summary>
        /// <param name="uPassword">パスワード</param>
        /// <returns></returns>
        public IdoorsUserResponse Authentication(string uPassword)
        {
            // Compares against whatever data is loaded, so call SetIdoorsUserData or
            // Authentication(userId, password) first.
            if (userId == -1)
            {
                return IdoorsUserResponse.NoSetUser;
            }

            // A database-null password reads as "0000" through get, and that is the value
            // compared.
            string myPass = get(IdoorsUserColumn.uPassword).ToString();
            IdoorsUserResponse res;
            if (myPass == uPassword)
            {
                res = IdoorsUserResponse.OK;
            }
            else
            {
                res = IdoorsUserResponse.AuthenticationFailure;
            }
            return res;
        }
        /// <summary>
        /// 認証します
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="uPassword">パスワード</param>
        /// <returns></returns>
        public IdoorsUserResponse Authentication(int userId, string uPassword)
        {
            // A load failure such as IdoorsUserNotFound or ConnectError is returned as it is,
            // before any password check.
            IdoorsUserResponse iur = this.SetIdoorsUserData(userId);
            if (iur != IdoorsUserResponse.OK)
            {
                return iur;
            }
            
            return this.Authentication(uPassword);
        }

        /// <summary>
        /// ユーザークラスのレスポンスメッセージを獲得します。
        /// </summary>
        /// <param name="response">IdoorsUserResponse</param>
        /// <returns>レスポンスメッセ―ジ</returns>
        public static string ResponseMessage(IdoorsUserResponse response)
        {
            string rtString = string.Empty;
            // Every listed response has text, OK included; an undefined value throws.
            switch (response)
            {
                case IdoorsUserResponse.CardNoDuplicate:
                    rtString = "同じカード番号で登録しているユーザーがいます。";
                    break;
                case IdoorsUserResponse.ConnectError:
                    rtString = "管理サーバーに接続できませんでした。";
                    break;
                case IdoorsUserResponse.IdoorsUserDeleteFailure:
                    rtString = "ユーザー削除に失敗しました。";
                    break;
                case IdoorsUserResponse.IdoorsUserGetFailure:
                    rtString = "ユーザーの取得に失敗しました。";
                    break;
                case IdoorsUserResponse.IdoorsUserNotFound:
                    rtString = "ユーザーが見つかりませんでした。";
                    break;
                case IdoorsUserResponse.IdoorsUserRegisterFailure:
                    rtString = "ユーザー登録に失敗しました。";
                    break;
                case IdoorsUserResponse.NoSetUser:
                    rtString = "ユーザーが設定されていません。";
                    break;
                case IdoorsUserResponse.NoSetUserColumn:
                    rtString = "指定された項目は存在しません。";
                    break;
                case IdoorsUserResponse.OK:
                    rtString = "OK";
                    break;
                case IdoorsUserResponse.TerminalUserDeleteFailure:
                    rtString = "ターミナルのユーザー削除に失敗しました。";
                    break;
                case IdoorsUserResponse.TerminalUserRegisterFailure:
                    rtString = "ターミナルのユーザー登録に失敗しました。";
                    break;
                case IdoorsUserResponse.AuthenticationFailure:
                    rtString = "ユーザー認証に失敗しました。";
                    break;
                case IdoorsUserResponse.InsertSystemStatusLogFailure:
                    rtString = "システム状態の記録に失敗しました。";
                    break;
                default:
                    throw new Exception("IdoorsUserResponse列挙体に定義されていない値です。(" + response.ToString() + ")");
            }
            return rtString;
        }

        /// <summary>
        /// 使っているサーバのインスタンスを取得
        /// </summary>
        public IdoorsServerObject Server
        {
            get
            {
                return server;
            }
        }
    }
}
