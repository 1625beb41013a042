// Stand-in for the UnityEngine.UI namespace: one game file names it in a using and uses none of it; a
// namespace needs a type to be seen from another assembly.
namespace UnityEngine.UI
{
	internal static class Namespace
	{
	}
}
