/*
 * Result of sending a log: an int Result code, with AcceptDate kept as a string, so no date format
 * is checked here.
 */
namespace DrateRio.Elrorix.GameLogEntity
{
    public class SendLogResult
    {
        private int _result;
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private string _acceptDate;
        public string AcceptDate
        {
            get { return _acceptDate; }
            set { _acceptDate = value; }
        }
        
    }
}
