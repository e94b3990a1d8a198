using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Dictation.Tests")]
