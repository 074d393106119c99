using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Call_Reminder")]
[assembly: AssemblyProduct("Call Reminder")]
[assembly: ComVisible(false)]
[assembly: Guid("fbc49e5a-c5dc-4a08-952c-8923e06a21f2")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: NeutralResourcesLanguage("en-US")]
