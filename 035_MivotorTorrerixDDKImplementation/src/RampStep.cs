/*
 * A program step that carries a duration and the property values at the ramp's start and end. Its
 * start retention time is held by the base. All of these are fixed at construction and exposed
 * read-only.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // ************************************************************
  internal class RampStep : ProgramStep, IRampStep
  {
    // data
    private RetentionTime m_Duration;
    /// <summary>
    /// The start and end values are stored as given; nothing checks that they are non-null or refer
    /// to the same property.
    /// </summary>
    private IPropertyValue m_StartValue;
    private IPropertyValue m_EndValue;

    // ************************************************************
    internal RampStep(RetentionTime retentionTime, RetentionTime duration, IPropertyValue startValue, IPropertyValue endValue)
      : base(retentionTime)
    {
      m_Duration = duration;
      m_StartValue = startValue;
      m_EndValue = endValue;
    }
    // ************************************************************
    #region IRampStep Members

    public RetentionTime Duration
    {
      get { return m_Duration; }
    }

    public IPropertyValue EndValue
    {
      get { return m_EndValue; }
    }

    public IPropertyValue StartValue
    {
      get { return m_StartValue; }
    }

    #endregion

  }// Class
}
