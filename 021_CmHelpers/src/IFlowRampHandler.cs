using System.Linq;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers
{
    public interface IEluentConsumptionCalculation
    {
        event BatchPreflightEluentConsumptionUpdate OnBatchPreflightEluentConsumptionUpdate;
    }

    /// <summary>
    /// Extends IEluentConsumptionCalculation, so every implementation must also provide
    /// OnBatchPreflightEluentConsumptionUpdate.
    /// </summary>
    public interface IFlowRampHandler : IEluentConsumptionCalculation
    {
        #region Methods
        /// <summary>
        /// Read/write property for UpdateFlowNominal
        /// </summary>
        bool UpdateFlowNominal { get; set; }

        /// <summary>
        /// Read/write property for UpdateFlowActual
        /// </summary>
        bool UpdateFlowActual { get; set; }

        /// <summary>
        /// Read/write property for UpdateSolventCompositions
        /// </summary>
        bool UpdateSolventCompositions { get; set; }

        /// <summary>
        /// Read/Write property for TimeBetweenUpdates, time between flow updates
        /// </summary>
		double TimeBetweenUpdates { get; set; }

        /// <summary>
        /// Read/Write property for MaxRampUpProperty
        /// </summary>
		IDoubleProperty MaxRampUpProperty { get; set; }

        /// <summary>
        /// Read/Write property for MaxRampDownProperty
        /// </summary>
		IDoubleProperty MaxRampDownProperty { get; set; }

        /// <summary>
        /// Read/Write property for MotorOnProperty
        /// </summary>
		IIntProperty MotorOnProperty { get; set; }

        /// <summary>
        /// Read/Write property for CurveProperty
        /// </summary>
		IIntProperty CurveProperty { get; set; }


		#endregion
		
		#region Event declarations
		/// <summary>
        /// Event is fired each time a flow calculation has been updated, providing the sender and providing flow information
        /// </summary>
        event FlowUpdatedEventHandler FlowValuesUpdated;
        #endregion
        
        /// <summary>
        /// Read/write property for SolventSelectorMask
        /// </summary>
        int[] SolventSelectorMask { get; set; }
        
        /// <summary>
        /// Connect to entity
        /// </summary>
        void Connect();

        /// <summary>
        /// Disconnect from entity
        /// </summary>
        void Disconnect();
    }
}
