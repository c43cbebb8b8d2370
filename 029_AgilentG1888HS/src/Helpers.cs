// G1888HSCommCOM.cs and G1888HSCommDemo.cs import the namespace Helpers of this driver, from which
// they use no type; it is declared here so that their using directives resolve.
namespace Agilent.G1888HS.Helpers
{
}
