using System.Runtime.CompilerServices;

// The tests call the internal database and install methods the program's forms call.
[assembly: InternalsVisibleTo("CyveVo.Tests")]
