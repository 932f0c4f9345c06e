using System.Reflection;

// Help > Info (frmInfo) shows this version.
[assembly: AssemblyVersion("1.0.0.0")]
