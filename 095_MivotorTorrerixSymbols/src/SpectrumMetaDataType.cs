/*
 * Two members, String and Double, numbered 0 and 1 in declaration order.
 */
using System;

namespace Mivotor.Torrerix.Symbols
{
	public enum SpectrumMetaDataType
	{ 
		String, Double
	}
}
