using System.Runtime.CompilerServices;

// The tests reach the session's state to start each case from no session.
[assembly: InternalsVisibleTo("PRIBEZA.App.Tests")]
