using System;
using System.Diagnostics;
using System.Runtime.InteropServices; // DllImport
using System.Text;              // codepage for multibytes check 

using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  /// <summary>
  /// String device property
  /// </summary>
  public class StringProperty : Property, IStringProperty
  {
    /// <summary>
    /// Holds the last accepted value; it changes only through SetValue or Update(string).
    /// </summary>
    private string m_value;

    [DllImport("kernel32.dll", EntryPoint = "WideCharToMultiByte")]
    private static extern int WideCharToMultiByte(uint CodePage, uint dwFlags,
                                                  [MarshalAs(UnmanagedType.LPWStr)] string lpWideCharStr, int cchWideChar,
                                                  [MarshalAs(UnmanagedType.LPArray)] byte[] lpMultiByteStr, int cbMultiByte,
                                                  IntPtr lpDefaultChar, out bool lpUsedDefaultChar);

    /// <summary>
    /// Value assigned to StringProperty
    /// </summary>
    public string Value
    {
      get { return m_value; }
    }
    
    /// <summary>
    /// Get data type of the string property symbol
    /// </summary>
    public new ITypeString DataType { get { return SymType as ITypeString; } }

    /// <summary>
    /// This method checks if the new string is different from the currently set one and sends 
    /// it to the host if the instrument is already submitted. The m_value is also set in that case.
    /// This method allows the host to store the result of an initial auto-configuration of the 
    /// instrument and load it the next time when <see cref="DDK.LoadSymbolTable"/> is called.
    /// </summary>
    /// <param name="newValue">New string value</param>
    public void Update(string newValue)
    {
      // Null becomes an empty string, so the truncation and byte checks below never see null.
      if (string.IsNullOrEmpty(newValue))
      {
        newValue = "";
      }

      // check for .Length capacity, truncate if going over
      if (newValue.Length > DataType.Length)
      {
        Trace.WriteLine(string.Format("String property \"{0}\", Length = {1} updated with {2} chars, will be truncated.",
                        Name, DataType.Length, newValue.Length));
        // truncate on the string
        newValue = newValue.Substring(0, DataType.Length);
        Trace.WriteLine(string.Format("Truncated value = {0}.", newValue));
      }

      // check for # of actual bytes to determine if overflow
      uint CP_ACP = 0;    // CodePage : CP_ACP = 0 for default code page
      IntPtr IPTRNull = IntPtr.Zero;  // for unneeded parameter
      bool usedDefaultChar;
      byte[] bytesNull = null;
      // Called with a null buffer and size 0, WideCharToMultiByte returns the number of bytes
      // needed in the system ANSI code page. That count can exceed the character count for
      // multibyte text, so the cap is checked again in bytes.
      int count = (newValue != null) ? WideCharToMultiByte(CP_ACP, 0 /*dwFlag*/, newValue, newValue.Length, bytesNull, 0, IPTRNull, out usedDefaultChar) : 0;

      if (count > DataType.Length )
      {
	    Trace.WriteLine(string.Format("String property \"{0}\", Length = {1} updated with {2} chars, needs {3} bytes, will be truncated.",
                        Name, DataType.Length, newValue.Length, count));
        // truncate the new string to desired length and check # of bytes again
        do 
        {
          newValue = newValue.Substring(0, newValue.Length - 1);
          count = WideCharToMultiByte(CP_ACP, 0 /*dwFlag*/, newValue, newValue.Length, bytesNull, 0, IPTRNull, out usedDefaultChar);
        } 
        while (count > DataType.Length);

        Trace.WriteLine(string.Format("Truncated value = {0}.", newValue));
      }

      // An unchanged value sends nothing and raises no event.
      if (newValue == m_value)
      {
        return;
      }

      // Before submission the value is only stored and flagged, for the pending Update to send
      // later.
      if (!MyDDKImpl.Submitted)
      {
        SetValue(newValue);
        return;
      }

      if (OnUpdateProperty != null)
      {
         SetStringPropertyEventArgs ev = new SetStringPropertyEventArgs(this, newValue, null, (RetentionTime) null);
         OnUpdateProperty(ev);
      }
     
      // After submission the handler sees the new value first, then the field is set and sent to
      // the host right away.
      m_value = (newValue != null) ? newValue.ToString() : newValue;
      Update();
    }

    /// <summary>
    /// Type of the symbol
    /// </summary>
    public override SymbolType Type { get { return SymbolType.StringProperty; } }

    internal StringProperty(int index, string name, string helpText, Symbol owner, IType type)
      : base(index, name, helpText, owner, type)
    {
    }

    internal void SetValue(string value)
    {
      m_value = value;
      MustUpdate = true;
    }

    /// <summary>
    /// Clears the pending flag even for excluded symbols, so they are never retried.
    /// </summary>
    internal override void Update()
    {
      MustUpdate = false;

      if (ExcludeFromSymbolTable == true)
        return;

      SetStringPropertyFE propertyFE = new SetStringPropertyFE(m_value, Offset, Owner.Index);
      MyDDKImpl.WriteToReplyFifo(propertyFE, m_value, Owner.Index);
    }

    internal override IPropertyValue PropertyValue
    {
      get { return new StringPropertyValue(this, Value); }
    }
  }
}
