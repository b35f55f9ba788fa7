using System.Collections.Generic;

namespace GameAnvil.Defines
{
    /// <summary>
    /// GameAnvil체크 결과
    /// </summary>
    public sealed class AuthenticationResult
    {
        /// <summary>
        /// 이미 다른 서버에서 Accept된 사용자 정보
        /// </summary>
        public List<AlreadyLoginedUserInfo> LoginUserInfoList { get; }

        /// <summary>
        /// Response Message
        /// </summary>
        public string Message { get; }

       /// <summary>
       /// Rpc 결과
       /// </summary>
       public Payload Payload { get; }
        
        /// <summary>
        /// Holds the given list and payload as they are, without copying them.
        /// </summary>
        internal AuthenticationResult(List<AlreadyLoginedUserInfo> loginUserInfoList, string message, Payload payload)
        {
            LoginUserInfoList = loginUserInfoList;
            Message = message;
            Payload = payload;
        }

        /// <summary>
        /// A List prints as its type name, not its contents.
        /// </summary>
        public override string ToString() => $"{nameof(LoginUserInfoList)}: {LoginUserInfoList}, {nameof(Message)}: {Message}";
    }
}
