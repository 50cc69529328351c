using System.Runtime.CompilerServices;

// Auth's internal services, utilities and controls are used by the parts built on it
// and by the Android side of Auth.
[assembly: InternalsVisibleTo("PRIBEZA.App.Session")]
[assembly: InternalsVisibleTo("PRIBEZA.App")]
[assembly: InternalsVisibleTo("PRIBEZA.App.Auth.Droid")]
[assembly: InternalsVisibleTo("PRIBEZA.App.Tests")]
[assembly: InternalsVisibleTo("PRIBEZA.App.Linux")]
