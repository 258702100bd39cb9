// Stand-in for Unity's Cinemachine package: Parallax.cs names the namespace and uses nothing of it; the one
// internal class only makes the namespace exist.
namespace Cinemachine
{
    internal static class Namespace { }
}
