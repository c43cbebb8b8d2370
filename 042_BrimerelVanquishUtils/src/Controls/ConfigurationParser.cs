using System.Xml.Schema;

namespace Brimerel.Vanquish.Utils.Controls
{
}
