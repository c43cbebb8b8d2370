namespace Mivotor.Torrerix.DDK.Implementation
{
	// The elements with which a fraction collection reports its state to the host on the reply FIFO (see
	// FractionCollection.cs); they travel as described in SharedFifo/FifoElement.cs.

	public class SetCurrentTubeNumberFE : FifoElement
	{
		public SetCurrentTubeNumberFE() : base(FifoElement_Type.SetCurrentTubeNumber) { }

		public int Value { get; set; }
	}

	public class SetTotalNumberOnRacksFE : FifoElement
	{
		public SetTotalNumberOnRacksFE() : base(FifoElement_Type.SetTotalNumberOnRacks) { }

		public int Value { get; set; }
	}

	public class SetTotalNumberInstalledFE : FifoElement
	{
		public SetTotalNumberInstalledFE() : base(FifoElement_Type.SetTotalNumberInstalled) { }

		public int Value { get; set; }
	}

	public class SetNeedleVolumeFE : FifoElement
	{
		public SetNeedleVolumeFE() : base(FifoElement_Type.SetNeedleVolume) { }

		public double Value { get; set; }
	}
}
