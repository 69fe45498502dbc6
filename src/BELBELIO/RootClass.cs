using System.Reflection;
using System.Windows;

namespace BELBELIO
{
    static class RootClass
    {
        /// <summary>
        /// Assembly Name can be null, so an empty string is returned instead.
        /// </summary>
        static public string Namespace()
        {
            string Root_NameSpace = (System.Reflection.Assembly.GetExecutingAssembly().GetName().Name ?? "");

            return Root_NameSpace;

        }
    }
}
