// Stand-in for Unity 4 (Microsoft.Practices.Unity): an empty namespace, handed on to Unity 5.
global using Unity;
global using Unity.Lifetime;

namespace Microsoft.Practices.Unity
{
}
