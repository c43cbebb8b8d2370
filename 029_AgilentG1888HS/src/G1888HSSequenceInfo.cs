/*
 * Finds how far a run of sequence samples extends from a given start index, so they can be treated
 * as one head-space group, and records its bounds as FirstVial and LastVial. UpdateVialInfo sets
 * those bounds. IsNewHSSequence, IsMHESequence and NumberOfHSSequenceSamples read them, mapping
 * each vial back to its sample position through GetSampleIndex, and return defaults while the
 * bounds are null. isBlankRun decides whether a sample injects, using the injection command passed
 * to the constructor.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace Agilent.G1888HS
{
  // Helper class for capturing head space specific sequences
  internal class G1888HSSequenceInfo
    {
      /// <summary>
      /// Caps an MHE group at 100 samples in total: the start sample plus at most 99 repeats.
      /// </summary>
      private const int MAX_MHE_COUNT = 100;
      private ICommand m_InjectCommand;

      // sequence properties
      internal ISequencePreflight SeqPreflight { get; set; }
      internal G1888HSVialInfo FirstVial { get; set; } = null;
      internal G1888HSVialInfo LastVial { get; set; } = null;

      // Constructor
      internal G1888HSSequenceInfo(ISequencePreflight seqPrefligth, ICommand injectCommand)
      {
        SeqPreflight = seqPrefligth;
        m_InjectCommand = injectCommand;
      }

      /// <summary>
      /// The lookup falls back to -1 when LastVial's sample is no longer in the list, so any
      /// non-negative RunningIndex then counts as a new sequence.
      /// </summary>
      internal bool IsNewHSSequence()
      {
        if (LastVial != null)
          return SeqPreflight.RunningIndex > GetSampleIndex(LastVial.LocalUrl).GetValueOrDefault(-1);

        return true;
      }

      internal bool IsMHESequence()
      {
        bool ret = false;
        if (FirstVial != null && LastVial != null)
          ret = FirstVial.VialNumber == LastVial.VialNumber && FirstVial.LocalUrl != LastVial.LocalUrl;

        return ret;
      }

      /// <summary>
      /// Missing samples count as index 0. For example, a group at indexes 4 to 6 gives 6 - 4 + 1 =
      /// 3.
      /// </summary>
      internal int NumberOfHSSequenceSamples()
      {
        int gcSampleCount = 0;
        if (LastVial != null && FirstVial != null)
          gcSampleCount = (GetSampleIndex(LastVial.LocalUrl).GetValueOrDefault() - GetSampleIndex(FirstVial.LocalUrl).GetValueOrDefault()) + 1;

        return gcSampleCount;
      }

      // Process the vial information for a MHE or blank/no_pump sequence
      internal void UpdateVialInfo(int startIndex)
      {
          // RunContext is later compared with ==, which here compares references, so only samples
          // sharing this same context object can join the group.
          IRunContext startRunContext = (SeqPreflight.Samples[startIndex] as IBatchEntryPreflight).RunContext;
          bool startIsBlank = isBlankRun(startIndex);

          int sampIndex = startIndex;
            FirstVial = new G1888HSVialInfo(SeqPreflight.Samples[sampIndex]);
            LastVial = FirstVial;

            sampIndex++;
            if (sampIndex < SeqPreflight.Samples.Count)
            {
                // The kind of group is fixed by the first pair. Positions 5,5,5,6 give an MHE
                // group from the first to the third sample, while 1,2,3 give a run of
                // single-injection vials.
                bool isMHE = (SeqPreflight.Samples[startIndex].Position == SeqPreflight.Samples[sampIndex].Position);
                int MHEcount = 1;

            //Process samples to start
            for (; sampIndex < SeqPreflight.Samples.Count; sampIndex++)
            {
                // same run context and vial type and same sample/standard location ---> is a possible MHE
                if (startRunContext == (SeqPreflight.Samples[sampIndex] as IBatchEntryPreflight).RunContext &&
                  startIsBlank == isBlankRun(sampIndex)
                  )
                  {
                    if (isMHE)
                    {
                      if (SeqPreflight.Samples[startIndex].Position != SeqPreflight.Samples[sampIndex].Position)
                        break;  //new vial no longer an MHE

                        MHEcount++;
                        // Leaving the loop here keeps LastVial on the 100th sample.
                        if (MHEcount > MAX_MHE_COUNT)
                        {
                            break;
                        }
                        LastVial = new G1888HSVialInfo(SeqPreflight.Samples[sampIndex]);
                    }
                  else  //check single injection vial sequence
                     {
                        // Single-injection vials must have consecutive numbers. A gap or repeat
                        // ends the group, and int.Parse throws on a non-numeric position.
                        int vialNumber = int.Parse(SeqPreflight.Samples[sampIndex].Position);
                        if (LastVial.VialNumber + 1 != vialNumber)
                            break;

                        int sampleCheck = sampIndex + 1;
                        if (sampleCheck < SeqPreflight.Samples.Count)
                        {
                            // A following blank run is not joined; the current sample closes the
                            // group.
                            if (isBlankRun(sampleCheck)) //Handle blank vial injection as last regular sample
                        {
                                LastVial = new G1888HSVialInfo(SeqPreflight.Samples[sampIndex]);
                                return;
                            }

                            // If the next sample reuses this vial, the vial starts its own MHE
                            // group and is left out. For example, positions 1,2,3,3 end at vial 2.
                            if (vialNumber == int.Parse(SeqPreflight.Samples[sampleCheck].Position))
                            break;
                          else
                                LastVial = new G1888HSVialInfo(SeqPreflight.Samples[sampIndex]);
                            }
                            else
                            {
                                LastVial = new G1888HSVialInfo(SeqPreflight.Samples[sampIndex]);
                        }
                    }
                }
                else
                {
                    // A change of run context or blank status closes the group at the previous
                    // sample.
                    LastVial = new G1888HSVialInfo(SeqPreflight.Samples[sampIndex - 1]);
              return;
                }
            }
          }
      }

      // find the sample index for a given sample moniker
      internal int? GetSampleIndex(string sampleMoniker)
      {
        // The scan stops at the first sample whose LocalUrl matches, using ordinal string
        // equality; null means no match.
        int sampleIndex = 0;
        foreach (ISamplePreflight sampleBase in SeqPreflight.Samples)
        {
          if (sampleMoniker == sampleBase.LocalUrl)
            return sampleIndex;

          sampleIndex++;
        }
        return null;
      }

      internal bool isBlankRun(int sampleIndex)
      {
        bool mIsBlankRun = false;
        ICommandStep mInjectStep = null;

        // Only the first program step whose command is the injection command object counts.
        foreach (Object stepBase in (SeqPreflight.Samples[sampleIndex] as IBatchEntryPreflight).RunContext.ProgramSteps)
        {
          ICommandStep mCommandStep = (stepBase as IProgramStep) as ICommandStep;
          if (mCommandStep != null && mCommandStep.Command == m_InjectCommand)
          {
            mInjectStep = mCommandStep;
            break;
          }

        }

        //no injection command step found
        if (mInjectStep == null)
        {
          // A run without an injection step never injects, so it is treated as blank.
          mIsBlankRun = true;
        }

        //check for blank line item
        else if (SeqPreflight.Samples[sampleIndex].SampleType == SampleType.Blank)
        {
          // A Blank sample counts as blank when its "Blank" value equals the "Skip" named value,
          // or when it has no integer value for "Blank". Samples that are not of type Blank and
          // have an injection step are never blank.
          IIntParameterValue blankParam = mInjectStep.ParameterValue(mInjectStep.Command.FindParameter("Blank")) as IIntParameterValue;
          if (blankParam != null)
          {
            //Check if injection command blank parameter = 'Skip'
            int skip = (m_InjectCommand.FindParameter("Blank") as IIntParameter).DataType.NamedValues.Find("Skip").Value;
            mIsBlankRun = blankParam.Value == skip ? true : false;
          }
          else
          {
            mIsBlankRun = true;
          }
        }
        return mIsBlankRun;
      }

      #region Class G1888HSVialInfo
      // Nested helper class holding the vial information of a sample
      internal class G1888HSVialInfo
      {
        /// <summary>
        /// int.Parse throws when Position is not numeric, so every sample given here needs an
        /// integer vial position.
        /// </summary>
        internal G1888HSVialInfo(ISamplePreflight sample)
        {
          this.VialNumber = int.Parse(sample.Position);
          this.LocalUrl = sample.LocalUrl;
        }

        internal int VialNumber { get; private set; }
        internal string LocalUrl { get; private set; }
      }

    #endregion // Class G1888HSVialInfo
  }
}
