using System;
using System.IO;
using Norrato.TOFDS.GlobalObject;


namespace Norrato.TOFDS
{
    /// <summary>
    /// class holds generic information about a calibration parameter used in the calibration manager
    /// </summary>
    public class CalibParam
    {
        /// <summary>
        /// constructor
        /// </summary>
        public CalibParam()
        {
            IdentParamId = Guid.Empty;
            RefParamId = Guid.Empty;
            IStdParamId = Guid.Empty;

            RB = Calibration_RB.eArea;
            var rbAsInt = 0;
            // Each preference is parsed as an integer; a missing or non-numeric setting keeps the
            // hard-coded default set just above.
            if (Int32.TryParse(Preferences.GlobalSetting(GlobalConfigurableItems.ResponseBase), out rbAsInt))
                RB = (Calibration_RB)rbAsInt;

            CompoundType = Calibration_CompoundType.eAnalyte;
            CurvefitType = Calibration_CurveType.eLinear;
            var typeAsInt = 0;
            if (Int32.TryParse(Preferences.GlobalSetting(GlobalConfigurableItems.CurveFitType), out typeAsInt))
                CurvefitType = (Calibration_CurveType)typeAsInt;

            CurvefitWeighting = Calibration_CurvefitWeighting.Equal;
            var weightingAsInt = 0;
            if (Int32.TryParse(Preferences.GlobalSetting(GlobalConfigurableItems.CurveFitWeighting), out weightingAsInt))
                CurvefitWeighting = (Calibration_CurvefitWeighting)weightingAsInt;

            OriginType = Calibration_OriginType.eConsiderOrigin;
            var originAsInt = 0;
            if (Int32.TryParse(Preferences.GlobalSetting(GlobalConfigurableItems.Origin), out originAsInt))
                OriginType = (Calibration_OriginType)originAsInt;


            QuantType   = Calibration_QuantType.eQuantIon;
            QuantIon    = 0.0;
            Factor      = 1.0;
            Amount      = 1.0;
            // Copying an existing object does copy its unit, so only new objects start at ng.
            Unit        = Calibration_Unit.ng; // initialising the unit to ng, even if other units are available at the time, they would be unsuitable for external std setup

            MatchOption = MultipleMatchSelection.ClosestRT;
            var matchOptionAsInt=0;
            if (Int32.TryParse(Preferences.GlobalSetting(GlobalConfigurableItems.MultipleMatchHandling), out matchOptionAsInt))
                MatchOption = (MultipleMatchSelection)matchOptionAsInt;
            
            MatchQIon = 1;
            var matchQIonAsInt=0;
            if (Int32.TryParse(Preferences.GlobalSetting(GlobalConfigurableItems.MultipleMatchHandlingQIon), out matchQIonAsInt))
                MatchQIon = matchQIonAsInt;

            Equation = null;
            CurveDeviation = 0.0;
            RSquared = 0.0;

            // Empty arrays rather than null so Save can read Length without checks.
            Levels = new CalibLevel[0];
            LevelAmounts = new System.Collections.Generic.KeyValuePair<int, double>[0];

            Suitability = new SuitabilitySettings[0];
            Enabled = true;

            RelativeResponseFactor = 1.0;
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="copy">Other settings used to initialise current data</param>
        public CalibParam(CalibParam copy)
        {
            // only copying over setup details
            IdentParamId= copy.IdentParamId;
            // RT is shared by reference with the source, not deep copied like the arrays below.
            RT = copy.RT;

            RB = copy.RB;

            CompoundType = copy.CompoundType;
            CurvefitType = copy.CurvefitType;
            CurvefitWeighting = copy.CurvefitWeighting;
            OriginType = copy.OriginType;

            QuantType = copy.QuantType;
            QuantIon = copy.QuantIon;
            Unit = copy.Unit;

            MatchOption = copy.MatchOption;
            MatchQIon = copy.MatchQIon;
            
            RefParamId = copy.RefParamId;
            RefSection = copy.RefSection;
            IStdParamId = copy.IStdParamId;
            IStdSection = copy.IStdSection;

            Factor = copy.Factor;
            Amount = copy.Amount;

            // A null source array becomes an empty array here, so the copy is always safe to save.
            LevelAmounts = new System.Collections.Generic.KeyValuePair<int, double>[(copy.LevelAmounts == null) ? 0 : copy.LevelAmounts.Length];
            for (int i = 0; i < LevelAmounts.Length; i++)
            {
                System.Collections.Generic.KeyValuePair<int, double> level =
                    new System.Collections.Generic.KeyValuePair<int, double>(copy.LevelAmounts[i].Key, copy.LevelAmounts[i].Value);
                LevelAmounts[i] = level;
            }

            Suitability=new SuitabilitySettings[(copy.Suitability==null)?0:copy.Suitability.Length];
            for(int i=0;i<Suitability.Length;i++)
            {
                Suitability[i] = new SuitabilitySettings();
                Suitability[i].iSSKey=copy.Suitability[i].iSSKey;
                Suitability[i].arrParams = new Double[(copy.Suitability[i].arrParams==null)?0:copy.Suitability[i].arrParams.Length];
                for (int j = 0; j < Suitability[i].arrParams.Length; j++)
                    Suitability[i].arrParams[j] = copy.Suitability[i].arrParams[j];
                Suitability[i].bActive = copy.Suitability[i].bActive;
            }

            // Each level is copied through CalibLevel's own copy constructor.
            Levels=new CalibLevel[(copy.Levels==null)?0:copy.Levels.Length];
            for(int i=0; i<Levels.Length;i++)
                Levels[i]=new CalibLevel(copy.Levels[i]);

            // copied across the regression details also
            Equation = new double[(copy.Equation==null)?0:copy.Equation.Length];
            for (int i = 0; i < Equation.Length; i++)
                Equation[i] = copy.Equation[i];

            CurveDeviation = copy.CurveDeviation;
            RSquared = copy.RSquared;

            Enabled = copy.Enabled;

            RelativeResponseFactor = copy.RelativeResponseFactor;
        }

        /// <summary>
        /// loading a set of calibration parameters from a stream
        /// </summary>
        /// <param name="br"></param>
        public void Load(BinaryReader br)
        {
            // The version is read first and gates every later field; fields must stay in the exact
            // order Save writes them or every following read is misaligned.
            short iVersion = br.ReadInt16();
            if (iVersion > 1)
                IdentParamId = new System.Guid(br.ReadBytes(16));
            else
                IdentParamId = System.Guid.Empty;

            // Before version 9 the retention time was a single double; from 9 on RetentionTimeData
            // reads its own layout.
            RT = (iVersion < 9) ? new RetentionTimeData(br.ReadDouble()) : RetentionTimeData.Deserialize(br);

            // Pre-9 files carry two filter strings here; they are read only to advance the stream
            // and then dropped.
            if (iVersion < 9)
            {
                var oldFlterForBaseIonStr = br.ReadString(); // obsolete Filter name for base ion
                var oldFilterForQuanIonStr = br.ReadString(); // obsolete Filter name for quan ion
            }

            // Response basis sits here in every version; the obsolete index after it exists only
            // before version 9.
            RB = (Calibration_RB)br.ReadInt16();

            if (iVersion < 9)
            {
                br.ReadInt16(); // obsolete RB index
            }
            
            CompoundType = (Calibration_CompoundType)br.ReadInt16();
            CurvefitType = (Calibration_CurveType)br.ReadInt16();
            // Weighting was added at version 2; older files fall back to Equal.
            if (iVersion > 1)
            {
                CurvefitWeighting = (Calibration_CurvefitWeighting)br.ReadInt16();
            }
            else
                CurvefitWeighting = Calibration_CurvefitWeighting.Equal;
            OriginType = (Calibration_OriginType)br.ReadInt16();

            QuantType = (Calibration_QuantType)br.ReadInt16();
            // QuantIon exists only from version 8, so older files leave it at zero rather than
            // keeping any earlier value.
            QuantIon = 0;
            if (iVersion > 7)
            {
                QuantIon = br.ReadDouble();
            }
            Unit = (Calibration_Unit)br.ReadInt16();

            if (iVersion < 9)
            {
                br.ReadDouble(); // obsolete BIonWinLeft
                br.ReadDouble(); // obsolete BIonWinRight
            }

            // Match settings exist only from version 4; for older files the values already held by
            // this object are kept, so callers should start from a constructed default.
            if (iVersion > 3)
            {
                MatchOption = (MultipleMatchSelection)br.ReadInt16();
                MatchQIon = br.ReadInt16();
            }

            // The four guids are read unconditionally, so even version 1 files carry them at this
            // position.
            RefParamId = new System.Guid(br.ReadBytes(16));
            RefSection = new System.Guid(br.ReadBytes(16));
            IStdParamId = new System.Guid(br.ReadBytes(16));
            IStdSection = new System.Guid(br.ReadBytes(16));

            if (iVersion < 9)
            {
                var oldIStdAndRefCmpDisplayName = br.ReadString(); // obsolete IStd and ref compound display name
            }
            
            Factor = br.ReadDouble();
            Amount = br.ReadDouble();

            // Each level entry is an int key followed by a double amount, 12 bytes per entry.
            LevelAmounts = new System.Collections.Generic.KeyValuePair<int, double>[br.ReadInt32()];
            for (int i = 0; i < LevelAmounts.Length; i++)
            {
                System.Collections.Generic.KeyValuePair<int, double> level =
                    new System.Collections.Generic.KeyValuePair<int, double>(br.ReadInt32(), br.ReadDouble());
                LevelAmounts[i] = level;
            }

            Suitability = new SuitabilitySettings[br.ReadInt32()];
            for (int i = 0; i < Suitability.Length; i++)
            {
                Suitability[i] = new SuitabilitySettings();
                Suitability[i].iSSKey = br.ReadInt32();
                // Each suitability entry stores its own parameter count, so entries may differ in
                // length.
                Suitability[i].arrParams = new Double[br.ReadInt32()];
                for (int j = 0; j < Suitability[i].arrParams.Length; j++)
                    Suitability[i].arrParams[j] = br.ReadDouble();
                Suitability[i].bActive = br.ReadBoolean();
            }
            
            // Short-circuit matters: files before version 3 have no level-data flag, so the
            // boolean must not be read for them.
            if(iVersion>2 && br.ReadBoolean())
            {
                // loading the level data if it exists
                Levels = new CalibLevel[br.ReadInt32()];
                for (int i = 0; i < Levels.Length; i++)
                {
                    Levels[i] = new CalibLevel();
                    Levels[i].Load(br);
                }

                // equation and co
                int equationLength = br.ReadInt32();
                // A stored length of zero restores a null Equation, matching how Save writes null
                // as zero.
                if (equationLength == 0) Equation = null;
                else
                {
                    Equation = new double[equationLength];
                    for (int i = 0; i < equationLength; i++)
                        Equation[i] = br.ReadDouble();
                }
                CurveDeviation = br.ReadDouble();
                RSquared = br.ReadDouble();
            }

            // Enabled was added at version 5; older calibrations load as enabled.
            Enabled = true;
            if (iVersion > 4)
            {
                Enabled = br.ReadBoolean();
            }

            // The relative response factor was added at version 6; older files default to 1.0.
            RelativeResponseFactor = 1.0;
            if (iVersion > 5)
            {
                RelativeResponseFactor = br.ReadDouble();
            }

            // removing old stats template data
            if (iVersion >= 7 && iVersion<8)
            {
                var oldStatsTemplateName = br.ReadString(); // obsolete Stats template name
                var oldStatsTemplateLeft = br.ReadDouble(); // obsolete Stats template left
                var oldStatsTemplateRight = br.ReadDouble(); // obsolete Stats template right
                var oldStatsTemplateBaseLine = br.ReadDouble(); // obsolete Stats template baseline
                var oldStatsTemplateParamCount = br.ReadInt32(); 
                // A zero or negative count reads no parameters; the do-while alone would otherwise
                // read one.
                if (0 < oldStatsTemplateParamCount)
                {
                    int count = oldStatsTemplateParamCount;
                    do
                    {
                        var oldStatsTemplateParam = br.ReadDouble(); // obsolete Stats template parameter
                        count--;
                    } while (count > 0);
                }
            }
        }

        /// <summary>
        /// saving a set of calibration parameters to a stream
        /// </summary>
        /// <param name="bw"></param>
        /// <param name="bPassLevelData">flag indicating whether to include calibration type specific data or not</param>
        public void Save(BinaryWriter bw, bool bPassLevelData)
        {

            // Always writes version 9, so obsolete pre-9 fields are never written and Load must
            // treat 9 as the current layout.
            bw.Write((short)9);
            bw.Write(IdentParamId.ToByteArray());
            // RT must be non-null here; the default constructor leaves it unset.
            RT.Serialize(bw);

            bw.Write((short)RB);
            bw.Write((short)CompoundType);
            bw.Write((short)CurvefitType);
            bw.Write((short)CurvefitWeighting);
            bw.Write((short)OriginType);

            bw.Write((short)QuantType);
            bw.Write(QuantIon);
            bw.Write((short)Unit);

            bw.Write((short)MatchOption);
            // MatchQIon is narrowed to short to match the Int16 read in Load; values outside the
            // short range are truncated.
            bw.Write((short)MatchQIon);

            bw.Write(RefParamId.ToByteArray());
            bw.Write(RefSection.ToByteArray());
            bw.Write(IStdParamId.ToByteArray());
            bw.Write(IStdSection.ToByteArray());

            bw.Write(Factor);
            bw.Write(Amount);

            bw.Write(LevelAmounts.Length);
            for (int i = 0; i < LevelAmounts.Length; i++)
            {
                bw.Write(LevelAmounts[i].Key);
                bw.Write(LevelAmounts[i].Value);
            }

            bw.Write(Suitability.Length);
            for (int i = 0; i < Suitability.Length; i++)
            {
                bw.Write(Suitability[i].iSSKey);
                // arrParams must be non-null for every suitability entry, unlike the copy
                // constructor which tolerates null.
                bw.Write(Suitability[i].arrParams.Length);
                for (int j = 0; j < Suitability[i].arrParams.Length; j++)
                    bw.Write(Suitability[i].arrParams[j]);
                bw.Write(Suitability[i].bActive);
            }

            // storing the level data if required
            bw.Write(bPassLevelData);
            if (bPassLevelData)
            {
                // Levels must be non-null when level data is passed.
                bw.Write(Levels.Length);
                for (int i = 0; i < Levels.Length; i++)
                    Levels[i].Save(bw);
                // A null Equation is stored as length zero; an empty array is stored the same way
                // and reloads as null.
                if (Equation== null)
                    bw.Write(0);
                else
                {
                    bw.Write(Equation.Length);
                    for (int i = 0; i < Equation.Length; i++)
                        bw.Write(Equation[i]);
                }
                bw.Write(CurveDeviation);
                bw.Write(RSquared);
            }
            bw.Write(Enabled);
            bw.Write(RelativeResponseFactor);
        }

        /// <summary>
        /// description of the equation generated
        /// </summary>
        public string EquationString
        {
            get
            {
                // Terms are emitted from the highest power down; each term after the first gets a
                // spaced sign, e.g. coefficients [2, -3, 0.5] for a quadratic give "y = 0.5x² - 3x
                // + 2".
                string strEquation = "y = ";
                bool envAlreadyWritten = false;

                // generating the equation string
                if (CurvefitType > Calibration_CurveType.eQuadratic)
                {
                    if (Equation!=null && Equation.Length > 3)
                    {
                        if (Equation[3] != 0.0)
                        {
                            strEquation += FormatDouble(Equation[3], false) + "x³ ";
                            envAlreadyWritten = true;
                        }
                    }
                }
                if (CurvefitType > Calibration_CurveType.eLinear)
                {
                    if (Equation!=null && Equation.Length > 2)
                    {
                        if (Equation[2] != 0.0)
                        {
                            strEquation += FormatDouble(Equation[2], envAlreadyWritten) + "x² ";
                            envAlreadyWritten = true;
                        }
                    }
                }
                if (CurvefitType >= Calibration_CurveType.eLinear)
                {
                    if (Equation!=null && Equation.Length > 1)
                    {
                        if (Equation[1] != 0.0)
                        {
                            strEquation +=  FormatDouble(Equation[1], envAlreadyWritten) + "x ";
                            envAlreadyWritten = true;
                        }
                        // The constant is checked only when a linear coefficient exists, so a
                        // one-element equation is not shown.
                        if (Equation[0] != 0.0)
                        {
                            strEquation += FormatDouble(Equation[0],envAlreadyWritten);
                        }
                    }
                }
                // If every shown coefficient was zero or absent, only the prefix remains and a
                // message replaces it.
                if (String.Compare(strEquation, "y = ") == 0)
                    strEquation = "Cannot generate equation";
                return strEquation;
            }
        }
        /// <summary>
        /// format a double into a string for curve equation display
        /// </summary>
        /// <param name="dVal">value to convert to string</param>
        /// <param name="bSpaceSign">flag indicating whether to include a space between the sign and the number</param>
        /// <returns></returns>
        private string FormatDouble(double dVal, bool bSpaceSign)
        {
            // rounding the number to a decent number of decimal places
            double dRounded=dVal;
            // Larger magnitudes keep fewer decimals, e.g. 123456.789 rounds to 123456.8; negatives
            // are never rounded here because only positive thresholds are tested, though the
            // format still caps at four decimals.
            if (dVal > 999999)
                dRounded = Math.Round(dVal, 0);
            else if (dVal > 99999)
                dRounded = Math.Round(dVal, 1);
            else if (dVal > 9999)
                dRounded = Math.Round(dVal, 2);
            else if (dVal > 999)
                dRounded = Math.Round(dVal,3);

            // getting the sign
            string sign = (bSpaceSign) ? ((dRounded < 0.0) ? "- " : "+ ") : ((dRounded < 0.0) ? "-" : "");
            // The sign has already been captured, so the magnitude alone is formatted.
            dRounded = Math.Abs(dRounded);

            // converting back to the correct string
            return sign + dRounded.ToString("0.####");
        }

        #region Members

        /// <summary>RT of the calibration target</summary>
        public RetentionTimeData RT;

        /// <summary>Identifier parameter id</summary>
        public Guid IdentParamId;

        /// <summary>Backpack response basis</summary>
        public Calibration_RB RB;

        /// <summary>Backpack compound type</summary>
        public Calibration_CompoundType CompoundType;

        /// <summary>Backpack curvefit type</summary>
        public Calibration_CurveType CurvefitType;

        /// <summary>Backpack curvefit weighting</summary>
        public Calibration_CurvefitWeighting CurvefitWeighting;

        /// <summary>Backpack origin type</summary>
        public Calibration_OriginType OriginType;

        /// <summary>Backpack quantification type</summary>
        public Calibration_QuantType QuantType;

        /// <summary>Backpack quan ion</summary>
        public double QuantIon;

        /// <summary>Backpack unit</summary>
        public Calibration_Unit Unit;

        /// <summary>handling of multiples during matching</summary>
        public MultipleMatchSelection MatchOption;

        /// <summary>in case of closest response handling : decide on which basis?</summary>
        public int MatchQIon;
        
        /// <summary>Backpack reference compound parameter id</summary>
        public Guid RefParamId;

        /// <summary>Backpack reference compound section guid</summary>
        public Guid RefSection;

        /// <summary>Backpack internal standard compound parameter id</summary>
        public Guid IStdParamId;

        /// <summary>Backpack internal standard compound section guid</summary>
        public Guid IStdSection;

        /// <summary>Scaling factor for this component</summary>
        public double Factor;

        /// <summary>Backpack amount, for external standard method</summary>
        public double Amount;

        /// <summary>used to hold level keys and the associated amounts - using this as an Int-Key list poses problems when using iterative indexes</summary>
        public System.Collections.Generic.KeyValuePair<int, double>[] LevelAmounts;

        /// <summary>Suitability settings for this calibration</summary>
        public SuitabilitySettings[] Suitability;

        /// <summary>Backpack relative response factor, for internal standard method</summary>
        public double RelativeResponseFactor;

        /// <summary>Array of data pertaining to each calibration level</summary>
        public CalibLevel[] Levels;

        /// <summary>calculated equation values</summary>
        public double[] Equation;

        /// <summary>calculated curve deviation</summary>
        public double CurveDeviation;

        /// <summary>calculated r squared</summary>
        public double RSquared;

        /// <summary>flag indicating whether this calibration is enabled or not</summary>
        public bool Enabled;
        #endregion

        // these can be on a component by component basis, but for now these are exposed as generic changes
        /// <summary>serialisable enum based on the setup view for generic calibration setup</summary>
        public enum GlobalConfigurableItems { ResponseBase, CurveFitType, CurveFitWeighting, Origin, RTToleranceLeft, RTToleranceRight, MultipleMatchHandling, MultipleMatchHandlingQIon };
    }
}
