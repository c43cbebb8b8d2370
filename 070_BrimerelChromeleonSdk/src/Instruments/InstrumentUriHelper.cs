/*
 * Exposes the client's helper that builds an application URI from server and instrument names.
 */
using System;
using Mivotor.Torrerix.Instruments.Client;


namespace Brimerel.Torrerix.Sdk.Instruments
{
	internal class InstrumentUriHelper
	{
		public static Uri ApplicationUriFromNames(string serverName, string instrumentName)
		{
			return InstrumentUri.ApplicationUriFromNames(serverName, instrumentName);
		}
	}
}
