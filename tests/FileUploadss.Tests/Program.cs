/*
 * Loads the program assembly once, from the path in this test assembly's "ProgramPath" metadata,
 * and caches it for every test.
 */
using System;
using System.Linq;
using System.Reflection;

namespace FileUploadss.Tests
{
    /// <summary>
    /// Loads the built FileUploadss.exe; .NET runs its non-WPF code.
    /// </summary>
    internal static class Program
    {
        private static Assembly asmProgram;

        public static Assembly Assembly
        {
            get
            {
                if (asmProgram == null)
                {
                    // First throws if no metadata entry has that key.
                    String szPath = typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                        .First(a => a.Key == "ProgramPath").Value;
                    asmProgram = Assembly.LoadFrom(szPath);
                }
                return asmProgram;
            }
        }
    }
}
