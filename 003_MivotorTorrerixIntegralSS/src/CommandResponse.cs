/*
 * Base for responses that can carry a failure as three strings: the exception's type full name,
 * its assembly's full name and its message. On the sending side, the exception constructor fills
 * these strings. On the receiving side, CheckResult reads them back from raw XML and throws a
 * matching exception before the caller deserializes the response.
 */
namespace Mivotor.Torrerix.IntegralSS
{
	[System.Serializable]
	public abstract class CommandResponse : Command
	{
		public string ExceptionTypeName { get; set; }

		public string ExceptionTypeAssemblyFullName { get; set; }

		public string ExceptionMessage { get; set; }

        protected CommandResponse()
		{
        }

		protected CommandResponse(string name)
            : base(name)
		{
        }

		protected CommandResponse(string name, System.Exception exception)
            : base(name)
		{
			if (exception == null)
				throw new System.ArgumentNullException("exception");
			System.Type typeAtException = exception.GetType();
			ExceptionTypeName = typeAtException.FullName;
			ExceptionTypeAssemblyFullName = typeAtException.Assembly.FullName;
			ExceptionMessage = exception.Message;
			// For the listed runtime exception types, two line breaks and exception.ToString() are
			// appended to the message, which adds the type name and stack trace; other types keep
			// only the bare message.
			string message = exception.Message;
			if (exception is System.AccessViolationException ||
                exception is System.ArgumentException ||
                exception is System.ArgumentNullException ||
                exception is System.ArithmeticException ||
                exception is System.DivideByZeroException ||
                exception is System.DllNotFoundException ||
                exception is System.FormatException ||
                exception is System.IndexOutOfRangeException ||
                exception is System.InvalidCastException ||
                exception is System.MissingFieldException ||
                exception is System.MissingMemberException ||
                exception is System.MissingMethodException ||
                exception is System.MulticastNotSupportedException ||
                exception is System.NotImplementedException ||
                exception is System.NullReferenceException ||
                exception is System.ObjectDisposedException ||
                exception is System.OverflowException ||
                exception is System.RankException ||
                exception is System.StackOverflowException)
				message = message + System.Environment.NewLine + System.Environment.NewLine + exception.ToString();
			ExceptionMessage = message;
		}

		protected static void CheckResult(string xmlText)
		{
			if (string.IsNullOrEmpty(xmlText))
				throw new System.InvalidOperationException("The driver did not send a response");
			// A failure is signalled only by an ExceptionMessage element that exists and is
			// non-empty; in every other case the method returns and the caller goes on to
			// deserialize normally.
			System.Xml.Linq.XElement root = System.Xml.Linq.XDocument.Parse(xmlText).Root;
			System.Xml.Linq.XElement element = root.Element("ExceptionMessage");
			if (element == null)
				return;
			string message = element.Value;
			if (string.IsNullOrEmpty(message))
				return;
			element = root.Element("ExceptionTypeName");
			string typeName = element.Value;
			element = root.Element("ExceptionTypeAssemblyFullName");
			string assemblyFullName = element.Value;
			System.Exception instance;
			try
			{
				// The type is looked up by name, ignoring case and without throwing when absent,
				// and is built through a constructor taking one string. When the type is missing,
				// abstract, not an Exception or lacks that constructor, the code falls back to a
				// plain System.Exception with the same message and traces the load error.
				System.Type exceptionType = System.Reflection.Assembly.Load(assemblyFullName).GetType(typeName, false, true);
				if (exceptionType != null && !exceptionType.IsAbstract && typeof(System.Exception).IsAssignableFrom(exceptionType))
					instance = (System.Exception)System.Activator.CreateInstance(exceptionType, new object[] { message });
				else
					instance = null;
			}
			catch (System.Exception ex)
			{
				instance = null;
				System.Diagnostics.Trace.WriteLine("Failed to create exception type \"" + typeName + "\" and assembly full name \"" + assemblyFullName + "\". Error: " + ex.Message);
			}
			if (instance != null)
				throw instance;
			throw new System.Exception(message);
		}
	}
}
