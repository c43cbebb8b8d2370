/*
 * Converts between GAML text tokens, GAML enums and the GSpcIO library's technique and axis-unit
 * enums, encodes and decodes base64 numeric arrays in XML, checks and rewrites the integrity hash
 * stored inside a GAML file, builds evenly spaced axes, finds the nearest element in a sorted
 * array and gathers named parameters from a Gaml object tree. The FromStr parsers and AsStr
 * writers are paired so that a written token reads back as the same enum, while several Spc
 * conversions merge codes and cannot be reversed. TestIntegrity and UpdateIntegrityValue both
 * locate fields with FindIntegrityFieldsInGaml and hash a temporary copy prepared in the same way,
 * so the two must change together. ReadXmlBase64Values needs data.Precision set beforehand and
 * passes each decoded chunk to ByteArrayToDoubleArray. Every member is static, and the shared
 * state is limited to the chunk size, the label-search bound and a tracer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Brimerel.GamlIO.Library.Model;
using GSpcIOLib;

namespace Brimerel.GamlIO.Library
{
	public static class Utils
	{
		/// <summary>
		/// Chunk size in bytes for ReadXmlBase64Values: payloads larger than this are pulled from
		/// the reader 1024 bytes at a time, and because 1024 is a multiple of both 4 and 8, a full
		/// chunk holds whole float32 or float64 values.
		/// </summary>
		private static int _maxLength = 1024;
		/// <summary>
		/// Exclusive upper bound on the integer codes tried when GetSpcXTypeFromGaml and
		/// GetSpcYTypeFromGaml look up a free-text unit label; codes 0 through 255 are cast to the
		/// enum and queried in turn.
		/// </summary>
		public static readonly int UnknownLogKeysMas = 256;
		/// <summary>
		/// Shared tracer that TestIntegrity uses to log its start and any exception it absorbs.
		/// </summary>
		private static Dbg Dbg = new Dbg();

		/// <summary>
		/// Version strings are fixed; GamlCurrentVersionStr returns the 1.20 string, so moving the
		/// current version means pointing that property at another one.
		/// </summary>
		public static string GamlVersion100Str { get { return ("1.00"); } } 
		public static string GamlVersion110Str { get { return ("1.10"); } } 
		public static string GamlVersion120Str { get { return ("1.20"); } } 
		public static string GamlCurrentVersionStr { get { return (GamlVersion120Str); } } 
		/// <summary>
		/// Width in characters of the stored integrity value: a 20-byte SHA-1 digest written as hex
		/// takes 40 characters. UpdateIntegrityValue uses it to size the placeholder it writes over
		/// the field before hashing.
		/// </summary>
		public static long IntegrityValueSha1Size { get { return (40); } } 

		public static string NmrFidLinkStr { get { return ("NMR_FID_LINK"); } } 

		/// <summary>
		/// Convert the Gaml string to the type of technique enum. The strings in the enum are based
		/// off of the strings in Table 2 of the Schema document.
		/// </summary>
		/// <param name="technique"></param>
		/// <returns></returns>
		public static GamlTechType GetTechniqueFromStr(string technique)
		{
			// Null, empty and blank input return TechUnknown before ToUpper is reached, which
			// would throw on null.
			if (string.IsNullOrWhiteSpace(technique))
				return GamlTechType.TechUnknown;

			// Matching is case-insensitive through ToUpper, and each technique accepts both a
			// short token and a long descriptive label, e.g. "ir" and "Infrared Spectrum (Scanning
			// or FT)" both give TechIr. The short tokens are the ones GetTechniqueAsStr writes, so
			// a written value parses back to the same enum.
			switch (technique.ToUpper()) // strings set by the Design Engineers (Codification of Rules)
			{
				case "UNKNOWN":
				case "UNKNOWN TECHNIQUE":
					return (GamlTechType.TechUnknown);

				case "ATOMIC":
				case "ATOMIC SPECTRUM":
					return (GamlTechType.TechAtomic);

				case "CHROM":
				case "CHROMATOGRAM":
					return (GamlTechType.TechChrom);

				case "FLUOR":
				case "FLUORESCENCE SPECTRUM":
					return (GamlTechType.TechFluor);

				case "IR":
				case "INFRARED SPECTRUM (SCANNING OR FT)":
					return (GamlTechType.TechIr);

				case "MS":
				case "MASS SPECTRUM (CONTINUUM, CENTROID, TOF, ETC.)":
					return (GamlTechType.TechMs);

				case "NIR":
				case "NIR SPECTRUM":
					return (GamlTechType.TechNir);

				case "NMR":
				case "NMR SPECTRUM":
					return (GamlTechType.TechNmr);

				case "PDA":
				case "CHROMATOGRAPHY PHOTODIODE ARRAY SPECTRA":
					return (GamlTechType.TechPda);

				case "PARTICLE":
				case "PARTICLE SIZE DISTRIBUTION":
					return (GamlTechType.TechParticle);

				case "POLAR":
				case "SPECTRAL POLARIMETRY (I.E. CIRCULAR DICHROISM)":
					return (GamlTechType.TechPolar);

				case "RAMAN":
				case "RAMAN SPECTRUM (SCANNING, DIODE OR FT)":
					return (GamlTechType.TechRaman);

				case "THERMAL":
				case "THERMAL ANALYSIS (TGA, DSC, ETC.)":
					return (GamlTechType.TechThermal);

				case "UVVIS":
				case "UV-VIS SPECTRUM":
					return (GamlTechType.TechUvvis);

				case "XRAY":
				case "X-RAY SPECTRUM (XRD, XRF, ETC.)":
					return (GamlTechType.TechXray);
			}

			// Any text that matches no case, such as a misspelling, falls back to TechUnknown
			// instead of throwing.
			return (GamlTechType.TechUnknown);
		} // end_of_GetTechniqueFromStr

		/// <summary>
		/// Parses a unit token the same way GetTechniqueFromStr parses techniques: blank input
		/// gives UnitUnknown, matching uses the upper-cased text, both a short token and a
		/// descriptive label are accepted, and anything unmatched becomes UnitUnknown.
		/// </summary>
		public static GamlUnits GetUnitFromStr(string unit)
		{
			if (string.IsNullOrWhiteSpace(unit))
				return GamlUnits.UnitUnknown;
			// The short tokens must stay spelled exactly as GetUnitAsStr writes them, including
			// "CELCIUS" and "FARENHEIT"; renaming only one side makes written files read back as
			// UnitUnknown. Labels that share an abbreviation, such as "MEGAWATTS (MW)" and
			// "MILLIWATTS (MW)", stay distinct because the whole label is matched.
			switch (unit.ToUpper()) // strings set by the Design Engineers (Codification of Rules)
			{
				case "UNKNOWN":
					return (GamlUnits.UnitUnknown);

				case "ABSORBANCE":
				case "ABSORBANCE (ABS)":
					return (GamlUnits.UnitAbsorbance);

				case "AMPERES":
					return (GamlUnits.UnitAmperes);

				case "ANGSTROMS":
				case "ANGSTROMS (A°)":
					return (GamlUnits.UnitAngstroms);

				case "CENTIMETERS":
				case "CENTIMETERS (CM)":
					return (GamlUnits.UnitCentimeters);

				case "CALORIES":
				case "CALORIES (CAL)":
					return (GamlUnits.UnitCalories);

				case "DAYS":
					return (GamlUnits.UnitDays);

				case "DECIBELS":
					return (GamlUnits.UnitDecibels);

				case "DEGREES":
				case "DEGREES (ALONG AN ANGLE, I.E. 90°)":
					return (GamlUnits.UnitDegrees);

				case "CELCIUS":
				case "TEMPERATURE IN °C (C)":
					return (GamlUnits.UnitCelsius);

				case "FARENHEIT":
				case "TEMPERATURE IN °F (F)":
					return (GamlUnits.UnitFahrenheit);

				case "KELVIN":
				case "TEMPERATURE IN °K (K)":
					return (GamlUnits.UnitKelvin);

				case "EMISSION":
					return (GamlUnits.UnitEmission);

				case "ELECTRONVOLTS":
				case "ELECTRON VOLTS (EV)":
					return (GamlUnits.UnitElectronvolts);

				case "GIGAHERTZ":
				case "GIGAHERTZ (GHZ)":
					return (GamlUnits.UnitGigahertz);

				case "GRAMS":
				case "GRAMS (G)":
					return (GamlUnits.UnitGrams);

				case "HERTZ":
				case "HERTZ (HZ)":
					return (GamlUnits.UnitHertz);

				case "HOURS":
					return (GamlUnits.UnitHours);

				case "JOULES":
				case "JOULES (J)":
					return (GamlUnits.UnitJoules);

				case "KILOCALORIES":
				case "KILOCALORIES (KCAL)":
					return (GamlUnits.UnitKilocalories);

				case "KILOHERTZ":
				case "KILOHERTZ (KHZ)":
					return (GamlUnits.UnitKilohertz);

				case "KILOGRAMS":
				case "KILOGRAMS (KG)":
					return (GamlUnits.UnitKilograms);

				case "KILOMETERS":
				case "KILOMETERS (KM)":
					return (GamlUnits.UnitKilometers);

				case "KILOWATTS":
				case "KILOWATTS (KW)":
					return (GamlUnits.UnitKilowatts);

				case "KUBELKAMUNK":
				case "KUBELKA-MUNK":
					return (GamlUnits.UnitKubelkamunk);

				case "LITERS":
				case "LITERS (L)":
					return (GamlUnits.UnitLiters);

				case "LOGREFLECTANCE":
				case "LOG (1/REFLECTANCE)":
					return (GamlUnits.UnitLogreflectance);

				case "MILLIABSORBANCE":
				case "MILLIABSORBANCE (MABS)":
					return (GamlUnits.UnitMiilliabsorbance);

				case "ATOMICMASSUNITS":
				case "ATOMIC MASS UNITS (AMU)":
					return (GamlUnits.UnitAtomicmassunits);

				case "MASSCHARGERATIO":
				case "MASS-TO-CHARGE RATIO (M/Z)":
					return (GamlUnits.UnitMasschargeratio);

				case "MEGAWATTS":
				case "MEGAWATTS (MW)":
					return (GamlUnits.UnitMegawatts);

				case "METERS":
				case "METERS (M)":
					return (GamlUnits.UnitMeters);

				case "MEGAHERTZ":
				case "MEGAHERTZ (MHZ)":
					return (GamlUnits.UnitMegahertz);

				case "MICROGRAMS":
				case "MICROGRAMS (UG)":
					return (GamlUnits.UnitMicrograms);

				case "MICRONS":
				case "MICRONS (UM)":
					return (GamlUnits.UnitMicrons);

				case "MICROSECONDS":
				case "MICROSECONDS (US)":
					return (GamlUnits.UnitMicroseconds);

				// Both spellings give UnitMilliamps, but GetUnitAsStr writes only "MILLIAMPS".
				case "MILLIAMPS":
				case "MILLIAMPERES":
					return (GamlUnits.UnitMilliamps);

				case "MILLILITERS":
				case "MILLILITERS (ML)":
					return (GamlUnits.UnitMilliliters);

				case "MILLIMETERS":
				case "MILLIMETERS (MM)":
					return (GamlUnits.UnitMillimeters);

				case "MILLISECONDS":
				case "MILLISECONDS (MS)":
					return (GamlUnits.UnitMilliseconds);

				case "MILLIVOLTS":
					return (GamlUnits.UnitMillivolts);

				case "MILLIWATTS":
				case "MILLIWATTS (MW)":
					return (GamlUnits.UnitMilliwatts);

				case "MINUTES":
					return (GamlUnits.UnitMinutes);

				case "MILLIMOLAR":
					return (GamlUnits.UnitMillimolar);

				case "MOLAR":
					return (GamlUnits.UnitMolar);

				case "MOLES":
					return (GamlUnits.UnitMoles);

				case "NANOGRAMS":
				case "NANOGRAMS (NG)":
					return (GamlUnits.UnitNanograms);

				case "NANOMETERS":
				case "NANOMETERS (NM)":
					return (GamlUnits.UnitNanometers);

				case "NANOSECONDS":
				case "NANOSECONDS (NS)":
					return (GamlUnits.UnitNanoseconds);

				case "PPB":
				case "PARTS PER BILLION (PPB)":
					return (GamlUnits.UnitPpb);

				case "PPM":
				case "PARTS PER MILLION (PPM)":
					return (GamlUnits.UnitPpm);

				case "PPT":
				case "PARTS PER THOUSAND (PPT)":
					return (GamlUnits.UnitPpt);

				case "RADIANS":
					return (GamlUnits.UnitRadians);

				case "RAMANSHIFT":
				case "RAMAN SHIFT (CM-1)":
					return (GamlUnits.UnitRamanshift);

				case "REFLECTANCE":
					return (GamlUnits.UnitReflectance);

				case "SECONDS":
					return (GamlUnits.UnitSeconds);

				case "TRANSMITTANCE":
					return (GamlUnits.UnitTransmittance);

				case "TRANSMISSIONPERCENT":
				case "% TRANSMISSION":
					return (GamlUnits.UnitTransmissionpercent);

				case "VOLTS":
				case "VOLTS (V)":
					return (GamlUnits.UnitVolts);

				case "WATTS":
				case "WATTS (W)":
					return (GamlUnits.UnitWatts);

				case "WAVENUMBER":
				case "WAVENUMBER (CM-1)":
					return (GamlUnits.UnitWavenumber);

				case "YEARS":
					return (GamlUnits.UnitYears);

				case "INCHES":
					return (GamlUnits.UnitInches);

				case "MICROABSORBANCE":
					return (GamlUnits.UnitMicroabsorbance);

				case "MICROVOLTS":
					return (GamlUnits.UnitMicrovolts);

				case "PERCENT":
					return (GamlUnits.UnitPercent);

				case "PSI":
					return (GamlUnits.UnitPsi);

				case "TESLA":
					return (GamlUnits.UnitTesla);
			}

			return (GamlUnits.UnitUnknown);

		} // end_of_GetUnitFromStr

		/// <summary>
		/// Blank and unrecognised tokens both give ValueUnspecified, so a caller cannot tell a
		/// missing value from an unknown one.
		/// </summary>
		public static GamlValueOrder GetValueOrderFromStr(string valueOrder)
		{
			if (string.IsNullOrWhiteSpace(valueOrder))
				return GamlValueOrder.ValueUnspecified;
			switch (valueOrder.ToUpper()) // strings set by the Design Engineers (Codification of Rules)
			{
				case "EVEN":
					return (GamlValueOrder.ValueEven);

				case "ORDERED":
					return (GamlValueOrder.ValueOrdered);

				case "UNSPECIFIED":
					return (GamlValueOrder.ValueUnspecified);
			}

			return (GamlValueOrder.ValueUnspecified);
		} // end_of_GetValueOrderFromStr

		/// <summary>
		/// The argument is not inspected: every input, null included, yields ByteIntel, which
		/// matches GetByteOrderAsStr always writing "INTEL".
		/// </summary>
		public static GamlByteOrder GetByteOrderFromStr(string byteOrder)
		{
			return (GamlByteOrder.ByteIntel);
		} // end_of_GetByteOrderFromStr

		/// <summary>
		/// A missing or unrecognised format defaults to PrecFloat64, which means 8 bytes per value
		/// in ReadXmlBase64Values.
		/// </summary>
		public static GamlPrec GetPrecisionFromStr(string format)
		{
			if (string.IsNullOrWhiteSpace(format))
				return GamlPrec.PrecFloat64;
			switch (format.ToUpper()) // strings set by the Design Engineers (Codification of Rules)
			{
				case "FLOAT32":
					return (GamlPrec.PrecFloat32);

				case "FLOAT64":
					return (GamlPrec.PrecFloat64);
			}

			return (GamlPrec.PrecFloat64);
		} // end_of_GetPrecisionFromStr

		/// <summary>
		/// Writes the short upper-case tokens that GetTechniqueFromStr accepts; an enum value with
		/// no case here, such as one cast from an out-of-range integer, is written as "UNKNOWN".
		/// </summary>
		public static string GetTechniqueAsStr(GamlTechType technique)
		{
			switch (technique)
			{
				case GamlTechType.TechUnknown:
					return "UNKNOWN";

				case GamlTechType.TechAtomic:
					return "ATOMIC";

				case GamlTechType.TechChrom:
					return "CHROM";

				case GamlTechType.TechFluor:
					return "FLUOR";

				case GamlTechType.TechIr:
					return "IR";

				case GamlTechType.TechMs:
					return "MS";

				case GamlTechType.TechNir:
					return "NIR";

				case GamlTechType.TechNmr:
					return "NMR";

				case GamlTechType.TechPda:
					return "PDA";

				case GamlTechType.TechParticle:
					return "PARTICLE";

				case GamlTechType.TechPolar:
					return "POLAR";

				case GamlTechType.TechRaman:
					return "RAMAN";

				case GamlTechType.TechThermal:
					return "THERMAL";

				case GamlTechType.TechUvvis:
					return "UVVIS";

				case GamlTechType.TechXray:
					return "XRAY";
			}

			return "UNKNOWN";
		} // end_of_GetTechniqueAsStr

		/// <summary>
		/// Inverse of the short-token half of GetUnitFromStr: each returned string is one of the
		/// parser's case labels, so writing and then reading a listed unit gives back the same
		/// enum. Unlisted values are written as "UNKNOWN".
		/// </summary>
		public static string GetUnitAsStr(GamlUnits unit)
		{
			switch (unit)
			{
				case GamlUnits.UnitUnknown:
					return "UNKNOWN";

				case GamlUnits.UnitAbsorbance:
					return "ABSORBANCE";

				case GamlUnits.UnitAmperes:
					return "AMPERES";

				case GamlUnits.UnitAngstroms:
					return "ANGSTROMS";

				case GamlUnits.UnitCentimeters:
					return "CENTIMETERS";

				case GamlUnits.UnitCalories:
					return "CALORIES";

				case GamlUnits.UnitDays:
					return "DAYS";

				case GamlUnits.UnitDecibels:
					return "DECIBELS";

				case GamlUnits.UnitDegrees:
					return "DEGREES";

				case GamlUnits.UnitCelsius:
					return "CELCIUS";

				case GamlUnits.UnitFahrenheit:
					return "FARENHEIT";

				case GamlUnits.UnitKelvin:
					return "KELVIN";

				case GamlUnits.UnitEmission:
					return "EMISSION";

				case GamlUnits.UnitElectronvolts:
					return "ELECTRONVOLTS";

				case GamlUnits.UnitGigahertz:
					return "GIGAHERTZ";

				case GamlUnits.UnitGrams:
					return "GRAMS";

				case GamlUnits.UnitHertz:
					return "HERTZ";

				case GamlUnits.UnitHours:
					return "HOURS";

				case GamlUnits.UnitJoules:
					return "JOULES";

				case GamlUnits.UnitKilocalories:
					return "KILOCALORIES";

				case GamlUnits.UnitKilohertz:
					return "KILOHERTZ";

				case GamlUnits.UnitKilograms:
					return "KILOGRAMS";

				case GamlUnits.UnitKilometers:
					return "KILOMETERS";

				case GamlUnits.UnitKilowatts:
					return "KILOWATTS";

				case GamlUnits.UnitKubelkamunk:
					return "KUBELKAMUNK";

				case GamlUnits.UnitLiters:
					return "LITERS";

				case GamlUnits.UnitLogreflectance:
					return "LOGREFLECTANCE";

				case GamlUnits.UnitMiilliabsorbance:
					return "MILLIABSORBANCE";

				case GamlUnits.UnitAtomicmassunits:
					return "ATOMICMASSUNITS";

				case GamlUnits.UnitMasschargeratio:
					return "MASSCHARGERATIO";

				case GamlUnits.UnitMegawatts:
					return "MEGAWATTS";

				case GamlUnits.UnitMeters:
					return "METERS";

				case GamlUnits.UnitMegahertz:
					return "MEGAHERTZ";

				case GamlUnits.UnitMicrograms:
					return "MICROGRAMS";

				case GamlUnits.UnitMicrons:
					return "MICRONS";

				case GamlUnits.UnitMicroseconds:
					return "MICROSECONDS";

				case GamlUnits.UnitMilliamps:
					return "MILLIAMPS";

				case GamlUnits.UnitMilliliters:
					return "MILLILITERS";

				case GamlUnits.UnitMillimeters:
					return "MILLIMETERS";

				case GamlUnits.UnitMilliseconds:
					return "MILLISECONDS";

				case GamlUnits.UnitMillivolts:
					return "MILLIVOLTS";

				case GamlUnits.UnitMilliwatts:
					return "MILLIWATTS";

				case GamlUnits.UnitMinutes:
					return "MINUTES";

				case GamlUnits.UnitMillimolar:
					return "MILLIMOLAR";

				case GamlUnits.UnitMolar:
					return "MOLAR";

				case GamlUnits.UnitMoles:
					return "MOLES";

				case GamlUnits.UnitNanograms:
					return "NANOGRAMS";

				case GamlUnits.UnitNanometers:
					return "NANOMETERS";

				case GamlUnits.UnitNanoseconds:
					return "NANOSECONDS";

				case GamlUnits.UnitPpb:
					return "PPB";

				case GamlUnits.UnitPpm:
					return "PPM";

				case GamlUnits.UnitPpt:
					return "PPT";

				case GamlUnits.UnitRadians:
					return "RADIANS";

				case GamlUnits.UnitRamanshift:
					return "RAMANSHIFT";

				case GamlUnits.UnitReflectance:
					return "REFLECTANCE";

				case GamlUnits.UnitSeconds:
					return "SECONDS";

				case GamlUnits.UnitTransmittance:
					return "TRANSMITTANCE";

				case GamlUnits.UnitTransmissionpercent:
					return "TRANSMISSIONPERCENT";

				case GamlUnits.UnitVolts:
					return "VOLTS";

				case GamlUnits.UnitWatts:
					return "WATTS";

				case GamlUnits.UnitWavenumber:
					return "WAVENUMBER";

				case GamlUnits.UnitYears:
					return "YEARS";

				case GamlUnits.UnitInches:
					return "INCHES";

				case GamlUnits.UnitMicroabsorbance:
					return "MICROABSORBANCE";

				case GamlUnits.UnitMicrovolts:
					return "MICROVOLTS";

				case GamlUnits.UnitPercent:
					return "PERCENT";

				case GamlUnits.UnitPsi:
					return "PSI";

				case GamlUnits.UnitTesla:
					return "TESLA";
			}

			return "UNKNOWN";
		} // end_of_GetUnitAsStr

		/// <summary>
		/// Mirror of GetValueOrderFromStr; unlisted values are written as "UNSPECIFIED".
		/// </summary>
		public static string GetValueOrderAsStr(GamlValueOrder valueOrder)
		{
			switch (valueOrder)
			{
				case GamlValueOrder.ValueEven:
					return "EVEN";

				case GamlValueOrder.ValueOrdered:
					return "ORDERED";

				case GamlValueOrder.ValueUnspecified:
					return "UNSPECIFIED";
			}

			return "UNSPECIFIED";
		} // end_of_GetValueOrderAsStr

		public static string GetByteOrderAsStr(GamlByteOrder byteOrder)
		{
			return "INTEL";
		} // end_of_GetByteOrderAsStr

		/// <summary>
		/// Any value other than the two listed is written as "FLOAT32".
		/// </summary>
		public static string GetPrecisionAsStr(GamlPrec format)
		{
			switch (format)
			{
				case GamlPrec.PrecFloat32:
					return "FLOAT32";

				case GamlPrec.PrecFloat64:
					return "FLOAT64";
			}

			return "FLOAT32";
		} // end_of_GetPrecisionAsStr

		/// <summary>
		/// Returns fixed strings whose casing differs between entries, e.g. "Xdata" and "altXdata",
		/// and is returned exactly as written; unlisted values give "undefined".
		/// </summary>
		public static string GetTraceDataObjTypeAsStr(GamlDataObjType type)
		{
			switch (type)
			{
				case GamlDataObjType.AltXData:
					return "altXdata";

				case GamlDataObjType.Coordinate:
					return "coordinates";

				case GamlDataObjType.XData:
					return "Xdata";

				case GamlDataObjType.YData:
					return "Ydata";

				case GamlDataObjType.Undefined:
					return "undefined";
			}

			return "undefined";
		} // end_of_GetTraceDataObjTypeAsStr

		#region GSpc Comvert Methods

		/// <summary>
		/// Convert the GAML technique to the appropriate value in the GSpc Library
		/// </summary>
		/// <param name="technique"></param>
		/// <returns></returns>
		public static spcTechType GetSpcTechTypeFromGaml(GamlTechType technique)
		{
			// Information is lost in one place: TechUnknown and TechParticle both become
			// spcTechGen, so a particle trace read back through GetGamlTechTypeFromSpc comes out
			// as TechUnknown. TechIr maps specifically to spcTechFTIR.
			switch (technique)
			{
				case GamlTechType.TechUnknown:
					return spcTechType.spcTechGen;

				case GamlTechType.TechAtomic:
					return spcTechType.spcTechAtm;

				case GamlTechType.TechChrom:
					return spcTechType.spcTechCgm;

				case GamlTechType.TechFluor:
					return spcTechType.spcTechFlr;

				case GamlTechType.TechIr:
					return spcTechType.spcTechFTIR;

				case GamlTechType.TechMs:
					return spcTechType.spcTechMS;

				case GamlTechType.TechNir:
					return spcTechType.spcTechNIR;

				case GamlTechType.TechNmr:
					return spcTechType.spcTechNMR;

				case GamlTechType.TechPda:
					return spcTechType.spcTechDAD;

				case GamlTechType.TechPolar:
					return spcTechType.spcTechCD;

				case GamlTechType.TechRaman:
					return spcTechType.spcTechRmn;

				case GamlTechType.TechThermal:
					return spcTechType.spcTechThrm;

				case GamlTechType.TechUvvis:
					return spcTechType.spcTechUV;

				case GamlTechType.TechXray:
					return spcTechType.spcTechXry;
				case GamlTechType.TechParticle:
					return spcTechType.spcTechGen;

			}

			return spcTechType.spcTechGen;
		} // end_of_GetSpcTechTypeFromGaml

		/// <summary>
		/// Get the Gaml Technque type from the SpcTechnqieType
		/// </summary>
		/// <param name="technique"></param>
		/// <returns></returns>
		public static GamlTechType GetGamlTechTypeFromSpc(spcTechType technique)
		{
			switch (technique)
			{
				case spcTechType.spcTechGen:
					return GamlTechType.TechUnknown;

				case spcTechType.spcTechAtm:
					return (GamlTechType.TechAtomic);
				case spcTechType.spcTechGC:
					return (GamlTechType.TechChrom);
				case spcTechType.spcTechCgm:
					return (GamlTechType.TechChrom);

				case spcTechType.spcTechFlr:
					return (GamlTechType.TechFluor);

				case spcTechType.spcTechFTIR:
					return (GamlTechType.TechIr);

				case spcTechType.spcTechMS:
					return (GamlTechType.TechMs);

				case spcTechType.spcTechNIR:
					return (GamlTechType.TechNir);

				case spcTechType.spcTechNMR:
				case spcTechType.spcTechCNMR:
				case spcTechType.spcTechHNMR:
				case spcTechType.spcTechDNMR:
				case spcTechType.spcTechANMR:
					return (GamlTechType.TechNmr);

				case spcTechType.spcTechDAD:
					return (GamlTechType.TechPda);

				case spcTechType.spcTechCD:
					return (GamlTechType.TechPolar);

				case spcTechType.spcTechRmn:
					return (GamlTechType.TechRaman);

				case spcTechType.spcTechThrm:
					return (GamlTechType.TechThermal);

				case spcTechType.spcTechUV:
					return (GamlTechType.TechUvvis);

				case spcTechType.spcTechXry:
					return (GamlTechType.TechXray);
				case spcTechType.spcTechHPLC:
					return (GamlTechType.TechChrom);

			}

			return (GamlTechType.TechUnknown);
		} // end_of_GetGamlTechTypeFromSpc

		#region XUnits Conversion

		/// <summary>
		/// Convert the Gaml Unit to Spc unit
		/// </summary>
		/// <param name="gamlUnit"></param>
		/// <param name="unitLabel"></param>
		/// <param name="gspcIo"></param>
		/// <returns></returns>
		public static spcXType GetSpcXTypeFromGaml(GamlUnits gamlUnit, ref string unitLabel, GSpcIO gspcIo)
		{

			// A unit with a direct GSpc X type returns that type and clears unitLabel through the
			// ref parameter, which tells the caller that no custom label is needed.
			switch (gamlUnit)
			{
				case GamlUnits.UnitAngstroms:
					unitLabel = string.Empty;
					return (spcXType.spcXAngst);

				case GamlUnits.UnitCentimeters:
					unitLabel = string.Empty;
					return (spcXType.spcXCM);

				case GamlUnits.UnitDays:
					unitLabel = string.Empty;
					return (spcXType.spcXDays);

				case GamlUnits.UnitDegrees:
					unitLabel = string.Empty;
					return (spcXType.spcXDegrs);

				case GamlUnits.UnitCelsius:
					unitLabel = string.Empty;
					return (spcXType.spcXDegrC);

				case GamlUnits.UnitFahrenheit:
					unitLabel = string.Empty;
					return (spcXType.spcXDegrF);

				case GamlUnits.UnitKelvin:
					unitLabel = string.Empty;
					return (spcXType.spcXDegrK);

				case GamlUnits.UnitElectronvolts:
					unitLabel = string.Empty;
					return (spcXType.spcXeV);

				case GamlUnits.UnitGigahertz:
					unitLabel = string.Empty;
					return (spcXType.spcXGHertz);

				case GamlUnits.UnitHertz:
					unitLabel = string.Empty;
					return (spcXType.spcXHertz);

				case GamlUnits.UnitHours:
					unitLabel = string.Empty;
					return (spcXType.spcXHours);

				case GamlUnits.UnitKilohertz:
					unitLabel = string.Empty;
					return (spcXType.spcXKHertz);

				case GamlUnits.UnitMasschargeratio:
					unitLabel = string.Empty;
					return (spcXType.spcXMUnits);

				case GamlUnits.UnitMeters:
					unitLabel = string.Empty;
					return (spcXType.spcXMeters);

				case GamlUnits.UnitMegahertz:
					unitLabel = string.Empty;
					return (spcXType.spcXMHertz);

				case GamlUnits.UnitMicrons:
					unitLabel = string.Empty;
					return (spcXType.spcXUMetr);

				case GamlUnits.UnitMicroseconds:
					unitLabel = string.Empty;
					return (spcXType.spcXUSec);

				case GamlUnits.UnitMillimeters:
					unitLabel = string.Empty;
					return (spcXType.spcXMMetr);

				case GamlUnits.UnitMilliseconds:
					unitLabel = string.Empty;
					return (spcXType.spcXMSec);

				case GamlUnits.UnitMinutes:
					unitLabel = string.Empty;
					return (spcXType.spcXMinuts);

				case GamlUnits.UnitNanometers:
					unitLabel = string.Empty;
					return (spcXType.spcXNMetr);

				case GamlUnits.UnitNanoseconds:
					unitLabel = string.Empty;
					return (spcXType.spcXNSec);

				case GamlUnits.UnitPpm:
					unitLabel = string.Empty;
					return (spcXType.spcXPPM);

				case GamlUnits.UnitRamanshift:
					unitLabel = string.Empty;
					return (spcXType.spcXRamans);

				case GamlUnits.UnitSeconds:
					unitLabel = string.Empty;
					return (spcXType.spcXSecs);

				case GamlUnits.UnitWavenumber:
					unitLabel = string.Empty;
					return (spcXType.spcXWaven);

				case GamlUnits.UnitYears:
					unitLabel = string.Empty;
					return (spcXType.spcXYears);
			}
			// Any other unit starts from spcXArb, and a non-blank unitLabel is tried as free text:
			// each code below UnknownLogKeysMas is cast to spcXType, and its label from
			// gspcIo.GetXTypeString is compared ignoring case. The first match wins and clears
			// unitLabel; with no match the result is spcXArb and unitLabel keeps its text for the
			// caller.
			var res = spcXType.spcXArb;

			if (!string.IsNullOrWhiteSpace(unitLabel))
			{
				for (var j = 0; j < UnknownLogKeysMas; j++)
				{
					// gspcIo is used only on this path, so it is dereferenced only when the unit
					// has no direct case and the label is non-blank.
					string xAxisString = gspcIo.GetXTypeString((spcXType)j);
					if (!string.IsNullOrWhiteSpace(xAxisString) && string.Compare(xAxisString, unitLabel, StringComparison.OrdinalIgnoreCase) == 0)
					{
						res = (spcXType)j;
						unitLabel = string.Empty;
						break;
					}
				}
			}
			return res;
		} // end_of_GetSpcXTypeFromGaml

		/// <summary>
		/// Converts the Spc X Units to Gaml Units
		/// </summary>
		/// <param name="spcUnit"></param>
		/// <returns></returns>
		public static GamlUnits GetGamlxTypeFromSpc(spcXType spcUnit)
		{
			// Inverse of the direct cases of GetSpcXTypeFromGaml. Codes reached only through the
			// label search, and spcXArb itself, come back as UnitUnknown.
			switch (spcUnit)
			{
				case spcXType.spcXAngst:
					return GamlUnits.UnitAngstroms;

				case spcXType.spcXCM:
					return GamlUnits.UnitCentimeters;

				case spcXType.spcXDays:
					return GamlUnits.UnitDays;

				case spcXType.spcXDegrs:
					return GamlUnits.UnitDegrees;

				case spcXType.spcXDegrC:
					return GamlUnits.UnitCelsius;

				case spcXType.spcXDegrF:
					return GamlUnits.UnitFahrenheit;

				case spcXType.spcXDegrK:
					return GamlUnits.UnitKelvin;

				case spcXType.spcXeV:
					return GamlUnits.UnitElectronvolts;

				case spcXType.spcXGHertz:
					return GamlUnits.UnitGigahertz;

				case spcXType.spcXHertz:
					return GamlUnits.UnitHertz;

				case spcXType.spcXHours:
					return GamlUnits.UnitHours;

				case spcXType.spcXKHertz:
					return GamlUnits.UnitKilohertz;

				case spcXType.spcXMUnits:
					return GamlUnits.UnitMasschargeratio;

				case spcXType.spcXMeters:
					return GamlUnits.UnitMeters;

				case spcXType.spcXMHertz:
					return GamlUnits.UnitMegahertz;

				case spcXType.spcXUMetr:
					return GamlUnits.UnitMicrons;

				case spcXType.spcXUSec:
					return GamlUnits.UnitMicroseconds;

				case spcXType.spcXMMetr:
					return GamlUnits.UnitMillimeters;

				case spcXType.spcXMSec:
					return GamlUnits.UnitMilliseconds;

				case spcXType.spcXMinuts:
					return GamlUnits.UnitMinutes;

				case spcXType.spcXNMetr:
					return GamlUnits.UnitNanometers;

				case spcXType.spcXNSec:
					return GamlUnits.UnitNanoseconds;

				case spcXType.spcXPPM:
					return GamlUnits.UnitPpm;

				case spcXType.spcXRamans:
					return GamlUnits.UnitRamanshift;

				case spcXType.spcXSecs:
					return GamlUnits.UnitSeconds;

				case spcXType.spcXWaven:
					return GamlUnits.UnitWavenumber;

				case spcXType.spcXYears:
					return GamlUnits.UnitYears;
			}

			return GamlUnits.UnitUnknown;
		} // end_of_GetGamlxTypeFromSpc

		#endregion

		#region YUnits Conversion

		/// <summary>
		/// Get the Spc Y Type from Gaml Unit
		/// </summary>
		/// <param name="gamlUnit"></param>
		/// <param name="unitLabel"></param>
		/// <param name="gspcIo"></param>
		/// <returns></returns>
		public static spcYType GetSpcYTypeFromGaml(GamlUnits gamlUnit, ref string unitLabel, GSpcIO gspcIo)
		{

			// Same structure as GetSpcXTypeFromGaml, but for the Y axis and spcYType: a direct
			// case clears unitLabel and returns at once.
			switch (gamlUnit)
			{
				case GamlUnits.UnitAbsorbance:
					unitLabel = string.Empty;
					return (spcYType.spcYAbsrb);

				case GamlUnits.UnitKubelkamunk:
					unitLabel = string.Empty;
					return (spcYType.spcYKMonk);

				case GamlUnits.UnitVolts:
					unitLabel = string.Empty;
					return (spcYType.spcYVolts);

				case GamlUnits.UnitDegrees:
					unitLabel = string.Empty;
					return (spcYType.spcYDegrs);

				case GamlUnits.UnitMilliamps:
					unitLabel = string.Empty;
					return (spcYType.spcYAmps);

				case GamlUnits.UnitMillimeters:
					unitLabel = string.Empty;
					return (spcYType.spcYMeters);

				case GamlUnits.UnitMillivolts:
					unitLabel = string.Empty;
					return (spcYType.spcYMVolts);

				case GamlUnits.UnitLogreflectance:
					unitLabel = string.Empty;
					return (spcYType.spcYLogdr);

				case GamlUnits.UnitDecibels:
					unitLabel = string.Empty;
					return (spcYType.spcYDecbl);

				case GamlUnits.UnitFahrenheit:
					unitLabel = string.Empty;
					return (spcYType.spcYDegrF);

				case GamlUnits.UnitCelsius:
					unitLabel = string.Empty;
					return (spcYType.spcYDegrC);

				case GamlUnits.UnitKelvin:
					unitLabel = string.Empty;
					return (spcYType.spcYDegrK);
				case GamlUnits.UnitMilligrams:
					unitLabel = string.Empty;
					return (spcYType.spcYMgram);

				case GamlUnits.UnitGrams:
					unitLabel = string.Empty;
					return (spcYType.spcYGram);

				case GamlUnits.UnitKilograms:
					unitLabel = string.Empty;
					return (spcYType.spcYKGram);

				// Both transmission units share spcYTrans, and GetGamlyTypeFromSpc turns spcYTrans
				// back into UnitTransmissionpercent, so UnitTransmittance comes back as
				// UnitTransmissionpercent.
				case GamlUnits.UnitTransmittance:
				case GamlUnits.UnitTransmissionpercent:
					unitLabel = string.Empty;
					return (spcYType.spcYTrans);

				case GamlUnits.UnitReflectance:
					unitLabel = string.Empty;
					return (spcYType.spcYReflec);

				case GamlUnits.UnitEmission:
					unitLabel = string.Empty;
					return (spcYType.spcYEmisn);

			}
			// Same fallback as on the X axis: the result is spcYArb unless a non-blank label
			// matches, ignoring case, one of the GSpcIO Y labels for codes 0 to 255, and a match
			// clears unitLabel.
			spcYType res = spcYType.spcYArb;
			if (!string.IsNullOrWhiteSpace(unitLabel))
			{
				for (int j = 0; j < UnknownLogKeysMas; j++)
				{
					string yAxisString = gspcIo.GetYTypeString((spcYType)j);
					if (!string.IsNullOrWhiteSpace(yAxisString) && string.Compare(yAxisString, unitLabel, StringComparison.OrdinalIgnoreCase) == 0)
					{
						res = (spcYType)j;
						unitLabel = string.Empty;
						break;
					}
				}
			}
			return res;
		} // end_of_GetSpcYTypeFromGaml

		/// <summary>
		/// Get the GAML unit from the Spc Unit
		/// </summary>
		/// <param name="spcUnit"></param>
		/// <returns></returns>
		public static GamlUnits GetGamlyTypeFromSpc(spcYType spcUnit)
		{
			// Inverse of the direct cases in GetSpcYTypeFromGaml; pairs such as spcYAmps with
			// UnitMilliamps and spcYMeters with UnitMillimeters follow the forward table exactly.
			// Unlisted codes give UnitUnknown.
			switch (spcUnit)
			{
				case spcYType.spcYAbsrb:
					return GamlUnits.UnitAbsorbance;

				case spcYType.spcYKMonk:
					return GamlUnits.UnitKubelkamunk;

				case spcYType.spcYVolts:
					return GamlUnits.UnitVolts;

				case spcYType.spcYDegrs:
					return GamlUnits.UnitDegrees;

				case spcYType.spcYAmps:
					return GamlUnits.UnitMilliamps;

				case spcYType.spcYMeters:
					return GamlUnits.UnitMillimeters;

				case spcYType.spcYMVolts:
					return GamlUnits.UnitMillivolts;

				case spcYType.spcYLogdr:
					return GamlUnits.UnitLogreflectance;

				case spcYType.spcYDecbl:
					return GamlUnits.UnitDecibels;

				case spcYType.spcYDegrF:
					return GamlUnits.UnitFahrenheit;

				case spcYType.spcYDegrC:
					return GamlUnits.UnitCelsius;

				case spcYType.spcYDegrK:
					return GamlUnits.UnitKelvin;
				case spcYType.spcYMgram:
					return GamlUnits.UnitMilligrams;

				case spcYType.spcYGram:
					return GamlUnits.UnitGrams;

				case spcYType.spcYKGram:
					return GamlUnits.UnitKilograms;

				case spcYType.spcYTrans:
					return GamlUnits.UnitTransmissionpercent;

				case spcYType.spcYReflec:
					return GamlUnits.UnitReflectance;

				case spcYType.spcYEmisn:
					return GamlUnits.UnitEmission;
			}

			return GamlUnits.UnitUnknown;
		} // end_of_GetGamlyTypeFromSpc

		#endregion

		#endregion

		/// <summary>
		/// Check the integrity of the file that was read in
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns>False for error, True for valid integrity</returns>
		public static bool TestIntegrity(string filePath)
		{
			// Stays false unless every step completes and the two hashes match; any exception is
			// traced and reported as a failed check.
			bool isTestSucessfull = false;
			try
			{
				// Path.GetTempFileName creates an empty file and returns its full path, so
				// Path.Combine returns that path unchanged; the copy overwrites it, and all later
				// writes go to the copy only.
				string shaTestFileName = Path.Combine(Path.GetTempPath(), Path.GetTempFileName());
				File.Copy(filePath, shaTestFileName, true);
				Dbg.Trace("[TestIntegrity] Start");
				// get the file fingerprint
				int integrityValueLocation;
				int endOfGamlSection;
				int gamlElementLocation;

				string gamlFileIntegrityValue;
				// Offsets are taken from the copy, which still matches the original byte for byte
				// at this point.
				FindIntegrityFieldsInGaml(shaTestFileName, out gamlElementLocation, out integrityValueLocation, out endOfGamlSection, out gamlFileIntegrityValue);
				// The stored value is overwritten with this fixed 40-character placeholder, the
				// same one UpdateIntegrityValue writes before hashing, so the hash does not depend
				// on the value it will be compared with.
				var emptySha = Encoding.UTF8.GetBytes("0000000000000000000000000000000000000000");

				// clear the integrity value in the copy file replacing it with zeros
				using (var shaTestFs = new FileStream(shaTestFileName, FileMode.Open, FileAccess.Write))
				{
					shaTestFs.Seek(integrityValueLocation, SeekOrigin.Begin);
					shaTestFs.Write(emptySha, 0, emptySha.Length);
					// Truncating just past the closing </gaml> tag drops trailing bytes such as a
					// final newline, so they do not affect the hash; a value of 0 means the tag
					// was not found, and the copy keeps its full length.
					if (endOfGamlSection > 0)
					{
						shaTestFs.SetLength(endOfGamlSection);
					}
				}

				// calculate the filehash and convert to a readable string
				var shaBytes = ShaHash.GetShaHash(shaTestFileName, gamlElementLocation);
				// ShaHash is given the offset of the <gaml tag along with the prepared copy.
				// BitConverter.ToString gives uppercase byte pairs joined by dashes, and removing
				// the dashes and lowering the case leaves 40 hex characters for a 20-byte digest;
				// the ordinal Equals below then requires the stored value to be lowercase.
				var computedIntegrityValue = BitConverter.ToString(shaBytes).Replace("-", "").ToLower();


				File.Delete(shaTestFileName);

				// This is not a break in the control flow of this method.  This test occurs after the
				// actual integrity test so that the temp file can be deleted.
				if (computedIntegrityValue.Equals(gamlFileIntegrityValue))
				{
					isTestSucessfull = true;
				}
			}
			catch (Exception exception)
			{
				Dbg.Trace("[TestIntegrity] Exception: " + exception.Message);
			}
			return isTestSucessfull;
		} // end_of_TestIntegrity

		/// <summary>
		/// Convert a GSpcLib GamZIncType type into a Gaml Value Order type.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static GamlValueOrder GetGamlValueOrderFromSpcZIncType(spcZIncType type)
		{
			// spcZIncTypeNotMulti and any unlisted value both give ValueUnspecified.
			switch (type)
			{
				case spcZIncType.spcZIncTypeNotMulti:
					return GamlValueOrder.ValueUnspecified;
				case spcZIncType.spcZIncTypeEven:
					return GamlValueOrder.ValueEven;
				case spcZIncType.spcZIncTypeOrdered:
					return GamlValueOrder.ValueOrdered;
				default:
					return GamlValueOrder.ValueUnspecified;
			}
		}

		/// <summary>
		/// Return the corresponding GAML TraceType for a given Spc FileType.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static GamlTraceType GetGamlTraceTypeFromSpcFileType(spcFileType type)
		{
			// Only the three listed SPC layouts have GAML trace types; any other value gives
			// TraceUndefined.
			switch (type)
			{
				case spcFileType.spcFileTypeEven:
					return GamlTraceType.TraceEven;
				case spcFileType.spcFileTypeXYXY:
					return GamlTraceType.TraceXyxy;
				case spcFileType.spcFileTypeXYY:
					return GamlTraceType.TraceXyy;
				default:
					return GamlTraceType.TraceUndefined;
			}
		} // end_of_GetGamlTraceTypeFromSpcFileType

		#region Xml Read/Write Methods

		/// <summary>
		/// Reads the Base64 Values from the XML Node 
		/// </summary>
		/// <param name="numValues"></param>
		/// <param name="xmlReader"></param>
		/// <param name="data"></param>
		/// <param name="doKeepValues"></param>
		public static void ReadXmlBase64Values(int numValues, XmlReader xmlReader, Data data, bool doKeepValues)
		{
			// Does nothing when numValues is not positive or either object is null, and in that
			// case the reader stays where it was.
			if ((numValues > 0) && (xmlReader != null) && (data != null))
			{
				// An existing Values array is reused as it is; a new one sized to numValues is
				// created only when none exists.
				if (data.Values == null)
				{
					data.Values = new double[numValues];
				}

				var bytesPerValue = 0;

				// Precision must be set on data before the call, because it decides how many bytes
				// each value takes in the decoded stream.
				if (data.Precision == GamlPrec.PrecFloat32)
				{
					bytesPerValue = 4;
				}
				else if (data.Precision == GamlPrec.PrecFloat64)
				{
					bytesPerValue = 8;
				}


				var totalBytes = numValues * bytesPerValue;
				// Large payloads are read in 1024-byte chunks, with offset counting values rather
				// than bytes. For 300 float64 values (2400 bytes), chunks of 1024, 1024 and 352
				// bytes hold 128, 128 and 44 values, so offset goes 0, 128, 256 and ends at 300.
				// The loop stops when the reader returns 0 at the end of the element content.
				if(totalBytes>_maxLength)
				 {
					var offset = 0;
					var buffer = new byte[_maxLength];
					int numRead;
					while((numRead = xmlReader.ReadElementContentAsBase64(buffer, 0, _maxLength)) > 0)
					{
						// With doKeepValues false the content is still consumed, so the reader
						// moves past the element in both cases; only the conversion is skipped.
						if (doKeepValues)
						{
							ByteArrayToDoubleArray(buffer, data.Precision, offset, numRead, data.Values);
						}
						offset = offset+ numRead/bytesPerValue;
					}
				}
				else
				{
					// Small payloads are read in one call into a buffer of exactly numValues times
					// bytesPerValue bytes, e.g. 100 float32 values give 400 bytes.
					var dataAsBytes = new byte[totalBytes];

					xmlReader.ReadElementContentAsBase64(dataAsBytes, 0, totalBytes);
					if (doKeepValues)
					{
						ByteArrayToDoubleArray(dataAsBytes, data.Precision, 0, dataAsBytes.Length, data.Values);
					}

				}

			}


		}

		/// <summary>
		/// Iterate through the converting the byte array to a double
		/// and placing into the doubleValuesArray
		/// based on the bitwidth of the Gaml precision
		/// </summary>
		/// <param name="byteValues"></param>
		/// <param name="gamlPrecision"></param>
		/// <param name="destinationStartIndex"></param>
		/// <param name="readByteLength"></param>
		/// <param name="doubleValuesArray"></param>
		public static void ByteArrayToDoubleArray(byte[] byteValues, GamlPrec gamlPrecision, int destinationStartIndex, int readByteLength, double[] doubleValuesArray)
		{
			// Nothing is written unless the start index lies inside the destination, and the
			// destination needs room for readByteLength divided by the value width, counted from
			// destinationStartIndex.
			if ((byteValues != null) && (byteValues.Length > 0) && (doubleValuesArray != null) && (destinationStartIndex < doubleValuesArray.Length))
			{
				if (gamlPrecision == GamlPrec.PrecFloat64)
				{
					// Only whole values are converted because readByteLength is divided with
					// integer division, so 20 bytes give 2 float64 values and the last 4 bytes are
					// not read.
					var count = readByteLength / 8;
					for (var j = 0; j < count; j++)
					{
						// BitConverter reads each value in the machine's byte order.
						doubleValuesArray[destinationStartIndex] = (BitConverter.ToDouble(byteValues, j * 8));
						destinationStartIndex++;
					}
				}
				else
				{
					// Any precision other than PrecFloat64 is decoded as 4-byte floats, e.g. 20
					// bytes give 5 values, and each value is widened to double.
					var count = readByteLength / 4;
					for (var j = 0; j < count; j++)
					{
						doubleValuesArray[destinationStartIndex] = (BitConverter.ToSingle(byteValues, j * 4));
						destinationStartIndex++;
					}
				}
			}
		}

		/// <summary>
		/// Write the double Values as Base64 to the XmlWriter
		/// </summary>
		/// <param name="xmlWriter"></param>
		/// <param name="data"></param>
		public static void WriteDoubleArrayToXmlBase64(XmlWriter xmlWriter, Data data)
		{
			if ((xmlWriter != null) && (data != null))
			{
				// Values are encoded one at a time and in order, so the base64 output follows the
				// element order of data.Values; data.Values must be non-null.
				for (var j = 0; j < data.Values.Length; j++)
				{
					byte[] bytes;

					if (data.Precision == GamlPrec.PrecFloat64)
					{
						bytes = BitConverter.GetBytes(data.Values[j]);
					}
					else
					{
						// For float32 output each double is narrowed through Convert.ToSingle, so
						// any precision beyond single is dropped before encoding.
						bytes = BitConverter.GetBytes(Convert.ToSingle(data.Values[j]));
					}
					xmlWriter.WriteBase64(bytes, 0, bytes.Length);
				}
			}
		}

		#endregion

		#region Array Conversions

		/// <summary>
		/// Null and empty input both return null rather than an empty array, so callers must check
		/// the result for null.
		/// </summary>
		public static double[] FloatArrayToDoubleArray(float[] values)
		{
			if ((values != null) && (values.Length > 0))
			{
				return Array.ConvertAll(values, x => (double) x);
			}
			return null;
		} // end_of_FloatArrayToDoubleArray

		/// <summary>
		/// Same null rule as FloatArrayToDoubleArray; doubles outside the float range become
		/// infinity when cast.
		/// </summary>
		public static float[] DoubleArrayToFloatArray(double[] values)
		{
			if ((values != null) && (values.Length > 0))
			{
				return Array.ConvertAll(values, x => (float) x);
			}
			return null;
		} // end_of_DoubleArrayToFloatArray

		#endregion

		#region Download File from WebSite

		/// <summary>
		/// Builds numberOfPoints values from first to last in equal steps by repeated addition. For
		/// first 0, last 1 and 5 points the step is 0.25 and the result is 0, 0.25, 0.5, 0.75, 1.
		/// numberOfPoints must be at least 1; with 1 the loop is skipped and the array holds only
		/// last.
		/// </summary>
		public static double[] GetXEvenDataAsDoubleArray(double first, double last, int numberOfPoints)
		{
			var values = new double[numberOfPoints];
			var val = first;
			var increment = (last - first) / (numberOfPoints - 1);

			for (long j = 0; j < numberOfPoints - 1; j++)
			{
				values[j] = val;
				val += increment;
			}

			// The final slot is set to last directly, so rounding error built up by the additions
			// never moves the end point.
			values[numberOfPoints - 1] = last;
			return (values);
		}

		/// <summary>
		/// Build an array of evenly spaced values from first to last.
		/// </summary>
		/// <param name="first"></param>
		/// <param name="last"></param>
		/// <param name="numberOfPoints"></param>
		/// <returns></returns>
		public static double[] GetXEvenDataAsDoubleList(double first, double last, int numberOfPoints)
		{
			// Gives the same values as GetXEvenDataAsDoubleArray; here the loop counter is kept,
			// and after the loop it equals numberOfPoints - 1, the index of the last slot.
			var val = first;
			var increment = (last - first) / (numberOfPoints - 1);
			double[] values = new double[numberOfPoints];

			long j;
			for (j = 0; j < numberOfPoints - 1; j++)
			{
				values[j] = val;
				val += increment;
			}
			values[j] = last;
			return (values);
		}

		/// <summary>
		/// Downloads the response body as text and writes it to filePath as UTF-8 bytes; an empty
		/// body leaves any existing file untouched.
		/// </summary>
		public static void DownloadFileFromUri(Uri uri, string filePath)
		{
			var webClient = new WebClient();
			var res = webClient.DownloadString(uri);
			var fileAsBytes = Encoding.UTF8.GetBytes(res);

			if (fileAsBytes.Length > 0)
			{
				// A failed delete is ignored, because FileMode.Create below truncates an existing
				// file anyway.
				if (File.Exists(filePath))
				{
					try
					{ File.Delete(filePath); }
					catch { }
				}
				FileStream stream = null;
				try
				{
					stream = File.Open(filePath, FileMode.Create, FileAccess.Write);
					stream.Write(fileAsBytes, 0, fileAsBytes.Length);
				}
				finally
				{
					// The stream is flushed and closed in finally, so the file handle is released
					// even when the write throws; the exception itself still propagates.
					if (stream != null)
					{
						stream.Flush();
						stream.Close();
					}
				}
			}
		}

		#endregion

		#region Integrity Methods

		/// <summary>
		/// This method takes a Gaml file path and will update the integrity
		/// field in that existing Gaml file with a newly computed integrity value.
		/// </summary>
		/// <param name="filePath"></param>
		public static void UpdateIntegrityValue(string filePath)
		{
			// Does nothing for a null or empty path or a file that does not exist.
			if (!string.IsNullOrEmpty(filePath))
			{
				if (File.Exists(filePath))
				{
					int gamlElementLocation, integrityValueLocation, finalIndex;
					string checkIntegrity;
					// Offsets come from the original file; the copy made next is byte-identical,
					// so the same offsets apply to it.
					FindIntegrityFieldsInGaml(filePath, out gamlElementLocation, out integrityValueLocation, out finalIndex, out checkIntegrity);

					// The hash is taken as TestIntegrity takes it: over a copy with the old integrity
					// value zeroed and anything after "</gaml>" cut off. Only the 40 hex characters are
					// rewritten at integrityValueLocation, so the length of the file does not change.
					var shaFileName = Path.GetTempFileName();
					File.Copy(filePath, shaFileName, true);
					using (var shaFs = new FileStream(shaFileName, FileMode.Open, FileAccess.Write))
					{
						var emptySha = Encoding.UTF8.GetBytes(new string('0', (int) IntegrityValueSha1Size));
						shaFs.Seek(integrityValueLocation, SeekOrigin.Begin);
						shaFs.Write(emptySha, 0, emptySha.Length);
						if (finalIndex > 0)
							shaFs.SetLength(finalIndex);
					}
					var shaBytes = ShaHash.GetShaHash(shaFileName, gamlElementLocation);
					File.Delete(shaFileName);
						var sha =  BitConverter.ToString(shaBytes).Replace("-", "").ToLower();

						if (!string.IsNullOrWhiteSpace(sha))
						{
							var sblData = Encoding.UTF8.GetBytes(sha);
							using (var gamlFs = new FileStream(filePath, FileMode.Open, FileAccess.Write))
							{
								gamlFs.Seek(integrityValueLocation, SeekOrigin.Begin);
								// Overwrites the 40 bytes at integrityValueLocation in the
								// original, so every other byte stays as it was when hashed.
								gamlFs.Write(sblData, 0, sblData.Length);
								//no need to use set length, since we are not changing the file length
							}
						}
				}
			}
		}
		/// <summary>
		/// Iterate through the file for the GamlFile Element name and location and 
		/// the integrityValue Element and the values in integrityValue string.
		/// </summary>
		/// <param name="gamlFilePath"></param>
		/// <param name="gamlElementLocation"></param>
		/// <param name="integrityValueLocation"></param>
		/// <param name="endOfGamlSection"></param>
		/// <param name="integrityValue"></param>
		private static void FindIntegrityFieldsInGaml(string gamlFilePath, out int gamlElementLocation, out int integrityValueLocation, out int endOfGamlSection, out string integrityValue)
		{
			// Every output starts at 0 or null, so any field that is not found keeps that value.
			gamlElementLocation = 0;
			integrityValueLocation = 0;
			endOfGamlSection = 0;
			integrityValue = null;
			// check the initial 1KB of the file
			var gamlFile = File.OpenRead(gamlFilePath);
			var cntBuffer = new byte[1024];
			if (gamlFile.Read(cntBuffer, 0, cntBuffer.Length) > 0)
			{
				// Only the first 1024 bytes are searched for the <gaml and <integrity tags, so
				// both must appear there, and the whole buffer is decoded even when the file is
				// shorter. Character indexes found here are used as byte offsets, which holds only
				// while every character before them is a single UTF-8 byte.
				var fileAsString = Encoding.UTF8.GetString(cntBuffer, 0, cntBuffer.Length);
				gamlElementLocation = fileAsString.IndexOf("<gaml", StringComparison.OrdinalIgnoreCase);

				var integrityStart = fileAsString.IndexOf("<integrity", StringComparison.OrdinalIgnoreCase);
				// The value starts right after the '>' that closes the <integrity start tag, and
				// exactly 40 characters are taken from there.
				integrityValueLocation = fileAsString.IndexOf(">", integrityStart, StringComparison.OrdinalIgnoreCase)+1;
				integrityValue = fileAsString.Substring(integrityValueLocation, 40);
			}

			// now seek to the end (the last 1KB, or the whole of a smaller file)
			var tailLength = (int) Math.Min(cntBuffer.Length, gamlFile.Length);
			// Reads the last 1024 bytes, or the whole file when it is shorter, so the closing tag
			// must lie within that tail.
			gamlFile.Seek(-tailLength, SeekOrigin.End);
			if (gamlFile.Read(cntBuffer, 0, tailLength) > 0)
			{
				var fileAsString = Encoding.UTF8.GetString(cntBuffer, 0, tailLength);
				endOfGamlSection = fileAsString.IndexOf("</gaml>", StringComparison.OrdinalIgnoreCase);
				if (endOfGamlSection > 0)
				{
					// Turns the tail index into an absolute offset just past "</gaml>". For a
					// 5000-byte file with the tag at tail index 1000, the '>' is at 1006, giving
					// 1007, and the result is 5000 - (1024 - 1007) = 4983.
					endOfGamlSection = fileAsString.IndexOf(">", endOfGamlSection, StringComparison.OrdinalIgnoreCase) + 1;
					endOfGamlSection = (int) gamlFile.Length - (tailLength - endOfGamlSection);
				}
			}

			gamlFile.Close();
		}
		#endregion

		#region Search Methods

		/// <summary>
		/// Perform a search of the srcData array and return the index of the item
		/// most closest to the item in the compare array.  If no exact match is found, choose the closest to it.
		/// If no index is found return -1.
		/// Always returns the lowest index first if there are multiple hits.
		/// </summary>
		/// <param name="valuesDoubles"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static long FindIndexClosestToValue(double[] valuesDoubles, double value)
		{
			// Returns -1 only for null or empty input; any other input yields a valid index.
			long index = -1;

			if ((valuesDoubles != null) && (valuesDoubles.Length > 0))
			{
				// A descending array (first element greater than last) goes to the high-to-low
				// search, while an array whose ends are equal is treated as ascending.
				if (valuesDoubles[0] > valuesDoubles[valuesDoubles.Length - 1])
				{
					// the array is sorted highest to lowest, run the reverse search
					return FindIndexClosestToValueHighToLow(valuesDoubles, value);
				}
				// check the limits first
				if (value <= valuesDoubles[0])
				{
					// Values at or beyond either end clamp to that end's index.
					index = 0;
				}
				else if (value >= valuesDoubles[valuesDoubles.Length - 1])
				{
					index = valuesDoubles.Length - 1;
				}
				else
				{
					// we wont get here unless we are within the bounds of the array
					int j;
					// search for equals first
					for (j = 1; j < valuesDoubles.Length; j++)
					{
						// The scan starts at 1 because index 0 was handled by the limit check. It
						// stops at the first exact match or the first larger element, which for
						// ascending data brackets the value between j - 1 and j.
						if (valuesDoubles[j] == value)
						{
							index = j;
							break;
						}
						if (valuesDoubles[j] > value)
							break;
					}
					// there is no exact match
					if (index < 0)
					{
						// determine which of the two straddling values is closest
						var dist1 = Math.Abs(value - valuesDoubles[j - 1]);
						var dist2 = Math.Abs(value - valuesDoubles[j]);
						// A tie in distance picks j, the higher index. For [1, 3, 5, 7] and 4, the
						// scan stops at j = 2 (5 > 4), both distances are 1, and the result is 2;
						// for 3.9 the distances are 0.9 and 1.1, giving 1.
						if (dist1 < dist2)
						{
							index = j - 1;
						}
						else
						{
							index = j;
						}
					}
				}
			}
			return index;
		} // end_of_FindIndexClosestToValue

		/// <summary>
		/// Perform a search of the values array, which is in decreasing order
		/// and return the index of the item most closest to the item in the compare array.  
		/// If no exact match is found, choose the closest to it. If no index is found return -1.
		/// Always returns the lowest index first if there are multiple hits.
		/// </summary>
		/// <param name="valuesDoubles"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static long FindIndexClosestToValueHighToLow(double[] valuesDoubles, double value)
		{
			// Mirror of FindIndexClosestToValue for descending arrays: the limits clamp first,
			// then the scan stops at an exact match or at the first smaller element.
			long index = -1;

			if ((valuesDoubles != null) && (valuesDoubles.Length > 0))
			{
				// check the limits first
				if (value >= valuesDoubles[0])
				{
					index = 0;
				}
				else if (value <= valuesDoubles[valuesDoubles.Length - 1])
				{
					index = valuesDoubles.Length - 1;
				}
				else
				{
					// we wont get here unless we are within the bounds of the array
					int j;
					// search for equals first
					for (j = 1; j < valuesDoubles.Length; j++)
					{
						if (valuesDoubles[j] == value)
						{
							index = j;
							break;
						}
						if (valuesDoubles[j] < value)
							break;
					}
					// there is no exact match
					if (index < 0)
					{
						// determine which of the two straddling values is closest
						var dist1 = Math.Abs(value - valuesDoubles[j - 1]);
						var dist2 = Math.Abs(value - valuesDoubles[j]);
						// Ties again go to j. For [9, 7, 5, 3] and 6, the scan stops at j = 2 (5 <
						// 6), both distances are 1, and the result is 2.
						if (dist1 < dist2)
						{
							index = j - 1;
						}
						else
						{
							index = j;
						}
					}
				}
			}
			return index;
		} // end_of_FindIndexClosestToValueHighToLow

		#endregion

		#region Parameter Methods

		/// <summary>
		/// Get all the parameters from the Gaml Object that match the nameOrAlias string
		/// </summary>
		/// <param name="gaml"></param>
		/// <param name="nameOrAlias"></param>
		/// <returns></returns>
		public static Parameters GetAllParametersByNameOrAlias(Gaml gaml, string nameOrAlias)
		{

			// Returned empty and unchanged when gaml is null or nameOrAlias is blank.
			var parameters = new Parameters();

			if (gaml != null && !string.IsNullOrWhiteSpace(nameOrAlias))
			{
				// Results are gathered in a fixed order: the Gaml object itself first, then for
				// each experiment its own parameters, then for each trace the trace itself, its
				// coordinates and, for each trace array, the Y data, the peak tables and their
				// peaks. Lookups that return null or an empty result are skipped.
				parameters = gaml.GetParametersByNameOrAlias(nameOrAlias);

				//now we go through each of the objects that could have parameters

				foreach (var experiment in gaml.Experiments)
				{
					var expParameters = experiment.GetParametersByNameOrAlias(nameOrAlias);

					// if there is a count then add it
					if ((expParameters != null) && (expParameters.Count > 0))
					{
						parameters.AddRange(expParameters);
					}
					foreach (var trace in experiment.Traces)
					{
						var traceParameters = trace.GetParametersByNameOrAlias(nameOrAlias);
						// if there is a count then add it
						if ((traceParameters != null) && (traceParameters.Count > 0))
						{
							parameters.AddRange(traceParameters);
						}
						foreach (var axis in trace.Coordinates)
						{
							var parameter = axis.GetParametersByNameOrAlias(nameOrAlias);
							// if there is a count then add it
							if ((parameter != null) && (parameter.Count > 0))
							{
								parameters.AddRange(parameter);
							}
						}
						// Within each trace array only YData and the peak tables are searched.
						foreach (var dataSet in trace.TraceArrays)
						{
							// now the y data
							if (dataSet.YData != null)
							{
								var parameter = dataSet.YData.GetParametersByNameOrAlias(nameOrAlias);
								// if there is a count then add it
								if ((parameter != null) && (parameter.Count > 0))
								{
									parameters.AddRange(parameter);
								}
							}
							// Now the Peak Tables
							if ((dataSet.PeakTables != null) && (dataSet.PeakTables.Count > 0))
							{
								foreach (var peakTable in dataSet.PeakTables)
								{
									var peakTableParameters = peakTable.GetParametersByNameOrAlias(nameOrAlias);
									// if there is a count then add it
									if ((peakTableParameters != null) && (peakTableParameters.Count > 0))
									{
										parameters.AddRange(peakTableParameters);
									}

									if ((peakTable.Peaks != null) && (peakTable.Peaks.Count > 0))
									{
										foreach (var peak in peakTable.Peaks)
										{
											var parameter = peak.GetParametersByNameOrAlias(nameOrAlias);
											// if there is a count then add it
											if ((parameter != null) && (parameter.Count > 0))
											{
												parameters.AddRange(parameter);
											}
										}
									}
								}
							}
						}
					}
				} // end_of "foreach (Experiment experiment in gaml.Experiments)"
			}

			// Return the resulting array of parameters
			return (parameters);
		}

		#endregion

	} // end_of_Utils
} // end_of_namespace
