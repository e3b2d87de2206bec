namespace IdoorsManage
{
    // 1. 宣告委派
    /// <summary>
    /// 請求事件的回應委派
    /// </summary>
    public delegate object[] SendRequestEventHandler(object sender, SendRequestEventArgs e);
}
