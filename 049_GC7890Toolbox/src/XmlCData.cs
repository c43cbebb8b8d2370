/*
 * Splits a byte buffer at each "]]>" into packets and mirrors them as strings, where an empty
 * packet marks a "]]>" that was removed. Both constructors fill m_InputByte and then must call
 * CreatePackets before ConvertToStringList, because the string list is built from the packets. For
 * example, "ab]]>cd" gives the packets "ab", an empty packet and "cd". Dump traces the packets,
 * printing "]]>" in place of each empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace GC7890Toolbox
{ 
  public class XmlCData
  {
    protected byte[] m_InputByte;
    public List<byte[]> CDataPackets { get { return m_CDataPackets; } }

    protected List<byte[]> m_CDataPackets = new List<byte[]>();
    public List<string> CDataStrings { get { return m_CDataStrings; } }

    protected List<string> m_CDataStrings = new List<string>();

    public XmlCData(string sInput)
    {
      // Each char becomes one byte; Convert.ToByte throws an OverflowException for a char above
      // 255.
      m_InputByte = new byte[sInput.Length];
      for (int i = 0; i < sInput.Length; i++)
        m_InputByte[i] = Convert.ToByte(sInput[i]);

      CreatePackets();
      ConvertToStringList();
    }

    public XmlCData(byte[] InputByte)
    {
      m_InputByte = InputByte;
      CreatePackets();
      ConvertToStringList();
    }

    protected void CreatePackets()
    {
      // find ]]>
      long PacketStart, Index;
      PacketStart = Index = 0;

      // Stops two bytes before the end so that Index + 2 stays inside the buffer.
      while (Index < (m_InputByte.Length - 2))
      {
        if (m_InputByte[Index] == ']' &&
            m_InputByte[Index+1] == ']' &&
            m_InputByte[Index+2] == '>')
        {
          // copy buffer and add to list
          byte[] Packet = new byte[Index - PacketStart];
          // When the segment before "]]>" is empty, as with a leading "]]>", only the single empty
          // packet is added.
          long Length = Index - PacketStart;
          for (int i = 0; i < Length; i++)
            Packet[i] = m_InputByte[PacketStart++];

          m_CDataPackets.Add(Packet);

          // if packet is not empty, add an empty packet for the ]]>-string
          if (Packet.Length != 0)
            m_CDataPackets.Add(new byte[0]);

          // start new packet
          Index += 3;
          PacketStart = Index;
        }
        else
          Index++;
      }

      // Index equals the length only when the input is empty or ends with "]]>", and in those
      // cases no trailing packet is added; any other remainder, including input shorter than three
      // bytes, becomes the last packet.
      if (Index != m_InputByte.Length)
      {
        byte[] Packet = new byte[m_InputByte.Length - PacketStart];
        long j = 0;
        while (PacketStart < m_InputByte.Length)
        {
          Packet[j] = m_InputByte[PacketStart];
          j++;
          PacketStart++;
        }
        m_CDataPackets.Add(Packet);
      }

    }
    protected void ConvertToStringList()
    {
      foreach (byte[] cData in m_CDataPackets)
      {
        if (cData.Length == 0)
        {
          m_CDataStrings.Add("");
          continue;
        }

        string line = "";
        // Convert.ToChar maps each byte to the char with the same code, 0 to 255, undoing the
        // constructor's mapping.
        for (long j=0; j<cData.Length; j++)
          line += Convert.ToChar(cData[j]).ToString();

        m_CDataStrings.Add(line);
      }
    }

    public void Dump()
    {
      // dump
      Trace.WriteLine("Packets = " + m_CDataPackets.Count);

      foreach (byte[] CData in m_CDataPackets)
      {
        if (CData.Length == 0)
        {
          Trace.WriteLine("]]>");
          continue;
        }

        for (long j = 0; j < CData.Length; j++)
          Trace.Write(Convert.ToChar(CData[j]));

        Trace.WriteLine("");
      }

    }
  }
}
