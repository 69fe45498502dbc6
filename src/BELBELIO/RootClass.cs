/*
 * Returns the running assembly's simple name, or an empty string when the name is null.
 */
using System.Reflection;

namespace BELBELIO
{
    static class RootClass
    {
        static public string Namespace()
        {
            return Assembly.GetExecutingAssembly().GetName().Name ?? "";
        }
    }
}
