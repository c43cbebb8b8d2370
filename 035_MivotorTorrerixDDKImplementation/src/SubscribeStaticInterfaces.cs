/*
 * Defines event arguments that carry either a text or a fifo element, and a record of a
 * property-monitoring request. Each FifoElementArgs constructor sets only one of its two fields.
 * MonitorCall keeps a request's callback so the request can be found again by id and by
 * instrument, device and property names.
 */
using System;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // ************************************************************
  public class FifoElementArgs : EventArgs
  {
    /// <summary>
    /// Left unset by the text constructor, so only one of the two fields holds data.
    /// </summary>
    private FifoElement m_fifoElement;
    private string m_text;// set only for text elements

    // ************************************************************
    public FifoElementArgs(string text)
    {
      m_text = text;
    }
    // ************************************************************
    public FifoElementArgs(FifoElement fifoElement)
    {
      m_fifoElement = fifoElement;
    }
    // ************************************************************
    public string Text
    {
      get { return m_text; }
    }
    // ************************************************************

    /// <summary>
    /// returns the other son elements than text
    /// </summary>
    public FifoElement FifoElement
    {
      get { return m_fifoElement; }
    }
  }

  // ************************************************************
  internal class MonitorCall
  {
    private int m_id;
    private string m_devName;
    private string m_propName;
    private string m_instrumentName;
    private RequestPropertyValueCallback m_callback;

    // ************************************************************
    internal MonitorCall(int id, string instrumentName, string deviceName, string propertyName, RequestPropertyValueCallback cb)
    {
      m_id = id;
      m_devName = deviceName;
      m_propName = propertyName;
      m_instrumentName = instrumentName;
      m_callback = cb;
    }
    // ************************************************************
    internal bool IsIdenticalTo(int id, string instrumentName, string deviceName, string propertyName)
    {
      // All four must match. String.Compare without options is case-sensitive and
      // culture-sensitive, and two null names compare as equal.
      return
        m_id == id &&
        String.Compare(deviceName, m_devName) == 0 &&
        String.Compare(propertyName, m_propName) == 0 &&
        String.Compare(m_instrumentName, instrumentName) == 0;
    }
    // ************************************************************
    internal RequestPropertyValueCallback Callback
    {
      get { return m_callback; }
    }
  }// class
}
