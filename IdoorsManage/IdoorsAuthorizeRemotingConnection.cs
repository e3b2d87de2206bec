/*
 * Answers .NET Remoting connection authorization checks, accepting every connecting endpoint and
 * every connecting identity without examining either.
 */
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Security.Principal;

namespace IdoorsManage
{
    /// <summary>
    /// 定義物件權限管理機制
    /// </summary>
    public class IdoorsAuthorizeRemotingConnection : IAuthorizeRemotingConnection
    {
        public bool IsConnectingEndPointAuthorized(System.Net.EndPoint endPoint)
        {
            // The endpoint is not inspected, so any remote address passes.
            return true;
        }

        public bool IsConnectingIdentityAuthorized(System.Security.Principal.IIdentity identity)
        {
            return true;
        }

    }
}
