/*
 * Emulates the instrument's text command link in-process, with no port, so the driver can run
 * without hardware. The three Send overloads answer each command id at once through
 * Driver.OnTextModeResponse: queries report field values, set commands are range-checked and
 * either echoed or stored, out-of-range values get ERROR,1 and unknown ids get ERROR,2. Connect
 * starts a writer thread that drains the driver's send queue and a reader thread that triggers
 * polls and replays a recorded demo file at its recorded pace. A nonzero CAD:DATA,SET opens that
 * file and zero closes it; the demo fields are shared with the reader thread under a lock on this
 * instance. Attach must come before Connect, and Connect before Disconnect.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Threading;

using Mivotor.Torrerix.Symbols;
using Mivotor.PhysicalUnits;

namespace Mivotor.Corona
{
	/// <summary>
	/// Holds the emulated device settings and the demo replay state; the device model from
	/// Driver.Cfg chooses several limits and defaults.
	/// </summary>
	internal class Corona_Comm_Emul : ICorona_Comm, IDisposable
	{
		/// <summary>
		/// Stores the driver that the Driver property returns and creates the channel list, so it
		/// must run before Connect, Send or StartChannel.
		/// </summary>
		public void Attach( Driver drv )
		{
			m_driver        = drv;
			m_runningChannels = new ArrayList();
		}

		public void Detach()
		{

		}

		/// <summary>
		/// Each worker gets its own object with its own stop flag, and the threads are named so
		/// they can be told apart when debugging.
		/// </summary>
		public void Connect()
		{
			m_reader       = new CoronaReader(this);
			m_readerThread = new Thread(m_reader.FrameReadThread);
			m_readerThread.Name = "Corona.Driver.Corona_Comm_Emul.ReaderThread";
			m_readerThread.Start();

			m_writer = new CoronaWriter(this);
			m_writerThread = new Thread(m_writer.FrameSendThread);
			m_writerThread.Name = "Corona.Driver.Corona_Comm_Emul.WriterThread";
			m_writerThread.Start();

			// Sets the filter value reported before any CAD:DOWNLOAD: 3 on the UltraRS model and 0
			// on every other model.
			if( m_driver.Cfg.IsCoronaUltraRS() ) 
			{
				m_filter = 3;
			}
			else
			{
				m_filter = 0;
			}
		}

		/// <summary>
		/// Stop only clears a flag, so each Join waits until that thread finishes its current pass
		/// and its 10 ms sleep. The writer is stopped before the reader.
		/// </summary>
		public void Disconnect()
		{
			m_writer.Stop();
			m_writerThread.Join();

			m_reader.Stop();
			m_readerThread.Join();
		}

		/// <summary>
		/// Handles queries with no parameter. Several replies are fixed text, and the others report
		/// the current field values, formatted with the invariant culture.
		/// </summary>
		public void Send(string id)
		{
			switch(id)
			{
				case "SYSTEM:REMOTE,VERSION":
					// The id is written in decimal, so Ultra and UltraRS report 51922 and every
					// other model reports 3245.
					int productId = Driver.Cfg.IsCoronaUltra() || Driver.Cfg.IsCoronaUltraRS() ? 0xCAD2 : 0x0CAD;
					Driver.OnTextModeResponse("SYSTEM,REMOTE,VERSION,\"11.22.33\",0,0,12345,1," + productId.ToString(CultureInfo.InvariantCulture) );
					break;
				case "SYSTEM:STATUS":
					Driver.OnTextModeResponse("SYSTEM,STATUS,1000,8,0,0");
					break;
				case "SYSTEM:SELFTEST":
					Driver.OnTextModeResponse("SYSTEM,SELFTEST,0,1000");
					break;
				case "SYSTEM:REMOTE,NORM":
					Driver.OnTextModeResponse("SYSTEM,REMOTE,NORM,0");
					break;
				case "SYSTEM:REMOTE,LOCK":
					Driver.OnTextModeResponse("SYSTEM,REMOTE,LOCK,0");
					break;
				case "SYSTEM:GAS":
					Driver.OnTextModeResponse("SYSTEM,GAS,1");
					break;
				case "SYSTEM:HEAT,TEMP":
					Driver.OnTextModeResponse("SYSTEM,HEAT,TEMP," + m_heatTemp.ToString(CultureInfo.InvariantCulture) );
					break;
				case "SYSTEM:HEAT,DISPLAY":
					// The display reply repeats the set point and then ends with an empty quoted
					// field.
					Driver.OnTextModeResponse("SYSTEM,HEAT,DISPLAY," + m_heatTemp.ToString(CultureInfo.InvariantCulture)+ ",\"\"");
					break;
				case "SYSTEM:HEAT,STATUS":
					Driver.OnTextModeResponse("SYSTEM,HEAT,STATUS,1");
					break;
				case "SYSTEM:HEAT,POWER":
					Driver.OnTextModeResponse("SYSTEM,HEAT,POWER," + m_heatPower.ToString(CultureInfo.InvariantCulture) );
					break;
				case "SYSTEM:NEB,TEMP":
					Driver.OnTextModeResponse("SYSTEM,NEB,TEMP," + m_nebuTemp.ToString(CultureInfo.InvariantCulture) );
					break;
				case "SYSTEM:NEB,DISPLAY":
					Driver.OnTextModeResponse("SYSTEM,NEB,DISPLAY," + m_nebuTemp.ToString(CultureInfo.InvariantCulture)+ ",\"\"");
					break;
				case "SYSTEM:NEB,STATUS":
					Driver.OnTextModeResponse("SYSTEM,NEB,STATUS,1");
					break;
				case "SYSTEM:NEB,POWER":
					Driver.OnTextModeResponse("SYSTEM,NEB,POWER," + m_nebuPower.ToString(CultureInfo.InvariantCulture) );
					break;
				case "SYSTEM:CONTACT,1":
					Driver.OnTextModeResponse("SYSTEM,CONTACT,1,0");
					break;
				case "SYSTEM:CONTACT,2":
					Driver.OnTextModeResponse("SYSTEM,CONTACT,2,0");
					break;
				case "SYSTEM:CONTACT,3":
					Driver.OnTextModeResponse("SYSTEM,CONTACT,3,0");
					break;
				case "SYSTEM:CONTACT,4":
					Driver.OnTextModeResponse("SYSTEM,CONTACT,4,0");
					break;
				case "SYSTEM:BOTTLE,STATUS":
					Driver.OnTextModeResponse("SYSTEM,BOTTLE,STATUS," + m_bottleStatus.ToString(CultureInfo.InvariantCulture) );
					break;
				case "SYSTEM:BOTTLE,LEVEL":
					Driver.OnTextModeResponse("SYSTEM,BOTTLE,LEVEL,1");
					break;
				case "SYSTEM:FLOW":
					Driver.OnTextModeResponse("SYSTEM,FLOW," + m_detectFlow.ToString(CultureInfo.InvariantCulture) );
					break;
				case "SYSTEM:REMOTE,POWERFACTOR":
					Driver.OnTextModeResponse("SYSTEM,REMOTE,POWERFACTOR,"+ m_powerFunction.ToString(CultureInfo.InvariantCulture) );
					break;
				case "CAD:AUTOZ":
					Driver.OnTextModeResponse("CAD,AUTOZ,0");
					break;
				case "CAD:DATA,SET":
					Driver.OnTextModeResponse("CAD,DATA,SET,0");
					break;
				case "CAD:DOWNLOAD":
					// Reports the same gain, filter and offset fields that the string CAD:DOWNLOAD
					// overload stores.
					Driver.OnTextModeResponse("CAD,DOWNLOAD,0," + m_gain.ToString(CultureInfo.InvariantCulture) + "," + m_filter.ToString(CultureInfo.InvariantCulture) + "," + m_off.ToString(CultureInfo.InvariantCulture) );
					break;
				case "CAD:RANGE":
					Driver.OnTextModeResponse("CAD,RANGE," + m_gain.ToString(CultureInfo.InvariantCulture) );
					break;
				case "CAD:FILTER":
					Driver.OnTextModeResponse("CAD,FILTER," + m_filter.ToString(CultureInfo.InvariantCulture) );
					break;
				case "CAD:OFFSET":
					Driver.OnTextModeResponse("CAD,OFFSET," + m_off.ToString(CultureInfo.InvariantCulture) );
					break;
				case "CAD:GAS":
					Driver.OnTextModeResponse("CAD,GAS,1");
					break;
				default:
					Driver.OnTextModeResponse("ERROR,2,command unknown");
					break;
			}
		}

		/// <summary>
		/// Handles set commands that take an integer. Every case checks an inclusive range before
		/// it replies or stores anything.
		/// </summary>
		public void Send(string id, int value)
		{
			switch(id)
			{
				case "SYSTEM:REMOTE,NORM":
					if( value >= 0 && value <= 1 )
						Driver.OnTextModeResponse("SYSTEM,REMOTE,NORM," + value.ToString(CultureInfo.InvariantCulture) );
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:REMOTE,LOCK":
					if( value >= 0 && value <= 1 )
						Driver.OnTextModeResponse("SYSTEM,REMOTE,LOCK," + value.ToString(CultureInfo.InvariantCulture) );
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:REMOTE,DISPLAY":
					if( value >= 0 && value <= 1 )
						Driver.OnTextModeResponse("SYSTEM,REMOTE,DISPLAY," + value.ToString(CultureInfo.InvariantCulture) );
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:GAS":
					// Accepts only 0. It clears the gas bit in m_bflag; setting the bit again is
					// done only through CAD:GAS.
					if( value >= 0 && value <= 0 )
					{
						m_bflag &= ~0x02;	// Corona lost his gas
						Driver.OnTextModeResponse("SYSTEM,GAS," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				// Only set points from 25 to 60 are stored, and later HEAT,TEMP and HEAT,DISPLAY
				// queries report the stored value.
				case "SYSTEM:HEAT,TEMP":
					if( value >= 25 && value <= 60 )
					{
						m_heatTemp = value;
						Driver.OnTextModeResponse("SYSTEM,HEAT,TEMP," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:HEAT,POWER":
					if( value >= 0 && value <= 1 )
					{
						m_heatPower = value;
						Driver.OnTextModeResponse("SYSTEM,HEAT,POWER," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:NEB,TEMP":
					// Corona Plus gets its own error text. Ultra and UltraRS accept 0 to 40 and
					// leave through the inner break. Every other model rejects any value.
					if( Driver.Cfg.IsCoronaPlus() )
					{
  						Driver.OnTextModeResponse( "ERROR,1,cannot change nebulizer temperature set point for Corona plus" );
					}
					else if( Driver.Cfg.IsCoronaUltra() || Driver.Cfg.IsCoronaUltraRS() )
					{
						if( value >= 0 && value <= 40 )
						{
							m_nebuTemp = value;
							Driver.OnTextModeResponse("SYSTEM,NEB,TEMP," + value.ToString(CultureInfo.InvariantCulture) );
							break;
						}
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:NEB,POWER":
					if( value >= 0 && value <= 1 )
					{
						m_nebuPower = value;
						Driver.OnTextModeResponse("SYSTEM,NEB,POWER," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				// Contact n maps to bit n-1 of m_contacts. For example, CONTACT,3 with 1 ORs in 4,
				// and with 0 clears that bit. The mask is reported through FETCH,STATUS.
				case "SYSTEM:CONTACT,1":
					if( value >= 0 && value <= 1 )
					{
						if( value == 0 ) m_contacts &= ~(1<<0);
						if( value == 1 ) m_contacts |=  (1<<0);
						Driver.OnTextModeResponse("SYSTEM,CONTACT,1," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:CONTACT,2":
					if( value >= 0 && value <= 1 )
					{
						if( value == 0 ) m_contacts &= ~(1<<1);
						if( value == 1 ) m_contacts |=  (1<<1);
						Driver.OnTextModeResponse("SYSTEM,CONTACT,2," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:CONTACT,3":
					if( value >= 0 && value <= 1 )
					{
						if( value == 0 ) m_contacts &= ~(1<<2);
						if( value == 1 ) m_contacts |=  (1<<2);
						Driver.OnTextModeResponse("SYSTEM,CONTACT,3," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:CONTACT,4":
					if( value >= 0 && value <= 1 )
					{
						if( value == 0 ) m_contacts &= ~(1<<3);
						if( value == 1 ) m_contacts |=  (1<<3);
						Driver.OnTextModeResponse("SYSTEM,CONTACT,4," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				// Sets or clears bit 0x02 of m_bflag, which is reported as the third FETCH,STATUS
				// field.
				case "CAD:GAS":
					if( value >= 0 && value <= 1 )
					{
						if( value == 0 ) m_bflag &= ~0x02;	// Corona lost his gas
						if( value == 1 ) m_bflag |=  0x02;	// or we found some
						Driver.OnTextModeResponse("CAD,GAS," + value.ToString(CultureInfo.InvariantCulture));
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				// Value 1 returns a short status of 8 fields, and value 2 returns the long form of
				// 19 fields. Any other value, including 0, is out of range.
				case "CAD:FETCH,STATUS":
					string response;
					if (value == 1)
					{
						response = string.Format(CultureInfo.InvariantCulture,
							"CAD,FETCH,STATUS,{0},{1},{2},{3},{4},{5},{6},{7}",
							m_inputs, m_contacts, m_bflag, m_gPress, m_tflow, m_gfr, m_hV, m_hI);
						Driver.OnTextModeResponse(response);
					}
					else if (value == 2)
					{
						// The presence flags are computed on each call from the configuration as 1
						// or 0.
						int tOrgPresent = Driver.Cfg.IsThermalOrganizerConfigured() ? 1 : 0;
						int nebuPresent = Driver.Cfg.HasThermalNebulizer() ? 1 : 0;
						response = string.Format(CultureInfo.InvariantCulture,
							"CAD,FETCH,STATUS,{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18}",
							m_inputs, m_contacts, m_bflag, m_gPress, m_tflow, m_gfr, m_hV, m_hI, m_tV, m_heatTemp, m_hVC, m_filter, m_gain, tOrgPresent, m_eTemp, m_azOff, m_lFlags, m_nebuTemp, nebuPresent);
						Driver.OnTextModeResponse(response);
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				// STATUS,ENABLE, RUN, RANGE, FILTER and OFFSET are only checked and echoed. The
				// gain, filter and offset fields change only through the string CAD:DOWNLOAD
				// overload.
				case "CAD:STATUS,ENABLE":
					if( value >= 0 && value <= 2 )
						Driver.OnTextModeResponse("CAD,STATUS,ENABLE,"+ value.ToString(CultureInfo.InvariantCulture));
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "CAD:RUN":
					if( value >= 0 && value <= 1 )
						Driver.OnTextModeResponse("CAD,RUN," + value.ToString(CultureInfo.InvariantCulture) );
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "CAD:DATA,SET":
					// The upper limit depends on the model: 7 for Ultra, 8 for UltraRS and 6 for
					// the rest. Any nonzero value in range starts the demo, so values 1 and 5
					// behave the same.
					if( value >= 0 && value <= (Driver.Cfg.IsCoronaUltra() ? 7 : Driver.Cfg.IsCoronaUltraRS() ? 8 : 6) )
					{
						// With 0 the caller receives CAD,RUN,0, then CAD,DATA,SET,0, then the echo
						// of CAD,DATA,SET,0. With a file present, a nonzero value sends CAD,RUN,1
						// before its echo.
						if( value == 0 )
						{
							StopDemoDataStream();
						}
						else
						{
							StartDemoDataStream();
						}
						Driver.OnTextModeResponse("CAD,DATA,SET," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "CAD:RANGE":
					if( value >= 9 && value <= 17 )
					{
						Driver.OnTextModeResponse("CAD,RANGE," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "CAD:FILTER":
					// The same model-dependent limits as in CAD:DOWNLOAD: 4 for Ultra, 7 for
					// UltraRS and 3 otherwise. Ultra is tested first.
					if( value >= 0 && value <= (Driver.Cfg.IsCoronaUltra() ? 4 : Driver.Cfg.IsCoronaUltraRS() ? 7 : 3) )
					{
						Driver.OnTextModeResponse("CAD,FILTER," + value.ToString(CultureInfo.InvariantCulture))
;
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "CAD:OFFSET":
					if( value >= -50 && value <= 50 )
					{
						Driver.OnTextModeResponse("CAD,OFFSET," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:FLOW":
					if( value >= 0 && value <= 1 )
					{
						m_detectFlow = value;
						Driver.OnTextModeResponse("SYSTEM,FLOW," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				case "SYSTEM:BOTTLE,STATUS":
					if( value >= 0  && value <= 1)
					{
						m_bottleStatus = value;
						Driver.OnTextModeResponse("SYSTEM,BOTTLE,STATUS," + value.ToString(CultureInfo.InvariantCulture) );
					}
					else
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				default:
					Driver.OnTextModeResponse("ERROR,2,command unknown");
					break;
			}
		}

		/// <summary>
		/// Runs under the same lock the reader thread takes, so the reader never sees a half-opened
		/// file or half-set times.
		/// </summary>
		private void StartDemoDataStream()
		{
			lock (this)
			{
				// Closes any demo file already open, so a repeated start replays from the
				// beginning and the old handle is released.
				CleanupDemoReader();

				string demoFileName = Driver.Cfg.DemoFilePath(Driver.Main.DemoFileName);
				// If the configured path is null or empty, the reader stays null after the cleanup
				// above. The method then returns without sending any reply.
				if (!string.IsNullOrEmpty(demoFileName))
				{
					// FileMode.Open throws when the file does not exist. That exception passes out
					// through Send to the caller.
					m_demoFile   = new FileStream(demoFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
					m_demoReader = new BinaryReader(m_demoFile);

					string userMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.Reading_from_demo_file, demoFileName);
					Driver.Main.Device.AuditMessage(AuditLevel.Normal, userMessage);
				}

				if (m_demoReader == null)
				{
					return;
				}

				// Reported before the timing is set up. The lock keeps the reader thread from
				// replaying anything until m_mayRead is set.
				Driver.OnTextModeResponse("CAD,RUN,1");
				m_demoStartTime        = DateTime.Now;
				// The file must begin with the timestamp of the first frame; every replay time is
				// measured from it.
				m_demoCurrentFrameTime = m_demoFirstFrameTime = DateTime.FromBinary( m_demoReader.ReadInt64() );
				m_demoLoopOffset       = new TimeSpan(0);
				// Set last, so the reader thread only acts once the start time, the first frame
				// time and a zero loop offset are in place.
				m_mayRead              = true;

			}
		}

		/// <summary>
		/// Cleans up first, so no more frames are replayed before the two stop replies are sent.
		/// </summary>
		private void StopDemoDataStream()
		{
			CleanupDemoReader();
			Driver.OnTextModeResponse("CAD,RUN,0");
			Driver.OnTextModeResponse("CAD,DATA,SET,0");
		}

		/// <summary>
		/// Handles commands whose parameter is text. Bad numbers, or fewer fields than expected,
		/// make the parse or index step throw to the caller.
		/// </summary>
		public void Send(string id, string value)
		{
			switch(id)
			{
				case "CAD:DOWNLOAD":
				{
					// The value is expected as "slot,gain,filter,offset"; any fields after the
					// fourth are ignored.
					string[] values = value.Split(',');
					int slot = Int32.Parse(values[0], CultureInfo.InvariantCulture);
					if( slot != 0 )
					{
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
						break;
					}
					int gain = Int32.Parse(values[1], CultureInfo.InvariantCulture);
					int filter = Int32.Parse(values[2], CultureInfo.InvariantCulture);
					int off = Int32.Parse(values[3], CultureInfo.InvariantCulture);

					// All three checks run before anything is stored, so a rejected download
					// leaves the gain, filter and offset unchanged. For example, "0,12,2,-5"
					// passes, stores all three and replies CAD,DOWNLOAD,0,12,2,-5.
					if (gain < 9 || gain > 17)
					{
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
						break;
					}
					if (filter < 0 || filter > (Driver.Cfg.IsCoronaUltra() ? 4 : Driver.Cfg.IsCoronaUltraRS() ? 7 : 3))
					{
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
						break;
					}
					if (off < -50 || off > 50)
					{
						Driver.OnTextModeResponse("ERROR,1,parameter out of range");
						break;
					}
					m_gain = gain;
					m_filter = filter;
					m_off = off;
					Driver.OnTextModeResponse("CAD,DOWNLOAD," + slot.ToString(CultureInfo.InvariantCulture) + "," + m_gain.ToString(CultureInfo.InvariantCulture) + "," + m_filter.ToString(CultureInfo.InvariantCulture) + "," + m_off.ToString(CultureInfo.InvariantCulture));
					break;
				}
				case "SYSTEM:REMOTE,POWERFACTOR":
				{
					// Parsed with the invariant culture, so the decimal point must be '.'. Only
					// values from 1.0 to 2.0 inclusive are stored.
					double powerFactor = Double.Parse(value, CultureInfo.InvariantCulture);
					if (powerFactor >= 1.0 && powerFactor <= 2.0)
					{
						m_powerFunction = powerFactor;
						Driver.OnTextModeResponse("SYSTEM,REMOTE,POWERFACTOR," + powerFactor.ToString(CultureInfo.InvariantCulture));
						break;
					}
					Driver.OnTextModeResponse("ERROR,1,parameter out of range");
					break;
				}
				default:
					Driver.OnTextModeResponse("ERROR,2,command unknown");
					break;
			}
		}

		/// <summary>
		/// Worker that drives the driver's outgoing queue from its own thread.
		/// </summary>
		private class CoronaWriter
		{
			public CoronaWriter( Corona_Comm_Emul comm)
			{
				m_comm        = comm;
				m_keepgoing   = true;
			}

			public void Stop()
			{
				m_keepgoing = false;
			}

			/// <summary>
			/// Calls ProcessSendQueue about every 10 ms. On any exception it logs the message and
			/// stack trace, stops its loop and asks the driver to disconnect.
			/// </summary>
			public void FrameSendThread()
			{
				while( m_keepgoing )
				{
					try
					{
						m_comm.Driver.Main.ProcessSendQueue();
						Thread.Sleep(10);
					}
					catch( Exception e )
					{
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Properties.Resources.Exception_writer_thread + e.StackTrace);
						Stop();
						m_comm.Driver.DDK.Disconnect();		// this will kill us
					}
				}
			}

		    bool      m_keepgoing;
			readonly Corona_Comm_Emul  m_comm;
		}

		/// <summary>
		/// Worker that replays the demo file and paces the driver's polling.
		/// </summary>
		private class CoronaReader
		{
			public CoronaReader( Corona_Comm_Emul comm)
			{
				m_comm        = comm;
				m_keepgoing   = true;
			}

			public void Stop()
			{
				m_keepgoing = false;
			}

			/// <summary>
			/// Each pass replays every demo record whose time has come, polls if the interval has
			/// passed, and then sleeps 10 ms.
			/// </summary>
			public void FrameReadThread()
			{
			    DateTime lastPoll = DateTime.Now; 
				while( m_keepgoing )
				{
					try
					{
						// Locks the outer instance, the same object StartDemoDataStream and
						// CleanupDemoReader lock, so the file cannot close partway through a read.
						lock(m_comm)
						{
							if( m_comm.m_demoReader != null && m_comm.m_mayRead )
							{
								bool done;
								// Loops while a record was due, so after a slow pass it catches up
								// on every overdue record before polling.
								do
								{
									done = false;
									// The wall time since the start is compared with the current
									// record's offset from the first frame. For example, a record
									// 2 s into the file is replayed once more than 2 s have
									// passed.
									TimeSpan       t = DateTime.Now           - m_comm.m_demoStartTime;
									TimeSpan recTime = m_comm.m_demoCurrentFrameTime - m_comm.m_demoFirstFrameTime;

									if( t > recTime )
									{
										// Each record is an Int32 length, then a string reply only
										// when the length is negative, then the Int64 time of the
										// next record. A non-negative length has no payload read
										// here.
										int length = m_comm.m_demoReader.ReadInt32();
										if( length < 0 )
										{
											string response = m_comm.m_demoReader.ReadString();
											m_comm.Driver.OnTextModeResponse( response );
										}
										try
										{
											// Adding the loop offset keeps record times increasing
											// after the file wraps to its start.
											long ticks = m_comm.m_demoReader.ReadInt64();
											m_comm.m_demoCurrentFrameTime = DateTime.FromBinary(ticks) + m_comm.m_demoLoopOffset;
										}
										catch(EndOfStreamException)
										{
											// go round again
											m_comm.m_demoLoopOffset = recTime;
											// recTime already includes earlier offsets, so the
											// offset adds up over passes: a 60 s file gives 60 s
											// after the first wrap and 120 s after the second.
											// Reading the header Int64 again puts the reader back
											// on the first record.
											m_comm.m_demoReader.BaseStream.Seek(0, SeekOrigin.Begin);
											m_comm.m_demoReader.ReadInt64();

											// This is a hack to pop clock over the 24 hour mark after a loop
											m_comm.Driver.Main.m_hours = 0;
											m_comm.Driver.Main.m_previousMinutes = null;
											m_comm.Driver.Main.m_previousTimestampMs = null;
										}
										// A record was used, so the loop checks whether the next
										// one is also due.
										done = true;
									}
								} while( done );
							}
						}

						// pretend to poll once per poll interval
						bool pollTime = (DateTime.Now-lastPoll).TotalMilliseconds > m_comm.Driver.PollIntervalMs;
						// Runs outside the lock, so polling goes on with or without a demo. It
						// polls once the elapsed time is strictly greater than the interval.
						if( pollTime )
						{
							m_comm.Driver.Main.DoPoll();
							lastPoll = DateTime.Now;
						}
						Thread.Sleep(10);
					}
					catch( EndOfStreamException e )
					{
						// The record reads outside the inner try throw this exception on a
						// truncated record. The driver is told there is no more data and the demo
						// is closed, but the thread keeps running.
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Warning, e.Message);
						m_comm.Driver.NoMoreData();
						m_comm.CleanupDemoReader();
					}
					catch( Exception e )
					{
						// Any other failure stops this thread and asks the driver to disconnect.
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Properties.Resources.Exception_reader_thread + e.StackTrace);
						Stop();
						m_comm.Driver.DDK.Disconnect();		// this will kill us
					}
				}
			}

		    bool      m_keepgoing;
			readonly Corona_Comm_Emul  m_comm;
		}

		/// <summary>
		/// The readonly fields below are fixed values reported in FETCH,STATUS replies; the others
		/// change through set commands.
		/// </summary>
		private readonly int    m_inputs     = 7;
		private          int    m_heatPower  = 1;
		private          int    m_heatTemp   = 32;
		private          int    m_nebuPower  = 1;
		private          int    m_nebuTemp   = 30;

		private          int    m_detectFlow   = 1;
		private          int    m_bottleStatus = 1;

		private          double m_powerFunction = 1.0;

		private          int    m_gain       = 15;
		/// <summary>
		/// Starts with bit 1 (value 2) set, so the gas bit reads as present until a command clears
		/// it.
		/// </summary>
		private          int    m_bflag      = (1<<1);

		private readonly double  m_gPress     = 3.1;
		private readonly double  m_tflow      = 0.29;
		private readonly double  m_gfr		  = -0.01;
		private readonly double  m_hV         = 2.39;
		private readonly double  m_hI         = 1.0;
		private readonly double  m_tV         = 20.2;
		private readonly int     m_hVC        = 2203;
		private readonly double  m_eTemp      = 45.7;

		private Driver            m_driver;
		private CoronaWriter      m_writer;
		private Thread            m_writerThread;
		private CoronaReader      m_reader;
		private Thread            m_readerThread;
		/// <summary>
		/// Holds one entry per StartChannel call, so a channel added twice needs two StopChannel
		/// calls.
		/// </summary>
		private ArrayList         m_runningChannels;

		private FileStream        m_demoFile;
		private BinaryReader      m_demoReader;
		/// <summary>
		/// The demo fields below are read and written only under the lock on this instance.
		/// </summary>
		private DateTime          m_demoStartTime;
		private DateTime          m_demoFirstFrameTime;
		private DateTime          m_demoCurrentFrameTime;
		private TimeSpan          m_demoLoopOffset;
		/// <summary>
		/// Gates replay: the reader thread reads records only while it is true and a reader is
		/// open.
		/// </summary>
		private bool              m_mayRead;

		private int               m_contacts;
		private int               m_filter;
		private int               m_off;

		private readonly double   m_azOff = 0.0;
		private readonly int      m_lFlags = 0;

		/// <summary>
		/// Only the first channel added starts acquisition.
		/// </summary>
		public void StartChannel(object channel)
		{
			if (m_runningChannels.Count == 0)
			{
				Driver.StartAcq();
			}
			m_runningChannels.Add(channel);
		}

		/// <summary>
		/// ArrayList.Remove does nothing for a channel not in the list. Acquisition is stopped
		/// whenever the list ends up empty after the call.
		/// </summary>
		public void StopChannel(object channel)
		{
			m_runningChannels.Remove(channel);
			if (m_runningChannels.Count == 0)
			{
				Driver.StopAcq();
			}
		}

		/// <summary>
		/// Returns the total offset from all wraps in milliseconds, truncated. It grows by the
		/// file's length with each wrap.
		/// </summary>
		public int DemoOffsetMs()
		{
			return (int) m_demoLoopOffset.TotalMilliseconds;
		}

		public string LastID()
		{
			return string.Empty;
		}

		/// <summary>
		/// Clears m_mayRead before closing, so the reader thread skips replay. The lock is
		/// re-entrant, which lets StartDemoDataStream call this while already holding it, and
		/// repeated calls are harmless.
		/// </summary>
		private void CleanupDemoReader()
		{
			lock (this)
			{
				m_mayRead = false;

				if (m_demoReader != null)
				{
					m_demoReader.Close();
					m_demoReader = null;
				}

				if (m_demoFile != null)
				{
					m_demoFile.Close();
					m_demoFile = null;
				}
			}
		}

		private Driver Driver
		{
			get { return m_driver; }
		}

		#region IDisposable Members

		/// <summary>
		/// Releases only the demo file handles. The reader and writer threads are ended by
		/// Disconnect.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_demoFile != null)
				{
					m_demoFile.Dispose();
					m_demoFile = null;
				}

				if (m_demoReader != null)
				{
					m_demoReader.Dispose();
					m_demoReader = null;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
