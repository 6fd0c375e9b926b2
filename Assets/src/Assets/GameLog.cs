/*
 * Holds one log entry as three auto-properties, a detail string, a date and an id, each with a
 * public getter and setter and no checks.
 */
using System;

namespace Assets
    {
       public class GameLog
            {
               


       public string LogDetailJsonString
                        {
                            get;
                            set;
                        }


       public DateTime LogDate
                        {
                            get;
                            set;
                        }

       public string LogId
                        {
                            get;
                            set;
                        }
    }
}
