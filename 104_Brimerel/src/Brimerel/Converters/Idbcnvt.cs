/*
 * Defines a COM-visible converter contract: set-only option properties, silent and wizard
 * conversion entries, and separate calls to connect, read a work list, convert or delete items
 * addressed by integer index, and disconnect.
 */
using System;
using System.Runtime.InteropServices;


namespace Brimerel.Converters {
	/// <summary>
	/// A dual interface lets COM clients call through IDispatch late binding as well as through the
	/// vtable.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Guid("808DB53F-F015-457D-B274-2C355EC4611E")]
	public interface Idbcnvt {
		object InitCallback();
		string IDList { set; }
		bool CreateDBExportFile { set; }
		void SilentConvert(string parmsFile, string outFilePath);
		void ConvertWizard(string outFilePath);
		bool UserCanceled { get; }
		void ReadParmsFile(string parmsFile);
		void Connect();
		void ReadWorkList();
		int GetWorkListCount();
		int GetWorkListCountWizard();
		string BuildGAMLName(int workListItemIndex);
		DateTime GetCreateDate(int workListItemIndex);
		DateTime GetLastModifiedDate(int workListItemIndex);
		void ConvertToGAML(int workListItemIndex, string outFilePath);
		string BackUpFile { get; }
		void DeleteObject(int workListItemIndex);
		void Disconnect();
		bool OneGamlPerSample { set; }
		bool FailOnExportError { set; }
	}
}
