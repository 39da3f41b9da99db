// Namespaces of the Common library that ExportPreflopRangeDialogViewModel names in `using` directives
// while using nothing of them: declared here, as the library holds no type of theirs.
namespace Common.Logging
{
}

namespace Common.MVVM.Commands
{
}

namespace Common.MVVM.Messanger
{
}

namespace Common.Utils
{
}
