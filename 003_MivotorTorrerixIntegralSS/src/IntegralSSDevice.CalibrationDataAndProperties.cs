/*
 * Loads a device's stored calibration records and shows them, along with its live readings,
 * through symbol objects. InitCalibrationData goes through the calibration groups one at a time
 * and skips any group whose calibration symbol on Driver.Main is null. For each group that is
 * present, it makes three ReadCalibrationData calls naming one slot of m_CalibrationData, then
 * calls the matching Update method. That method copies the slot's current, previous and factory
 * values, and their dates converted by LongDateToStr, onto the calibration symbol. The properties
 * either pass a private field straight through, or read a symbol's Value and write through its
 * Update method, turning a null number into 0 and reducing flag-like integers to 0 or 1.
 */
using System.Collections;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.IntegralSS
{
    internal partial class IntegralSSDevice
    {
        /// <summary>
        /// Copies the offset slot for one analog input into that input's calibration symbol. The
        /// slot is 12 plus twice the index, so inputs 0 to 3 use slots 12, 14, 16 and 18,
        /// alternating with the slope slots that UpdateAnalogInputSlopeCalSymbol reads. An index
        /// outside 0 to 3 matches no case, and the method changes nothing.
        /// </summary>
        void UpdateAnalogInputOffsetCalSymbol(int index)
        {
            switch (index)
            {
                // Example: index 0 reads slot 12, which is the slot named by the reads with first
                // arguments 143, 145 and 147 in InitCalibrationData.
                case 0:
                    // Values are assigned as stored. Only the three dates are passed through
                    // LongDateToStr first, so each value is paired with its converted date.
                    AnalogInputCalib(0).AnalogInputOffsetCurValue = m_CalibrationData[12].m_CurValue;
                    AnalogInputCalib(0).AnalogInputOffsetCurDate = LongDateToStr(m_CalibrationData[12].m_CurDate);
                    AnalogInputCalib(0).AnalogInputOffsetPrevValue = m_CalibrationData[12].m_PrevValue;
                    AnalogInputCalib(0).AnalogInputOffsetPrevDate = LongDateToStr(m_CalibrationData[12].m_PrevDate);
                    AnalogInputCalib(0).AnalogInputOffsetFacValue = m_CalibrationData[12].m_FacValue;
                    AnalogInputCalib(0).AnalogInputOffsetFacDate = LongDateToStr(m_CalibrationData[12].m_FacDate);
                    break;
                case 1:
                    AnalogInputCalib(1).AnalogInputOffsetCurValue = m_CalibrationData[14].m_CurValue;
                    AnalogInputCalib(1).AnalogInputOffsetCurDate = LongDateToStr(m_CalibrationData[14].m_CurDate);
                    AnalogInputCalib(1).AnalogInputOffsetPrevValue = m_CalibrationData[14].m_PrevValue;
                    AnalogInputCalib(1).AnalogInputOffsetPrevDate = LongDateToStr(m_CalibrationData[14].m_PrevDate);
                    AnalogInputCalib(1).AnalogInputOffsetFacValue = m_CalibrationData[14].m_FacValue;
                    AnalogInputCalib(1).AnalogInputOffsetFacDate = LongDateToStr(m_CalibrationData[14].m_FacDate);
                    break;
                case 2:
                    AnalogInputCalib(2).AnalogInputOffsetCurValue = m_CalibrationData[16].m_CurValue;
                    AnalogInputCalib(2).AnalogInputOffsetCurDate = LongDateToStr(m_CalibrationData[16].m_CurDate);
                    AnalogInputCalib(2).AnalogInputOffsetPrevValue = m_CalibrationData[16].m_PrevValue;
                    AnalogInputCalib(2).AnalogInputOffsetPrevDate = LongDateToStr(m_CalibrationData[16].m_PrevDate);
                    AnalogInputCalib(2).AnalogInputOffsetFacValue = m_CalibrationData[16].m_FacValue;
                    AnalogInputCalib(2).AnalogInputOffsetFacDate = LongDateToStr(m_CalibrationData[16].m_FacDate);
                    break;
                case 3:
                    AnalogInputCalib(3).AnalogInputOffsetCurValue = m_CalibrationData[18].m_CurValue;
                    AnalogInputCalib(3).AnalogInputOffsetCurDate = LongDateToStr(m_CalibrationData[18].m_CurDate);
                    AnalogInputCalib(3).AnalogInputOffsetPrevValue = m_CalibrationData[18].m_PrevValue;
                    AnalogInputCalib(3).AnalogInputOffsetPrevDate = LongDateToStr(m_CalibrationData[18].m_PrevDate);
                    AnalogInputCalib(3).AnalogInputOffsetFacValue = m_CalibrationData[18].m_FacValue;
                    AnalogInputCalib(3).AnalogInputOffsetFacDate = LongDateToStr(m_CalibrationData[18].m_FacDate);
                    break;
            }
        }

        /// <summary>
        /// Does the same copy as the offset method, but for the slope slot, which is 13 plus twice
        /// the index. Inputs 0 to 3 read slots 13, 15, 17 and 19, so each input's offset and slope
        /// sit in adjacent slots. An index outside 0 to 3 leaves everything unchanged.
        /// </summary>
        void UpdateAnalogInputSlopeCalSymbol(int index)
        {
            switch (index)
            {
                // Example: index 2 reads slot 17, which InitCalibrationData names in the reads
                // with first arguments 158, 160 and 162, just before it calls this method with 2.
                case 0:
                    AnalogInputCalib(0).AnalogInputSlopeCurValue = m_CalibrationData[13].m_CurValue;
                    AnalogInputCalib(0).AnalogInputSlopeCurDate = LongDateToStr(m_CalibrationData[13].m_CurDate);
                    AnalogInputCalib(0).AnalogInputSlopePrevValue = m_CalibrationData[13].m_PrevValue;
                    AnalogInputCalib(0).AnalogInputSlopePrevDate = LongDateToStr(m_CalibrationData[13].m_PrevDate);
                    AnalogInputCalib(0).AnalogInputSlopeFacValue = m_CalibrationData[13].m_FacValue;
                    AnalogInputCalib(0).AnalogInputSlopeFacDate = LongDateToStr(m_CalibrationData[13].m_FacDate);
                    break;
                case 1:
                    AnalogInputCalib(1).AnalogInputSlopeCurValue = m_CalibrationData[15].m_CurValue;
                    AnalogInputCalib(1).AnalogInputSlopeCurDate = LongDateToStr(m_CalibrationData[15].m_CurDate);
                    AnalogInputCalib(1).AnalogInputSlopePrevValue = m_CalibrationData[15].m_PrevValue;
                    AnalogInputCalib(1).AnalogInputSlopePrevDate = LongDateToStr(m_CalibrationData[15].m_PrevDate);
                    AnalogInputCalib(1).AnalogInputSlopeFacValue = m_CalibrationData[15].m_FacValue;
                    AnalogInputCalib(1).AnalogInputSlopeFacDate = LongDateToStr(m_CalibrationData[15].m_FacDate);
                    break;
                case 2:
                    AnalogInputCalib(2).AnalogInputSlopeCurValue = m_CalibrationData[17].m_CurValue;
                    AnalogInputCalib(2).AnalogInputSlopeCurDate = LongDateToStr(m_CalibrationData[17].m_CurDate);
                    AnalogInputCalib(2).AnalogInputSlopePrevValue = m_CalibrationData[17].m_PrevValue;
                    AnalogInputCalib(2).AnalogInputSlopePrevDate = LongDateToStr(m_CalibrationData[17].m_PrevDate);
                    AnalogInputCalib(2).AnalogInputSlopeFacValue = m_CalibrationData[17].m_FacValue;
                    AnalogInputCalib(2).AnalogInputSlopeFacDate = LongDateToStr(m_CalibrationData[17].m_FacDate);
                    break;
                case 3:
                    AnalogInputCalib(3).AnalogInputSlopeCurValue = m_CalibrationData[19].m_CurValue;
                    AnalogInputCalib(3).AnalogInputSlopeCurDate = LongDateToStr(m_CalibrationData[19].m_CurDate);
                    AnalogInputCalib(3).AnalogInputSlopePrevValue = m_CalibrationData[19].m_PrevValue;
                    AnalogInputCalib(3).AnalogInputSlopePrevDate = LongDateToStr(m_CalibrationData[19].m_PrevDate);
                    AnalogInputCalib(3).AnalogInputSlopeFacValue = m_CalibrationData[19].m_FacValue;
                    AnalogInputCalib(3).AnalogInputSlopeFacDate = LongDateToStr(m_CalibrationData[19].m_FacDate);
                    break;
            }
        }

        /// <summary>
        /// Copies slot 21, the ambient slope, onto the ambient calibration symbol; slot 20 holds
        /// the matching offset. Each line calls AmbientTemperatureCalib() again instead of keeping
        /// the result, so each assignment goes to whatever object that call returns at that moment.
        /// </summary>
        void UpdateAmbientSlopeCalSymbol()
        {
            AmbientTemperatureCalib().AmbientSlopeCurValue = m_CalibrationData[21].m_CurValue;
            AmbientTemperatureCalib().AmbientSlopeCurDate = LongDateToStr(m_CalibrationData[21].m_CurDate);
            AmbientTemperatureCalib().AmbientSlopePrevValue = m_CalibrationData[21].m_PrevValue;
            AmbientTemperatureCalib().AmbientSlopePrevDate = LongDateToStr(m_CalibrationData[21].m_PrevDate);
            AmbientTemperatureCalib().AmbientSlopeFacValue = m_CalibrationData[21].m_FacValue;
            AmbientTemperatureCalib().AmbientSlopeFacDate = LongDateToStr(m_CalibrationData[21].m_FacDate);
        }

        /// <summary>
        /// Copies slot 20 onto the ambient offset fields. It writes only the offset fields and the
        /// slope method writes only the slope fields, so neither overwrites the other, whichever
        /// runs first.
        /// </summary>
        void UpdateAmbientOffsetCalSymbol()
        {
            AmbientTemperatureCalib().AmbientOffsetCurValue = m_CalibrationData[20].m_CurValue;
            AmbientTemperatureCalib().AmbientOffsetCurDate = LongDateToStr(m_CalibrationData[20].m_CurDate);
            AmbientTemperatureCalib().AmbientOffsetPrevValue = m_CalibrationData[20].m_PrevValue;
            AmbientTemperatureCalib().AmbientOffsetPrevDate = LongDateToStr(m_CalibrationData[20].m_PrevDate);
            AmbientTemperatureCalib().AmbientOffsetFacValue = m_CalibrationData[20].m_FacValue;
            AmbientTemperatureCalib().AmbientOffsetFacDate = LongDateToStr(m_CalibrationData[20].m_FacDate);
        }

        /// <summary>
        /// Copies slot 23, the enclosure slope, onto the enclosure calibration symbol. Slot 22
        /// beside it holds the offset, and 23 is the highest slot that InitCalibrationData names.
        /// </summary>
        void UpdateEnclosureSlopeCalSymbol()
        {
            EnclosureTemperatureCalib().EnclosureSlopeCurValue = m_CalibrationData[23].m_CurValue;
            EnclosureTemperatureCalib().EnclosureSlopeCurDate = LongDateToStr(m_CalibrationData[23].m_CurDate);
            EnclosureTemperatureCalib().EnclosureSlopePrevValue = m_CalibrationData[23].m_PrevValue;
            EnclosureTemperatureCalib().EnclosureSlopePrevDate = LongDateToStr(m_CalibrationData[23].m_PrevDate);
            EnclosureTemperatureCalib().EnclosureSlopeFacValue = m_CalibrationData[23].m_FacValue;
            EnclosureTemperatureCalib().EnclosureSlopeFacDate = LongDateToStr(m_CalibrationData[23].m_FacDate);
        }

        /// <summary>
        /// Copies the enclosure offset from slot 22, using the same layout as the ambient methods:
        /// current, previous and factory values, each followed by its converted date.
        /// </summary>
        void UpdateEnclosureOffsetCalSymbol()
        {
            EnclosureTemperatureCalib().EnclosureOffsetCurValue = m_CalibrationData[22].m_CurValue;
            EnclosureTemperatureCalib().EnclosureOffsetCurDate = LongDateToStr(m_CalibrationData[22].m_CurDate);
            EnclosureTemperatureCalib().EnclosureOffsetPrevValue = m_CalibrationData[22].m_PrevValue;
            EnclosureTemperatureCalib().EnclosureOffsetPrevDate = LongDateToStr(m_CalibrationData[22].m_PrevDate);
            EnclosureTemperatureCalib().EnclosureOffsetFacValue = m_CalibrationData[22].m_FacValue;
            EnclosureTemperatureCalib().EnclosureOffsetFacDate = LongDateToStr(m_CalibrationData[22].m_FacDate);
        }

        /// <summary>
        /// Loads each calibration group whose symbol exists on Driver.Main. The slots are: pressure
        /// transducer 0 and 1, flow sensors 2 to 5, vessel heater 6 and 7, vial cooler 8 and 9,
        /// loading and dilution pumps 10 and 11, analog inputs 12 to 19, ambient temperature 20 and
        /// 21, and enclosure temperature 22 and 23. A null symbol skips its whole group, so neither
        /// that group's reads nor its updates run.
        /// </summary>
        void InitCalibrationData()
        {
            // Each pump group uses a single slot with three consecutive first arguments, 50 to 52
            // and 59 to 61. Every other group uses two slots, and their first arguments alternate
            // between the slots.
            if (Driver.Main.LoadingPumpCalib() != null)
            {
                // Across the three reads of one slot, the third argument runs 0, 1, 2 while the
                // slot number stays fixed.
                ReadCalibrationData(50, 10, 0);
                ReadCalibrationData(51, 10, 1);
                ReadCalibrationData(52, 10, 2);
                UpdateLoadPumpCalSymbol();
            }

            if (Driver.Main.DilutionPumpCalib() != null)
            {
                ReadCalibrationData(59, 11, 0);
                ReadCalibrationData(60, 11, 1);
                ReadCalibrationData(61, 11, 2);
                UpdateDilutePumpCalSymbol();
            }

            // From here on, each group has an offset slot and a slope slot. The offset reads take
            // the group's first, third and fifth numbers and the slope reads take the second,
            // fourth and sixth; for example, 128, 130, 132 go to slot 0 and 129, 131, 133 go to
            // slot 1.
            if (Driver.Main.PresTransCalib() != null)
            {
                // Each update comes straight after its own three reads, because it copies from the
                // slot those reads name.
                ReadCalibrationData(128, 0, 0);
                ReadCalibrationData(130, 0, 1);
                ReadCalibrationData(132, 0, 2);
                UpdatePressuteTransOffsetCalSymbol();

                ReadCalibrationData(129, 1, 0);
                ReadCalibrationData(131, 1, 1);
                ReadCalibrationData(133, 1, 2);
                UpdatePressuteTransSlopeCalSymbol();
            }

            if (Driver.Main.VesselHeaterCalib() != null)
            {
                ReadCalibrationData(71, 6, 0);
                ReadCalibrationData(73, 6, 1);
                ReadCalibrationData(75, 6, 2);
                UpdateVesselHeaterOffsetCalSymbol();

                ReadCalibrationData(72, 7, 0);
                ReadCalibrationData(74, 7, 1);
                ReadCalibrationData(76, 7, 2);
                UpdateVesselHeaterSlopeCalSymbol();
            }

            if (Driver.Main.VialCoolerCalib() != null)
            {
                ReadCalibrationData(82, 8, 0);
                ReadCalibrationData(84, 8, 1);
                ReadCalibrationData(86, 8, 2);
                UpdateVialCoolerOffsetCalSymbol();

                ReadCalibrationData(83, 9, 0);
                ReadCalibrationData(85, 9, 1);
                ReadCalibrationData(87, 9, 2);
                UpdateVialCoolerSlopeCalSymbol();
            }

            // The two flow sensors follow the same pattern with consecutive slot pairs. Sensor 0
            // uses slots 2 and 3 with first arguments 91 to 96, and sensor 1 uses slots 4 and 5
            // with 100 to 105.
            if (Driver.Main.FlowSensorCalib(0) != null)
            {
                ReadCalibrationData(91, 2, 0);
                ReadCalibrationData(93, 2, 1);
                ReadCalibrationData(95, 2, 2);
                UpdateFlowSensorOffsetCalSymbol(0);

                ReadCalibrationData(92, 3, 0);
                ReadCalibrationData(94, 3, 1);
                ReadCalibrationData(96, 3, 2);
                UpdateFlowSensorSlopeCalSymbol(0);
            }

            if (Driver.Main.FlowSensorCalib(1) != null)
            {
                ReadCalibrationData(100, 4, 0);
                ReadCalibrationData(102, 4, 1);
                ReadCalibrationData(104, 4, 2);
                UpdateFlowSensorOffsetCalSymbol(1);

                ReadCalibrationData(101, 5, 0);
                ReadCalibrationData(103, 5, 1);
                ReadCalibrationData(105, 5, 2);
                UpdateFlowSensorSlopeCalSymbol(1);
            }

            // Analog input n uses slots 12 + 2n and 13 + 2n, with first arguments starting at 143
            // + 7n. For n = 1 the start is 150: the offset reads 150, 152, 154 name slot 14, and
            // the slope reads 151, 153, 155 name slot 15. These slot numbers must match the ones
            // the two analog update methods read.
            if (Driver.Main.AnalogInputCalib(0) != null)
            {
                ReadCalibrationData(143, 12, 0);
                ReadCalibrationData(145, 12, 1);
                ReadCalibrationData(147, 12, 2);
                UpdateAnalogInputOffsetCalSymbol(0);

                ReadCalibrationData(144, 13, 0);
                ReadCalibrationData(146, 13, 1);
                ReadCalibrationData(148, 13, 2);
                UpdateAnalogInputSlopeCalSymbol(0);
            }

            if (Driver.Main.AnalogInputCalib(1) != null)
            {
                ReadCalibrationData(150, 14, 0);
                ReadCalibrationData(152, 14, 1);
                ReadCalibrationData(154, 14, 2);
                UpdateAnalogInputOffsetCalSymbol(1);

                ReadCalibrationData(151, 15, 0);
                ReadCalibrationData(153, 15, 1);
                ReadCalibrationData(155, 15, 2);
                UpdateAnalogInputSlopeCalSymbol(1);
            }

            if (Driver.Main.AnalogInputCalib(2) != null)
            {
                ReadCalibrationData(157, 16, 0);
                ReadCalibrationData(159, 16, 1);
                ReadCalibrationData(161, 16, 2);
                UpdateAnalogInputOffsetCalSymbol(2);

                ReadCalibrationData(158, 17, 0);
                ReadCalibrationData(160, 17, 1);
                ReadCalibrationData(162, 17, 2);
                UpdateAnalogInputSlopeCalSymbol(2);
            }

            // The last analog input: 143 + 7 × 3 = 164, so its reads run from 164 to 169 into
            // slots 18 and 19.
            if (Driver.Main.AnalogInputCalib(3) != null)
            {
                ReadCalibrationData(164, 18, 0);
                ReadCalibrationData(166, 18, 1);
                ReadCalibrationData(168, 18, 2);
                UpdateAnalogInputOffsetCalSymbol(3);

                ReadCalibrationData(165, 19, 0);
                ReadCalibrationData(167, 19, 1);
                ReadCalibrationData(169, 19, 2);
                UpdateAnalogInputSlopeCalSymbol(3);
            }

            // Ambient and enclosure share one consecutive run of first arguments, 196 to 207. It
            // is split across slots 20 to 23, with reads alternating between offset and slope.
            if (Driver.Main.AmbientTemperatureCalib() != null)
            {
                ReadCalibrationData(196, 20, 0);
                ReadCalibrationData(198, 20, 1);
                ReadCalibrationData(200, 20, 2);
                UpdateAmbientOffsetCalSymbol();

                ReadCalibrationData(197, 21, 0);
                ReadCalibrationData(199, 21, 1);
                ReadCalibrationData(201, 21, 2);
                UpdateAmbientSlopeCalSymbol();
            }

            if (Driver.Main.EnclosureTemperatureCalib() != null)
            {
                ReadCalibrationData(202, 22, 0);
                ReadCalibrationData(204, 22, 1);
                ReadCalibrationData(206, 22, 2);
                UpdateEnclosureOffsetCalSymbol();

                ReadCalibrationData(203, 23, 0);
                ReadCalibrationData(205, 23, 1);
                ReadCalibrationData(207, 23, 2);
                UpdateEnclosureSlopeCalSymbol();
            }
        }

        /// <summary>
        /// A read-only view of m_DebugMode; nothing in this part of the class assigns it.
        /// </summary>
        public bool DebugMode => m_DebugMode;

        /// <summary>
        /// Stores commands to be sent to the UI Processor
        /// </summary>
        public Queue SendQueue
        {
            get =>  m_SendQueue;
            // The setter replaces the whole queue object, so code still holding the old reference
            // keeps working on the old queue. A System.Collections Queue holds plain objects, so
            // whatever is dequeued must be cast by the caller.
            set => m_SendQueue = value;
        }

        /// <summary>
        /// Stores responses until they are requested through the Device Code
        /// </summary>
        public Queue WaitQueue
        {
            get => m_WaitQueue;
            // As with SendQueue, assigning this swaps the queue object itself rather than its
            // contents.
            set => m_WaitQueue = value;
        }

        /// <summary>
        /// Stores responses until they actively are updated to the Global Status Bit
        /// </summary>
        public Queue BackGroundQueue
        {
            get => m_BackGroundQueue;
            // Again, this is a plain field swap: no symbol is updated when the queue object
            // changes.
            set => m_BackGroundQueue = value;
        }
        /// <summary>
        /// To Delay Waiting for device response
        /// </summary>
        public bool DelayWait
        {
            get => m_DelayWait;
            set => m_DelayWait = value;
        }

        /// <summary>
        /// These wait flags and the target stream only store fields, unlike the symbol-backed
        /// properties below, so no Update call runs when they change.
        /// </summary>
        public bool StreamSelectionWait
        {
            get => m_StreamSelectionWait;
            set => m_StreamSelectionWait = value;
        }

        public int TargetStream
        {
            get => m_TargetStream;
            set => m_TargetStream = value;
        }

        /// <summary>
        /// The version, serial number and boot block strings live in their symbol objects. Reads
        /// return Value, and writes go only through Update, so this class keeps no copy of them.
        /// </summary>
        public string FirmwareVer
        {
            get => m_FirmwareVersionProperty.Value;
            set => m_FirmwareVersionProperty.Update(value);
        }

        public string BootBlockVer
        {
            get => m_BootBlockVersionProperty.Value;
            set => m_BootBlockVersionProperty.Update(value);
        }

        public string SerialNumber
        {
            get => m_SerialNoProperty.Value;
            set => m_SerialNoProperty.Update(value);
        }

        public string BootBlockID
        {
            get => m_BootBlockIDProperty.Value;
            set => m_BootBlockIDProperty.Update(value);
        }

        public string BootBlockUniqueID
        {
            get => m_BootBlockUniqueIDProperty.Value;
            set => m_BootBlockUniqueIDProperty.Update(value);
        }

        public float TotalStrokes1
        {
            // A null Value becomes 0 before the cast to float, so an empty symbol reads as 0
            // instead of failing the cast. The same rule applies to each float property below.
            get => (float)(m_TotalStrokes1Property.Value ?? 0);
            set => m_TotalStrokes1Property.Update(value);
        }

        public float TotalStrokes2
        {
            get => (float)(m_TotalStrokes2Property.Value ?? 0);
            set => m_TotalStrokes2Property.Update(value);
        }

        public float DeltaTotalStrokes
        {
            get => (float)(m_DeltaTotalStrokesProperty.Value ?? 0);
            set => m_DeltaTotalStrokesProperty.Update(value);
        }

        public float GramsMeasured
        {
            get => (float)(m_GramsMeasuredProperty.Value ?? 0);
            set => m_GramsMeasuredProperty.Update(value);
        }

        public float RatioGramstoStrokes
        {
            get => (float)(m_RatioGramstoStrokesProperty.Value ?? 0);
            set => m_RatioGramstoStrokesProperty.Update(value);
        }

        /// <summary>
        /// Returns the symbol's Name through the ISymbol interface. The explicit cast throws
        /// InvalidCastException if the property object does not implement ISymbol.
        /// </summary>
        public string RatioGramstoStrokes_Name => ((ISymbol)m_RatioGramstoStrokesProperty).Name;
        public int SamplePrepCompleted
        {

            // Reduces the value to a flag: null counts as 0 and any positive number becomes 1. So
            // 5 reads as 1, and -1 or null reads as 0. The setter stores the given integer
            // unchanged, so writing 3 reads back as 1.
            get => (m_SamplePrepProperty.Value ?? 0) > 0 ? 1 : 0;

            set => m_SamplePrepProperty.Update(value);
        }

        public int StreamInUse
        {
            // Uses the same 0 or 1 reduction as SamplePrepCompleted.
            get => (m_StreamInUseProperty.Value ?? 0) > 0 ? 1 : 0;

            set => m_StreamInUseProperty.Update(value);
        }
        public int StreamLock
        {
            // Again reduced to 0 or 1; a stored 2 reads as 1.
            get => (m_StreamLockProperty.Value ?? 0) > 0 ? 1 : 0;

            set => m_StreamLockProperty.Update(value);
        }

        public int StreamPos
        {
            // Casts Value directly with no null default, unlike the flag properties above, so the
            // stored number passes through unchanged, including values other than 0 and 1.
            get => (int)m_StreamPosProperty.Value;
            set => m_StreamPosProperty.Update(value);
        }

        public int StreamValves
        {
            get => (int)m_StreamValveProperty.Value;
            set => m_StreamValveProperty.Update(value);
        }

        public int StreamReady
        {
            // Reads m_SampleReadyProperty with the same direct cast as StreamPos; no reduction to
            // 0 or 1 happens here.
            get => (int)m_SampleReadyProperty.Value;
            set => m_SampleReadyProperty.Update(value);
        }

        public int LoadingPumpWaitReady
        {
            // The pump wait flags use the same rule: null or anything not above 0 reads as 0, and
            // anything positive reads as 1.
            get => (m_LoadingPumpWaitProperty.Value ?? 0) > 0 ? 1 : 0;

            set => m_LoadingPumpWaitProperty.Update(value);
        }

        public int DilutionPumpWaitReady
        {
            get => (m_DilutionPumpWaitProperty.Value ?? 0) > 0 ? 1 : 0;

            set => m_DilutionPumpWaitProperty.Update(value);
        }

        public int PumpMode_1
        {

            // The mode is returned as stored, with null becoming 0. Unlike the flag properties, it
            // is not reduced, so values above 1 are kept.
            get => m_Pump1ModeProperty.Value ?? 0;

            set => m_Pump1ModeProperty.Update(value);
        }

        public float PumpFlowRate_1
        {
            get => (float)(m_Pump1FlowRateProperty.Value ?? 0);
            set => m_Pump1FlowRateProperty.Update(value);
        }

        public float PumpTotalVolume_1
        {
            get => (float)(m_Pump1TotalVolumeProperty.Value ?? 0);
            set => m_Pump1TotalVolumeProperty.Update(value);
        }

        public float PumpTotalStrokes_1
        {
            get => (float)(m_Pump1TotalStrokeProperty.Value ?? 0);
            set => m_Pump1TotalStrokeProperty.Update(value);
        }

        public float PumpDeliverVolume_1
        {
            get => (float)(m_Pump1DeliverVolumeProperty.Value ?? 0);
            set => m_Pump1DeliverVolumeProperty.Update(value);
        }

        public int PumpPercentageStroke_1
        {
            // The percentage is returned as stored, with null becoming 0. No range is enforced in
            // either the getter or the setter.
            get => m_Pump1PercentageStrokeProperty.Value ?? 0;
            set => m_Pump1PercentageStrokeProperty.Update(value);
        }

        public float PumpRemainVolume_1
        {
            get => (float)(m_Pump1RemainVolumeProperty.Value ?? 0);
            set => m_Pump1RemainVolumeProperty.Update(value);
        }

        /// <summary>
        /// Pump 2 mirrors pump 1 property for property, but each property is backed by its own
        /// Pump2 symbol field.
        /// </summary>
        public int PumpMode_2
        {
            get => m_Pump2ModeProperty.Value ?? 0;

            set => m_Pump2ModeProperty.Update(value);
        }


        public float PumpFlowRate_2
        {
            get => (float)(m_Pump2FlowRateProperty.Value ?? 0);
            set => m_Pump2FlowRateProperty.Update(value);
        }

        public float PumpTotalVolume_2
        {
            get => (float)(m_Pump2TotalVolumeProperty.Value ?? 0);
            set => m_Pump2TotalVolumeProperty.Update(value);
        }

        public float PumpTotalStrokes_2
        {
            get => (float)(m_Pump2TotalStrokeProperty.Value ?? 0);
            set => m_Pump2TotalStrokeProperty.Update(value);
        }

        public float PumpDeliverVolume_2
        {
            get => (float)(m_Pump2DeliverVolumeProperty.Value ?? 0);
            set => m_Pump2DeliverVolumeProperty.Update(value);
        }

        public int PumpPercentageStroke_2
        {
            get => m_Pump2PercentageStrokeProperty.Value ?? 0;
            set => m_Pump2PercentageStrokeProperty.Update(value);
        }

        public float PumpRemainVolume_2
        {
            get => (float)(m_Pump2RemainVolumeProperty.Value ?? 0);
            set => m_Pump2RemainVolumeProperty.Update(value);
        }
        /// <summary>
        /// The vessel heater's mode, status and control integers use the null-to-0 default without
        /// reducing the value to 0 or 1.
        /// </summary>
        public int VesselHeaterMode
        {
            get => m_VesselHeaterModeProperty.Value ?? 0;

            set => m_VesselHeaterModeProperty.Update(value);
        }

        public int VesselHeaterStatus
        {
            get => m_VesselHeaterStatusProperty.Value ?? 0;

            set => m_VesselHeaterStatusProperty.Update(value);
        }

        /// <summary>
        /// The set point is backed by the nominal symbol, while VesselHeaterValue below reads a
        /// separate value symbol, so writing one does not change the other.
        /// </summary>
        public float VesselHeaterSetPoint
        {
            get => (float)(m_VesselHeaterNominalProperty.Value ?? 0);
            set => m_VesselHeaterNominalProperty.Update(value);
        }

        public float VesselHeaterValue
        {
            get => (float)(m_VesselHeaterValueProperty.Value ?? 0);
            set => m_VesselHeaterValueProperty.Update(value);
        }

        public int VesselHeaterControl
        {
            get => m_VesselHeaterControlProperty.Value ?? 0;
            set => m_VesselHeaterControlProperty.Update(value);
        }

        /// <summary>
        /// The vial cooler follows the same layout as the vessel heater: integer mode, status and
        /// control, plus float set point and value.
        /// </summary>
        public int VialCoolerMode
        {
            get => m_VialCoolerModeProperty.Value ?? 0;

            set => m_VialCoolerModeProperty.Update(value);
        }

        public int VialCoolerStatus
        {
            get => m_VialCoolerStatusProperty.Value ?? 0;

            set => m_VialCoolerStatusProperty.Update(value);
        }

        public float VialCoolerSetPoint
        {
            get => (float)(m_VialCoolerNominalProperty.Value ?? 0);
            set => m_VialCoolerNominalProperty.Update(value);
        }

        public float VialCoolerValue
        {
            get => (float)(m_VialCoolerValueProperty.Value ?? 0);
            set => m_VialCoolerValueProperty.Update(value);
        }

        public int VialCoolerControl
        {
            get => m_VialCoolerControlProperty.Value ?? 0;
            set => m_VialCoolerControlProperty.Update(value);
        }

        /// <summary>
        /// Each of the two flow sensors has separate rate, low-limit and high-limit symbols.
        /// Nothing here compares the rate with the limits or checks that low is below high.
        /// </summary>
        public float FlowSensorFlowRate_1
        {
            get => (float)(m_FlowSensor1FlowRateProperty.Value ?? 0);
            set => m_FlowSensor1FlowRateProperty.Update(value);
        }

        public float FlowSensorLowLimit_1
        {
            get => (float)(m_FlowSensor1LLimitProperty.Value ?? 0);
            set => m_FlowSensor1LLimitProperty.Update(value);
        }

        public float FlowSensorHighLimit_1
        {
            get => (float)(m_FlowSensor1HLimitProperty.Value ?? 0);
            set => m_FlowSensor1HLimitProperty.Update(value);
        }

        public float FlowSensorFlowRate_2
        {
            get => (float)(m_FlowSensor2FlowRateProperty.Value ?? 0);
            set => m_FlowSensor2FlowRateProperty.Update(value);
        }

        public float FlowSensorLowLimit_2
        {
            get => (float)(m_FlowSensor2LLimitProperty.Value ?? 0);
            set => m_FlowSensor2LLimitProperty.Update(value);
        }

        public float FlowSensorHighLimit_2
        {
            get => (float)(m_FlowSensor2HLimitProperty.Value ?? 0);
            set => m_FlowSensor2HLimitProperty.Update(value);
        }

        /// <summary>
        /// The leak sensors use the direct cast like StreamPos, so no null default applies and the
        /// stored number is returned as is.
        /// </summary>
        public int LeakSensor_1
        {
            get => (int)m_LeakSensor1Property.Value;

            set => m_LeakSensor1Property.Update(value);
        }

        public int LeakSensor_2
        {
            get => (int)m_LeakSensor2Property.Value;

            set => m_LeakSensor2Property.Update(value);
        }

        /// <summary>
        /// The mixer motor mode also uses the direct cast, unlike PumpMode_1, which turns null into
        /// 0.
        /// </summary>
        public int MixerMotorMode_1
        {
            get => (int)m_MixerMotor1ModeProperty.Value;

            set => m_MixerMotor1ModeProperty.Update(value);
        }
    }
}
