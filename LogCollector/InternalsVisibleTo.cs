// Added with the build: lets the test project reach the collectors, which are internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
