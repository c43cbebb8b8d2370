/*
 * Child symbol names that the plug-in uses to classify channels and choose which grid properties
 * to edit.
 */
using System;

namespace Mivotor.DDK.V2.FLDetectorG1321.EditorPlugIn
{
    static class PropertyName
    {
		public const String ExWavelength = "ExWavelength";
		public const String EmWavelength = "EmWavelength";
		
		/// <summary>
		/// These values differ from the constant names: the child symbols are looked up as
		/// MinWavelength and MaxWavelength.
		/// </summary>
		public const String FlFieldMinWavelength = "MinWavelength";
		public const String FlFieldMaxWavelength = "MaxWavelength";
	}
}
