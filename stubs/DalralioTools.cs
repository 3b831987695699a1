// Stand-in for the com.dalralio.tools library: src/ only has `using com.dalralio.tools;`.
namespace com.dalralio.tools
{
    /// <summary>
    /// Placeholder: a using of a namespace with no type in it does not compile, and src/ calls nothing here.
    /// </summary>
    internal static class DalralioToolsPlaceholder
    {
    }
}
