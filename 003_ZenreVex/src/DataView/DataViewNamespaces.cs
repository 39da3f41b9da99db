// Namespaces that DataViewPopup.cs names in using directives without taking anything from them;
// they hold no type, and are declared so that those directives resolve.
namespace ZenreVex.Project
{
}

namespace ZenreVex.Converters
{
}
