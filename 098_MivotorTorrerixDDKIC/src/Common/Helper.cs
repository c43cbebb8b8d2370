using System;
using System.Diagnostics;
using System.Reflection;
using System.Security;
using System.Text;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  public static class Helper
  {
    /// <summary>
    /// Slice a byte array at a well-ended zero and return a string with no leading or ending space
    /// 
    /// </summary>
    /// <param name="bytes">a byte array</param>
    /// <returns>a string with no leading or ending space ignore; empty when the bytes is null or length is zero</returns>
    public static string GetTextTrimmedZeroTerminated(
      byte[] bytes)
    {
      // Null and empty input give an empty string rather than throwing, so callers can pass raw
      // device fields without checking them.
      if (bytes == null || bytes.Length == 0)
        return string.Empty;
      // With no zero byte the whole array is used, so a field that fills its buffer exactly is
      // still read in full.
      int length = bytes.Length;
      for (int index = 0; index < bytes.Length; ++index)
      {
        if ((int) bytes[index] == 0)
        {
          length = index;
          break;
        }
      }
      // ASCII decoding turns any byte above 127 into a question mark; only the bytes before the
      // first zero are decoded.
      string text = Encoding.ASCII.GetString(bytes, 0, length);
      // Trimming runs after the cut, so padding spaces before the terminator are removed while
      // anything after the zero is ignored.
      return text.Trim();
    }

    /// <summary>
    /// Slice a char array at a well-ended zero and return a string with no leading or ending space
    /// 
    /// </summary>
    /// <param name="chars">a char array</param>
    /// <returns>a string with no leading or ending space ignore; empty when the chars is null or length is zero</returns>
    public static string GetTextTrimmedZeroTerminated(
      this char[] chars)
    {
      if (chars == null || chars.Length == 0)
        return string.Empty;
      // With no zero char the whole array becomes the string, as in the byte overload.
      int length = chars.Length;
      for (int index = 0; index < chars.Length; ++index)
      {
        if ((int) chars[index] == 0)
        {
          length = index;
          break;
        }
      }
      string text = new string(chars, 0, length);
      return text.Trim();
    }

    /// <summary>
    /// Get the current method name
    /// 
    /// </summary>
    public static string MethodName
    {
            // Frame 1 skips this getter, so the name is the method that reads the property.
            [DebuggerStepThrough] get => Helper.GetMethodName(new StackFrame(1, false).GetMethod());
    }

    /// <summary>
    /// Get the caller's method name
    /// 
    /// </summary>
    public static string CallerMethodName
    {
            // Frame 2 skips this getter and the method that reads it, giving that method's caller.
            [DebuggerStepThrough] get => Helper.GetMethodName(new StackFrame(2, false).GetMethod());
    }

    /// <summary>
    /// Gets the class and method name of the given method base
    /// 
    /// </summary>
    /// <param name="method">the method</param>
    /// <returns>the class and method name</returns>
    [DebuggerStepThrough] public static string GetMethodName(MethodBase method)
    {
      if (method == (MethodBase) null)
        return string.Empty;
      Type declaringType = method.DeclaringType;
      // Dynamic methods can have no declaring type, so only the bare method name is returned then.
      return declaringType == (Type) null ? method.Name : method.DeclaringType.Name + "." + method.Name;
    }

    /// <summary>
    /// Stop the debugger (only in debug mode)
    /// </summary>
    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public static void DebuggerBreak(string text = null)
    {
      // CallerMethodName here names the method that called DebuggerBreak, because this method is
      // itself frame 1.
      Trace.WriteLine("DEBUG DebuggerBreak" + (string.IsNullOrEmpty(text) ? string.Empty : " - " + text), Helper.CallerMethodName);
      // Without an attached debugger this asks to launch one; the whole call disappears from
      // builds without DEBUG.
      if (Debugger.IsAttached)
        Debugger.Break();
      else
        Debugger.Launch();
    }

    /// <summary>
    /// Stop the debugger (only in debug mode)
    /// </summary>
    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public static void DebuggerBreakIfIsAttached(string text = null)
    {
      // This variant only traces when no debugger is attached and never prompts to launch one.
      Trace.WriteLine("DEBUG DebuggerBreakIfIsAttached" + (string.IsNullOrEmpty(text) ? string.Empty : " - " + text), Helper.CallerMethodName);
      if (!Debugger.IsAttached)
        return;
      Debugger.Break();
    }
  }
}
