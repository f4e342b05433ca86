using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Radar")]
[assembly: AssemblyDescription("Remembers places and guides you back to them")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Sylera")]
[assembly: AssemblyProduct("Radar")]
[assembly: AssemblyCopyright("Copyright © Sylera 2012")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: Guid("3b1f4a52-8e0c-4d7a-9f36-2c5d7e1a9b40")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: NeutralResourcesLanguage("ru-RU")]
[assembly: InternalsVisibleTo("Radar.Tests")]
[assembly: InternalsVisibleTo("Radar.Example")]
