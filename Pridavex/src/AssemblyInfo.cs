using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Bouncy.Tests")]
