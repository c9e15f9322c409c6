// Stand-in: declares the XNA 4.0 namespaces GamerServices and Storage, which MonoGame lacks.
// The game names them in its using lines but calls nothing in them.
namespace Microsoft.Xna.Framework.GamerServices
{
}

namespace Microsoft.Xna.Framework.Storage
{
}
