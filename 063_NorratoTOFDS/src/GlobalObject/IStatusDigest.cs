using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Provides information regarding a states level of hardware compliance with the current DPA
/// </summary>
    public interface IStatusDigest
    {
    /// <summary>
    /// Any time the state changes
    /// </summary>
    event EventHandler StatusUpdate;

    /// <summary>
    /// Close state
    /// </summary>
    void Close();

    /// <summary>
    /// Category list
    /// </summary>
    List<string> Categories { get; }

    /// <summary>
    /// Summary String
    /// </summary>
    List<string> SummaryString { get; }

    /// <summary>
    /// Status code
    /// </summary>
    DPAStatus StatusCode { get; }

    /// <summary>
    /// Category name
    /// Categorygroup
    /// Category item
    /// Show all items?
    /// </summary>
    /// <param name="sCat"></param>
    /// <returns></returns>
    List<string> AllCategoryItems(string sCat);
    /// <summary>
    /// Category name
    /// Categorygroup
    /// Category item
    /// Show all items?
    /// </summary>
    /// <param name="sCat"></param>
    /// <param name="bShowAll"></param>
    /// <returns></returns>
    List<StatusDigestEntry> CategoryItems(string sCat, [MarshalAs(UnmanagedType.U1)] bool bShowAll);
    /// <summary>
    /// Category group
    /// Category item
    /// Item is modified
    /// </summary>
    /// <param name="i"></param>
    /// <param name="n"></param>
    /// <param name="b"></param>
    void ActivateItem(string i, string n, [MarshalAs(UnmanagedType.U1)] bool b);

    /// <summary>
    /// Instrument category
    /// </summary>
    InstrumentCategories InstrumentCategory { get; }

    /// <summary>
    /// Boolean items to handle arbitrary string values
    /// </summary>
    List<KeyValuePair<string, bool>> BooleanItems { get; }

    /// <summary>
    /// Give as much privilege as possible to the component that provides this interface to localization work,
    /// </summary>
    /// <param name="_item"></param>
    /// <returns></returns>
    string LocalizeString(string _item);
    }
}
