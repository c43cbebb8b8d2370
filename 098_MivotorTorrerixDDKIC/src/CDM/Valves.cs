/*
 * Tracks valve positions. Each valve is identified by instrument, device and position property
 * name within a consumable group, and the list reports whether every valve sits at its active
 * position.
 */
using CmHelpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
	internal class Valve
	{
		private readonly ConsumableGroup m_Group;
		private readonly string m_Name;
		private readonly string m_PositionPropertyName;
		private readonly int m_PositionActive;
		/// <summary>
		/// Starts at int.MinValue as an unknown position, so the first real SetPosition counts as a
		/// change, and an unset valve is not at its active position unless that position is
		/// int.MinValue.
		/// </summary>
		private int m_Position;

		public Valve(ConsumableGroup group, string deviceName, string positionPropertyName, int activePosition)
		{
			if (group == null)
				throw new ArgumentNullException("group");
			if (string.IsNullOrEmpty(positionPropertyName))
				throw new ArgumentNullException("positionPropertyName");

			m_Group = group;
			m_Name = deviceName;
			m_PositionPropertyName = positionPropertyName;
			m_PositionActive = activePosition;
			m_Position = int.MinValue;
		}

		public ConsumableGroup Group { get { return m_Group; } }
		public string Name { get { return m_Name; } }
		public string PositionPropertyName { get { return m_PositionPropertyName; } }
		public string LogName { get { return "Valve " + m_Group.Instrument.Name + "." + Name + "." + PositionPropertyName; } }
		public int PositionActive { get { return m_PositionActive; } }
		public int Position { get { return m_Position; } }

		/// <summary>
		/// StackFrame(2) skips this getter and SetPosition, so the log names the method that called
		/// SetPosition.
		/// </summary>
		protected static string CallerMethodName { get { return Log.GetMethodName(new StackFrame(2).GetMethod()); } }

		public bool SetPosition(int value)
		{
			if (m_Position == value)
				return false;

			m_Position = value;

			Log.PropertyChanged(LogName, Log.POI + "Valve Position", value, CallerMethodName);

			return true;
		}
	}

	internal class Valves : List<Valve>
	{
		public Valves()
		{
		}

		public bool IsOnActivePosition
		{
			get
			{
				// An empty list counts as being at the active position.
				if (Count == 0)
					return true;

				return this.All(valve => valve.Position == valve.PositionActive);
			}
		}

		public Valve Add(ConsumableGroup group, string deviceName, string positionPropertyName, int activePosition)
		{
			if (group == null)
				throw new ArgumentNullException("group");
			if (string.IsNullOrEmpty(positionPropertyName))
				throw new ArgumentNullException("positionPropertyName");

			Valve valve = null;
			// Only valves with a device name are looked up for reuse, matching instrument, device
			// and property name, and a reused valve keeps its original active position. With an
			// empty device name a new valve is always added.
			if (string.IsNullOrEmpty(deviceName) == false)
			{
				string instrumentName = group.Instrument.Name;
				valve = this.FirstOrDefault(item => item.Group.Instrument.Name == instrumentName && item.Name == deviceName && item.PositionPropertyName == positionPropertyName);
			}

			if (valve == null)
			{
				valve = new Valve(group, deviceName, positionPropertyName, activePosition);
				this.Add(valve);
			}

			return valve;
		}

		public string GetInfo()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Valve valve in this)
			{
				if (sb.Length > 0)
					sb.Append(", ");
				// Lists each valve as name.property followed by its active position, comma
				// separated, for example "V1.Position 2, V2.Position 1".
				sb.Append(valve.Name + "." + valve.PositionPropertyName + " " + valve.PositionActive.ToString());
			}

			string str = sb.ToString();

			return str;
		}
	}
}
