/*
 * Declares the workbook control's methods for late binding through IDispatch. They cover file
 * reading and writing, printing and preview, find and replace, ODBC queries, drawing objects,
 * fonts, formulas and dialogs. Cells are addressed by row and column numbers and ranges by two
 * corners. Windows, device contexts, metafiles and memory blocks are passed as int handles. Many
 * operations come twice: one form hands its result back through out parameters, and its Ex form
 * returns it. Pairs named get_ and set_ read and write one indexed value, with the setter taking
 * the new value last.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	/// <summary>
	/// The workbook control's interface, with the members that its host wrapper (AxSELDEVEX.AxF1Book)
	/// calls. Neither its interface ID nor its DispIds are among these declarations: it is declared
	/// as a dispatch interface, so each call is bound by member name through IDispatch.
	/// </summary>
	[ComImport]
	[Guid("00020400-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IF1Book
	{
		/// <summary>
		/// Both handles travel as 32-bit int values, as every handle in this interface does.
		/// </summary>
		void SetDevModeEx(int hDevMode, int hDevNames);

		void SetDevModeWEx(int hDevMode, string pPrinterName);

		void SetLookLikeHasFocus(bool bLook);

		/// <summary>
		/// The block written for the range comes back as a handle in phBlob, while WriteToBlobEx
		/// returns its handle as the result instead.
		/// </summary>
		void WriteRangeToBlob(int nRow1, int nCol1, int nRow2, int nCol2, int options, out int phBlob);

		void SetWatermarkPicture(int hMF, int nMapMode, int nWndExtentX, int nWndExtentY);

		void SetWatermarkText(string pText, int orientation);

		void ReplaceAllFormulas(int nSheet);

		string GetPageBreaks(int hDC, bool considerLastRowColumn);

		F1ObjPos ObjGetPosEx(int objID);

		short ObjPosShown(float x1, float y1, float x2, float y2);

		F1RangeRef get_SelectionEx(short nSelection);

		F1Rect ObjPosToTwipsEx(float x1, float y1, float x2, float y2);

		F1Rect RangeToTwipsEx(int nRow1, int nCol1, int nRow2, int nCol2);

		short RangeShown(int nR1, int nC1, int nR2, int nC2);

		int TwipsToRow(int nTwips);

		int TwipsToCol(int nTwips);

		short PrintPreviewDCEx(int hDC, short nPage);

		short PrintPreviewEx(int hWnd, int x, int y, int cx, int cy, short nPage);

		void SaveFileDlgEx(string title, F1FileSpec pFileSpec);

		void ODBCConnectEx(F1ODBCConnect pConnectObj, bool bShowErrors);

		void ODBCQueryEx(F1ODBCQuery pQueryObj, int nRow, int nCol, bool bForceShowDlg);

		short ODBCPrepareEx(string sQLStr);

		short ODBCBindParameterEx(int nParam, int nCol, F1CDataTypesConstants cDataType);

		short ODBCExecuteEx(int nRow1, int nRow2);

		int FindEx(string findWhat, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags);

		F1ReplaceResults ReplaceEx(string findWhat, string replaceWith, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags);

		F1ODBCQuery ODBCQueryKludge();

		F1ODBCConnect ODBCConnectKludge();

		string OpenFileDlgEx(string pTitle, int hWndParent);

		F1BookView CreateBookView();

		F1FileSpec FileSpecKludge();

		void EditPasteSpecial(F1PasteWhatConstants pasteWhat, F1PasteOpConstants pasteOp);

		void PasteSpecialDlg();

		F1NumberFormat GetFirstNumberFormat();

		void GetNextNumberFormat(F1NumberFormat pNumberFormat);

		F1Rect RangeToPixelsEx(int nRow1, int nCol1, int nRow2, int nCol2);

		void WriteEx(string pathName, F1FileTypeConstants fileType);

		void WriteRangeEx(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, string pPathName, F1FileTypeConstants fileType);

		/// <summary>
		/// The color comes back as an int here, but SetFontEx takes it as a uint, so passing a font
		/// from one call to the other needs a cast between the two types.
		/// </summary>
		void GetFontEx(out string pName, out F1CharSetConstants pCharSet, out short pSize, out bool pBold, out bool pItalic, out bool pUnderline, out bool pStrikeout, out int pcrColor, out bool pOutline, out bool pShadow);

		void SetFontEx(string pName, F1CharSetConstants charSet, short nSize, bool bBold, bool bItalic, bool bUnderline, bool bStrikeout, uint crColor, bool bOutline, bool bShadow);

		string get_FormulaLocalRC(int nRow, int nCol);

		void set_FormulaLocalRC(int nRow, int nCol, string param0);

		string get_FormulaLocalSRC(int nSheet, int nRow, int nCol);

		void set_FormulaLocalSRC(int nSheet, int nRow, int nCol, string param0);

		string get_DefinedNameLocal(string name);

		void set_DefinedNameLocal(string name, string param0);

		/// <summary>
		/// The array travels as an object, which COM interop marshals as a VARIANT; the polygon
		/// point arrays and the sort keys are passed the same way.
		/// </summary>
		void CopyDataFromArray(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, bool bValuesOnly, object array);

		void CopyDataToArray(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, bool bValuesOnly, object array);

		void FindDlg();

		void ReplaceDlg();

		/// <summary>
		/// Find and Replace hand their results back through out parameters, while FindEx and
		/// ReplaceEx return them.
		/// </summary>
		void Find(string findWhat, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags, out int pFound);

		void Replace(string findWhat, string replaceWith, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags, out int pFound, out int pReplaced);

		void ODBCError(out string pSQLState, out int pNativeError, out string pErrorMsg);

		/// <summary>
		/// Prepare, bind and execute follow the usual ODBC order: a statement is prepared, its
		/// parameters are bound by column, and it is then run over a row range. These forms report
		/// the return code through pRetCode and take the C data type as a short, where the Ex forms
		/// return the code and take an F1CDataTypesConstants.
		/// </summary>
		void ODBCPrepare(string sQLStr, out short pRetCode);

		void ODBCBindParameter(int nParam, int nCol, short cDataType, out short pRetCode);

		void ODBCExecute(int nRow1, int nRow2, out short pRetCode);

		void InsertDlg();

		/// <summary>
		/// ObjNewPolygon hands the new object's ID back in pID, while ObjCreatePolygon returns it.
		/// </summary>
		void ObjNewPolygon(float x1, float y1, float x2, float y2, out int pID, object arrayX, object arrayY, bool bClosed);

		void ObjSetPolygonPoints(int nID, object arrayX, object arrayY, bool bClosed);

		void DefRowHeightDlg();

		void DefColWidthDlg();

		void DeleteDlg();

		void FormatObjectDlg(int pages, int selectPage, out int dialogResult);

		void OptionsDlg(int pages, out int dialogResult);

		void FormatSheetDlg(int pages, bool bDesignerMode);

		string GetTabbedTextEx(int nR1, int nC1, int nR2, int nC2, bool bValuesOnly);

		F1RangeRef SetTabbedTextEx(int nStartRow, int nStartCol, bool bValuesOnly, string pText);

		int ObjCreate(F1ObjTypeConstants objType, float nX1, float nY1, float nX2, float nY2);

		int ObjCreatePicture(float nX1, float nY1, float nX2, float nY2, int hMF, int nMapMode, int nWndExtentX, int nWndExtentY);

		F1FileTypeConstants ReadEx(string pPathName);

		int WriteToBlobEx(short nReservedBytes);

		int ObjCreatePolygon(float x1, float y1, float x2, float y2, object arrayX, object arrayY, bool bClosed);

		void CopyRangeEx(int nDstSheet, int nDstR1, int nDstC1, int nDstR2, int nDstC2, int hSrcSS, int nSrcSheet, int nSrcR1, int nSrcC1, int nSrcR2, int nSrcC2);

		void Sort(int nR1, int nC1, int nR2, int nC2, bool bSortByRows, object keys);

		/// <summary>
		/// Only the getter of ColHidden is declared here, so this interface can read a column's
		/// hidden state but not set it.
		/// </summary>
		bool get_ColHidden(int nCol);
	}
}
