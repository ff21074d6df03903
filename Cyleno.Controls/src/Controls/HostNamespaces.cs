// FileSystemListView.cs and FileSelectView.cs name these namespaces of the host program's local-disk
// pane ("My Computer"), which is not part of this library; nothing in them is used here.
namespace DataObjects
{
}

namespace Cyleno.MyComputer.Utils
{
}
