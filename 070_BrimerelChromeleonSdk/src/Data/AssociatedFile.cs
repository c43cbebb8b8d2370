/*
 * Wraps an underlying associated-file item and forwards each member to it. CopyTo is the one
 * exception: it first turns the SDK parent into the underlying parent, then copies, then wraps the
 * copy for the caller. The constructor hands the adaptee to Initialize, and every member reaches
 * it afterwards through Adaptee.
 */
using System;
using System.IO;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Utilities;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Interfaces.Common;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class AssociatedFile : DataItem<Mivotor.Torrerix.Data.IAssociatedFile>, Interfaces.Data.IAssociatedFile
  {
    #region Constructor

    public AssociatedFile(Mivotor.Torrerix.Data.IAssociatedFile adaptee)
    {
      Initialize(adaptee);
    }
    #endregion

    #region IAssociatedFile Members

    public IDataItem CopyTo(IParentItem parent, string name, bool resolveShortcut)
    {
      Mivotor.Torrerix.Data.IParentItem cmParent = null;
      // A null parent passes through as a null underlying parent. Any non-null parent must be an
      // adapter, or an SdkException is thrown.
      if (parent != null)
      {
        var parentAdapter = parent as IDataItemAdapter;

        if (!(parent is IDataItemAdapter))
          throw new SdkException(ImplResources.InternalError);

        // If the adapter's Adaptee is not an underlying parent item, the cast yields null and the
        // copy goes ahead with a null parent.
        cmParent = parentAdapter.Adaptee as Mivotor.Torrerix.Data.IParentItem;
      }

      var newAssociatedFile = Adaptee.CopyTo(cmParent, name, resolveShortcut, false);

      // Return the proper wrapper for the new AssociatedFile
      return newAssociatedFile.GetSdkWrapper();
    }

    public void Create(string path)
    {
      Adaptee.Create(path);
    }

    /// <summary>
    /// Retrieves the data.
    /// </summary>
    public byte[] GetData()
    {
      return Adaptee.GetData();
    }

    /// <summary>
    /// Assigns associated file from a file.
    /// </summary>    
    public void SetData(string filePath)
    {
      Adaptee.SetData(filePath);
    }

    public string ShortcutPath
    {
      get
      {
        return Adaptee.ShortcutPath;
      }
    }
    #endregion
  }
}
