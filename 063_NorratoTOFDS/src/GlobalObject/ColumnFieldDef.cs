/*
 * Holds the display, formatting, link, command and limit settings for one column or field, and is
 * marked serializable. Every constructor sets iWeight to 20, widens the limits to the full double
 * range and picks a unit. The link constructor marks the field as a link, and the two integer
 * constructors mark it numeric with a decimal-place count.
 */
using System;

namespace Norrato.TOFDS.GlobalObject
{
    [Serializable]
    public class ColumnFieldDef
    {
        public string[] sValues;
        public object[] oValues;
        public int iDecPlaces;
        public bool bNumeric;
        public bool bTrueFalse;
        public bool bImage;
        public bool bLink;
        public string sLinkClass;
        public int iLinkFlavour;
        public string sCaption;
        public int iWeight;
        public string sCmdCaption;
        public string sCmdClass;
        public object cmdArgs;
        public double dLowLimit;
        public double dHighLimit;
        public Units unit;
        public string ValidationObject;
        public string ValidationData;

        public ColumnFieldDef()
        {
            iWeight = 20;
            // The lower limit starts at the most negative double and the upper limit at the
            // largest one, so the range spans every finite value until a caller narrows it.
            dLowLimit = Double.MinValue;
            dHighLimit = Double.MaxValue;
            unit = Units.Unspecified;
        }

        /// <summary>
        /// Sets up a link field and leaves bNumeric false and the decimal places at 0.
        /// </summary>
        public ColumnFieldDef(string sClass, int iFlavour)
        {
            bLink = true;
            sLinkClass = sClass;
            iLinkFlavour = iFlavour;
            iWeight = 20;
            dLowLimit = Double.MinValue;
            dHighLimit = Double.MaxValue;
            unit = Units.Unspecified;
        }

        public ColumnFieldDef(int _iDecPlaces, Units unitType)
        {
            bNumeric = true;
            iDecPlaces = _iDecPlaces;
            iWeight = 20;
            dLowLimit = Double.MinValue;
            dHighLimit = Double.MaxValue;
            unit = unitType;
        }

        /// <summary>
        /// Same as the constructor above it, but the unit stays Unspecified.
        /// </summary>
        public ColumnFieldDef(int _iDecPlaces)
        {
            bNumeric = true;
            iDecPlaces = _iDecPlaces;
            iWeight = 20;
            dLowLimit = Double.MinValue;
            dHighLimit = Double.MaxValue;
            unit = Units.Unspecified;
        }
    }
}
