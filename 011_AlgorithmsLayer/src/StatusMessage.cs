/*
 * Carries a progress message with a completion percentage. It is the only type in these files
 * without a [Serializable] attribute. Percent is not clamped, so values below 0 or above 100 are
 * stored as given.
 */
namespace AlgorithmsLayer  
{
	public class StatusMessage      
	{
        private int _percent;
        private string _message;

        public StatusMessage(string message, int percent)
        {
            _percent = percent;
            _message = message;
        }

        public StatusMessage()
        {
            _percent = 0;
            _message = "";
        }

        public int Percent
        {
            get {return _percent;}
            set {_percent = value;}
        }

        public string Message
        {
            get {return _message;}
            set {_message = value;}
        }
    }
}
