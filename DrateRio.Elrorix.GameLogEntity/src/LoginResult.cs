/*
 * Login result: an int Result code plus the user's Guid id, both plain unchecked properties.
 */
using System;

namespace DrateRio.Elrorix.GameLogEntity
{
    /// <summary>
    /// 登录结果实体
    /// </summary>
    public class LoginResult
    {
        /// <summary>
        /// Fields with no access modifier are private by default in C#.
        /// </summary>
        int _result;
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// 用户编号
        /// </summary>
        Guid _userId;
        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        
    }
}
