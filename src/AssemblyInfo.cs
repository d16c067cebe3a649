using Sage.Configuration;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

[assembly: AssemblyVersion("13.1.0.0")]
[assembly: LicensedOutputAssembly("Sage.SourceCode")]

[assembly: AssemblyDescription("Sage ERP Accpac Logging Subsystem")]
[assembly: AssemblyTitle("Sage.Logging")]
#if STRONG_NAME
[assembly: AssemblyKeyFileAttribute(@"..\Open\Source\Sage.Sfw.pub.snk")]
[assembly: AssemblyDelaySignAttribute(true)]
#endif

[assembly: Sage.Resources.GeneratedResx("Sage.Logging.Internal.General", "General", "Sage.Logging.Internal.Resources")]

[assembly: InternalsVisibleTo("Sage.LS1.Logging.UnitTest")]
