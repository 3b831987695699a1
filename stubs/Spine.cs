// Stand-in for the Spine runtime for Unity (namespace Spine.Unity): src/ only has `using Spine.Unity;`.
namespace Spine.Unity
{
    /// <summary>
    /// Placeholder: a using of a namespace with no type in it does not compile, and src/ calls nothing here.
    /// </summary>
    internal static class SpineUnityPlaceholder
    {
    }
}
