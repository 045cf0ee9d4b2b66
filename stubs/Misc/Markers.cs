// Stand-in for plug-in namespaces the game imports but uses nothing from (SimpleJSON, I2.Loc, Holoville.HOTween, UnitySocketIO.Events, Apex.Extensions): each holds one empty marker class.

namespace SimpleJSON
{
	internal static class NamespaceMarker
	{
	}
}

namespace I2.Loc
{
	internal static class NamespaceMarker
	{
	}
}

namespace Holoville.HOTween
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnitySocketIO.Events
{
	internal static class NamespaceMarker
	{
	}
}

namespace Apex.Extensions
{
	internal static class NamespaceMarker
	{
	}
}
