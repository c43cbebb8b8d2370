/*
 * Holds one peak's identification and integration results: library match, retention time and index
 * data, retention windows, integration bounds, group names, qualifier ions and per-index
 * suitability results. An instance can start from defaults, be deep-copied from another, or be
 * read from a binary stream. Serialize always writes format version 13, and Deserialize reads
 * fields in the same order, using version checks to fill defaults for fields that older streams
 * lack. Size gives a byte estimate from a fixed base plus string lengths and collection counts.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS.Interop
{
	[Serializable]
	public partial class PeakIdentity
	{
		public Guid paramid;
		public IdentificationParameterType paramtype;
		public string libname;
		public NIST_RECLOC libpos;
		public string name;
		public RetentionTimeData rt;
		public RetentionTimeData paramrt;
		public RetentionTimeData ri;
		public RetentionTimeData paramri;
		public double area;
		public double height;
		public double width;
		public double signaltonoise;
		public double amount;
		public double response;
		public RetentionWindow retentionwindowauto;
		public RetentionWindow retentionwindow;
		public double startptauto;
		public double startpt;
		public double endptauto;
		public double endpt;
		public double startpty;
		public double endpty;
		public IntegrationBaseLine baselinetype;
		public int type;
		/// <summary>
		/// Backing store for the group property; null means no groups, and Serialize writes that as
		/// a count of 0.
		/// </summary>
		public string[] groupNames;
		public string mass;
		public Guid reference;
		public int uncertaintytype;
		public bool bMatch;
		public Ion[] qualifiers;
		/// <summary>
		/// Maps an integer index to a (value, passed) pair; each entry is stored in the stream as
		/// an int, a double and a bool.
		/// </summary>
		public Dictionary<int, KeyValuePair<double, bool>> suitability;
		public bool manualRecalc;
		public bool visibleInDetectionRegion;
		public string Comment;

		/// <summary>
		/// The setter stores its own copy of the array, so later changes to the caller's array do
		/// not reach this object; the getter hands out the stored array itself.
		/// </summary>
		public string[] group
		{
			get { return groupNames; }
			set
			{
				if(value == null)
					groupNames = null;
				else
				{
					groupNames = new string[value.Length];
					Array.Copy(value, groupNames, value.Length);
				}
			}
		}

		/// <summary>
		/// Deserialize overwrites name, groupNames and qualifiers, so these starting values only
		/// matter if reading stops partway.
		/// </summary>
		public PeakIdentity(BinaryReader br)
		{
			this.name = string.Empty;
			this.groupNames = null;
			this.qualifiers = new Ion[0];
			Deserialize(br);
		}

		/// <summary>
		/// Deep-copies the qualifier array, through Ion's copy constructor, and the suitability
		/// dictionary; all other fields are plain assignments, and group goes through its copying
		/// setter. A null qualifiers or suitability in the source stays null here.
		/// </summary>
		public PeakIdentity(PeakIdentity copyfrom)
		{
			this.paramid = copyfrom.paramid;
			this.paramtype = copyfrom.paramtype;
			this.libname = copyfrom.libname;
			this.libpos = copyfrom.libpos;
			this.name = copyfrom.name;
			this.rt = copyfrom.rt;
            this.paramrt = copyfrom.paramrt;
            this.ri = copyfrom.ri;
            this.paramri = copyfrom.paramri;
			this.area = copyfrom.area;
			this.height = copyfrom.height;
			this.width = copyfrom.width;
			this.signaltonoise = copyfrom.signaltonoise;
			this.amount = copyfrom.amount;
			this.response = copyfrom.response;
			this.retentionwindowauto = copyfrom.retentionwindowauto;
			this.retentionwindow = copyfrom.retentionwindow;
			this.startpt = copyfrom.startpt;
			this.startptauto = copyfrom.startptauto;
			this.endpt = copyfrom.endpt;
			this.endptauto = copyfrom.endptauto;
			this.startpty = copyfrom.startpty;
			this.endpty = copyfrom.endpty;
			this.baselinetype = copyfrom.baselinetype;
			this.type = copyfrom.type;
			this.group = copyfrom.groupNames; // call the property so it copies the data
			this.mass = copyfrom.mass;
			this.reference = copyfrom.reference;
			this.uncertaintytype = copyfrom.uncertaintytype;
			this.bMatch = copyfrom.bMatch;

			if(copyfrom.qualifiers != null)
			{
				qualifiers = new Ion[copyfrom.qualifiers.Length];
				for(int i = 0; i < copyfrom.qualifiers.Length; ++i)
				{
					qualifiers[i] = new Ion(copyfrom.qualifiers[i]);
				}
			}

			if(copyfrom.suitability != null)
			{
				suitability = new Dictionary<int, KeyValuePair<double, bool>>();
				foreach(int index in copyfrom.suitability.Keys)
				{
					KeyValuePair<double, bool> temp = copyfrom.suitability[index];
					// Each entry is rebuilt with the same index, value and flag, so the new
					// dictionary is a separate instance that later adds or removes on the source
					// do not change.
					KeyValuePair<double, bool> newValue = new KeyValuePair<double, bool>( copyfrom.suitability[index].Key , temp.Value );
					suitability.Add(index, newValue);
				}
			}

			this.manualRecalc = copyfrom.manualRecalc;
			this.visibleInDetectionRegion = copyfrom.visibleInDetectionRegion;
			this.Comment = copyfrom.Comment;
		}

		/// <summary>
		/// Gives each new identity a fresh random paramid and non-null empty strings, qualifiers
		/// and suitability. Numeric fields stay at zero, unlike Deserialize, which sets missing
		/// integration points to -1.
		/// </summary>
		public PeakIdentity()
		{
			visibleInDetectionRegion = true;
			paramid = Guid.NewGuid();
            paramtype = IdentificationParameterType.None;
            libname = null;
            libpos.loc = 0;
			mass = string.Empty;
			name = string.Empty;
			groupNames = null;
            qualifiers = new Ion[0];
			suitability = new Dictionary<int, KeyValuePair<double, bool>>();
            baselinetype = IntegrationBaseLine.Center_Straight_Auto;
			manualRecalc = false;
			Comment = String.Empty;
		}

		/// <summary>
		/// Field order here must match Deserialize exactly, since the stream carries no field tags.
		/// A null libname or Comment is written as an empty string. name and mass go straight to
		/// BinaryWriter.Write(string), so both must be non-null.
		/// </summary>
		public void Serialize(BinaryWriter bw)
		{
			// version number
			bw.Write((short)13);

			// identity guid
			bw.Write(paramid.ToByteArray());

			// param type
			bw.Write((int)paramtype);

			// libname
            bw.Write(string.IsNullOrEmpty(libname) ? "" : libname);

			// library position
			bw.Write(libpos.loc);

			// library position
			bw.Write((byte)libpos.ftype);

			// library position
			bw.Write((byte)libpos.lib);

			// library position
			bw.Write((short)libpos.nsc);

			// peak name
			bw.Write(name);

			// RT data
			rt.Serialize(bw);

			// RT data
			paramrt.Serialize(bw);

			// RI value
            ri.Serialize(bw);

			// RI value
            paramri.Serialize(bw);

			// area
			bw.Write(area);

			// height
			bw.Write(height);

			// width
			bw.Write(width);

			// signal to noise
			bw.Write(signaltonoise);

			// amount
			bw.Write(amount);

			// response
			bw.Write(response);

			// retention window Left
			bw.Write(retentionwindow.Left);

			// retention window Right
			bw.Write(retentionwindow.Right);

			// retention window Bottom
			bw.Write(retentionwindow.Bottom);

			// retention window Top
			bw.Write(retentionwindow.Top);

			// retention window HFactor
			bw.Write(retentionwindow.OuterHorizontalFactor);

			// retention window VFactor
			bw.Write(retentionwindow.OuterVerticalFactor);

			// retention window auto Left
			bw.Write(retentionwindowauto.Left);

			// retention window auto Right
			bw.Write(retentionwindowauto.Right);

			// retention window auto Bottom
			bw.Write(retentionwindowauto.Bottom);

			// retention window auto Top
			bw.Write(retentionwindowauto.Top);

			// retention window auto HFactor
			bw.Write(retentionwindowauto.OuterHorizontalFactor);

			// retention window auto VFactor
			bw.Write(retentionwindowauto.OuterVerticalFactor);

			// start point
			bw.Write(startpt);

			// end point
			bw.Write(endpt);

			// start Y value
			bw.Write(startpty);

			// end Y value
			bw.Write(endpty);

			// baseline mode
			bw.Write((int)baselinetype);

			// start auto
			bw.Write(startptauto);

			// end auto
			bw.Write(endptauto);

			// type
			bw.Write(type);

			// groups
			if(groupNames == null)
				bw.Write(0);
			else
			{
				// Group names are length-prefixed: the count comes first, then each name.
				bw.Write(groupNames.Length);
				foreach(string str in groupNames)
					bw.Write(str);
			}

			// mass
			bw.Write(mass);

			// reference
			bw.Write(reference.ToByteArray());

			// uncertainty type
			bw.Write(uncertaintytype);

			// bMatch
			bw.Write(bMatch);

			// qualifiers
			bw.Write(qualifiers == null ? 0 : qualifiers.Length);
			// Qualifiers use the same count-then-items layout, and each Ion writes itself.
			if(qualifiers != null)
			{
				for(int i = 0; i < qualifiers.Length; ++i)
				{
					qualifiers[i].Serialize(bw);
				}
			}

			// suitability
			bw.Write(suitability == null ? 0 : suitability.Count);
			// Each suitability entry is written as an index, a value and a flag, matching the
			// reading loop in Deserialize.
			if(suitability != null)
			{
				foreach(int index in suitability.Keys)
				{
					bw.Write(index);
					bw.Write(suitability[index].Key);
					bw.Write(suitability[index].Value);
				}
			}

			// These last three fields follow the suitability block because Deserialize reads them
			// last, each gated on version 4, 12 and 13.
			bw.Write(manualRecalc);

			bw.Write(visibleInDetectionRegion);

			bw.Write(String.IsNullOrEmpty(Comment) ? "" : Comment);
		}

		public int Size
		{
			get
			{
				// Starts from a fixed base of 383, then adds one per character of each non-empty
				// string and two per group name. Suitability adds 13 per entry (4 + 8 + 1). For
				// example, name "abc", no other strings, null groups, one suitability entry and no
				// qualifiers gives 383 + 3 + 13 = 399.
				int size = 383;

				if(!String.IsNullOrEmpty(name))
					size += name.Length;

                if(!String.IsNullOrEmpty(libname))
                    size += libname.Length;

				if(!String.IsNullOrEmpty(mass))
					size += mass.Length;

				if(!String.IsNullOrEmpty(Comment))
					size += Comment.Length;

				if(groupNames != null)
				{
					foreach(string s in groupNames)
						size += s.Length;

					size += groupNames.Length * 2;
				}

				if(suitability != null)
				{
					size += suitability.Count * (4 + 8 + 1);
				}

				foreach(Ion i in qualifiers)
				{
					size += i.Size;
				}

				return size;
			}
		}

        /// <summary>
        /// A version-3 stream, for example, reads only libpos.loc, plain-double retention times, no
        /// index data, no signal-to-noise value, the old window layout, a single group name and
        /// none of the trailing flags. Its auto points stay -1, manualRecalc is false,
        /// visibleInDetectionRegion is true and Comment is empty.
        /// </summary>
        public void Deserialize(BinaryReader br)
        {
            int version = br.ReadInt16();
            paramid = new Guid(br.ReadBytes(16));
            paramtype = (IdentificationParameterType) br.ReadInt32();
            libname = br.ReadString();
            libpos.loc = br.ReadInt32();
            if(version > 4)
            {
                libpos.ftype = (sbyte)br.ReadByte();
                libpos.lib = (sbyte)br.ReadByte();
                libpos.nsc = br.ReadInt16();
            }
            name = br.ReadString();

            // Before version 11, retention times were single doubles, wrapped here into
            // RetentionTimeData. Later versions store the full structure.
            if(version < 11)
            {
                rt = new RetentionTimeData(br.ReadDouble());
                paramrt = new RetentionTimeData(br.ReadDouble());
            }
            else
            {
                rt = RetentionTimeData.Deserialize(br);
                paramrt = RetentionTimeData.Deserialize(br);
            }

            // Retention index data exists only from version 9; older streams leave ri and paramri
            // unassigned by this method.
            if(version > 8)
            {
                if(version < 11)
                {
                    ri = new RetentionTimeData(br.ReadDouble());
                    paramri = new RetentionTimeData(br.ReadDouble());
                }
                else
                {
                    ri = RetentionTimeData.Deserialize(br);
                    paramri = RetentionTimeData.Deserialize(br);
                }
            }

            area = br.ReadDouble();
            height = br.ReadDouble();
            width = br.ReadDouble();
            if(version > 5)
                signaltonoise = br.ReadDouble();
            amount = br.ReadDouble();
            response = br.ReadDouble();

            // Older streams stored only left and right bounds, so both windows start from the
            // default window and share the first pair. In versions 8 to 10 a second pair then
            // overrides the auto window's bounds.
            if(version < 11)
            {
                retentionwindowauto = RetentionWindow.DefaultRTWindow();
                retentionwindow = retentionwindowauto;

                retentionwindowauto.Left = retentionwindow.Left = br.ReadDouble();
                retentionwindowauto.Right = retentionwindow.Right = br.ReadDouble();
                if(version > 7)
                {
                    retentionwindowauto.Left = br.ReadDouble();
                    retentionwindowauto.Right = br.ReadDouble();
                }
            }
            else
            {
                double left = br.ReadDouble();
                double right = br.ReadDouble();
                double bottom = br.ReadDouble();
                double top = br.ReadDouble();
                double hFactor = br.ReadDouble();
                double vFactor = br.ReadDouble();
                // The stream holds bottom before top, but the constructor takes top before bottom,
                // so the arguments are reordered here.
                retentionwindow = new RetentionWindow(left, right, top, bottom, hFactor, vFactor);

                left = br.ReadDouble();
                right = br.ReadDouble();
                bottom = br.ReadDouble();
                top = br.ReadDouble();
                hFactor = br.ReadDouble();
                vFactor = br.ReadDouble();
                retentionwindowauto = new RetentionWindow(left, right, top, bottom, hFactor, vFactor);
            }

            // -1 marks points that the stream does not contain, for example auto points before
            // version 7.
            endpty = endptauto = endpt = startpty = startptauto = startpt = -1;
            baselinetype = IntegrationBaseLine.Center_Straight_Auto;
            if(version > 1)
            {
                startpt = br.ReadDouble();
                endpt = br.ReadDouble();
                if(version > 2)
                {
                    startpty = br.ReadDouble();
                    endpty = br.ReadDouble();
                    baselinetype = (IntegrationBaseLine)br.ReadInt32();
                }

                if(version > 6)
                {
                    startptauto = br.ReadDouble();
                    endptauto = br.ReadDouble();
                }
            }

            type = br.ReadInt32();
            if(version > 9)
            {
                int groupCount = br.ReadInt32();
                // A count of 0 gives null, the same value Serialize wrote for null, so an empty
                // array is read back as null.
                if(groupCount > 0)
                {
                    List<string> names = new List<string>();
                    for(int i = 0; i < groupCount; ++i)
                       names.Add(br.ReadString());
                    groupNames = names.ToArray();
                }
                else
                    groupNames = null;
            }
            else
            {
                // Before version 10 exactly one group name was stored, so even an empty name
                // becomes a one-element array.
                string groupName = br.ReadString();
                groupNames = new string[] { groupName };
            }

            mass = br.ReadString();
            reference = new Guid(br.ReadBytes(16));
            uncertaintytype = br.ReadInt32();
            bMatch = br.ReadBoolean();

            int iTic;
            int qualifierCount = br.ReadInt32();
            // A negative count is rejected before any Ion is read.
            if(qualifierCount < 0)
                throw new InvalidDataException("Invalid qualifier count.");
            List<Ion> qualifierList = new List<Ion>();
            for(iTic = 0; iTic < qualifierCount; iTic++)
            {
                Ion ion = new Ion();
                ion.Deserialize(br);
                qualifierList.Add(ion);
            }
            qualifiers = qualifierList.ToArray();

            int suiteCount = br.ReadInt32();
            if(suiteCount < 0)
                throw new InvalidDataException("Invalid suitability count.");
            suitability = new Dictionary<int, KeyValuePair<double, bool>>();
            for(; suiteCount > 0; suiteCount--)
            {
                int index = br.ReadInt32();
                double value = br.ReadDouble();
                bool bOK = br.ReadBoolean();
                KeyValuePair<double, bool> temp = new KeyValuePair<double, bool>(value, bOK);
                // Dictionary.Add throws if the stream repeats an index.
                suitability.Add(index, temp);
            }

            if(version >= 4)
                manualRecalc = br.ReadBoolean();
            else
                manualRecalc = false;
            if(version >= 12)
                visibleInDetectionRegion = br.ReadBoolean();
            else
                visibleInDetectionRegion = true;
            if(version > 12)
                Comment = br.ReadString();
            else
                Comment = String.Empty;
        }

		/// <summary>
		/// Returns the same localized text whatever the identity holds.
		/// </summary>
		public override string ToString()
		{
			return Localization.LocalizeString("View");
		}
	}
}
