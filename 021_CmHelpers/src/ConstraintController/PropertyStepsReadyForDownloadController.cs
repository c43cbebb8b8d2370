/*
 * Wraps a ValueConstantBeforeBroadCastController and a
 * NoPropertyAssignmentsAfterBroadCastController over one set of properties. Both are built in the
 * constructor with the same broadcast choice and properties. AttachToEvents and DetachFromEvents
 * forward to each in turn, and the Add and Remove methods keep their two controlled-property lists
 * in step. The AllowSingleFormulaAssignment setting is passed only to the before-broadcast
 * controller.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController
{
    public class PropertyStepsReadyForDownloadController : AbstractConstraintController
    {
        private readonly ValueConstantBeforeBroadCastController m_ControllerBeforeBroadCast;
        private readonly NoPropertyAssignmentsAfterBroadCastController m_ControllerAfterBroadCast;        

        #region ControllerStuff
        /// <summary>
        /// Reads and writes the before-broadcast controller only; this class passes no such setting
        /// to the after-broadcast controller.
        /// </summary>
        public bool AllowSingleFormulaAssignment
        {
            get
            {
                return m_ControllerBeforeBroadCast.AllowSingleFormulaAssignment;
            }
            set
            {
                m_ControllerBeforeBroadCast.AllowSingleFormulaAssignment = value;
            }
        }

        /// <summary>
        /// Uses Broadcast.Inject as the single broadcast for both sub-controllers and passes the
        /// properties array to each unchanged.
        /// </summary>
        public PropertyStepsReadyForDownloadController(params IProperty[] properties)
        {
            m_ControllerAfterBroadCast = new NoPropertyAssignmentsAfterBroadCastController(Broadcast.Inject, properties);
            m_ControllerBeforeBroadCast = new ValueConstantBeforeBroadCastController(Broadcast.Inject, properties);
        }

        /// <summary>
        /// Lets the caller choose the broadcasts; both sub-controllers get the same sequence and
        /// the same properties array.
        /// </summary>
        public PropertyStepsReadyForDownloadController(IEnumerable<Broadcast> broadcasts, params IProperty[] properties)
        {
            m_ControllerAfterBroadCast = new NoPropertyAssignmentsAfterBroadCastController(broadcasts, properties);
            m_ControllerBeforeBroadCast = new ValueConstantBeforeBroadCastController(broadcasts, properties);
        }

        internal override void AttachToEvents()
        {
            // The before-broadcast controller is hooked first here and is also unhooked first in
            // DetachFromEvents.
            if (m_ControllerBeforeBroadCast != null)
                m_ControllerBeforeBroadCast.AttachToEvents();
            if (m_ControllerAfterBroadCast != null)
                m_ControllerAfterBroadCast.AttachToEvents();
        }

        internal override void DetachFromEvents()
        {
            if (m_ControllerBeforeBroadCast != null)
                m_ControllerBeforeBroadCast.DetachFromEvents();
            if (m_ControllerAfterBroadCast != null)
                m_ControllerAfterBroadCast.DetachFromEvents();
        }

        #endregion

        #region Dynamic Property Adding / Removing
        /// <summary>
        /// Adds a property to the "controlled" property list.
        /// </summary>
        /// <param name="property"></param>
        public void Add(IProperty property)
        {

            // A null property is ignored, so neither list gains a null entry through this method.
            if (property != null)
            {
                if (m_ControllerBeforeBroadCast != null && m_ControllerBeforeBroadCast.ControlledProperties != null)
                {
                    m_ControllerBeforeBroadCast.ControlledProperties.Add(property);
                }
                if (m_ControllerAfterBroadCast != null && m_ControllerAfterBroadCast.ControlledProperties != null)
                {
                    m_ControllerAfterBroadCast.ControlledProperties.Add(property);
                }
            }
        }

        /// <summary>
        /// Adds the range of properties to the "controlled" property list.
        /// </summary>
        /// <param name="properties"></param>
        public void AddRange(IEnumerable<IProperty> properties)
        {
            // Unlike Add, null entries inside the sequence are not filtered out. The sequence is
            // read once per sub-controller, so it must yield the same items on each read for the
            // two lists to match.
            if (properties != null)
            {
                if (m_ControllerBeforeBroadCast != null && m_ControllerBeforeBroadCast.ControlledProperties != null)
                {
                    m_ControllerBeforeBroadCast.ControlledProperties.AddRange(properties);
                }
                if (m_ControllerAfterBroadCast != null && m_ControllerAfterBroadCast.ControlledProperties != null)
                {
                    m_ControllerAfterBroadCast.ControlledProperties.AddRange(properties);
                }
            }
        }

        /// <summary>
        /// Removes the specified property from the "controlled" property list.
        /// </summary>
        /// <param name="property"></param>
        public void Remove(IProperty property)
        {
            // Each sub-controller's list is handled on its own, so a property missing from one
            // list does not stop its removal from the other.
            if (property != null)
            {
                if (m_ControllerBeforeBroadCast != null && m_ControllerBeforeBroadCast.ControlledProperties != null)
                {
                    m_ControllerBeforeBroadCast.ControlledProperties.Remove(property);
                }
                if (m_ControllerAfterBroadCast != null && m_ControllerAfterBroadCast.ControlledProperties != null)
                {
                    m_ControllerAfterBroadCast.ControlledProperties.Remove(property);
                }
            }
        }

        /// <summary>
        /// Removes a range of properties from the "controlled" property list matched by the specified Predicate.
        /// </summary>
        /// <param name="match"></param>
        public void RemoveRange(Predicate<IProperty> match)
        {
            // The same predicate is applied to both lists, so a predicate with side effects runs
            // for every entry of each list.
            if (match != null)
            {
                if (m_ControllerBeforeBroadCast != null && m_ControllerBeforeBroadCast.ControlledProperties != null)
                {
                    m_ControllerBeforeBroadCast.ControlledProperties.RemoveAll(match);
                }
                if (m_ControllerAfterBroadCast != null && m_ControllerAfterBroadCast.ControlledProperties != null)
                {
                    m_ControllerAfterBroadCast.ControlledProperties.RemoveAll(match);
                }
            }
        }
        #endregion
    }
}
