using System.Runtime.CompilerServices;

// The tests (tests/LocalNetTests.cs) check the internal frame encoder and decoder.
[assembly: InternalsVisibleTo("tests")]
