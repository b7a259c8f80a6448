using System;
using System.Reflection;
using System.Reflection.Emit;

namespace VALRELIO.Tests
{
    /// <summary>
    /// Mono has no PresentationFramework, so reflecting over all types of VALRELIO.Contracts (as EF's
    /// model builder does) fails on its two WPF-derived types. This answers the assembly with empty
    /// classes of those two names only, so that the types resolve; nothing of WPF runs.
    /// </summary>
    internal static class WpfTypeNames
    {
        private static AssemblyBuilder _assembly;

        public static void Register()
        {
            if (_assembly != null)
            {
                return;
            }
            _assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
            var module = _assembly.DefineDynamicModule("PresentationFramework");
            module.DefineType("System.Windows.Controls.ContentControl", TypeAttributes.Public).CreateType();
            module.DefineType("System.Windows.Window", TypeAttributes.Public).CreateType();
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                new AssemblyName(e.Name).Name == "PresentationFramework" ? _assembly : null;
        }
    }
}
