using System.Runtime.CompilerServices;

// The tests reach the workspace jobs the menu commands run, which are internal.
[assembly: InternalsVisibleTo("Program.Tests")]
