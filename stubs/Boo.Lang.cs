// Stand-in for the Boo.Lang package, which no registry serves: just the namespace that `using Boo.Lang;` needs.
namespace Boo.Lang { }
