// Added with the build: lets the test project reach the registered-query holders and the callback, which are internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
