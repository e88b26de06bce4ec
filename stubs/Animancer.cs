// Stand-in for Animancer: only its namespace, which the player script names in a using.
namespace Animancer
{
    internal static class Namespace { }
}
