/*
 * Event data pairing an untyped DataObject with a MethodEditorUpdateType value.
 */
using System;

namespace Norrato.TOFDS.GlobalObject
{
	public class MethodEditorUpdateArgs : EventArgs
	{
		public object DataObject;
		public MethodEditorUpdateType UpdateType;

		public MethodEditorUpdateArgs(object obj, MethodEditorUpdateType type)
		{
			DataObject = obj;
			UpdateType = type;
		}
	}
}
