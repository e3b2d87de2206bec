/*
 * Tests the client parts that need no management server: the message for each response code, card
 * number checks and conversions, the message box, the Logger, and the remoting object passing
 * requests to its SendRequest handler. The message box test starts a Windows Forms timer that
 * finds the open dialog, records its title and button texts, and clicks one, because the dialog
 * blocks until it is closed. The remoting object is called directly, without a channel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IdoorsManage;
using Xunit;

namespace IdoorsManage.Tests
{
    /// <summary>
    /// 管理サーバーを使わない機能のテスト
    /// </summary>
    public class LocalJobTests
    {
        [Fact]
        public void ResponseMessagesDescribeEachResponse()
        {
            Assert.Equal("同じカード番号で登録しているユーザーがいます。", IdoorsUser.ResponseMessage(IdoorsUserResponse.CardNoDuplicate));
            // Assert.Throws matches the exact type, so an undefined value such as 99 must throw
            // the base Exception, not a type derived from it.
            Assert.Throws<Exception>(() => IdoorsUser.ResponseMessage((IdoorsUserResponse)99));
            Assert.Equal("管理サーバーに接続できませんでした。", IdoorsTerminalList.ResponseMessage(IdoorsTerminalListResponse.ConnectError));
            // OK has no message, so it gives an empty string rather than an exception; Maintenance
            // below does the same.
            Assert.Equal(string.Empty, IdoorsTerminalList.ResponseMessage(IdoorsTerminalListResponse.OK));
            Assert.Throws<Exception>(() => IdoorsTerminalList.ResponseMessage((IdoorsTerminalListResponse)99));
            Assert.Equal("管理サーバー情報が設定されていません。", IdoorsUserList.ResponseMessage(IdoorsUserListResponse.IdoorsServerNotSet));
            Assert.Equal("ターミナルが見つかりませんでした。", IdoorsClientUtility.IdoorsGetMessage(ResponseStatus.TerminalNotFound));
            Assert.Equal("管理サーバーでエラーが発生しました。", IdoorsClientUtility.IdoorsGetMessage(ResponseStatus.ServerError));
            Assert.Equal(string.Empty, IdoorsClientUtility.IdoorsGetMessage(ResponseStatus.Maintenance));
        }

        [Fact]
        public void CardNumbersAreCheckedAndConverted()
        {
            Assert.True(IdoorsClientUtility.IsNumeric("0123"));
            Assert.False(IdoorsClientUtility.IsNumeric("12a4"));
            // Eight digits are zero-padded to sixteen, while ten digits come back unchanged.
            Assert.Equal("0000000012345678", IdoorsClientUtility.ConvertControllerMifareCardNo("12345678"));
            Assert.Equal("1234567890", IdoorsClientUtility.ConvertControllerMifareCardNo("1234567890"));
            // The eight digits are read as the pairs 00 12 34 56, reversed to 56 34 12 00, and
            // then padded to sixteen; six digits are left as they are.
            Assert.Equal("0000000056341200", IdoorsClientUtility.ConvertMifareCardNo("00123456"));
            Assert.Equal("123456", IdoorsClientUtility.ConvertMifareCardNo("123456"));
            // The eight-digit form and its zero-padded sixteen-digit form both count, while a
            // sixteen-digit number with a nonzero first half, or a four-digit one, does not.
            Assert.True(IdoorsClientUtility.IsMifare("12345678"));
            Assert.True(IdoorsClientUtility.IsMifare("0000000012345678"));
            Assert.False(IdoorsClientUtility.IsMifare("1234567890123456"));
            Assert.False(IdoorsClientUtility.IsMifare("1234"));
        }

        [Fact]
        public void MessageBoxShowsTheButtonsOfItsTypeAndReturnsTheClickedOne()
        {
            List<string> seen = new List<string>();
            // The Confirm type shows the title iDoors with Yes and No, and clicking No returns
            // DialogResult.No.
            Assert.Equal(DialogResult.No, ShowAndClick(() => IdoorsMessageBox.show("削除しますか", IdoorsMessageBoxType.Confirm), "No", seen));
            Assert.Equal(new[] { "iDoors", "Yes", "No" }, seen);

            seen.Clear();
            // The two-string overload uses its second argument as the title and shows only OK.
            Assert.Equal(DialogResult.OK, ShowAndClick(() => IdoorsMessageBox.show("完了しました", "登録"), "OK", seen));
            Assert.Equal(new[] { "登録", "OK" }, seen);
        }

        /// <summary>
        /// This is a Windows Forms timer, so Tick runs on this thread while the modal dialog pumps
        /// messages; it must start before show, which returns only once the dialog closes.
        /// </summary>
        private static DialogResult ShowAndClick(Func<DialogResult> show, string click, List<string> seen)
        {
            Timer timer = new Timer();
            timer.Interval = 300;
            timer.Tick += (sender, e) =>
            {
                // OpenForms is copied first because clicking or closing a form changes it during
                // the loop. Until a dialog opens, each tick finds nothing and the timer keeps
                // polling.
                foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    // Stopping here keeps a later tick from handling the same dialog again.
                    timer.Stop();
                    seen.Add(form.Text);
                    Button clicked = null;
                    foreach (Control control in form.Controls)
                    {
                        Button button = control as Button;
                        if (button != null)
                        {
                            // The ampersand marks an access key in button text, so it is removed
                            // before comparing.
                            string text = button.Text.Replace("&", "");
                            seen.Add(text);
                            if (text == click) clicked = button;
                        }
                    }
                    // When no button matches, the form is closed so that show still returns and
                    // the test does not hang.
                    if (clicked != null) clicked.PerformClick(); else form.Close();
                }
            };
            timer.Start();
            return show();
        }

        [Fact]
        public void LoggerAppendsToItsFile()
        {
            string path = Path.GetTempFileName();
            Logger logger = new Logger(path);
            logger.WriteLine("first");
            logger.Write("second");
            // WriteLine ends its text with a newline and Write does not; both append to the empty
            // file that GetTempFileName created.
            Assert.Equal("first" + Environment.NewLine + "second", File.ReadAllText(path));
            File.Delete(path);
        }

        [Fact]
        public void RemotingObjectHandsRequestsToItsHandlerAndChecksReplies()
        {
            IdoorsRemotingObject remotingObject = new IdoorsRemotingObject();
            SendRequestEventArgs received = null;
            remotingObject.SendRequest += (sender, e) => { received = e; return new object[] { true, "0" }; };

            // The fourth argument, false, arrives as WriteError, and the handler's reply is
            // returned unchanged.
            Assert.Equal(new object[] { true, "0" }, remotingObject.Request(3, "DeleteUser", new object[] { 7, 3 }, false));
            Assert.Equal(3, received.TerminalID);
            Assert.Equal("DeleteUser", received.Command);
            Assert.Equal(2, received.Length);
            Assert.Equal(7, received[0]);
            Assert.False(received.WriteError);

            // With null arguments the event reports Length -1 and its indexer gives null; leaving
            // out the fourth argument gives WriteError true.
            remotingObject.Request(0, "GetControllers", null);
            Assert.Equal(-1, received.Length);
            Assert.Null(received[0]);
            Assert.True(received.WriteError);

            // CheckObject maps a reply to a status: null gives ObjectIsNull, a one-element reply
            // gives the status it holds, and a true reply gives NoIssue only when its second
            // element is "0".
            Assert.Equal(ResponseStatus.ObjectIsNull, remotingObject.CheckObject(null));
            Assert.Equal(ResponseStatus.TerminalNotFound, remotingObject.CheckObject(new object[] { ResponseStatus.TerminalNotFound }));
            Assert.Equal(ResponseStatus.TerminalResultError, remotingObject.CheckObject(new object[] { true, "1" }));
            Assert.Equal(ResponseStatus.NoIssue, remotingObject.CheckObject(new object[] { true, "0" }));
        }
    }
}
