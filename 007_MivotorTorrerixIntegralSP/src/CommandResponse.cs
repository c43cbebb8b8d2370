using System;
using System.Xml.Linq;
using System.Reflection;
using System.Diagnostics;

namespace Mivotor.Torrerix.IntegralSP
{
    /// <summary>
    /// Base of all responses. A faulted response carries the exception type, its assembly and its
    /// message, so the receiving side can rethrow it through CheckResult.
    /// </summary>
    [Serializable]
    public abstract class CommandResponse : Command
    {
        #region Public methods
            /// <summary>
            /// Initialize an instance of a fresh CommandResponse class.
            /// It is Protected just to avoid direct calls.
            /// </summary>
            protected CommandResponse()
            {
                // 'Protected' has the same behavior as 'Public'
                //   as long as the command class is in a different assembly
                //
                // Important: the constructor must be exposed at least as 'Protected'
                //   to keep serialization working on .NET 4 !
            }

            /// <summary>
            /// Initialize an instance of a fresh CommandResponse class.
            /// </summary>
            /// <param name="name"></param>
            protected CommandResponse(string name)
            : base(name)
			{
			}

            /// <summary>
            /// Initialize an instance of a fresh CommandResponse class.
            /// </summary>
            /// <param name="name"></param>
            /// <param name="exception"></param>
            protected CommandResponse(string name, Exception exception)
            : base(name)
            {
                if (exception == null)
                    throw new ArgumentNullException("exception");

                // The full type name and assembly name are kept so CheckResult can load the same
                // type with Assembly.Load and create it again.
                Type t = exception.GetType();
                ExceptionTypeName = t.FullName;
                ExceptionTypeAssemblyFullName = t.Assembly.FullName;
                ExceptionMessage = exception.Message;

                string msg = exception.Message;

                // For mostly "programming errors" exceptions, send not only the message, but also "ToString()".
                if ((exception is AccessViolationException)
                    || (exception is ArgumentException)
                    || (exception is ArgumentNullException)
                    || (exception is ArithmeticException)
                    || (exception is DivideByZeroException)
                    || (exception is DllNotFoundException)
                    || (exception is FormatException)
                    || (exception is IndexOutOfRangeException)
                    || (exception is InvalidCastException)
                    || (exception is MissingFieldException)
                    || (exception is MissingMemberException)
                    || (exception is MissingMethodException)
                    || (exception is MulticastNotSupportedException)
                    || (exception is NotImplementedException)
                    || (exception is NullReferenceException)
                    || (exception is ObjectDisposedException)
                    || (exception is OverflowException)
                    || (exception is RankException)
                    || (exception is StackOverflowException)
                    )
                    msg += Environment.NewLine + Environment.NewLine + exception.ToString();
                // For a listed type the message becomes the plain message, two newlines, then the
                // full ToString text with its stack trace. For any other type it stays the bare
                // message.
                ExceptionMessage = msg;
            }
        #endregion

        #region Protected methods
            /// <summary>
            /// Throws an exception if the response from the driver contains one.
            /// </summary>
            /// <param name="xmlText"></param>
            protected static void CheckResult(string xmlText)
            {
                if (string.IsNullOrEmpty(xmlText))
                    throw new InvalidOperationException("The driver did not send a response");

                XDocument doc = XDocument.Parse(xmlText);
                XElement root = doc.Root;

                // A response with no ExceptionMessage element, or an empty one, counts as a normal
                // response, and the method returns without throwing.
                XElement element = root.Element("ExceptionMessage");
                if (element == null)
                    return;
                String exceptionMessage = element.Value;
                if (string.IsNullOrEmpty(exceptionMessage))
                    return;

                element = root.Element("ExceptionTypeName");
                string exceptionTypeName = element.Value;

                element = root.Element("ExceptionTypeAssemblyFullName");
                string exceptionTypeAssemblyFullName = element.Value;

                Exception ex;
                try
                {
                    // Type lookup ignores case. The type needs a constructor taking one string,
                    // and it receives only the message. The stack trace and inner exception are
                    // not carried over.
                    Type exceptionType = Assembly.Load(exceptionTypeAssemblyFullName).GetType(
                        exceptionTypeName, // TypeName
                        false, // Throw on error
                        true); // Ignore case
                    if (exceptionType == null || !typeof(Exception).IsAssignableFrom(exceptionType))
                        throw new InvalidOperationException("The type is not an exception type");
                    ex = (Exception)Activator.CreateInstance(
                        exceptionType,
                        BindingFlags.CreateInstance,
                        null, // Binder
                        new object[] { exceptionMessage }, // Args
                        null, // Culture
                        null); // Activation Attributes
                }
                catch (Exception e)
                {
                    // Failures while loading the assembly or creating the instance are only
                    // traced. The fallback below still raises the message.
                    ex = null;
                    Trace.WriteLine("Failed to create exception type \"" + exceptionTypeName
                                + "\" and assembly full name \"" + exceptionTypeAssemblyFullName
                                + "\". Error: " + e.Message);
                }
                // Once a message was found, this method never returns normally. The fallback is a
                // plain Exception holding the same message.
                if (ex != null)
                    throw ex;
                else
                    throw new Exception(exceptionMessage);
            }
        #endregion

        #region Public properties
            /// <summary>
            /// Null on a normal response. Only the exception constructor or the serializer fills
            /// these.
            /// </summary>
            public string ExceptionTypeName { get; set; }
            public string ExceptionTypeAssemblyFullName { get; set; }
            public string ExceptionMessage { get; set; }
        #endregion
    }
}
