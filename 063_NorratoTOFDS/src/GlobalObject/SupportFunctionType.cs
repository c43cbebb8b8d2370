/*
 * Three support states; the upper-case names and eFunctionUnknown are aliases of them.
 */
namespace Norrato.TOFDS.GlobalObject
{
  public enum SupportFunctionType { NotSupported = 0, CanSupport = 1, Supporting = 2, UNSUPPORTED = NotSupported, NEW = CanSupport, INSTANTIATED = Supporting, eFunctionUnknown = NotSupported } ;
}
