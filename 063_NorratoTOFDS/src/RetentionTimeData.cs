/*
 * Holds a chart position as three time parts: a first-dimension time (1tR), a second-dimension
 * time (2tR) and an offset added to 1tR. It also carries the X-axis type the position belongs to.
 * The retention time is the sum of all three parts. Equality and ordering look only at the three
 * times, never at the axis type, and ordering ranks 1tR first, then the offset, then 2tR.
 * Serialize and Deserialize share one versioned binary layout.
 */
using System;

namespace Norrato.TOFDS
{
    [ Serializable ]
    public struct RetentionTimeData 
    {
        private double m_Time1tR;
        private double m_Time2tR;
        private double m_Offset1tR;
        /// <summary>
        /// Written as an Int32; data of version 2 or lower has no such field and reads back as
        /// RetentionTime.
        /// </summary>
        private Norrato.TOFDS.GlobalObject.AxisType m_X_AxisType;

        // /////////////////////////////
        #region Construction.

        /// <summary>
        /// All data is zeroed on construction.
        /// </summary>
        public static RetentionTimeData Zero = new RetentionTimeData();

        public RetentionTimeData(double _time1tr, double _time2tr, double _offset1tr, Norrato.TOFDS.GlobalObject.AxisType _xAxisType)
        {
            m_Time1tR = _time1tr;
            m_Time2tR = _time2tr;
            m_Offset1tR = _offset1tr;
            m_X_AxisType = _xAxisType;
        }

        /// <summary>
        /// Chaining to this() zeroes every field first, so the axis type keeps the enum's zero
        /// value; the same holds for the one- and two-argument constructors.
        /// </summary>
        public RetentionTimeData(double _time1tr, double _time2tr, double _offset1tr) : this()
        {
            m_Time1tR = _time1tr;
            m_Time2tR = _time2tr;
            m_Offset1tR = _offset1tr;
        }

        public RetentionTimeData(double _time1tr, double _time2tr) : this()
        {
            m_Time1tR = _time1tr;
            m_Time2tR = _time2tr;
            m_Offset1tR = 0;
        }

        public RetentionTimeData(double _retentionTime) : this()
        {
            m_Time1tR = _retentionTime;
            m_Time2tR = 0;
            m_Offset1tR = 0;
        }

        /// <summary>
        /// Unlike the public constructors, this one always sets the axis type to RetentionTime.
        /// </summary>
        private RetentionTimeData(double _time1tr, double _time2tr, double _offset1tr, double _rt)
        {
            m_Time1tR = _time1tr;
            m_Time2tR = _time2tr;
            m_Offset1tR = _offset1tr;
            m_X_AxisType = Norrato.TOFDS.GlobalObject.AxisType.RetentionTime;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The getter sums all three parts. The setter puts the whole value into 1tR and zeroes 2tR
        /// and the offset, so after setting 12.5, Time1tr is 12.5 and the other two are 0. The axis
        /// type is left unchanged.
        /// </summary>
        public double RetentionTime
        {
            get { return m_Time2tR + m_Time1tR + m_Offset1tR; }

            set
            {
                m_Time1tR = value;
                m_Time2tR = 0.0;
                m_Offset1tR = 0.0;
            }
        }

        public double Time1tr
        {
            get { return m_Time1tR; }

            set { m_Time1tR = value; }
        }

        public double Time2tr
        {
            get { return m_Time2tR; }

            set { m_Time2tR = value; }
        }

        public double Offset1tr
        {
            get { return m_Offset1tR; }

            set { m_Offset1tR = value; }
        }

        /// <summary>
        /// TotalTime and Total1tr both give offset plus 1tR and leave out 2tR; Total1tr2tr leaves
        /// out the offset instead.
        /// </summary>
        public double TotalTime { get { return m_Offset1tR + m_Time1tR; } }

        public double Total1tr      { get { return m_Offset1tR + m_Time1tR; } }
        public double Total1tr2tr   { get { return m_Time2tR + m_Time1tR; } }
        public double Total1tr2trOffset1tr { get { return m_Time2tR + m_Time1tR + m_Offset1tR; } }

        public Norrato.TOFDS.GlobalObject.AxisType X_AxisType
        {
            set { m_X_AxisType = value; }
            get { return m_X_AxisType; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Sets the axis type to RetentionTime, whereas the chained constructors leave it at the
        /// enum's zero value.
        /// </summary>
        public void Clear()
        {
            m_Time1tR = 0.0;
            m_Time2tR = 0.0;
            m_Offset1tR = 0.0;
            m_X_AxisType = Norrato.TOFDS.GlobalObject.AxisType.RetentionTime;
        }

        public void Copy(RetentionTimeData _other)
        {
            m_Time1tR = _other.m_Time1tR;
            m_Time2tR = _other.m_Time2tR;
            m_Offset1tR = _other.m_Offset1tR;
            m_X_AxisType = _other.m_X_AxisType;
        }

        // ///////////////////////////////////////////

        /// <summary>
        /// Determine if this tR is the same as the other passed in. Represent
        /// the differences between the two passed in out the differences parameter.
        /// </summary>
        /// <param name="other">other tr.</param>
        /// <param name="differences">On exit, what is different between tR.</param>
        /// <returns>True if all parts are equal.</returns>
        public bool IsSameAs(RetentionTimeData other, ref Norrato.TOFDS.GlobalObject.RetentionTimeChange differences)
        {
            differences = Norrato.TOFDS.GlobalObject.RetentionTimeChange.None;

            // Each differing time adds one flag, compared as exact doubles, so a NaN field always
            // counts as different; the axis type is not compared. A mismatch in 2tR and the offset
            // gives Time2tR | Offset1tR and a false result.
            if (other.m_Time1tR != m_Time1tR)
            {
                differences = Norrato.TOFDS.GlobalObject.RetentionTimeChange.Time1tR;
            }
            if (other.m_Time2tR != m_Time2tR)
            {
                differences |= Norrato.TOFDS.GlobalObject.RetentionTimeChange.Time2tR;
            }
            if (other.m_Offset1tR != m_Offset1tR)
            {
                differences |= Norrato.TOFDS.GlobalObject.RetentionTimeChange.Offset1tR;
            }

            return differences == Norrato.TOFDS.GlobalObject.RetentionTimeChange.None;
        }

        /// <summary>
        /// Get a version of 1tR where we're given the 1t period.
        /// </summary>
        /// <param name="_modulationPeriod">1t period, used to return offset.</param>
        /// <returns>See brief.</returns>
        public RetentionTimeData Convert1tRTo1tRWithOffset(double _modulationPeriod)
        {
            // determine the offset and the 1tr.
            double offsetValue = Math.Floor(m_Time1tR / _modulationPeriod) * _modulationPeriod;

            // Splits 1tR into a whole number of periods, which becomes the new 1tR, and a
            // remainder, which becomes the new offset. With 1tR=125 and a period of 60,
            // floor(2.083)*60 = 120, so the new 1tR is 120 and the offset is 5. 2tR is copied, the
            // existing offset is not carried over, and the axis type keeps its zero value. A zero
            // period makes both parts NaN.
            RetentionTimeData result = new RetentionTimeData();
            result.m_Time1tR = offsetValue;
            result.m_Time2tR = m_Time2tR;
            result.m_Offset1tR = m_Time1tR - offsetValue;

            return result;
        }

        public override string ToString()
        {
            return String.Format("1tR={0}, 2tR={1}, 1tRoffset={2}, RT={3}", m_Time1tR, m_Time2tR, m_Offset1tR, Total1tr2trOffset1tr);
        }

        // //////////////////////
        public void Serialize(System.IO.BinaryWriter _bw)
        {
            // Version 2: initial
            // Version 3: 2.4.0 add X-axis type member variable.
            _bw.Write( (Int16)3 );
            // After the Int16 version come 1tR, 2tR and the offset as doubles, then the axis type
            // as an Int32, 30 bytes in all; Deserialize reads them in this same order.
            _bw.Write(m_Time1tR);
            _bw.Write(m_Time2tR);
            _bw.Write(m_Offset1tR);
            _bw.Write((Int32)m_X_AxisType);
        }

        public static RetentionTimeData Deserialize(System.IO.BinaryReader _br)
        {
            Norrato.TOFDS.GlobalObject.AxisType xAxisType;
            RetentionTimeData rtd;
            Int16 version;
            double rt;
            double t2r;
            double to1r;

            // Reads in the order Serialize writes. Only versions above 2 include the axis field,
            // so older data falls back to RetentionTime.
            version = _br.ReadInt16();
            rt = _br.ReadDouble();
            t2r = _br.ReadDouble();
            to1r = _br.ReadDouble();

            if (version > 2)
            {
                xAxisType = (Norrato.TOFDS.GlobalObject.AxisType)_br.ReadInt32();
            }
            else
            {
                xAxisType = Norrato.TOFDS.GlobalObject.AxisType.RetentionTime;
            }

            // Every field has to be assigned before the struct is returned, because rtd was
            // declared without new.
            rtd.m_Time1tR = rt;
            rtd.m_Time2tR = t2r;
            rtd.m_Offset1tR = to1r;
            rtd.m_X_AxisType = xAxisType;

            return rtd;
        }
        // //////////////////////

        #endregion


        #region Operators
        public static bool operator !=(RetentionTimeData _me, RetentionTimeData _rhs)
        {
            // Uses exact comparison of the three times only, so values with different axis types
            // count as equal, and a NaN in any field makes == false.
            return !( _rhs.m_Time1tR == _me.m_Time1tR && _rhs.m_Time2tR == _me.m_Time2tR && _rhs.m_Offset1tR == _me.m_Offset1tR );
        }
        public static bool operator ==(RetentionTimeData _me, RetentionTimeData _rhs)
        {
            return _rhs.m_Time1tR == _me.m_Time1tR && _rhs.m_Time2tR == _me.m_Time2tR && _rhs.m_Offset1tR == _me.m_Offset1tR;
        }
        public static bool operator <(RetentionTimeData _me, RetentionTimeData _rhs)
        {
            // Compares 1tR first, then the offset, then 2tR. For example, (1tR 10, offset 0, 2tR
            // 9) < (1tR 10, offset 1, 2tR 0) is true. When a NaN field decides the comparison,
            // neither < nor > holds.
            return
                _me.m_Time1tR < _rhs.m_Time1tR ||
                _me.m_Time1tR == _rhs.m_Time1tR && _me.m_Offset1tR < _rhs.m_Offset1tR ||
                _me.m_Time1tR == _rhs.m_Time1tR && _me.m_Offset1tR == _rhs.m_Offset1tR && _me.m_Time2tR < _rhs.m_Time2tR;
        }

        /// <summary>
        /// Mirrors &lt; with the same order of fields.
        /// </summary>
        public static bool operator >(RetentionTimeData _me, RetentionTimeData _rhs)
        {
            return
                _me.m_Time1tR > _rhs.m_Time1tR ||
                _me.m_Time1tR == _rhs.m_Time1tR && _me.m_Offset1tR > _rhs.m_Offset1tR ||
                _me.m_Time1tR == _rhs.m_Time1tR && _me.m_Offset1tR == _rhs.m_Offset1tR && _me.m_Time2tR > _rhs.m_Time2tR;
        }

        #endregion
    }

}
