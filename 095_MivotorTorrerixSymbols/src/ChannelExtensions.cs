namespace Mivotor.Torrerix.Symbols
{
    /// <summary>Short forms of <see cref="IChannel"/> calls that drivers use.</summary>
    public static class ChannelExtensions
    {
        /// <summary>Hands the channel one data point.</summary>
        public static void UpdateData(this IChannel channel, DataPoint data)
        {
            channel.UpdateData(new[] { data });
        }
    }
}
