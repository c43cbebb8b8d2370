/*
 * Holds a changeable file name; two instances are equal when their names match, ignoring case.
 */
namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  public class VirtualFile
  {
    public VirtualFile(string name)
    {
      this.m_Name = name;
    }

    public string Name
    {
      get => this.m_Name;
      set => this.m_Name = value;
    }

    public override bool Equals(object obj)
    {
      if(!(obj is VirtualFile virtualFile)) return false;

      // Example: "Run.dat" equals "RUN.DAT"; two null names also compare equal.
      return (string.Compare(virtualFile.Name, this.Name, true) == 0);
    }

    public override int GetHashCode()
    {
        // Follows the same current-culture, case-ignoring rule as Equals, so equal names hash
        // alike; a null name hashes to 0.
        return this.m_Name == null ? 0 : System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.m_Name);
    }

    private string m_Name;
  }
}
