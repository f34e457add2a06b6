// Added with the build: lets the test project reach the dialogs' Validate methods, which are internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
