/*
 * Resolves a type from a stored assembly-qualified name, even when the recorded assembly version
 * differs from the one available. FindType tries three lookups in turn: the type with only the
 * simple assembly name, then the full name of a same-named assembly already loaded in the app
 * domain, then the string exactly as given. The first non-null result wins, and null means all
 * three failed. The string helpers split a name at its first comma into a type part and an
 * assembly part.
 */
using System;
using System.Linq;
using System.Reflection;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities.Serialization
{
    internal static class TypeNameUtils
    {
        internal static Type FindType(string typeName)
        {
            Type type = null;

            try
            {
                // Errors here are swallowed so the later lookups still run; a name without a
                // comma, for example, makes new AssemblyName(null) throw.
                type = Type.GetType(GetTypeAndAssemblyDisplayName(typeName));
            }
            catch (Exception)
            {}
            
            if (type == null)
            {
                try
                {
                    // This section is for ensuring the application can load a type within an already loaded assembly.
                    var asmToFind = new AssemblyName(GetAssemblyName(typeName));
                    var asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name.Equals(asmToFind.Name));
                    if (asm != null)
                    {
                        type = Type.GetType(ReplaceAssemblyName(typeName, asm.GetName().FullName));
                    }
                }
                catch (Exception e)
                {
                    Log.WarnFormat(e, "Error getting type '{0}' from assembly located in current appdomain.", typeName);
                }
            }

            if (type == null)
            {
                type = Type.GetType(typeName);
            }
            return type;
        }

        internal static string GetAssemblyName(string typeName)
        {
            if (typeName == null) throw new ArgumentNullException("typeName");

            if (typeName.IndexOf(',') > -1)
            {
                return typeName.Substring(typeName.IndexOf(',') + 1).Trim();
            }
            return null;
        }

        internal static string GetTypeName(string typeName)
        {
            if (typeName == null) throw new ArgumentNullException("typeName");

            if (typeName.IndexOf(',') > -1)
            {
                // For example, "Ns.T, Lib" gives "Ns.T"; a name without a comma comes back whole.
                return typeName.Substring(0, typeName.IndexOf(',')).Trim();
            }
            return typeName;
        }

        internal static string GetTypeAndAssemblyDisplayName(string typeName)
        {
            var asmName = new AssemblyName(GetAssemblyName(typeName));
            return string.Format("{0}, {1}", GetTypeName(typeName), asmName.Name);
        }

        internal static string ReplaceAssemblyName(string typeName, string newAssemblyName)
        {
            // string.Replace swaps every occurrence of the assembly part, not only the one after
            // the comma.
            return typeName.Replace(GetAssemblyName(typeName), newAssemblyName);
        }
    }
}
