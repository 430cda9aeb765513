using System.Runtime.CompilerServices;

// The tests drive the main form, which is internal.
[assembly: InternalsVisibleTo("xAPViewer.Tests")]
