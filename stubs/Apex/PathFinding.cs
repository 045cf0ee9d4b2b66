// Stand-in for Apex Path (Apex.PathFinding: INeedPath, PathResult): path requests are answered with a straight path.
using System.Collections.Generic;
using Apex.Common;
using UnityEngine;

namespace Apex.PathFinding
{
	public enum PathingStatus
	{
		Complete,
		Failed
	}

	/// <summary>
	/// The answer to a path request: the points to walk through, start first.
	/// </summary>
	public class PathResult
	{
		public PathResult(PathingStatus status, IList<Vector3> path)
		{
			this.status = status;
			this.path = path ?? new List<Vector3>();
		}

		public PathingStatus status { get; private set; }

		public IList<Vector3> path { get; private set; }

		/// <summary>
		/// Open ground everywhere: the path from start to destination is the straight segment between them.
		/// </summary>
		public static PathResult Straight(Vector3 start, Vector3 destination)
		{
			return new PathResult(PathingStatus.Complete, new List<Vector3> { start, destination });
		}
	}

	/// <summary>
	/// Something that requests paths and is handed the result.
	/// </summary>
	public interface INeedPath
	{
		float radius { get; }

		AttributeMask attributes { get; }

		void ConsumePathResult(PathResult result);
	}
}
