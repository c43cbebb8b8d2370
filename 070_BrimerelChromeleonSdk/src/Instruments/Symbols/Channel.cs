/*
 * Adapts a client channel symbol to the SDK channel interface. The acquisition commands and the
 * signal property are passed through the shared symbol adapter lookup, and the evaluation type is
 * translated between the client enum and the SDK enum.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
	internal class Channel : Device, IChannel
	{
		#region Constructor
		public Channel(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.IChannel adaptee)
			:base(symbols, adaptee)
		{
		}
		#endregion

		#region Private Properties

		private Mivotor.Torrerix.Common.Symbols.Interfaces.IChannel ChannelAdaptee
		{
			get { return Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.IChannel; }
		}
		#endregion

		#region IChannel
		public ICommand AcquisitionOffCommand
		{
			get { return Symbols.GetSymbolAdapter<ICommand>(ChannelAdaptee.AcquisitionOffCommand); }
		}

		public ICommand AcquisitionOnCommand
		{
			get { return Symbols.GetSymbolAdapter<ICommand>(ChannelAdaptee.AcquisitionOnCommand); }
		}

		public bool Is3DChannel
		{
			get { return ChannelAdaptee.Is3DChannel; }
		}

		public ChannelEvaluationType EvaluationType
		{
			get { return MapEvaluationType(ChannelAdaptee.EvaluationType); }
		}

		public IProperty SignalProperty
		{
			get { return Symbols.GetSymbolAdapter<IProperty>(ChannelAdaptee.SignalProperty); }
		}

		/// <summary>
		/// Maps the three known client values one to one: None to None, TimeStamped to
		/// TimeStampedChannel and TimeBased to TimeBasedChannel. Any other value also falls back to
		/// TimeBasedChannel rather than throwing.
		/// </summary>
		private ChannelEvaluationType MapEvaluationType(Mivotor.Torrerix.Common.Symbols.Interfaces.ChannelEvaluationType cmEvaluationType)
		{
			switch (cmEvaluationType)
			{
				case Mivotor.Torrerix.Common.Symbols.Interfaces.ChannelEvaluationType.None:
					return ChannelEvaluationType.None;
				case Mivotor.Torrerix.Common.Symbols.Interfaces.ChannelEvaluationType.TimeStamped:
					return ChannelEvaluationType.TimeStampedChannel;
				case Mivotor.Torrerix.Common.Symbols.Interfaces.ChannelEvaluationType.TimeBased:
					return ChannelEvaluationType.TimeBasedChannel;
				default:
					return ChannelEvaluationType.TimeBasedChannel;
			}
		}
		#endregion
	}
}
