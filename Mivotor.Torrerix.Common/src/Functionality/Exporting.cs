using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.RawData;

namespace Mivotor.Torrerix.Functionality.Exporting
{
    /// <summary>
    /// What a channel's text export holds: the raw data points only, or the points and the peaks found in them.
    /// </summary>
    public enum ExportDataType
    {
        RawDataValues,
        PeakData,
    }

    /// <summary>
    /// The user lacks the privilege to export.
    /// </summary>
    public class ExportMissingPrivilegeException : MissingPrivilegeException
    {
        public ExportMissingPrivilegeException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Writes the raw data of an injection's channel or spectral field to a tab-separated text file: a header
    /// (injection, channel, axes) and one line per point.
    /// </summary>
    public static class RawDataTextExport
    {
        /// <exception cref="ArgumentException">The injection has no channel of that name.</exception>
        public static void ExportChannelToFile(IInjection injection, string channelName, ExportDataType dataType, string fileName)
        {
            ISignal signal = ChildrenOf(injection).OfType<ISignal>()
                .FirstOrDefault(candidate => string.Equals(candidate.Name, channelName, StringComparison.OrdinalIgnoreCase));
            if (signal == null)
            {
                throw new ArgumentException("The injection '" + NameOf(injection) + "' has no channel '" + channelName + "'.", "channelName");
            }
            var text = new StringBuilder();
            Header(text, injection, channelName);
            ISignalMetadata metadata = signal.Metadata;
            if (metadata != null)
            {
                text.AppendLine("Time axis\t" + AxisText(metadata.TimeAxis));
                text.AppendLine("Signal axis\t" + AxisText(metadata.SignalAxis));
            }
            if (dataType == ExportDataType.PeakData && signal.Chromatogram != null && signal.Chromatogram.Peaks != null)
            {
                text.AppendLine();
                text.AppendLine("Peaks");
                foreach (IPeak peak in signal.Chromatogram.Peaks)
                {
                    text.AppendLine(peak.Name);
                }
            }
            text.AppendLine();
            text.AppendLine("Raw Data");
            text.AppendLine("Time\tValue");
            foreach (DataPoint point in signal.SignalReader)
            {
                text.AppendLine(Number(point.X) + "\t" + Number(point.Y));
            }
            File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>
        /// Writes each spectrum of the field: its retention time, then its points (scan value, signal).
        /// </summary>
        /// <exception cref="ArgumentException">The injection has no spectral field of that name.</exception>
        public static void ExportSpectralFieldToFile(IInjection injection, string spectralFieldName, string fileName)
        {
            ISpectralField field = ChildrenOf(injection).OfType<ISpectralField>()
                .FirstOrDefault(candidate => string.Equals(candidate.Name, spectralFieldName, StringComparison.OrdinalIgnoreCase));
            if (field == null)
            {
                throw new ArgumentException("The injection '" + NameOf(injection) + "' has no spectral field '" + spectralFieldName + "'.", "spectralFieldName");
            }
            var text = new StringBuilder();
            Header(text, injection, spectralFieldName);
            foreach (ISpectrum spectrum in field.SpectralFieldReader)
            {
                text.AppendLine();
                text.AppendLine("Retention time\t" + Number(spectrum.RetentionTime));
                foreach (DataPoint point in spectrum)
                {
                    text.AppendLine(Number(point.X) + "\t" + Number(point.Y));
                }
            }
            File.WriteAllText(fileName, text.ToString());
        }

        private static IEnumerable<IDataItem> ChildrenOf(IInjection injection)
        {
            var parent = injection as IParentItem;
            return parent == null ? Enumerable.Empty<IDataItem>() : parent.Children;
        }

        private static string NameOf(IInjection injection)
        {
            return injection == null ? string.Empty : injection.Name;
        }

        private static void Header(StringBuilder text, IInjection injection, string channelName)
        {
            text.AppendLine("Injection\t" + NameOf(injection));
            text.AppendLine("Channel\t" + channelName);
        }

        private static string AxisText(IAxis axis)
        {
            return axis == null ? string.Empty : axis.Quantity + " [" + axis.Unit + "]\t" + Number(axis.Min) + "\t" + Number(axis.Max);
        }

        private static string Number(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
