// The mod kit's namespaces that game scripts import (the result and detail pages KMHelper, the
// wire set tutorial KMFramework, the test bot KMPuzzle.ScriptableObjects). Nothing those scripts
// use from them is missing, so they are only declared here.
namespace KMHelper
{
}

namespace KMFramework
{
}

namespace KMPuzzle.ScriptableObjects
{
}
