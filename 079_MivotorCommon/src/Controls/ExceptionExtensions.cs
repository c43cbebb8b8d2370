using System;
using System.Text;

namespace Mivotor.Common.Controls
{
    internal static class ExceptionExtensions
    {
        /// <summary>
        /// The message of the exception and of each inner exception, one per line, outermost first;
        /// a message that repeats the one before it is given once.
        /// </summary>
        public static string GetAllMessages(this Exception exception)
        {
            var messages = new StringBuilder();
            string previous = null;
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (e.Message != previous)
                {
                    if (messages.Length > 0)
                    {
                        messages.AppendLine();
                    }
                    messages.Append(e.Message);
                    previous = e.Message;
                }
            }
            return messages.ToString();
        }
    }
}
