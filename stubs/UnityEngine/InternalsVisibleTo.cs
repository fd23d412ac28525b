// Engine stand-in only: the host (examples/Play) and the tests reach the stand-in's world to build scenes
// and to show what is on the screen.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Play")]
[assembly: InternalsVisibleTo("Game.Tests")]
