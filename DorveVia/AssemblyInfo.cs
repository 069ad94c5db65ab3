using System.Reflection;

namespace DorveVia
{
    /// <summary>What the sync tool's assembly says of itself.</summary>
    public class AssemblyInfo
    {
        public string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
    }
}
