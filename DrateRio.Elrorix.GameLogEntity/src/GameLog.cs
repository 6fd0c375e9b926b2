/*
 * Holds one game session log record: which user played which game, when, the session detail as
 * text, and the Password and Key1 to Key3 strings. Every property is a plain get/set over a
 * private field with no checks, so any unset member keeps its type's default (null for the
 * strings). The class sets no rule linking the ids or the date.
 */
using System;

namespace DrateRio.Elrorix.GameLogEntity
{
    public class GameLog
    {
        /// <summary>
        /// 记录编号
        /// </summary>
        private Guid _gameLogId;
        public Guid GameLogId
        {
            get { return _gameLogId; }
            set { _gameLogId = value; }
        }

        /// <summary>
        /// 记录日期
        /// </summary>
        private DateTime _logDate;
        public DateTime LogDate
        {
            get { return _logDate; }
            set { _logDate = value; }
        }

        /// <summary>
        /// 用户编号
        /// </summary>
        private Guid _userId;
        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// 游戏编号
        /// </summary>
        private Guid _gameId;
        public Guid GameId
        {
            get { return _gameId; }
            set { _gameId = value; }
        }

        /// <summary>
        /// 游戏历史
        /// </summary>
        private string _gameLogDetailJsonString;
        /// <summary>
        /// Stored as a raw string; this class never parses or checks the text, so a malformed value
        /// is carried as given.
        /// </summary>
        public string GameLogDetailJsonString
        {
            get { return _gameLogDetailJsonString; }
            set { _gameLogDetailJsonString = value; }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        private string _key1;
        public string Key1
        {
            get { return _key1; }
            set { _key1 = value; }
        }

        private string _key2;
        public string Key2
        {
            get { return _key2; }
            set { _key2 = value; }
        }

        private string _key3;
        public string Key3
        {
            get { return _key3; }
            set { _key3 = value; }
        }
    }
}
