/*
 * Exposes a set of spreadsheet operations on the AxF1Book Windows Forms host. Every public method
 * first checks the ocx field and throws InvalidActiveXStateException naming itself when ocx is
 * null. Otherwise it passes its arguments, in the same order, to the member of ocx with the same
 * name, and returns that member's result or out values unchanged. None of these methods writes a
 * field, so they depend on one another only through whatever state ocx keeps. Several operations
 * come in two forms: one returns its result, the other hands it back through an out parameter.
 * Warning 1591 is switched off for the class and restored after it, so the public members need
 * only the empty remarks tags.
 */
#pragma warning disable 1591

namespace AxSELDEVEX
{


    public partial class AxF1Book : System.Windows.Forms.AxHost
    {

		
		/// <remarks/>
		public virtual void SetDevModeEx(int hDevMode, int hDevNames) {
            // If ocx is null the method stops here and no argument reaches ocx. Every method below
            // repeats this guard with its own name.
            if ((this.ocx == null)) {
				// The first argument is the method's own name, and MethodInvoke marks the failed
				// access as a method call, so the exception says which wrapper was hit.
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDevModeEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// hDevMode and hDevNames are plain 32-bit ints. A handle held as IntPtr must be
			// narrowed by the caller first, for instance with ToInt32, which throws
			// OverflowException when the value needs more than 32 bits.
			this.ocx.SetDevModeEx(hDevMode, hDevNames);
		}
		
		/// <remarks/>
		public virtual void SetDevModeWEx(int hDevMode, string pPrinterName) {
            // All of these methods are virtual. A subclass that overrides one without calling base
            // also skips this null guard.
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDevModeWEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// pPrinterName is handed to ocx as given, including null; this wrapper makes no check
			// on it.
			this.ocx.SetDevModeWEx(hDevMode, pPrinterName);
		}
		
		/// <remarks/>
		public virtual void SetLookLikeHasFocus(bool bLook) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetLookLikeHasFocus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// bLook is forwarded as is, and the wrapper itself changes nothing else.
			this.ocx.SetLookLikeHasFocus(bLook);
		}
		
		/// <remarks/>
		public virtual void WriteRangeToBlob(int nRow1, int nCol1, int nRow2, int nCol2, int options, out int phBlob) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WriteRangeToBlob", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The range bounds go in the order row1, col1, row2, col2, and all are ints, so
			// swapping a row and a column still compiles. phBlob is assigned by ocx; if the guard
			// throws, the caller's variable keeps whatever it held before.
			this.ocx.WriteRangeToBlob(nRow1, nCol1, nRow2, nCol2, options, out phBlob);
		}
		
		/// <remarks/>
		public virtual void SetWatermarkPicture(int hMF, int nMapMode, int nWndExtentX, int nWndExtentY) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetWatermarkPicture", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The handle comes first, then the mapping mode and the two extents, all ints
			// forwarded in this order. ObjCreatePicture later ends with the same four parameters.
			this.ocx.SetWatermarkPicture(hMF, nMapMode, nWndExtentX, nWndExtentY);
		}
		
		/// <remarks/>
		public virtual void SetWatermarkText(string pText, int orientation) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetWatermarkText", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// orientation is an int passed on without any range check here.
			this.ocx.SetWatermarkText(pText, orientation);
		}
		
		/// <remarks/>
		public virtual void ReplaceAllFormulas(int nSheet) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReplaceAllFormulas", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// nSheet is not range-checked here; which sheet numbers are valid is decided by ocx.
			this.ocx.ReplaceAllFormulas(nSheet);
		}
		
		/// <remarks/>
		public virtual string GetPageBreaks(int hDC, bool considerLastRowColumn) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPageBreaks", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The string from ocx is stored in p1 and returned untouched, so a null result reaches
			// the caller as null.
			string p1 = this.ocx.GetPageBreaks(hDC, considerLastRowColumn);
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1ObjPos ObjGetPosEx(int objID) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjGetPosEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The F1ObjPos reference that ocx returns is the one handed to the caller; nothing is
			// copied here.
			SELDEVEX.F1ObjPos p1 = this.ocx.ObjGetPosEx(objID);
			return p1;
		}
		
		/// <remarks/>
		public virtual short ObjPosShown(float x1, float y1, float x2, float y2) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjPosShown", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The four floats go in as x1, y1, x2, y2, and the short result is returned without
			// interpretation.
			short p1 = this.ocx.ObjPosShown(x1, y1, x2, y2);
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1RangeRef get_SelectionEx(short nSelection) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("get_SelectionEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// get_SelectionEx is an ordinary method in this class, not a property, so callers
			// invoke it with nSelection in parentheses.
			SELDEVEX.F1RangeRef p1 = this.ocx.get_SelectionEx(nSelection);
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1Rect ObjPosToTwipsEx(float x1, float y1, float x2, float y2) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjPosToTwipsEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// This method and RangeToTwipsEx both return F1Rect. This one starts from four float
			// object coordinates, the other from four int cell bounds.
			SELDEVEX.F1Rect p1 = this.ocx.ObjPosToTwipsEx(x1, y1, x2, y2);
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1Rect RangeToTwipsEx(int nRow1, int nCol1, int nRow2, int nCol2) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RangeToTwipsEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// RangeToPixelsEx takes the same four bounds and returns the same F1Rect type; in name
			// the two differ only in Twips versus Pixels.
			SELDEVEX.F1Rect p1 = this.ocx.RangeToTwipsEx(nRow1, nCol1, nRow2, nCol2);
			return p1;
		}
		
		/// <remarks/>
		public virtual short RangeShown(int nR1, int nC1, int nR2, int nC2) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RangeShown", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// nR1, nC1, nR2, nC2 follow the same row, column, row, column order as RangeToTwipsEx.
			short p1 = this.ocx.RangeShown(nR1, nC1, nR2, nC2);
			return p1;
		}
		
		/// <remarks/>
		public virtual int TwipsToRow(int nTwips) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TwipsToRow", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// TwipsToRow and TwipsToCol each map a single twips value to a single int. Turning a
			// pair of coordinates into a cell therefore takes one call to each.
			int p1 = this.ocx.TwipsToRow(nTwips);
			return p1;
		}
		
		/// <remarks/>
		public virtual int TwipsToCol(int nTwips) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TwipsToCol", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			int p1 = this.ocx.TwipsToCol(nTwips);
			return p1;
		}
		
		/// <remarks/>
		public virtual short PrintPreviewDCEx(int hDC, short nPage) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintPreviewDCEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// nPage is a short, so page values above 32767 can't be passed. hDC goes across as a
			// 32-bit int, like the other handles here.
			short p1 = this.ocx.PrintPreviewDCEx(hDC, nPage);
			return p1;
		}
		
		/// <remarks/>
		public virtual short PrintPreviewEx(int hWnd, int x, int y, int cx, int cy, short nPage) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintPreviewEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The window handle, the four ints x, y, cx, cy and nPage reach ocx in this order, and
			// the short result comes back unchanged.
			short p1 = this.ocx.PrintPreviewEx(hWnd, x, y, cx, cy, nPage);
			return p1;
		}
		
		/// <remarks/>
		public virtual void SaveFileDlgEx(string title, SELDEVEX.F1FileSpec pFileSpec) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveFileDlgEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// pFileSpec is passed by value, not ref or out, so the wrapper can't replace it.
			// Anything ocx reports must come back through that object's own members.
			this.ocx.SaveFileDlgEx(title, pFileSpec);
		}
		
		/// <remarks/>
		public virtual void ODBCConnectEx(SELDEVEX.F1ODBCConnect pConnectObj, bool bShowErrors) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCConnectEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// bShowErrors is forwarded as given; no errors are caught or shown by this wrapper.
			this.ocx.ODBCConnectEx(pConnectObj, bShowErrors);
		}
		
		/// <remarks/>
		public virtual void ODBCQueryEx(SELDEVEX.F1ODBCQuery pQueryObj, int nRow, int nCol, bool bForceShowDlg) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCQueryEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// nRow and nCol sit between pQueryObj and bForceShowDlg, and they go through without a
			// bounds check.
			this.ocx.ODBCQueryEx(pQueryObj, nRow, nCol, bForceShowDlg);
		}
		
		/// <remarks/>
		public virtual short ODBCPrepareEx(string sQLStr) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCPrepareEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// ODBCPrepareEx returns its short code directly, while ODBCPrepare further down gives
			// a short through out pRetCode. In both, the SQL text is the only input.
			short p1 = this.ocx.ODBCPrepareEx(sQLStr);
			return p1;
		}
		
		/// <remarks/>
		public virtual short ODBCBindParameterEx(int nParam, int nCol, SELDEVEX.F1CDataTypesConstants cDataType) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCBindParameterEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Here cDataType is typed as F1CDataTypesConstants, while ODBCBindParameter takes a
			// plain short in the same position. Moving from one to the other needs a cast.
			short p1 = this.ocx.ODBCBindParameterEx(nParam, nCol, cDataType);
			return p1;
		}
		
		/// <remarks/>
		public virtual short ODBCExecuteEx(int nRow1, int nRow2) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCExecuteEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// nRow1 and nRow2 are forwarded as given; nothing here checks that the first is not
			// after the second.
			short p1 = this.ocx.ODBCExecuteEx(nRow1, nRow2);
			return p1;
		}
		
		/// <remarks/>
		public virtual int FindEx(string findWhat, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FindEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// FindEx returns its int result directly. Find below takes the same seven leading
			// arguments and gives an int through out pFound instead.
			int p1 = this.ocx.FindEx(findWhat, nSheet, nRow1, nCol1, nRow2, nCol2, flags);
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1ReplaceResults ReplaceEx(string findWhat, string replaceWith, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReplaceEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// findWhat comes before replaceWith and both are strings, so swapping them compiles
			// and silently reverses the replacement. ReplaceEx returns an F1ReplaceResults object,
			// while Replace gives two ints through out parameters.
			SELDEVEX.F1ReplaceResults p1 = this.ocx.ReplaceEx(findWhat, replaceWith, nSheet, nRow1, nCol1, nRow2, nCol2, flags);
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1ODBCQuery ODBCQueryKludge() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCQueryKludge", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Takes no arguments and returns an F1ODBCQuery, the type that ODBCQueryEx takes as
			// its first argument.
			SELDEVEX.F1ODBCQuery p1 = this.ocx.ODBCQueryKludge();
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1ODBCConnect ODBCConnectKludge() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCConnectKludge", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Takes no arguments and returns an F1ODBCConnect, the type that ODBCConnectEx takes
			// as its first argument.
			SELDEVEX.F1ODBCConnect p1 = this.ocx.ODBCConnectKludge();
			return p1;
		}
		
		/// <remarks/>
		public virtual string OpenFileDlgEx(string pTitle, int hWndParent) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("OpenFileDlgEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// hWndParent is a 32-bit int like the other handles. The string result, including
			// null, comes back unchanged.
			string p1 = this.ocx.OpenFileDlgEx(pTitle, hWndParent);
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1BookView CreateBookView() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CreateBookView", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The F1BookView reference from ocx is returned as received.
			SELDEVEX.F1BookView p1 = this.ocx.CreateBookView();
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1FileSpec FileSpecKludge() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileSpecKludge", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Returns an F1FileSpec, the type that SaveFileDlgEx takes as its second argument.
			SELDEVEX.F1FileSpec p1 = this.ocx.FileSpecKludge();
			return p1;
		}
		
		/// <remarks/>
		public virtual void EditPasteSpecial(SELDEVEX.F1PasteWhatConstants pasteWhat, SELDEVEX.F1PasteOpConstants pasteOp) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditPasteSpecial", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// pasteWhat and pasteOp have two different enum types, so passing them in the wrong
			// order does not compile.
			this.ocx.EditPasteSpecial(pasteWhat, pasteOp);
		}
		
		/// <remarks/>
		public virtual void PasteSpecialDlg() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PasteSpecialDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Takes no arguments and returns nothing; any outcome is visible only through ocx's
			// own state.
			this.ocx.PasteSpecialDlg();
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1NumberFormat GetFirstNumberFormat() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetFirstNumberFormat", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Returns an F1NumberFormat object. GetNextNumberFormat takes an object of that same
			// type and returns nothing.
			SELDEVEX.F1NumberFormat p1 = this.ocx.GetFirstNumberFormat();
			return p1;
		}
		
		/// <remarks/>
		public virtual void GetNextNumberFormat(SELDEVEX.F1NumberFormat pNumberFormat) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetNextNumberFormat", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Nothing is returned, so any result of this call can be seen only through
			// pNumberFormat's members or through ocx's state.
			this.ocx.GetNextNumberFormat(pNumberFormat);
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1Rect RangeToPixelsEx(int nRow1, int nCol1, int nRow2, int nCol2) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RangeToPixelsEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			SELDEVEX.F1Rect p1 = this.ocx.RangeToPixelsEx(nRow1, nCol1, nRow2, nCol2);
			return p1;
		}
		
		/// <remarks/>
		public virtual void WriteEx(string pathName, SELDEVEX.F1FileTypeConstants fileType) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WriteEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// pathName and fileType go through unchanged; this wrapper checks neither the path nor
			// the type.
			this.ocx.WriteEx(pathName, fileType);
		}
		
		/// <remarks/>
		public virtual void WriteRangeEx(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, string pPathName, SELDEVEX.F1FileTypeConstants fileType) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WriteRangeEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// nSheet comes first, then the four bounds, then the path and the file type. WriteEx
			// has no sheet or range and writes from the path and type alone.
			this.ocx.WriteRangeEx(nSheet, nRow1, nCol1, nRow2, nCol2, pPathName, fileType);
		}
		
		/// <remarks/>
		public virtual void GetFontEx(out string pName, out SELDEVEX.F1CharSetConstants pCharSet, out short pSize, out bool pBold, out bool pItalic, out bool pUnderline, out bool pStrikeout, out int pcrColor, out bool pOutline, out bool pShadow) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetFontEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }

			// All ten values come back through out parameters assigned by ocx. The colour arrives
			// as an int in pcrColor.
			this.ocx.GetFontEx(out pName, out pCharSet, out pSize, out pBold, out pItalic, out pUnderline, out pStrikeout, out pcrColor, out pOutline, out pShadow);
		}
		
		/// <remarks/>
		public virtual void SetFontEx(string pName, SELDEVEX.F1CharSetConstants charSet, short nSize, bool bBold, bool bItalic, bool bUnderline, bool bStrikeout, uint crColor, bool bOutline, bool bShadow) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetFontEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// crColor is a uint, while GetFontEx yields an int. Writing back a colour that was
			// read therefore needs a cast: an int of -1 becomes 4294967295 under unchecked
			// conversion, and a checked cast throws OverflowException.
			this.ocx.SetFontEx(pName, charSet, nSize, bBold, bItalic, bUnderline, bStrikeout, crColor, bOutline, bShadow);
		}
		
		/// <remarks/>
		public virtual string get_FormulaLocalRC(int nRow, int nCol) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("get_FormulaLocalRC", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The RC pair reads and writes a formula by row and column. The SRC pair below adds
			// nSheet in front.
			string p1 = this.ocx.get_FormulaLocalRC(nRow, nCol);
			return p1;
		}
		
		/// <remarks/>
		public virtual void set_FormulaLocalRC(int nRow, int nCol, string formula) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("set_FormulaLocalRC", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// formula is the new formula text. A null value goes through unchanged.
			this.ocx.set_FormulaLocalRC(nRow, nCol, formula);
		}
		
		/// <remarks/>
		public virtual string get_FormulaLocalSRC(int nSheet, int nRow, int nCol) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("get_FormulaLocalSRC", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// nSheet comes before nRow and nCol, and the returned string is passed back unchanged.
			string p1 = this.ocx.get_FormulaLocalSRC(nSheet, nRow, nCol);
			return p1;
		}
		
		/// <remarks/>
		public virtual void set_FormulaLocalSRC(int nSheet, int nRow, int nCol, string formula) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("set_FormulaLocalSRC", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// formula is the last argument, after the sheet, row and column.
			this.ocx.set_FormulaLocalSRC(nSheet, nRow, nCol, formula);
		}
		
		/// <remarks/>
		public virtual string get_DefinedNameLocal(string name) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("get_DefinedNameLocal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// name is the only input; the string from ocx, including null, is returned as
			// received.
			string p1 = this.ocx.get_DefinedNameLocal(name);
			return p1;
		}
		
		/// <remarks/>
		public virtual void set_DefinedNameLocal(string name, string definition) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("set_DefinedNameLocal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The first string is the name and definition its new definition.
			this.ocx.set_DefinedNameLocal(name, definition);
		}
		
		/// <remarks/>
		public virtual void CopyDataFromArray(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, bool bValuesOnly, object array) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CopyDataFromArray", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// array is typed object and passed by value, so ocx receives the caller's reference.
			// This wrapper does not check what kind of array it is.
			this.ocx.CopyDataFromArray(nSheet, nRow1, nCol1, nRow2, nCol2, bValuesOnly, array);
		}
		
		/// <remarks/>
		public virtual void CopyDataToArray(int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, bool bValuesOnly, object array) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CopyDataToArray", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The parameter list matches CopyDataFromArray exactly. array is not ref or out, so
			// any output can only land inside the object passed in, never in a new object assigned
			// to the caller's variable.
			this.ocx.CopyDataToArray(nSheet, nRow1, nCol1, nRow2, nCol2, bValuesOnly, array);
		}
		
		/// <remarks/>
		public virtual void FindDlg() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FindDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// FindDlg and ReplaceDlg take no arguments and return nothing.
			this.ocx.FindDlg();
		}
		
		/// <remarks/>
		public virtual void ReplaceDlg() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReplaceDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			this.ocx.ReplaceDlg();
		}
		
		/// <remarks/>
		public virtual void Find(string findWhat, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags, out int pFound) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Find", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// pFound is assigned by ocx. When the guard throws, pFound is never written.
			this.ocx.Find(findWhat, nSheet, nRow1, nCol1, nRow2, nCol2, flags, out pFound);
		}
		
		/// <remarks/>
		public virtual void Replace(string findWhat, string replaceWith, int nSheet, int nRow1, int nCol1, int nRow2, int nCol2, short flags, out int pFound, out int pReplaced) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Replace", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The two counts come back as separate ints, pFound and then pReplaced, rather than as
			// the object that ReplaceEx returns.
			this.ocx.Replace(findWhat, replaceWith, nSheet, nRow1, nCol1, nRow2, nCol2, flags, out pFound, out pReplaced);
		}
		
		/// <remarks/>
		public virtual void ODBCError(out string pSQLState, out int pNativeError, out string pErrorMsg) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCError", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }

			// Three values come back through out parameters: the string pSQLState, the int
			// pNativeError and the string pErrorMsg.
			this.ocx.ODBCError(out pSQLState, out pNativeError, out pErrorMsg);
		}
		
		/// <remarks/>
		public virtual void ODBCPrepare(string sQLStr, out short pRetCode) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCPrepare", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// pRetCode is a short assigned by ocx; ODBCPrepareEx returns the same type directly.
			this.ocx.ODBCPrepare(sQLStr, out pRetCode);
		}
		
		/// <remarks/>
		public virtual void ODBCBindParameter(int nParam, int nCol, short cDataType, out short pRetCode) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCBindParameter", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// cDataType is a plain short here, so any short value compiles, unlike the enum-typed
			// ODBCBindParameterEx.
			this.ocx.ODBCBindParameter(nParam, nCol, cDataType, out pRetCode);
		}
		
		/// <remarks/>
		public virtual void ODBCExecute(int nRow1, int nRow2, out short pRetCode) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ODBCExecute", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Same row pair as ODBCExecuteEx, but the short code comes back through pRetCode.
			this.ocx.ODBCExecute(nRow1, nRow2, out pRetCode);
		}
		
		/// <remarks/>
		public virtual void InsertDlg() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InsertDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			this.ocx.InsertDlg();
		}
		
		/// <remarks/>
		public virtual void ObjNewPolygon(float x1, float y1, float x2, float y2, out int pID, object arrayX, object arrayY, bool bClosed) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjNewPolygon", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// out pID is the fifth argument, between the coordinates and the point arrays, whereas
			// ObjCreatePolygon returns the id directly. arrayX and arrayY are typed object and go
			// unchecked.
			this.ocx.ObjNewPolygon(x1, y1, x2, y2, out pID, arrayX, arrayY, bClosed);
		}
		
		/// <remarks/>
		public virtual void ObjSetPolygonPoints(int nID, object arrayX, object arrayY, bool bClosed) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjSetPolygonPoints", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// nID comes first, followed by the same trailing three arguments as ObjNewPolygon:
			// arrayX, arrayY and bClosed.
			this.ocx.ObjSetPolygonPoints(nID, arrayX, arrayY, bClosed);
		}
		
		/// <remarks/>
		public virtual void DefRowHeightDlg() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DefRowHeightDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// This and the next two dialog methods take no arguments and return nothing.
			this.ocx.DefRowHeightDlg();
		}
		
		/// <remarks/>
		public virtual void DefColWidthDlg() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DefColWidthDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			this.ocx.DefColWidthDlg();
		}
		
		/// <remarks/>
		public virtual void DeleteDlg() {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			this.ocx.DeleteDlg();
		}
		
		/// <remarks/>
		public virtual void FormatObjectDlg(int pages, int selectPage, out int dialogResult) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FormatObjectDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// dialogResult is an int assigned by ocx; pages and selectPage are forwarded as given.
			this.ocx.FormatObjectDlg(pages, selectPage, out dialogResult);
		}
		
		/// <remarks/>
		public virtual void OptionsDlg(int pages, out int dialogResult) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("OptionsDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Same pattern as FormatObjectDlg, but without selectPage.
			this.ocx.OptionsDlg(pages, out dialogResult);
		}
		
		/// <remarks/>
		public virtual void FormatSheetDlg(int pages, bool bDesignerMode) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FormatSheetDlg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Unlike the two dialogs above, this one returns nothing; bDesignerMode is forwarded
			// as given.
			this.ocx.FormatSheetDlg(pages, bDesignerMode);
		}
		
		/// <remarks/>
		public virtual string GetTabbedTextEx(int nR1, int nC1, int nR2, int nC2, bool bValuesOnly) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetTabbedTextEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The text for the four bounds comes back as a string. SetTabbedTextEx takes such text
			// plus a start cell and returns an F1RangeRef.
			string p1 = this.ocx.GetTabbedTextEx(nR1, nC1, nR2, nC2, bValuesOnly);
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1RangeRef SetTabbedTextEx(int nStartRow, int nStartCol, bool bValuesOnly, string pText) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetTabbedTextEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// pText is the last argument, after the start row, the start column and bValuesOnly.
			SELDEVEX.F1RangeRef p1 = this.ocx.SetTabbedTextEx(nStartRow, nStartCol, bValuesOnly, pText);
			return p1;
		}
		
		/// <remarks/>
		public virtual int ObjCreate(SELDEVEX.F1ObjTypeConstants objType, float nX1, float nY1, float nX2, float nY2) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjCreate", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// objType is an enum, and the int returned by ocx is passed back unchanged.
			int p1 = this.ocx.ObjCreate(objType, nX1, nY1, nX2, nY2);
			return p1;
		}
		
		/// <remarks/>
		public virtual int ObjCreatePicture(float nX1, float nY1, float nX2, float nY2, int hMF, int nMapMode, int nWndExtentX, int nWndExtentY) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjCreatePicture", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The four float bounds come first, then the same four int parameters as
			// SetWatermarkPicture.
			int p1 = this.ocx.ObjCreatePicture(nX1, nY1, nX2, nY2, hMF, nMapMode, nWndExtentX, nWndExtentY);
			return p1;
		}
		
		/// <remarks/>
		public virtual SELDEVEX.F1FileTypeConstants ReadEx(string pPathName) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReadEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The result uses the same F1FileTypeConstants enum that WriteEx and WriteRangeEx
			// take.
			SELDEVEX.F1FileTypeConstants p1 = this.ocx.ReadEx(pPathName);
			return p1;
		}
		
		/// <remarks/>
		public virtual int WriteToBlobEx(short nReservedBytes) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WriteToBlobEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// nReservedBytes is a short, so it can't exceed 32767; the int result is returned
			// unchanged.
			int p1 = this.ocx.WriteToBlobEx(nReservedBytes);
			return p1;
		}
		
		/// <remarks/>
		public virtual int ObjCreatePolygon(float x1, float y1, float x2, float y2, object arrayX, object arrayY, bool bClosed) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjCreatePolygon", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// Returns the int directly, where ObjNewPolygon hands it back through out pID.
			int p1 = this.ocx.ObjCreatePolygon(x1, y1, x2, y2, arrayX, arrayY, bClosed);
			return p1;
		}
		
		/// <remarks/>
		public virtual void CopyRangeEx(int nDstSheet, int nDstR1, int nDstC1, int nDstR2, int nDstC2, int hSrcSS, int nSrcSheet, int nSrcR1, int nSrcC1, int nSrcR2, int nSrcC2) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CopyRangeEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// The destination sheet and bounds come first, then hSrcSS, then the source sheet and
			// bounds. All eleven are ints, so swapping destination and source compiles.
			this.ocx.CopyRangeEx(nDstSheet, nDstR1, nDstC1, nDstR2, nDstC2, hSrcSS, nSrcSheet, nSrcR1, nSrcC1, nSrcR2, nSrcC2);
		}
		
		/// <remarks/>
		public virtual void Sort(int nR1, int nC1, int nR2, int nC2, bool bSortByRows, object keys) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Sort", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// keys is typed object and forwarded unchecked; bSortByRows comes just before it.
			this.ocx.Sort(nR1, nC1, nR2, nC2, bSortByRows, keys);
		}
		
		/// <remarks/>
		public virtual bool get_ColHidden(int nCol) {
            if ((this.ocx == null)) {
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("get_ColHidden", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
			// get_ColHidden is a plain method taking nCol, and its bool result is returned
			// unchanged.
			bool p1 = this.ocx.get_ColHidden(nCol);
			return p1;
		}

    }
}

#pragma warning restore 1591
