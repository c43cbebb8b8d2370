/*
 * Stores named parameters keyed by lowercase name, each holding a typed value string plus optional
 * min, max, actual and current readings, a scale and property flags, and converts the set to and
 * from three forms: a length-prefixed BinaryWriter stream, a packed byte array of 4-byte-aligned
 * fixed-header entries ended by a terminator entry, and "name=value" text. UpdateFrom folds flat
 * names with suffixes such as " max" or " read u" into one composite entry, and the lookup
 * accessors, ReadString and ReplaceMacros read those parts back, turning '.' into the current
 * culture's decimal separator. Serialize, Deserialize, the merge methods, the encoders and the
 * insertions wait on a per-instance mutex, re-creating it when it is null. The lookup accessors
 * read the map without it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS
{
	#region TOFParameterList Class

	/// <summary>
	/// Named parameter set; numeric strings written by the typed Append overloads always use '.' as
	/// the decimal separator, whatever the current culture.
	/// </summary>
	[Serializable]
	public class TOFParameterList
	{
		/// <summary>
		/// Map from parameter name to its entry; Append, Deserialize and DecodeByteArray lowercase
		/// keys, while the merge methods reuse the other list's names or stripped base names as
		/// they stand.
		/// </summary>
		Dictionary<string, ListItem> m_data;
		/// <summary>
		/// Not serialized, so it is null after runtime deserialization; every locking method
		/// re-creates it before waiting. A Mutex may be re-acquired by the thread that owns it,
		/// which UpdateFrom relies on when it calls Append while holding it.
		/// </summary>
		[NonSerialized]
		Mutex m_dataLock;

		public TOFParameterList() 
		{
			m_data = new Dictionary<string, ListItem>();
			m_dataLock = new Mutex(false);
		}
		#region Serialisation

		/// <summary>
		/// Byte length of the terminating entry: the 35-byte header plus one trailing zero byte;
		/// size, ByteSize and both ToByteArray overloads add it.
		/// </summary>
		private static int TERMENTRYLEN = 36;
		/// <summary>
		/// Type byte that marks the terminator; DecodeByteArray parses such an entry but does not
		/// store it.
		/// </summary>
		private static byte PLIST_TERMTYPE = 0;

		/// <summary>
		/// One parameter. cType is the letter set by Append: 's' string, 'd' int, 'u' uint, 'f'
		/// double, 'a' byte array; 0 means untyped while UpdateFrom builds the entry.
		/// </summary>
		[Serializable]
		private class ListItem
		{
			/// <summary>
			/// Marks which optional fields of an entry carry data; other methods test these bits by
			/// their raw numbers (0x01, 0x02, ...), so the values must stay as they are.
			/// </summary>
			[Flags]
			public enum Properties
			{
				LIF_NONE = 0,
				LIF_MINMAX = 0x00000001,
				LIF_ACTUAL = 0x00000002,
				LIF_CURRENT = 0x00000004,
				LIF_CURRENTAMP = 0x00000008,
				LIF_CELSIUS = 0x00000010,
				LIF_VOLTAGE = 0x00000020,
				LIF_READONLY = 0x00000040,
				LIF_METHODVALUE = 0x00000080,
				LIF_NOTPRESENT = 0x00000100,
				};

			public string sName;
			public sbyte cType;
			public string sValue;
			public string sMin;
			public string sMax;
			public string sActual;
			public string sCurrent;
			public string sScale;
			public Properties iFlags;
			public byte[] arrValue;
			public int jj;


			/// <summary>
			/// Deep copy: the strings can be shared because they are immutable, but the byte array
			/// is duplicated so writes to one copy's bytes don't reach the other; jj is not copied.
			/// </summary>
			public ListItem(ListItem copy)
			{
				sName = copy.sName;
				cType = copy.cType;
				sValue = copy.sValue;
				sMin = copy.sMin;
				sMax = copy.sMax;
				sActual = copy.sActual;
				sCurrent = copy.sCurrent;
				sScale = copy.sScale;
				iFlags = copy.iFlags;

				arrValue = null;
				int iLen;
				byte[] copybuff = copy.arrValue;
				if (copybuff != null)
				{
					iLen = copybuff.Length;
					arrValue = new byte[iLen];
					Array.Copy(copybuff, 0, arrValue, 0, iLen);
				}
			}

			/// <summary>
			/// Scale "1" means unscaled; ToString and ToMethodString print a scale line only when
			/// it differs from 1.
			/// </summary>
			public ListItem()
			{
				arrValue = null;
				cType = 0;
				sScale = "1";
			}

			/// <summary>
			/// Header size of a packed entry: 2-byte entry length, 32-byte NUL-padded name and 1
			/// type byte; the encoders use it as the payload offset and DecodeByteArray as the
			/// minimum legal entry length.
			/// </summary>
			public static short HEADERLEN = 35;
		}

		/// <summary>
		/// Writes an int32 count, then per entry: length-prefixed UTF-8 name, one type byte, the
		/// value (byte array for 'a', else sValue), then sMin, sMax, sActual, sCurrent and sScale,
		/// each length-prefixed, then int32 flags and a length-prefixed trailing byte array.
		/// </summary>
		public void Serialize(BinaryWriter bw)
		{
			byte[] temp;
			ListItem li;

			int len;
			Boolean gotMutex = false;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;
				// Deserialize reads this count before anything else, so it must be the first word.
				bw.Write(m_data.Count);

				foreach (TOFParameterList.ListItem tli in m_data.Values)
				{
					li = tli;
					// Null and empty strings both go out as a zero length, so both come back as ""
					// (or "1" for the scale).
					if (string.IsNullOrEmpty(li.sName))
					{
						bw.Write(0);
					}
					else
					{
						temp = System.Text.Encoding.UTF8.GetBytes(li.sName);
						bw.Write(temp.Length);
						len = temp.Length;
						if (len > 0)
						{
							bw.Write(temp, 0, len);
						}
					}
					bw.Write(li.cType);
					// Array entries put their bytes in the value slot instead of sValue.
					if (li.cType == (sbyte)'a')
					{
						byte[] iTemp = li.arrValue;
						if (null == iTemp)
						{
							bw.Write(0);
						}
						else
						{
							bw.Write(iTemp.Length);
							temp = li.arrValue;
							len = temp.Length;
							if (len > 0)
							{
								bw.Write(temp, 0, len);
							}
						}
					}
					else if (string.IsNullOrEmpty(li.sValue))
					{
						bw.Write(0);
					}
					else
					{
						temp = System.Text.Encoding.UTF8.GetBytes(li.sValue);
						bw.Write(temp.Length);
						len = temp.Length;
						if (len > 0)
						{
							bw.Write(temp, 0, len);
						}
					}
					if (string.IsNullOrEmpty(li.sMin))
					{
						bw.Write(0);
					}
					else
					{
						temp = System.Text.Encoding.UTF8.GetBytes(li.sMin);
						bw.Write(temp.Length);
						len = temp.Length;
						if (len > 0)
						{
							bw.Write(temp, 0, len);
						}
					}
					if (string.IsNullOrEmpty(li.sMax))
					{
						bw.Write(0);
					}
					else
					{
						temp = System.Text.Encoding.UTF8.GetBytes(li.sMax);
						bw.Write(temp.Length);
						len = temp.Length;
						if (len > 0)
						{
							bw.Write(temp, 0, len);
						}
					}
					if (string.IsNullOrEmpty(li.sActual))
					{
						bw.Write(0);
					}
					else
					{
						temp = System.Text.Encoding.UTF8.GetBytes(li.sActual);
						bw.Write(temp.Length);
						len = temp.Length;
						if (len > 0)
						{
							bw.Write(temp, 0, len);
						}
					}
					if (string.IsNullOrEmpty(li.sCurrent))
					{
						bw.Write(0);
					}
					else
					{
						temp = System.Text.Encoding.UTF8.GetBytes(li.sCurrent);
						bw.Write(temp.Length);
						len = temp.Length;
						if (len > 0)
						{
							bw.Write(temp, 0, len);
						}
					}
					if (string.IsNullOrEmpty(li.sScale))
					{
						bw.Write(0);
					}
					else
					{
						temp = System.Text.Encoding.UTF8.GetBytes(li.sScale);
						bw.Write(temp.Length);
						len = temp.Length;
						if (len > 0)
						{
							bw.Write(temp, 0, len);
						}
					}
					bw.Write((int)li.iFlags);
					// Written for every entry, so array entries carry their bytes twice and other
					// entries normally write a zero here; Deserialize uses this word to tell this
					// layout from the older one without it.
					byte[] jTemp = li.arrValue;
					if (jTemp == null)
					{
						bw.Write(0);
					}
					else
					{
						bw.Write(jTemp.Length);
						temp = li.arrValue;
						len = temp.Length;
						if (len > 0)
						{
							bw.Write(temp, 0, len);
						}
					}
				}
			}
			catch (Exception excp)
			{
				throw excp;
			}
			finally
			{
				// Releasing only after WaitOne succeeded matters because ReleaseMutex throws when
				// the calling thread does not own the mutex.
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}
		} //end of Serialize

		/// <summary>
		/// Replaces the contents with the entries read from the stream; names are lowercased, and
		/// entries with empty names or a name already read are dropped, so NumParams can end up
		/// below the stored count.
		/// </summary>
		public void Deserialize(BinaryReader br)
		{
			int len = 0;
			byte[] temp;
			ListItem li;
			string sTemp;
			int count;
			Boolean mayBeOldVer;
			int jj;
			Boolean gotMutex = false;

			// Read before the lock is taken; Clear happens only after the lock is held.
			count = br.ReadInt32();
			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;

				m_data.Clear();

				// True while the next entry's name length still has to be read; false when the
				// previous entry's trailing word was that length already.
				mayBeOldVer = true;
				for (jj = 0; jj < count; jj++)
				{
					li = new ListItem();

					// When mayBeOldVer is false, len still holds the word read after the previous
					// entry's flags, and it is used here as the name length.
					if (mayBeOldVer)
					{
						len = br.ReadInt32();
					}
					if (len > 0)
					{
						sTemp = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len), 0, len);
					}
					else
					{
						sTemp = "";
					}
					// Lowercasing keeps keys consistent with Append and the lookup methods, which
					// lowercase their argument.
					li.sName = sTemp.ToLower();
					li.cType = (sbyte)br.ReadByte();
					len = br.ReadInt32();
					if (li.cType == 'a')
					{
						if (len > 0)
						{
							li.arrValue = br.ReadBytes(len);
						}
						else
						{
							li.arrValue = null;
						}
					}
					else
					{
						if (len > 0)
						{
							sTemp = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len), 0, len);
						}
						else
						{
							sTemp = "";
						}
						li.sValue = sTemp;
					}
					len = br.ReadInt32();
					if (len > 0)
					{
						sTemp = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len), 0, len);
					}
					else
					{
						sTemp = "";
					}
					li.sMin = sTemp;
					len = br.ReadInt32();
					if (len > 0)
					{
						sTemp = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len), 0, len);
					}
					else
					{
						sTemp = "";
					}
					li.sMax = sTemp;
					len = br.ReadInt32();
					if (len > 0)
					{
						sTemp = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len), 0, len);
					}
					else
					{
						sTemp = "";
					}
					li.sActual = sTemp;
					len = br.ReadInt32();
					if (len > 0)
					{
						sTemp = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len), 0, len);
					}
					else
					{
						sTemp = "";
					}
					li.sCurrent = sTemp;
					len = br.ReadInt32();
					if (len > 0)
					{
						sTemp = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len), 0, len);
					}
					else
					{
						// An empty scale becomes "1", the same default a new ListItem has.
						sTemp = "1";
					}
					li.sScale = sTemp;
					li.iFlags = (ListItem.Properties)br.ReadInt32();
					// Reads the optional trailing array length; an exception such as reaching the
					// end of the stream is swallowed, and len then keeps the scale length read
					// above.
					mayBeOldVer = true;
					try
					{
						len = br.ReadInt32();
					}
					catch (Exception) { /* do nothing */ }
					// For array entries the trailing block replaces whatever the value slot held.
					if (li.cType == 'a')
					{
						if (len > 0)
						{
							temp = br.ReadBytes(len);
						}
						else
						{
							temp = null;
						}
						li.arrValue = temp;
					}
					else
					{
						// A non-zero trailing word on a non-array entry is taken as the next
						// entry's name length in an older stream: e.g. reading 5 here makes the
						// next iteration skip its own length read and take a 5-byte name.
						mayBeOldVer = (len == 0) ? mayBeOldVer : false;
					}

					// The first entry read under a name wins; later ones with the same lowercase
					// name are skipped.
					if ((!string.IsNullOrEmpty(li.sName)) && !m_data.ContainsKey(li.sName))
					{
						m_data.Add(li.sName, li);
					}
				}
			}
			catch (Exception excp)
			{
				throw excp;
			}
			finally
			{
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}
		} //end of Deserialize
		#endregion

		/// <summary>
		/// Adds copies of the master's entries whose names are absent here; entries already present
		/// keep their own values and flags.
		/// </summary>
		public void AssignMissingFrom(TOFParameterList tplMaster)
		{
			TOFParameterList.ListItem li;
			Boolean gotMutex1 = false;
			Boolean gotMutex2 = false;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				// Locks are taken in the order own list, then master; AssignFrom and UpdateFrom
				// use the same order, and passing this list as its own master just re-acquires the
				// owned mutex.
				m_dataLock.WaitOne();
				gotMutex1 = true;
				if (tplMaster.m_dataLock == null)
				{
					tplMaster.m_dataLock = new Mutex(false);
				}
				tplMaster.m_dataLock.WaitOne();
				gotMutex2 = true;

				foreach (TOFParameterList.ListItem tli in tplMaster.m_data.Values)
				{
					li = tli;
					if (!m_data.ContainsKey(li.sName))
					{
						// Copied, not shared, so later edits to either list's entries stay
						// separate.
						m_data.Add(li.sName, new TOFParameterList.ListItem(tplMaster.m_data[li.sName]));
					}
				}
			}
			catch (Exception excp)
			{
				throw excp;
			}
			finally
			{
				if (gotMutex1)
				{
					m_dataLock.ReleaseMutex();
				}
				if (gotMutex2)
				{
					tplMaster.m_dataLock.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Rebuilds this list's entries, preferring the master's version: each name is reduced to
		/// its base by stripping a known suffix, and the entry under that base comes from the
		/// master when it has one, otherwise from this list. E.g. here {"hv", "hv max"} and a
		/// master with "hv" gives just a copy of the master's "hv". Entries only in the master are
		/// not added.
		/// </summary>
		public void AssignFrom(TOFParameterList tplMaster)
		{
			string sKey;
			TOFParameterList.ListItem li;
			Dictionary<string, TOFParameterList.ListItem> temp;
			Boolean gotMutex1 = false;
			Boolean gotMutex2 = false;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex1 = true;
				if (tplMaster.m_dataLock == null)
				{
					tplMaster.m_dataLock = new Mutex(false);
				}
				tplMaster.m_dataLock.WaitOne();
				gotMutex2 = true;

				// The old map stays in temp for lookups while the new one is filled.
				temp = m_data;
				m_data = new Dictionary<string, TOFParameterList.ListItem>();
				foreach (TOFParameterList.ListItem tli in temp.Values)
				{
					li = tli;
					sKey = li.sName;
					// Suffix lengths including the leading space: " read i" is 7, " max" 4, " ro"
					// 3.
					if (sKey.EndsWith(" read i") || sKey.EndsWith(" read u") || sKey.EndsWith(" read t"))
					{
						sKey = sKey.Substring(0, sKey.Length - 7);
					}
					else if (sKey.EndsWith(" max") || sKey.EndsWith(" min"))
					{
						sKey = sKey.Substring(0, sKey.Length - 4);
					}
					else if (sKey.EndsWith(" ro") || sKey.EndsWith(" np"))
					{
						sKey = sKey.Substring(0, sKey.Length - 3);
					}
					// When neither list knows the base name the entry keeps its full name, so
					// unrelated names ending in, say, " max" survive.
					if (!tplMaster.m_data.ContainsKey(sKey) && !temp.ContainsKey(sKey))
					{
						sKey = li.sName;
					}

					// Several old entries can map to one base key; the first one processed fills
					// it and later ones are dropped.
					if (tplMaster.m_data.ContainsKey(sKey) && !m_data.ContainsKey(sKey))
					{
						m_data.Add(sKey, new TOFParameterList.ListItem(tplMaster.m_data[sKey]));
					}
					else if (!m_data.ContainsKey(sKey))
					{
						// temp[sKey] is the base entry when the base exists in the old map, so a
						// suffixed entry is then replaced by its base rather than copied itself.
						m_data.Add(sKey, new TOFParameterList.ListItem(temp[sKey]));
					}
				}
			}
			catch (Exception excp)
			{
				throw excp;
			}
			finally
			{
				// Firstly release our mutex
				if (gotMutex1)
				{
					m_dataLock.ReleaseMutex();
				}
				if (gotMutex2)
				{
					tplMaster.m_dataLock.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// The key is used as given, not lowercased, unlike the Append and lookup methods.
		/// </summary>
		public void Remove(string sKey)
		{
			Boolean gotMutex = false;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;
				if (m_data.ContainsKey(sKey))
				{
					m_data.Remove(sKey);
				}
			}
			catch (Exception excp)
			{
				throw excp;
			}
			finally
			{
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Folds the master's flat entries into composite entries here. Each master entry is
		/// skipped when it carries the read-only or not-present flag and the matching include
		/// argument is false; its name is reduced to a base, and the suffix decides which field and
		/// flags it fills. E.g. master {"hv"='f' "1.5", "hv max"="3", "hv read u"="1.49"} gives
		/// here "hv" with value "1.5", sMax "3", sActual "1.49" and flags MINMAX, ACTUAL and
		/// VOLTAGE. Flags are only ever added, never cleared.
		/// </summary>
		public void UpdateFrom(TOFParameterList tplMaster, [MarshalAs(UnmanagedType.U1)] bool bIncludeRO, [MarshalAs(UnmanagedType.U1)] bool bIncludeNP)
		{
			TOFParameterList.ListItem liM, liP;
			string sBase;
			Boolean gotMutex1 = false;
			Boolean gotMutex2 = false;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex1 = true;
				if (tplMaster.m_dataLock == null)
				{
					tplMaster.m_dataLock = new Mutex(false);
				}
				tplMaster.m_dataLock.WaitOne();
				gotMutex2 = true;
				foreach (TOFParameterList.ListItem tli in tplMaster.m_data.Values)
				{
					liM = tli;

					// Filters test the master entry's own flag bits, not its name suffix.
					if (bIncludeRO || ((liM.iFlags & ListItem.Properties.LIF_READONLY) == 0))
					{
						if (bIncludeNP || ((liM.iFlags & ListItem.Properties.LIF_NOTPRESENT) == 0))
						{
							sBase = liM.sName;
							if (sBase.EndsWith(" read i") || sBase.EndsWith(" read u") || sBase.EndsWith(" read t"))
							{
								sBase = sBase.Substring(0, sBase.Length - 7);
							}
							else if (sBase.EndsWith(" max") || sBase.EndsWith(" min"))
							{
								sBase = sBase.Substring(0, sBase.Length - 4);
							}
							else if (sBase.EndsWith(" ro") || sBase.EndsWith(" np"))
							{
								sBase = sBase.Substring(0, sBase.Length - 3);
							}
							// A missing base is created through Append, which types it 's'; the
							// type is reset to 0 so the plain entry can set it whether it is
							// visited before or after its suffixed siblings.
							if (!m_data.ContainsKey(sBase))
							{
								Append(sBase, "");
								m_data[sBase].cType = 0;
							}
							liP = m_data[sBase];
							// The method-value bit is carried over from any entry of the group,
							// suffixed or not.
							if ((((int)(liM.iFlags)) & 0x80) > 0)
							{
								liP.iFlags |= ListItem.Properties.LIF_METHODVALUE;
							}
							// " read u" and " read t" both fill sActual and differ only in the
							// unit flags, which Unit and ActualParamName use to tell them apart.
							if (liM.sName.EndsWith(" read u"))
							{
								liP.sActual = liM.sValue;
								liP.iFlags |= (ListItem.Properties.LIF_ACTUAL | ListItem.Properties.LIF_VOLTAGE);
							}
							else if (liM.sName.EndsWith(" read i"))
							{
								liP.sCurrent = liM.sValue;
								liP.iFlags |= ListItem.Properties.LIF_CURRENT;
							}
							else if (liM.sName.EndsWith(" read t"))
							{
								liP.sActual = liM.sValue;
								liP.iFlags |= (ListItem.Properties.LIF_ACTUAL | 
										ListItem.Properties.LIF_CURRENTAMP | ListItem.Properties.LIF_CELSIUS);
							}
							else if (liM.sName.EndsWith(" max"))
							{
								liP.sMax = liM.sValue;
								liP.iFlags |= ListItem.Properties.LIF_MINMAX;
							}
							else if (liM.sName.EndsWith(" min"))
							{
								liP.sMin = liM.sValue;
								liP.iFlags |= ListItem.Properties.LIF_MINMAX;
							}
							else if (liM.sName.EndsWith(" ro"))
							{
								liP.iFlags |= ListItem.Properties.LIF_READONLY;
							}
							else if (liM.sName.EndsWith(" np"))
							{
								liP.iFlags |= ListItem.Properties.LIF_NOTPRESENT;
							}
							else
							{
								// The plain entry supplies the value and, when this entry is still
								// untyped, the type; an existing type here is kept.
								liP.sValue = liM.sValue;
								if (liP.cType == 0)
								{
									liP.cType = liM.cType;
								}
								// Each optional field is copied only when the master marks it
								// present, so a field filled earlier by a suffixed entry is not
								// overwritten by an unmarked one.
								if ((((int)(liM.iFlags)) & 0x02) > 0)
								{
									liP.sActual = liM.sActual;
									liP.iFlags |= ListItem.Properties.LIF_ACTUAL;
								}
								if ((((int)(liM.iFlags)) & 0x01) > 0)
								{
									liP.sMin = liM.sMin;
									liP.sMax = liM.sMax;
									liP.iFlags |= ListItem.Properties.LIF_MINMAX;
								}
								if ((((int)(liM.iFlags)) & 0x20) > 0)
								{
									liP.iFlags |= ListItem.Properties.LIF_VOLTAGE;
								}
								if ((((int)(liM.iFlags)) & 0x04) > 0)
								{
									liP.iFlags |= ListItem.Properties.LIF_CURRENT;
								}
								if ((((int)(liM.iFlags)) & 0x10) > 0)
								{
									liP.iFlags |= ListItem.Properties.LIF_CELSIUS;
								}
								if ((((int)(liM.iFlags)) & 0x08) > 0)
								{
									liP.iFlags |= ListItem.Properties.LIF_CURRENTAMP;
								}
								if ((((int)(liM.iFlags)) & 0x40) > 0)
								{
									liP.iFlags |= ListItem.Properties.LIF_READONLY;
								}
								if ((((int)(liM.iFlags)) & 0x100) > 0)
								{
									liP.iFlags |= ListItem.Properties.LIF_NOTPRESENT;
								}
							}
						}
					}
				}
			}
			catch (Exception excp)
			{
				throw excp;
			}
			finally
			{
				if (gotMutex1)
				{
					m_dataLock.ReleaseMutex();
				}
				if (gotMutex2)
				{
					tplMaster.m_dataLock.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Merges every entry, including read-only and not-present ones.
		/// </summary>
		public void UpdateFrom(TOFParameterList tplMaster)
		{
			UpdateFrom(tplMaster, true, true);
		}

		/// <summary>
		/// Returns the type letter, or char 0 when the name is unknown.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U2)]
		public char Type(string sName)
		{
			char cRet = (char)0;

			sName = sName.ToLower();

			if (m_data.ContainsKey(sName))
			{
				cRet = (char)m_data[sName].cType;
			}
			return cRet;
		}

		/// <summary>
		/// Returns the lower bound only when the minimum/maximum flag is set, otherwise sDefault.
		/// An empty stored bound falls back to the type's extreme: "-2147483648" for 'd', "0" for
		/// 'u', decimal.MinValue for 'f', and stays empty for other types.
		/// </summary>
		public string Min(string sName, string sDefault)
		{
			string sVal = sDefault;
			decimal dMin;
			int iMin;
			uint uiMin;

			sName = sName.ToLower();
			if (m_data.ContainsKey(sName) && 
				((((int)(m_data[sName].iFlags)) & 0x01) > 0))
			{
				sVal = m_data[sName].sMin;
				if ((string.IsNullOrEmpty(sVal)))
				{
					if (m_data[sName].cType == (sbyte)'d')
					{
						iMin = Int32.MinValue;
						sVal = iMin.ToString();
					}
					else if (m_data[sName].cType == (sbyte)'u')
					{
						uiMin = UInt32.MinValue;
						sVal = uiMin.ToString();
					}
					else if (m_data[sName].cType == (sbyte)'f')
					{
						dMin = Decimal.MinValue;
						sVal = dMin.ToString();
					}
				}
				else if (m_data[sName].cType == (sbyte)'f')
				{
					// Trims trailing zeros and then a bare '.': "2.500" becomes "2.5", and "3.00"
					// steps through "3.0" and "3." to "3". Strings without '.' are left as they
					// are.
					if (sVal.Contains("."))
					{
						bool bgotit = false;
						do
						{
							if (sVal[sVal.Length - 1] != '0')
							{
								bgotit = (sVal[sVal.Length - 1] == '.') ? true : false;
								if (!bgotit)
								{
									break;
								}
							}
							sVal = sVal.Substring(0, sVal.Length - 1);
						}
						while (!bgotit);
					}
					// Stored bounds use '.', so it is swapped for the current culture's separator
					// for display.
					sVal = sVal.Replace(".",
								System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				}
			}
			return sVal;
		}

		/// <summary>
		/// Mirror of Min for the upper bound; the fallbacks are "2147483647" for 'd', "4294967295"
		/// for 'u' and decimal.MaxValue for 'f'.
		/// </summary>
		public string Max(string sName, string sDefault)
		{
			string sVal = sDefault;
			decimal dMax;
			int iMax;
			uint uiMax;

			sName = sName.ToLower();
			if (m_data.ContainsKey(sName) &&
				((((int)(m_data[sName].iFlags)) & 0x01) > 0))
			{
				sVal = m_data[sName].sMax;
				if ((string.IsNullOrEmpty(sVal)))
				{
					if (m_data[sName].cType == (sbyte)'d')
					{
						iMax = Int32.MaxValue;
						sVal = iMax.ToString();
					}
					else if (m_data[sName].cType == (sbyte)'u')
					{
						uiMax = UInt32.MaxValue;
						sVal = uiMax.ToString();
					}
					else if (m_data[sName].cType == (sbyte)'f')
					{
						dMax = Decimal.MaxValue;
						sVal = dMax.ToString();
					}
				}
				else if (m_data[sName].cType == (sbyte)'f')
				{
					if (sVal.Contains("."))
					{
						bool bgotit = false;
						do
						{
							if (sVal[sVal.Length - 1] != '0')
							{
								bgotit = (sVal[sVal.Length - 1] == '.') ? true : false;
								if (!bgotit)
								{
									break;
								}
							}
							sVal = sVal.Substring(0, sVal.Length - 1);
						}
						while (!bgotit);
					}
					sVal = sVal.Replace(".",
								System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				}
			}
			return sVal;
		}

		/// <summary>
		/// Returns sActual only when the actual flag is set, localizing the separator for 'f'
		/// entries; otherwise sDefault.
		/// </summary>
		public string Actual(string sName, string sDefault)
		{
			string sVal = sDefault;

			sName = sName.ToLower();
			if (m_data.ContainsKey(sName) && 
				((((int)(m_data[sName].iFlags)) & 0x02) > 0))
			{
				sVal = m_data[sName].sActual;
				if ((!string.IsNullOrEmpty(sVal)) && (m_data[sName].cType == (sbyte)'f'))
				{
					sVal = sVal.Replace(".",
								System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				}
			}
			return sVal;
		}
		/// <summary>
		/// Returns sCurrent only when the current flag is set, localizing the separator for 'f'
		/// entries; otherwise sDefault.
		/// </summary>
		public string Current(string sName, string sDefault)
		{
			string sVal = sDefault;

			sName = sName.ToLower();
			if (m_data.ContainsKey(sName) && 
				((((int)(m_data[sName].iFlags)) & 0x04) > 0))
			{
				sVal = m_data[sName].sCurrent;
				if ((!string.IsNullOrEmpty(sVal)) && (m_data[sName].cType == (sbyte)'f'))
				{
					sVal = sVal.Replace(".",
								System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				}
			}
			return sVal;
		}

		/// <summary>
		/// Celsius takes precedence over voltage; an entry with neither, or an unknown name, yields
		/// sDefault.
		/// </summary>
		public string Unit(string sName, string sDefault)
		{
			string sUnit = sDefault;
			sName = sName.ToLower();
			if (m_data.ContainsKey(sName))
			{
				ListItem.Properties flags = m_data[sName].iFlags;
				if ((((int)(flags)) & 0x10) > 0)
				{
					sUnit = "°C";
				}
				else if ((((int)(flags)) & 0x20) > 0)
				{
					sUnit = "V";
				}
			}
			return sUnit;
		}
		/// <summary>
		/// Gives a unit only for entries flagged as having a current reading: "A" for the three
		/// named filament entries or when the Celsius flag is set, otherwise "mA".
		/// </summary>
		public string AmpUnit(string sName, string sDefault)
		{
			string sUnit = sDefault;
			sName = sName.ToLower();
			if (m_data.ContainsKey(sName))
			{
				ListItem.Properties flags = m_data[sName].iFlags;
				if ((((int)(flags)) & 0x04) > 0)
				{
					if (string.Compare("filament", sName) == 0 ||
						string.Compare("filament measuring voltage", sName) == 0 ||
						string.Compare("filament standby voltage", sName) == 0)
					{
						sUnit = "A";
					}
					else if ((((int)(flags)) & 0x10) > 0)
					{
						sUnit = "A";
					}
					else
					{
						sUnit = "mA";
					}
				}
			}

			return sUnit;
		}

		/// <summary>
		/// True only when the name exists and its read-only flag is set.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool ReadOnly(string sName)
		{
			bool bRO = false;
			sName = sName.ToLower();
			if (m_data.ContainsKey(sName))
			{
				bRO = ((((int)(m_data[sName].iFlags)) & 0x40) > 0) ? true : false;
			}
			return bRO;
		}

		/// <summary>
		/// Replaces each {macro} in the template, matched case-insensitively, with this entry's
		/// field (using "?" when absent). Text outside braces is kept; e.g. "{name}: {value}
		/// {unit}" for a voltage entry "hv" with value "3" gives "Hv: 3 V".
		/// </summary>
		public string ReplaceMacros(string sName, string sTemplate)
		{
			string sRet = "";
			string sMacro;
			string sLeft;
			string sLower;
			
			sName = sName.ToLower();
			if (sTemplate.Contains('{'))
			{
				do
				{
					// A '{' with no later '}' ends the scan, and the remaining template is
					// appended unchanged by the final return.
					if (sTemplate.IndexOf('}', sTemplate.IndexOf('{')) < 0)
					{
						break;
					}
					// Text before the brace goes to the output, the macro is cut out, and the
					// template continues after its closing brace.
					sRet += sTemplate.Substring(0, sTemplate.IndexOf('{'));
					sLeft = sTemplate.Substring(sTemplate.IndexOf('{'));
					sTemplate = sLeft.Substring(sLeft.IndexOf('}') + 1);
					sMacro = sLeft.Substring(0, sLeft.IndexOf('}') + 1);
					if (string.Compare(sMacro.ToLower(), "{min}") == 0)
					{
						sLeft = Min(sName, "?");
					}
					else if (string.Compare(sMacro.ToLower(), "{max}") == 0)
					{
						sLeft = Max(sName, "?");
					}
					else if (string.Compare(sMacro.ToLower(), "{actual}") == 0)
					{
						sLeft = Actual(sName, "?");
					}
					else if (string.Compare(sMacro.ToLower(), "{current}") == 0)
					{
						sLeft = Current(sName, "?");
					}
					else if (string.Compare(sMacro.ToLower(), "{value}") == 0)
					{
						sLeft = ReadString(sName, "?");
					}
					else if (string.Compare(sMacro.ToLower(), "{unit}") == 0)
					{
						sLeft = Unit(sName, "?");
					}
					else if (string.Compare(sMacro.ToLower(), "{ampunit}") == 0)
					{
						sLeft = AmpUnit(sName, "?");
					}
					else if (string.Compare(sMacro.ToLower(), "{name}") == 0)
					{
						// Capitalizes the first letter of each space-separated word: "hv supply"
						// becomes "H", then "Hv ", then "Hv S", then "Hv Supply".
						sLeft = sName.Substring(0, 1).ToUpper();
						sLower = sName.Substring(1);
						if (sLower.Contains(' '))
						{
							do
							{
								sLeft += sLower.Substring(0, sLower.IndexOf(' ') + 1);
								sLower = sLower.Substring(sLower.IndexOf(' ') + 1);
								sLeft += sLower.Substring(0, 1).ToUpper();
								sLower = sLower.Substring(1);
							}
							while (sLower.Contains(' '));
						}
						sLeft += sLower;
					}
					else
					{
						// Unknown macros are removed from the output.
						sLeft = "";
					}
					sRet += sLeft;
				}
				while (sTemplate.Contains('{'));
			}
			return sRet + sTemplate;
		}

		/// <summary>
		/// Builds a list of the entries carrying the method-value bit; the returned list shares
		/// these entry objects rather than copying them, so edits to its entries appear here too.
		/// </summary>
		public TOFParameterList MethodValues
		{
			get
			{
				TOFParameterList retTPL = new TOFParameterList();
				TOFParameterList.ListItem li;
				Boolean gotMutex = false;

				try
				{
					if (m_dataLock == null)
					{
						m_dataLock = new Mutex(false);
					}
					m_dataLock.WaitOne();
					gotMutex = true;
					foreach (TOFParameterList.ListItem tli in m_data.Values)
					{
						li = tli;
						if ((((int)(li.iFlags)) & 0x80) > 0)
						{
							retTPL.m_data.Add(li.sName, li);
						}
					}
				}
				catch (Exception excp)
				{
					throw excp;
				}
				finally
				{
					if (gotMutex)
					{
						m_dataLock.ReleaseMutex();
					}
				}
				return retTPL;
			}
		}

		/// <summary>
		/// Copies this list's entries for every name in tplList into a new tplResult; when any name
		/// is missing it stops, sets tplResult to null and returns false. Only this list's mutex is
		/// taken, not tplList's.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public Boolean GetParameters(TOFParameterList tplList, ref TOFParameterList tplResult)
		{
			TOFParameterList.ListItem li;
			Boolean success = true;
			tplResult = new TOFParameterList();

			Boolean gotMutex = false;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;
				foreach (TOFParameterList.ListItem tli in tplList.m_data.Values)
				{
					li = tli;
					if (m_data.ContainsKey(li.sName))
					{
						tplResult.m_data.Add(li.sName, new TOFParameterList.ListItem(m_data[li.sName]));
					}
					else
					{
						success = false;
						break;
					}
				}
			}
			catch (Exception excp)
			{
				throw excp;
			}
			finally
			{
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}
			if (!success)
			{
				tplResult = null;
			}
			return success;
		}
		/// <summary>
		/// Returns the packed length of the entry at enumeration position iPos plus the
		/// terminator's 36 bytes.
		/// </summary>
		public int ByteSize(int iPos)
		{
			int iLen;
			ListItem li = null;
			Boolean gotMutex = false;
			Exception exRet = null;
			int iRet = 0;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;
				li = m_data[ParamName(iPos)];
				// The rounding below always adds 1 to 4 bytes, leaving room for the string's NUL
				// terminator even when already aligned: value "12" gives 37, then 40; a length of
				// 36 gives 40.
				iLen = (li.cType == (sbyte)'a' ? 4 : li.sValue.Length) + TOFParameterList.ListItem.HEADERLEN;
				//Round up to multiple of int32
				iLen = 4 - (iLen % 4) + iLen;
				// Array bytes follow the rounded header and length word and are not themselves
				// padded.
				iLen += (li.cType == (sbyte)'a' && li.arrValue != null) ? li.arrValue.Length : 0;
				iRet = iLen;
			}
			catch (Exception excp)
			{
				exRet = excp;
				throw exRet;
			}
			finally
			{
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}
			return TERMENTRYLEN + iRet;
		}

		/// <summary>
		/// Total packed length of all entries plus the terminator; ToByteArray() allocates its
		/// buffer with this.
		/// </summary>
		public int size
		{
			get
			{
				Int32 iLen,iRet = 0;
				ListItem li = null;
				Exception exRet = null;
				byte[] temp;
				Boolean gotMutex = false;

				try
				{
					if (m_dataLock == null)
					{
						m_dataLock = new Mutex(false);
					}
					m_dataLock.WaitOne();
					gotMutex = true;
						foreach (TOFParameterList.ListItem tli in m_data.Values)
						{
							li = tli;
							iLen = TOFParameterList.ListItem.HEADERLEN;
							if (li.cType == (sbyte)'a')
							{
								// Array entries: 35 header bytes plus the 4-byte length word make
								// 39, rounded to 40, then the array bytes.
								iLen += 4;
								iLen = 4 - (iLen % 4) + iLen;
								temp = li.arrValue;
								if (temp != null)
								{
									iLen += temp.Length;
								}
							}
							else
							{
								iLen += li.sValue.Length;
								//Round up to multiple of int32
								iLen = 4 - (iLen % 4) + iLen;
							}
							iRet += iLen;
						}
				}
				catch (Exception excp)
				{
					exRet = excp;
					throw exRet;
				}
				finally
				{
					if (gotMutex)
					{
						m_dataLock.ReleaseMutex();
					}
				}
				return TERMENTRYLEN + iRet;
			}
		}

		/// <summary>
		/// Reads the count without taking the mutex.
		/// </summary>
		public int NumParams
		{
			get { return m_data.Count; }
		}

		/// <summary>
		/// Returns the key at position iIndex in the dictionary's enumeration order, or null when
		/// out of range; walks the keys each call.
		/// </summary>
		public string ParamName(int iIndex)
		{
			string sRet = null;
			int ii = 0;

			foreach (string sTemp in m_data.Keys)
			{
				if (ii == iIndex)
				{
					sRet = sTemp;
					break;
				}
				ii += 1;
			}
			return sRet;
		}
		/// <summary>
		/// Maps a base name to the flat name holding its actual reading: " read t" is appended for
		/// Celsius entries, " read u" for voltage entries, other entries return the base name and
		/// unknown names return "".
		/// </summary>
		public string ActualParamName(string sName)
		{
			sName = sName.ToLower();
			if (m_data.ContainsKey(sName) )
			{
				if ((((int)(m_data[sName].iFlags)) & 0x10) > 0)
				{
					sName += " read t";
				}
				else if ((((int)(m_data[sName].iFlags)) & 0x20) > 0)
				{
					sName +=  " read u";
				}
			}
			else
			{
				sName = "";
			}
			return sName;
		}

		/// <summary>
		/// Null or empty names are reported absent instead of reaching ToLower.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public Boolean Contains(string sName)
		{
			if (string.IsNullOrEmpty(sName))
			{
				return false;
			}
			sName = sName.ToLower();
			return m_data.ContainsKey(sName);
		}
		/// <summary>
		/// Sets a string value; an existing entry keeps its type, flags, bounds and scale and only
		/// sValue changes, while a new entry is typed 's'.
		/// </summary>
		public void Append(string sName, string sValue)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				TOFParameterList.ListItem li = new TOFParameterList.ListItem();
				if (m_data.ContainsKey(sName))
				{
					li = m_data[sName];
				}
				else
				{
					li.sName = sName;
					li.cType = (sbyte)'s';
				}
				li.sValue = sValue;
				Boolean gotMutex = false;

				try
				{
					if (m_dataLock == null)
					{
						m_dataLock = new Mutex(false);
					}
					// Only the map update is locked; the lookup above runs before the lock is
					// taken.
					m_dataLock.WaitOne();
					gotMutex = true;
					if (m_data.ContainsKey(sName))
					{
						m_data.Remove(sName);
					}
					m_data.Add(sName, li);
				}
				catch (Exception excp)
				{
					throw excp;
				}
				finally
				{
					if (gotMutex)
					{
						m_dataLock.ReleaseMutex();
					}
				}
			}
		}
		/// <summary>
		/// Sets the value as above, then sets or clears the method-value bit.
		/// </summary>
		public void Append(string sName, string sValue, [MarshalAs(UnmanagedType.U1)] bool bMethodParam)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				Append(sName, sValue);
				if (bMethodParam)
				{
					Int32 iTemp;

					iTemp = (Int32)(m_data[sName].iFlags) | 0x80;
					m_data[sName].iFlags = (ListItem.Properties)iTemp;
				}
				else
				{
					Int32 iTemp;

					iTemp = (Int32)(m_data[sName].iFlags) & ~0x80;
					m_data[sName].iFlags = (ListItem.Properties)iTemp;
				}
			}
		}
		/// <summary>
		/// Marks the entry as a method value when sValue differs from sScaleBase and stores the
		/// ratio as the scale for 'd', 'u' and 'f' entries; e.g. a 'd' entry with value "50" and
		/// base "100" gets scale "0.5". Equal strings, other types or unparseable input leave the
		/// scale at "1".
		/// </summary>
		public void Append(string sName, string sValue, string sScaleBase)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				double dScale = 1.0;

				Append(sName, sValue, sValue != sScaleBase);
				if (sValue != sScaleBase)
				{
					double dScaleNum, dScaleDen;
					UInt32 uiScaleNum, uiScaleDen;
					Int32 iScaleNum, iScaleDen;
					if (m_data[sName].cType == (sbyte)'d')
					{
						if (Int32.TryParse(sValue, out iScaleNum) && Int32.TryParse(sScaleBase, out iScaleDen))
						{
							dScale = (double)iScaleNum / (double)iScaleDen;
						}
					}
					else if (m_data[sName].cType == (sbyte)'u')
					{
						if (UInt32.TryParse(sValue, out uiScaleNum) && UInt32.TryParse(sScaleBase, out uiScaleDen))
						{
							dScale = (double)uiScaleNum / (double)uiScaleDen;
						}
					}
					else if (m_data[sName].cType == (sbyte)'f')
					{
						if (double.TryParse(sValue, out dScaleNum) && double.TryParse(sScaleBase, out dScaleDen))
						{
							dScale = dScaleNum / dScaleDen;
						}
					}
				}
				// The scale is written on every call, so an unchanged value resets a previous
				// scale to "1".
				m_data[sName].sScale = dScale.ToString().Replace(
									System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
			}
		}
		/// <summary>
		/// Replaces any existing entry with a new 'f' entry, dropping its flags, bounds and scale.
		/// </summary>
		public void Append(string sName, double dValue)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				TOFParameterList.ListItem li = new TOFParameterList.ListItem();
				li.sName = sName;
				li.cType = (sbyte)'f';

				// Formatted in the current culture, then the separator is turned into '.': in a
				// culture using ',' 1.5 gives "1,5" and is stored as "1.5".
				li.sValue = dValue.ToString().Replace(
									System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
				Boolean gotMutex = false;

				try
				{
					if (m_dataLock == null)
					{
						m_dataLock = new Mutex(false);
					}
					m_dataLock.WaitOne();
					gotMutex = true;
					if (m_data.ContainsKey(sName))
					{
						m_data.Remove(sName);
					}
					m_data.Add(sName, li);
				}
				catch (Exception excp)
				{
					throw excp;
				}
				finally
				{
					if (gotMutex)
					{
						m_dataLock.ReleaseMutex();
					}
				}
			}
		}
		public void Append(string sName, double dValue, [MarshalAs(UnmanagedType.U1)] bool bMethodParam)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				Append(sName, dValue);
				if (bMethodParam)
				{
					Int32 iTemp;

					iTemp = (Int32)(m_data[sName].iFlags) | 0x80;
					m_data[sName].iFlags = (ListItem.Properties)iTemp;
				}
				else
				{
					Int32 iTemp;

					iTemp = (Int32)(m_data[sName].iFlags) & ~0x80;
					m_data[sName].iFlags = (ListItem.Properties)iTemp;
				}
			}
		}
		/// <summary>
		/// A scale other than 1 marks the entry as a method value and stores the scale with '.'; a
		/// scale of 1 clears the bit and leaves the new entry's default "1".
		/// </summary>
		public void Append(string sName, double dValue, double dScale)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				Append(sName, dValue, dScale != 1 ? true : false);
				if (dScale != 1)
				{
					m_data[sName].sScale = dScale.ToString().Replace(
											System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
				}
			}
		}

		/// <summary>
		/// Replaces any existing entry with a new 'u' entry holding the decimal text of the value.
		/// </summary>
		public void Append(string sName, uint uValue)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				TOFParameterList.ListItem li = new TOFParameterList.ListItem();
				li.sName = sName;
				li.cType = (sbyte)'u';

				li.sValue = uValue.ToString();
				Boolean gotMutex = false;

				try
				{
					if (m_dataLock == null)
					{
						m_dataLock = new Mutex(false);
					}
					m_dataLock.WaitOne();
					gotMutex = true;
					if (m_data.ContainsKey(sName))
					{
						m_data.Remove(sName);
					}
					m_data.Add(sName, li);
				}
				catch (Exception excp)
				{
					throw excp;
				}
				finally
				{
					if (gotMutex)
					{
						m_dataLock.ReleaseMutex();
					}
				}
			}
		}
		/// <summary>
		/// Stores the caller's array itself, not a copy, so later changes to that array show
		/// through this list.
		/// </summary>
		public void Append(string sName, byte[] buffer)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				TOFParameterList.ListItem li = new TOFParameterList.ListItem();
				li.sName = sName;
				li.cType = (sbyte)'a';

				li.arrValue = buffer;
				Boolean gotMutex = false;

				try
				{
					if (m_dataLock == null)
					{
						m_dataLock = new Mutex(false);
					}
					m_dataLock.WaitOne();
					gotMutex = true;
					if (m_data.ContainsKey(sName))
					{
						m_data.Remove(sName);
					}
					m_data.Add(sName, li);
				}
				catch (Exception excp)
				{
					throw excp;
				}
				finally
				{
					if (gotMutex)
					{
						m_dataLock.ReleaseMutex();
					}
				}
			}
		}
		public void Append(string sName, uint uValue, [MarshalAs(UnmanagedType.U1)] bool bMethodParam)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				Append(sName, uValue);
				if (bMethodParam)
				{
					Int32 iTemp;

					iTemp = (Int32)(m_data[sName].iFlags) | 0x80;
					m_data[sName].iFlags = (ListItem.Properties)iTemp;
				}
				else
				{
					Int32 iTemp;

					iTemp = (Int32)(m_data[sName].iFlags) & ~0x80;
					m_data[sName].iFlags = (ListItem.Properties)iTemp;
				}
			}
		}
		/// <summary>
		/// Same scaling rule as the double overload: a scale other than 1 sets the method-value bit
		/// and stores the scale.
		/// </summary>
		public void Append(string sName, uint uValue, double dScale)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				Append(sName, uValue, dScale != 1 ? true : false);
				if (dScale != 1)
				{
					m_data[sName].sScale = dScale.ToString().Replace(
											System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
				}
			}
		}
		/// <summary>
		/// Replaces any existing entry with a new 'd' entry holding the decimal text of the value.
		/// </summary>
		public void Append(string sName, int iValue)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				TOFParameterList.ListItem li = new TOFParameterList.ListItem();
				li.sName = sName;
				li.cType = (sbyte)'d';

				li.sValue = iValue.ToString();
				Boolean gotMutex = false;

				try
				{
					if (m_dataLock == null)
					{
						m_dataLock = new Mutex(false);
					}
					m_dataLock.WaitOne();
					gotMutex = true;
					if (m_data.ContainsKey(sName))
					{
						m_data.Remove(sName);
					}
					m_data.Add(sName, li);
				}
				catch (Exception excp)
				{
					throw excp;
				}
				finally
				{
					if (gotMutex)
					{
						m_dataLock.ReleaseMutex();
					}
				}
			}
		}
		public void Append(string sName, int iValue, [MarshalAs(UnmanagedType.U1)] bool bMethodParam)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				Append(sName, iValue);
				if (bMethodParam)
				{
					Int32 iTemp;

					iTemp = (Int32)(m_data[sName].iFlags) | 0x80;
					m_data[sName].iFlags = (ListItem.Properties)iTemp;
				}
				else
				{
					Int32 iTemp;

					iTemp = (Int32)(m_data[sName].iFlags) & ~0x80;
					m_data[sName].iFlags = (ListItem.Properties)iTemp;
				}
			}
		}
		/// <summary>
		/// Same scaling rule as the double overload: a scale other than 1 sets the method-value bit
		/// and stores the scale.
		/// </summary>
		public void Append(string sName, int iValue, double dScale)
		{
			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				Append(sName, iValue, dScale != 1 ? true : false);
				if (dScale != 1)
				{
					m_data[sName].sScale = dScale.ToString().Replace(
											System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
				}
			}
		}

		/// <summary>
		/// Parses sValue as int, then as uint; when both fail, or the name is null, empty or
		/// unknown, returns iDefault.
		/// </summary>
		public int ReadInt32(string sName, int iDefault)
		{
			int iRet = iDefault;

			if (!string.IsNullOrEmpty(sName))
			{
				uint uiTemp;
				sName = sName.ToLower();
				if (m_data.ContainsKey(sName))
				{
					if (!int.TryParse(m_data[sName].sValue, out iRet))
					{
						if (!uint.TryParse(m_data[sName].sValue, out uiTemp))
						{
							iRet = iDefault;
						}
						else
						{
							// In an unchecked context the cast wraps values above int.MaxValue:
							// "4294967295" becomes -1.
							iRet = (int)uiTemp;
						}
					}
				}
			}
			return iRet;
		}
		/// <summary>
		/// Returns the stored array itself, or null for unknown names and entries without bytes.
		/// </summary>
		public byte[] ReadBytes(string sName)
		{
			byte[] bRet = null;

			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				if (m_data.ContainsKey(sName))
				{
					bRet = m_data[sName].arrValue;
				}
			}
			return bRet;
		}
		/// <summary>
		/// Parses as uint, then as int cast to uint, so "-1" becomes 4294967295 in an unchecked
		/// context; iDefault when both fail.
		/// </summary>
		public uint ReadUInt32(string sName, uint uiDefault)
		{
			uint uiRet = uiDefault;

			if (!string.IsNullOrEmpty(sName))
			{
				int iTemp;
				sName = sName.ToLower();
				if (m_data.ContainsKey(sName))
				{
					if (!uint.TryParse(m_data[sName].sValue, out uiRet))
					{
						if (!int.TryParse(m_data[sName].sValue, out iTemp))
						{
							uiRet = uiDefault;
						}
						else
						{
							uiRet = (uint)iTemp;
						}
					}
				}
			}
			return uiRet;
		}
		/// <summary>
		/// Stored '.' is swapped for the current separator because TryParse here uses the current
		/// culture.
		/// </summary>
		public double ReadDouble(string sName, double dDefault)
		{
			double dRet = dDefault;

			if (!string.IsNullOrEmpty(sName) )
			{
				sName = sName.ToLower();
				if ( m_data.ContainsKey(sName) )
				{
					if (!double.TryParse(m_data[sName].sValue.Replace(".", 
						System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out dRet))
					{
						dRet = dDefault;
					}
				}
			}
			return dRet;
		}
		/// <summary>
		/// Returns the stored value, localized for 'f' entries. A flat " read u/i/t" name that is
		/// not stored is answered from its base entry, reversing UpdateFrom's folding: " read i"
		/// gives sCurrent, the others sActual.
		/// </summary>
		public string ReadString(string sName, string sDefault)
		{
			string sRet = sDefault;

			if (!string.IsNullOrEmpty(sName))
			{
				sName = sName.ToLower();
				if (m_data.ContainsKey(sName))
				{
					sRet = m_data[sName].sValue;
					if (m_data[sName].cType == (sbyte)'f')
					{
						sRet = sRet.Replace(".",
											System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
					}
				}
				else if (sName.EndsWith(" read u") || sName.EndsWith(" read i") || sName.EndsWith(" read t"))
				{
					string sBase = sName.Substring(0, sName.Length - 7);
					if (m_data.ContainsKey(sBase))
					{
						if (sName.EndsWith(" read i"))
						{
							sRet = m_data[sBase].sCurrent;
						}
						else
						{
							sRet = m_data[sBase].sActual;
						}
						if (m_data[sBase].cType == (sbyte)'f')
						{
							sRet = sRet.Replace(".",
												System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
						}
					}
				}
			}
			return sRet;
		}

		/// <summary>
		/// Parses packed entries from buffer[iOffset, iOffset+iLen) and adds them to this list
		/// without clearing it, so a name already present makes Dictionary.Add throw. Each entry is
		/// a UInt16 length, a 32-byte NUL-padded name, a type byte, then an int32 length and bytes
		/// for 'a' or a NUL-terminated string otherwise. The return value is 0 on every path that
		/// returns.
		/// </summary>
		public int DecodeByteArray(byte[] buffer, int iOffset, int iLen)
		{
			int ii;
			ListItem li;
			int iStrLen, jj;
			string sNameRaw;
			byte[] tempByffer;
			string sName;
			int iRet = 0;
			Exception exRet = null;
			Boolean gotMutex = false;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;
				for (ii = iOffset; ii < iOffset + iLen; )
				{
					li = new TOFParameterList.ListItem();
					iStrLen = BitConverter.ToUInt16(buffer, ii);
					// The entry length covers at least the 35-byte header; a shorter value could
					// not advance the cursor past the header.
					if (iStrLen < TOFParameterList.ListItem.HEADERLEN)
					{
						throw new InvalidDataException("Parameter entry length " + iStrLen + " is shorter than its header");
					}
					ii += 2;
					// The 32-byte name field must contain a NUL; the name is cut at the first one.
					sNameRaw = System.Text.Encoding.UTF8.GetString(buffer, ii, 32);
					li.sName = sNameRaw;
					li.sName = li.sName.Substring(0, sNameRaw.IndexOf('\0')).ToLower();
					ii += 32;
					li.cType = (sbyte)buffer[ii];
					ii += 1;

					if (li.cType == (sbyte)'a')
					{
						jj = BitConverter.ToInt32(buffer, ii);
						// The array length must fit in the bytes after the 4-byte length word.
						if (jj < 0 || jj > buffer.Length - ii - 4)
						{
							throw new InvalidDataException("Parameter array length " + jj + " exceeds the buffer");
						}
						// Array bytes lie outside the stored entry length, so they are added to it
						// for the advance below: an entry length of 40 with 3 array bytes moves
						// the cursor 43 bytes.
						iStrLen += jj;
						if (jj > 0)
						{
							tempByffer = new byte[jj];
							li.arrValue = tempByffer;
							Array.Copy(buffer, ii + 4, tempByffer, 0, jj);
						}
					}
					else
					{
						// Reads the rest of the entry after the 35-byte header, then cuts at the
						// first NUL, which must be present.
						sName = System.Text.Encoding.UTF8.GetString(buffer, ii, iStrLen - 35); //Skip name (32),Entry Length (2) and type
						li.sValue = sName;
						li.sValue = li.sValue.Substring(0, sName.IndexOf('\0'));
					}
					// The cursor is 35 bytes past the entry start here, so this lands exactly at
					// entry start plus entry length.
					ii = iStrLen - TOFParameterList.ListItem.HEADERLEN + ii;
					// The terminator entry is consumed but not stored; parsing still continues
					// until iLen bytes are used.
					if (li.cType != TOFParameterList.PLIST_TERMTYPE)
					{
						m_data.Add(li.sName, li);
					}
				}
			}
			catch (Exception excp)
			{
				exRet = excp;
				Debug.WriteLine("Exception:TOFParameterList:Decode:" + exRet.Message);
				throw exRet;
			}
			finally
			{
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}
			return iRet;
		}
		public int DecodeByteArray(byte[] buffer, int iLen)
		{
			return DecodeByteArray(buffer, 0, iLen);
		}
		/// <summary>
		/// Packs every entry in enumeration order, followed by a 36-byte terminator whose length
		/// field is 36 and type byte is 0; DecodeByteArray reads this layout back.
		/// </summary>
		public byte[] ToByteArray()
		{
			// size takes and releases the mutex itself, so it is read before this method locks.
			byte[] buffer = new byte[this.size];
			int ii;
			int iLen;
			ListItem li = null;
			byte[] temp;
			string sValue = null;
			int iStrLen;
			byte[] tempByffer;
			string sTemp;
			float fValue;

			ii = 0;
			Boolean gotMutex = false;
			Exception exRet = null;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;
				foreach (TOFParameterList.ListItem tli in m_data.Values)
				{
					li = tli;
					iLen = TOFParameterList.ListItem.HEADERLEN;
					sTemp = li.sValue;
					sValue = sTemp;
					switch (li.cType)
					{
						case (sbyte)'a':
							iLen += 4;
							break;

						// Float values are reparsed invariantly and written with at most six
						// decimals: "1.2500" is written as "1.25", and unparseable text as "0".
						case (sbyte)'f':
							if (!float.TryParse(sTemp, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fValue))
							{
								fValue = 0.0F;
							}
							sValue = fValue.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);
							iLen += sValue.Length;
							break;

						default:
							iLen += sValue.Length;
							break;
					}
					//Round up to multiple of int32
					iLen = 4 - (iLen % 4) + iLen;

					// The length field excludes array bytes; DecodeByteArray adds the array length
					// itself.
					BitConverter.GetBytes((UInt16)iLen).CopyTo(buffer, ii);
					ii += 2;

					// The name must fit in 31 UTF-8 bytes so its NUL and the type byte stay in
					// place.
					System.Text.Encoding.UTF8.GetBytes(li.sName).CopyTo(buffer, ii);
					buffer[li.sName.Length + ii] = 0;
					ii += TOFParameterList.ListItem.HEADERLEN - 3;
					buffer[ii] = (byte)li.cType;
					ii += 1;
					if (li.cType == (sbyte)'a')
					{
						temp = li.arrValue;
						// Array entries write an int32 length at offset 35 and their bytes from
						// offset 39.
						BitConverter.GetBytes(temp != null ? temp.Length : 0).CopyTo(buffer, ii);
						tempByffer = li.arrValue;
						iLen += tempByffer != null ? tempByffer.Length : 0;
						if (tempByffer != null)
						{
							iStrLen = tempByffer.Length;
							if (iStrLen > 0)
							{
								Array.Copy(tempByffer, 0, buffer, ii + 4, iStrLen);
							}
						}
					}
					else
					{
						// String payload plus NUL; the rounding above guarantees room for the NUL.
						System.Text.Encoding.UTF8.GetBytes(sValue).CopyTo(buffer, ii);
						buffer[sValue.Length + ii] = 0;
					}
					// Advances to the next entry: entry start plus the rounded length plus any
					// array bytes.
					ii = iLen - TOFParameterList.ListItem.HEADERLEN + ii;
				}
			}
			catch (Exception excp)
			{
				exRet = excp;
				throw exRet;
			}
			finally
			{
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}
			//Terminate with NULL entry
			BitConverter.GetBytes((Int16)(TOFParameterList.TERMENTRYLEN)).CopyTo(buffer, ii);
			// Terminator layout: the length field, a zero name byte, the type byte at offset 34
			// and a final zero at offset 35, 36 bytes in all.
			ii += 2;
			//Pad with NULLs
			buffer[ii] = 0;
			ii += ListItem.HEADERLEN - 3;
			buffer[ii] = Convert.ToByte(TOFParameterList.PLIST_TERMTYPE);
			ii += 1;
			buffer[ii] = 0;
			return buffer;
		}
		/// <summary>
		/// Packs only the entry at enumeration position i, followed by the same 36-byte terminator,
		/// using fixed offsets 0, 2, 34, 35 and 39.
		/// </summary>
		public byte[] ToByteArray(int i)
		{
			byte[] buffer = null;
			int ii;
			int iLen;
			Int32 iBuffSize;
			ListItem li = null;
			byte[] temp;
			string sValue = null;
			int iStrLen;
			byte[] tempByffer;
			string sTemp;
			float fValue;
			Boolean gotMutex = false;
			Exception exRet = null;

			iBuffSize = this.size;
			buffer = null;
			ii = 0;
			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;

				li = m_data[ParamName(i)];
				iLen = TOFParameterList.ListItem.HEADERLEN;
				sTemp = li.sValue;
				sValue = sTemp;
				switch (li.cType)
				{
					case (sbyte)'a':
						iLen += 4;
						break;

					case (sbyte)'f':
						if (!float.TryParse(sTemp, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fValue))
						{
							fValue = 0.0F;
						}
						sValue = fValue.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);
						iLen += sValue.Length;
						break;

					default:
						iLen += sValue.Length;
						break;
				}
				//Round up to multiple of int32
				iLen = 4 - (iLen % 4) + iLen;

				if (li.cType == (sbyte)'a')
				{
					temp = li.arrValue;
					// Buffer holds the rounded entry, the array bytes and the terminator.
					buffer = new byte[TOFParameterList.TERMENTRYLEN + (temp != null ? temp.Length : 0) + iLen];
				}
				else
				{
					buffer = new byte[TOFParameterList.TERMENTRYLEN + iLen];
				}

				BitConverter.GetBytes((UInt16)iLen).CopyTo(buffer, 0);
				ii = 2;
				System.Text.Encoding.UTF8.GetBytes(li.sName).CopyTo(buffer, 2);
				buffer[li.sName.Length + 2] = 0;
				ii = 34;
				buffer[34] = (byte)li.cType;
				ii = 35;
				if (li.cType == (sbyte)'a')
				{
					temp = li.arrValue;
					BitConverter.GetBytes(temp != null ? temp.Length : 0).CopyTo(buffer, 35);
					tempByffer = li.arrValue;
					iLen += tempByffer != null ? tempByffer.Length : 0;
					if (tempByffer != null)
					{
						iStrLen = tempByffer.Length;
						if (iStrLen > 0)
						{
							Array.Copy(tempByffer, 0, buffer, 39, iStrLen);
						}
					}
				}
				else
				{
					System.Text.Encoding.UTF8.GetBytes(sValue).CopyTo(buffer, 35);
					buffer[sValue.Length + 35] = 0;
				}
				// Lands after the entry and any array bytes, where the terminator starts.
				ii = iLen - TOFParameterList.ListItem.HEADERLEN + 35;
			}
			catch (Exception excp)
			{
				exRet = excp;
				throw exRet;
			}
			finally
			{
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}

			//Terminate with NULL entry
			BitConverter.GetBytes((Int16)(TOFParameterList.TERMENTRYLEN)).CopyTo(buffer, ii);
			ii += 2;
			//Pad with NULLs
			buffer[ii] = 0;
			ii += ListItem.HEADERLEN - 3;
			buffer[ii] = Convert.ToByte(TOFParameterList.PLIST_TERMTYPE);
			ii += 1;
			buffer[ii] = 0;
			return buffer;
		}

		/// <summary>
		/// Returns "" when the value passes or the name is unknown or has no bounds; otherwise a
		/// message naming the violated bound. The maximum is checked only when the minimum passed,
		/// and types other than 'd', 'u', 'f' and 's' are not checked.
		/// </summary>
		public string Validate(string sName, string sValue)
		{
			TOFParameterList.ListItem li = null;
			Boolean bFail;
			sbyte cType;
			string sMsg = "";

			sName = sName.ToLower();
			if (m_data.TryGetValue(sName, out li))
			{
				if (!string.IsNullOrEmpty(li.sMin))
				{
					cType = li.cType;
					bFail = false;
					if (cType == (sbyte)'d')
					{
						int iValue, iMin;

						// The conditional operator binds last, so the check fails unless both
						// strings parse and the bound holds: for min "0", "-1" fails and "abc"
						// fails too.
						bFail = int.TryParse(sValue, out iValue) && 
								int.TryParse(li.sMin, out iMin) && 
								(iMin <= iValue) ? false : true;
					}
					else if (cType == (sbyte)'u')
					{
						uint uiValue, uiMin;

						bFail = uint.TryParse(sValue, out uiValue) && 
								uint.TryParse(li.sMin, out uiMin) && 
								(uiMin <= uiValue) ? false : true;
					}
					else if (cType == (sbyte)'f')
					{
						double dValue, dMin;
						string sTemp;

						sTemp = li.sMin.Replace(".", 
								System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
						bFail = double.TryParse(sTemp, out dMin) && 
								double.TryParse(sValue, out dValue) && 
								(dMin <= dValue) ? false : true;
					}
					else if (cType == (sbyte)'s')
					{
						// Strings are compared with CompareTo, which is culture-sensitive.
						bFail = (sValue.CompareTo(li.sMin) < 0) ? true : false;
					}
					if (bFail)
					{
						sMsg = "Value of '" + sName + "' must not be less than " + li.sMin;
					}
				}
				if (string.IsNullOrEmpty(sMsg) && !string.IsNullOrEmpty(li.sMax))
				{
					cType = li.cType;
					bFail = false;
					if (cType == (sbyte)'d')
					{
						int iValue, iMax;

						bFail = int.TryParse(sValue, out iValue) && 
								int.TryParse(li.sMax, out iMax) && 
								(iMax >= iValue) ? false : true;
					}
					else if (cType == (sbyte)'u')
					{
						uint uiValue, uiMax;

						bFail = uint.TryParse(sValue, out uiValue) && 
								uint.TryParse(li.sMax, out uiMax) && 
								(uiMax >= uiValue) ? false : true;
					}
					else if (cType == (sbyte)'f')
					{
						double dValue, dMax;
						string sTemp;

						sTemp = li.sMax.Replace(".", 
								System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
						bFail = double.TryParse(sTemp, out dMax) && 
								double.TryParse(sValue, out dValue) && 
								(dValue <= dMax) ? false : true;
					}
					else if (cType == (sbyte)'s')
					{
						bFail = (sValue.CompareTo(li.sMax) > 0) ? true : false;
					}
					if (bFail)
					{
						sMsg = "Value of '" + sName + "' must not be greater than " + li.sMax;
					}
				}
			}

			return sMsg;
		}

		/// <summary>
		/// One "name=value" line per entry, plus a "name scale=s" line when the scale parses
		/// invariantly and differs from 1.
		/// </summary>
		public override string ToString()
		{
			TOFParameterList.ListItem li;
			string sRet = "";
			Boolean gotMutex = false;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;
				foreach (TOFParameterList.ListItem tli in m_data.Values)
				{
					li = tli;
					sRet += li.sName + "=" + li.sValue + "\r\n";
					double sdTemp;
					if (double.TryParse(li.sScale, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sdTemp) && sdTemp != 1.0)
					{
						sRet += li.sName + " scale=" + li.sScale + "\r\n";
					}
				}
			}
			catch (Exception excp)
			{
				throw excp;
			}
			finally
			{
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}
			return sRet;
		}

		/// <summary>
		/// Same text as ToString but leaves out entries flagged read-only.
		/// </summary>
		public string ToMethodString()
		{
			TOFParameterList.ListItem li;
			string sRet = "";
			Boolean gotMutex = false;

			try
			{
				if (m_dataLock == null)
				{
					m_dataLock = new Mutex(false);
				}
				m_dataLock.WaitOne();
				gotMutex = true;
				foreach (TOFParameterList.ListItem tli in m_data.Values)
				{
					li = tli;
					if ((li.iFlags & ListItem.Properties.LIF_READONLY) == 0)
					{
						sRet += li.sName + "=" + li.sValue + "\r\n";
						double sdTemp;
						if (double.TryParse(li.sScale, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sdTemp) && sdTemp != 1.0)
						{
							sRet += li.sName + " scale=" + li.sScale + "\r\n";
						}
					}
				}
			}
			catch (Exception excp)
			{
				throw excp;
			}
			finally
			{
				if (gotMutex)
				{
					m_dataLock.ReleaseMutex();
				}
			}
			return sRet;
		}
	}
	#endregion
}
