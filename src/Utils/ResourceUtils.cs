/*
 * Finds embedded manifest resources in an assembly, given directly or through a type it contains.
 * GetResourceName prefers an exact name. Otherwise it takes the first name ending in a dot plus
 * the given name, so "logo.png" matches "App.Images.logo.png". GetResource returns null when
 * neither matches.
 */
using System;
using System.IO;
using System.Reflection;

namespace EvidenciaUctov.Utils
{
	public static class ResourceUtils
	{
        public static Assembly GetAssembly(Type assemblyType)
        {
            return Assembly.GetAssembly(assemblyType);
        }

        public static String GetResourceName(Assembly assembly, String resourceName)
        {
            foreach (String s in assembly.GetManifestResourceNames())
            {
                if (s == resourceName)
                {
                    return s;
                }
            }

            // This pass runs only after the whole exact scan, so an exact name wins over a suffix
            // match listed earlier. Among several suffix matches, the first in manifest order is
            // used.
            foreach (String s in assembly.GetManifestResourceNames())
            {
                if (s.EndsWith("." + resourceName))
                {
                    return s;
                }
            }

            return null;
        }

        public static Stream GetResource(Type assemblyType, String resourceName)
        {
            Assembly ass = GetAssembly(assemblyType);
            return GetResource(ass, resourceName);
        }

        public static Stream GetResource(Assembly assembly, String resourceName)
        {
            String realResourceName = GetResourceName(assembly, resourceName);
            if (realResourceName  == null)
            {
                return null;
            }

            return assembly.GetManifestResourceStream(realResourceName);
        }
	}
}
