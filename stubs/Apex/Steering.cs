// Stand-in for Apex Path (Apex.Steering: IDefineSpeed, SteerableUnitComponent; Apex.Steering.Components.SteerForPathComponent): units walk their path in straight lines at their speed each frame.
using System.Collections.Generic;
using Apex.Common;
using Apex.LoadBalancing;
using Apex.Messages;
using Apex.PathFinding;
using Apex.Services;
using Apex.Units;
using UnityEngine;

namespace Apex.Steering
{
	/// <summary>
	/// Tells a steered unit how fast to go.
	/// </summary>
	public interface IDefineSpeed
	{
		float minimumSpeed { get; }

		float maximumSpeed { get; }

		void SignalStop();

		float GetPreferredSpeed(Vector3 currentMovementDirection);
	}

	/// <summary>
	/// The steered unit. speed is the speed it moved at in the last frame (0 while standing).
	/// </summary>
	public class SteerableUnitComponent : MonoBehaviour
	{
		public float speed { get; internal set; }

		/// <summary>
		/// Halts the unit: its path is dropped and it stands still.
		/// </summary>
		public void Stop()
		{
			speed = 0f;
			var steer = GetComponent<Apex.Steering.Components.SteerForPathComponent>();
			if (steer != null)
				steer.Stop();
		}
	}
}

namespace Apex.Steering.Components
{
	/// <summary>
	/// Walks the object toward its destination. MoveTo requests a path (answered on the next frame with
	/// a straight path); each Update the object moves along it by speed * Time.deltaTime, the speed coming
	/// from an IDefineSpeed component on the same object (else defaultSpeed). Reaching a waypoint posts
	/// NodeReached, reaching the last one posts DestinationReached on GameServices.messageBus.
	/// Wait pauses, Resume goes on, Stop drops the path.
	/// </summary>
	public class SteerForPathComponent : MonoBehaviour, INeedPath
	{
		[SerializeField]
		private float defaultSpeed = 5f;

		private readonly List<Vector3> waypoints = new List<Vector3>();

		private readonly List<Vector3> requestedDestinations = new List<Vector3>();

		private bool isWaiting;

		/// <summary>
		/// Raised by Stop and by a MoveTo that replaces the path, so answers to older requests are dropped.
		/// </summary>
		private int requestEpoch;

		private UnitComponent unit;

		private SteerableUnitComponent steerable;

		private IDefineSpeed speedSource;

		public float radius
		{
			get
			{
				return Unit != null ? Unit.radius : 0.5f;
			}
		}

		public AttributeMask attributes
		{
			get
			{
				return Unit != null ? Unit.attributes : AttributeMask.All;
			}
		}

		private UnitComponent Unit
		{
			get
			{
				return unit ?? (unit = GetComponent<UnitComponent>());
			}
		}

		private SteerableUnitComponent Steerable
		{
			get
			{
				return steerable ?? (steerable = GetComponent<SteerableUnitComponent>());
			}
		}

		private IDefineSpeed SpeedSource
		{
			get
			{
				return speedSource ?? (speedSource = GetComponent<IDefineSpeed>());
			}
		}

		/// <summary>
		/// Asks for a path to position. With append the point is added after the current destination.
		/// </summary>
		public void MoveTo(Vector3 position, bool append = false)
		{
			if (!append)
			{
				waypoints.Clear();
				requestedDestinations.Clear();
				requestEpoch++;
			}

			requestedDestinations.Add(position);

			int epoch = requestEpoch;
			Vector3 from = requestedDestinations.Count > 1
				? requestedDestinations[requestedDestinations.Count - 2]
				: (waypoints.Count > 0 ? waypoints[waypoints.Count - 1] : transform.position);

			// The path service answers on the next frame, as a pathfinder would.
			LoadBalancer.Defer(delegate
			{
				if (epoch == requestEpoch && requestedDestinations.Contains(position))
				{
					ConsumePathResult(PathResult.Straight(from, position));
				}
			});
		}

		public void ConsumePathResult(PathResult result)
		{
			if (result == null || result.status != PathingStatus.Complete || result.path.Count == 0)
			{
				requestedDestinations.Clear();
				GameServices.messageBus.Post(new UnitNavigationEventMessage(gameObject, UnitNavigationEventMessage.Event.StoppedNoRouteExists));
				return;
			}

			var destination = result.path[result.path.Count - 1];
			requestedDestinations.Remove(destination);

			// The first point is where the walk starts; the rest are walked in order.
			for (int i = 1; i < result.path.Count; i++)
			{
				waypoints.Add(result.path[i]);
			}
		}

		public void Wait()
		{
			isWaiting = true;
		}

		public void Resume()
		{
			isWaiting = false;
		}

		public void Stop()
		{
			waypoints.Clear();
			requestedDestinations.Clear();
			requestEpoch++;
			if (Steerable != null)
				Steerable.speed = 0f;
		}

		private void Update()
		{
			LoadBalancer.RunPending();

			if (isWaiting || waypoints.Count == 0)
			{
				if (Steerable != null)
					Steerable.speed = 0f;
				return;
			}

			var position = transform.position;
			var target = waypoints[0];
			var direction = target - position;
			float speed = SpeedSource != null ? SpeedSource.GetPreferredSpeed(direction) : defaultSpeed;
			if (speed < 0f)
				speed = 0f;

			float step = speed * Time.deltaTime;
			float distance = Vector3.Distance(position, target);

			if (distance <= step)
			{
				SetPosition(target);
				waypoints.RemoveAt(0);
				if (Steerable != null)
					Steerable.speed = Time.deltaTime > 0f ? distance / Time.deltaTime : 0f;

				if (waypoints.Count > 0 || requestedDestinations.Count > 0)
				{
					GameServices.messageBus.Post(new UnitNavigationEventMessage(gameObject, UnitNavigationEventMessage.Event.NodeReached));
				}
				else
				{
					if (SpeedSource != null)
						SpeedSource.SignalStop();
					GameServices.messageBus.Post(new UnitNavigationEventMessage(gameObject, UnitNavigationEventMessage.Event.DestinationReached));
				}
				return;
			}

			SetPosition(position + direction.normalized * step);
			if (Steerable != null)
				Steerable.speed = speed;
		}

		private void SetPosition(Vector3 position)
		{
			var body = GetComponent<Rigidbody>();
			if (body != null)
				body.position = position;

			transform.position = position;
		}
	}
}
