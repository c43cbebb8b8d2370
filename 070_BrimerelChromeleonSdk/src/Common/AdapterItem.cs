/*
 * Base for adapters that keep the wrapped object in Adaptee; the parameterless constructor leaves
 * it unset until code in this assembly assigns it.
 */
namespace Brimerel.Torrerix.Sdk.Common
{
  internal abstract class AdapterItem<T> : IAdapterItem<T>
  {
    #region 'Constructors'

    protected AdapterItem(T adaptee)
    {
      Adaptee = adaptee;
    }

    protected AdapterItem()
    {
    }

    #endregion 'Constructors'

    #region 'Properties'

    public virtual T Adaptee { get; internal set; }

    #endregion 'Properties'
  }
}
