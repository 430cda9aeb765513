using System.Reflection;
using System.Runtime.CompilerServices;

// Read by Help | About, the tray icon's text (the description, at most 63 characters), message
// box captions, history file headers and the per-version settings folders.
[assembly: AssemblyTitle("xAP Message Viewer")]
[assembly: AssemblyProduct("xAP Message Viewer")]
[assembly: AssemblyDescription("Shows the devices, messages and heartbeats of an xAP network")]
[assembly: AssemblyVersion("1.0.0.0")]

// The tests drive the main form, which is internal.
[assembly: InternalsVisibleTo("xAPViewer.Tests")]
